/// <summary>
/// Two directions, Left and Right, implicitly numbered 0 and 1.
/// </summary>
public enum DirectionType
{
    Left,
    Right
}
