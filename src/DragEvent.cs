/// <summary>
/// Three values: None is the default 0, then Up and Down.
/// </summary>
public enum DragEvent
{
    None,
    Up,
    Down,
}
