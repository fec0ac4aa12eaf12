/// <summary>
/// NPC event kinds IDLE, MOVE and HIDE, numbered 0 to 2.
/// </summary>
public enum NpcEventType
{
	IDLE,
	MOVE,
	HIDE
}
