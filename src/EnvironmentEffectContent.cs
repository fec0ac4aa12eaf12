/// <summary>
/// One ambient effect; type 3 plays in 3D at the object named by position, within the distances.
/// </summary>
public class EnvironmentEffectContent
{
    public string name;
    public int type;
    public string position;
    public float minDistance;
    public float maxDistance;
}
