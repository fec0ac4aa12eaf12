/// <summary>
/// Board kinds: None is 0, followed by Scene, Tool and Actor.
/// </summary>
public enum TheaterBoardType
{
	None,
	Scene,
	Tool,
	Actor
}
