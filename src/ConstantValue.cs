/// <summary>
/// 常量
/// </summary>
public static class ConstantValue
{
    /// <summary>
    /// 用户信息
    /// </summary>
    public const string userInfo = "userInfo";

    /// <summary>
    /// 游戏环境
    /// </summary>
    public const string environmentInfo = "environmentInfo";

    /// <summary>
    /// 设置信息
    /// </summary>
    public const string settingInfo = "settingInfo";

    /// <summary>
    /// Combined with a slot suffix to build each save file path.
    /// </summary>
    public const string saveAndReadPath = "SaveAndRead/Position_";

    /// <summary>
    /// The es3 extension marks an Easy Save file kept apart from slot saves.
    /// </summary>
    public const string settingPath = "Setting.es3";
    public const string autoSave = "autoSave";
}
