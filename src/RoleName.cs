/// <summary>
/// Four role names, numbered 0 to 3, with ZCY as the default.
/// </summary>
public enum RoleName
{
	ZCY,
	YL,
	PP,
	Teacher
}
