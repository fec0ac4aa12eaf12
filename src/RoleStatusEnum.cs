/// <summary>
/// Role statuses NORMAL, AFRAID and WATCH, numbered 0 to 2.
/// </summary>
public enum RoleStatusEnum
{
	NORMAL,
	AFRAID,
	WATCH
}
