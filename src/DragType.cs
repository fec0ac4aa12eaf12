/// <summary>
/// Two values: NONE is the default 0, and TOOL is 1.
/// </summary>
public enum DragType
{
    NONE,
    TOOL
}
