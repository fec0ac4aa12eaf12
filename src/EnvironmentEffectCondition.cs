using System.Collections.Generic;

/// <summary>
/// Effects that play while task startTaskId is present and endTaskId is not.
/// </summary>
public class EnvironmentEffectCondition
{
    public int startTaskId;
    public int endTaskId;
    public List<EnvironmentEffectContent> effectContentList = new List<EnvironmentEffectContent>();
}
