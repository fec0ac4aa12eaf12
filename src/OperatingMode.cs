/// <summary>
/// Four operating modes, numbered 0 to 3, with Mobile as the default.
/// </summary>
public enum OperatingMode
{
	Mobile,
	Standalone,
	Console,
	Preview
}
