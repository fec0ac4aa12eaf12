/// <summary>
/// Two scene kinds: Start is 0 and Game is 1.
/// </summary>
public enum SceneType
{
	Start,
	Game
}
