/// <summary>
/// Key animation kinds None, Normal and Press, numbered 0 to 2.
/// </summary>
public enum SingleClickKeyAnimationType
{
	None,
	Normal,
	Press
}
