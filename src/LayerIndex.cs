/// <summary>
/// Layer numbers as named constants: default 0, clickable 13, floor 15, wall 18.
/// </summary>
public static class LayerIndex
{
    public const int defaultLayer = 0;
    public const int clickableLayer = 13;
    public const int floorLayer = 15;
    public const int wallLayer = 18;
}
