/// <summary>
/// Two values, DAY02 and DAY03, implicitly numbered 0 and 1.
/// </summary>
public enum DinningTalkEnum
{
    DAY02,
    DAY03,
}
