/// <summary>
/// 作弊码正则前缀
/// </summary>

public static class CheatCodeRegexPre
{
    /// <summary>
    /// Same text as the literal start of the matching CheatCodeRegex pattern, trailing space
    /// included.
    /// </summary>
    public const string getToolRegex = "get tool ";
    public const string setGameSpeedRegex = "set speed ";
}
