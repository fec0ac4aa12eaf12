/// <summary>
/// 通用状态
/// </summary>
public enum CommonStatus
{
    /// <summary>
    /// 显示
    /// </summary>
    Show,

    /// <summary>
    /// 关闭
    /// </summary>
    Close
}
