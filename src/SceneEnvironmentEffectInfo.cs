using System.Collections.Generic;

/// <summary>
/// Ambient effects of one scene: with useDecondition the task-ranged conditionList applies,
/// otherwise the effect names in defaultList.
/// </summary>
public class SceneEnvironmentEffectInfo
{
    public string scene;
    public bool useDecondition;
    public List<EnvironmentEffectCondition> conditionList = new List<EnvironmentEffectCondition>();
    public List<string> defaultList = new List<string>();
}
