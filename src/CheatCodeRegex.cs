/// <summary>
/// 作弊码正则
/// </summary>
public static class CheatCodeRegex
{
    /// <summary>
    /// Because [0-9]* allows zero digits, plain "get tool " with its trailing space also matches.
    /// </summary>
    public const string getToolRegex = "^get tool [0-9]*$";
    public const string setGameSpeedRegex = "^set speed [1-9]$";
    public const string setPlotBranch = "^set plot branch.*$";
    public const string resetScene = "^Reset Scene$";
}
