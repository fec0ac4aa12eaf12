/// <summary>
/// Two page-turn directions; RightToLeft comes first, so it is the default, 0.
/// </summary>
public enum BookFlipMode
    {
        RightToLeft,
        LeftToRight
    }
