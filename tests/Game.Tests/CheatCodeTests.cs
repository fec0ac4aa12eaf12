using System.Text.RegularExpressions;
using Xunit;

public class CheatCodeTests
{
    [Fact]
    public void GetToolCodeTakesOnlyDigits()
    {
        Assert.Matches(CheatCodeRegex.getToolRegex, "get tool 1200001");
        Assert.DoesNotMatch(CheatCodeRegex.getToolRegex, "get tool abc");
        Assert.False(Regex.IsMatch("set speed 0", CheatCodeRegex.setGameSpeedRegex));
    }
}
