/// <summary>
/// Starts at 1, so Commonly is 2 and Success is 3. A default KillType of 0 matches no member.
/// </summary>
public enum KillType
{
    Fail = 1,//失败
    Commonly,//xf
    Success,//成功
}
