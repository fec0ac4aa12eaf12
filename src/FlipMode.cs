/// <summary>
/// Two flip directions: RightToLeft is the default 0, and LeftToRight is 1.
/// </summary>
public enum FlipMode
{
    RightToLeft,
    LeftToRight
}
