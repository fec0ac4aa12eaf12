/// <summary>
/// Player skins: None is 0, followed by Bag, Flash and Mourn.
/// </summary>
public enum PlayerSkin
{
	None,
	Bag,
	Flash,
	Mourn
}
