/// <summary>
/// Start-menu buttons, from CONTINUE at 0 through EXIT at 4.
/// </summary>
public enum StartGameButtonType
{
	CONTINUE,
	NEWGAME,
	LOAD,
	SETTING,
	EXIT
}
