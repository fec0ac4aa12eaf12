/// <summary>
/// Four tape kinds, numbered 0 to 3, with ZCY first.
/// </summary>
public enum TapeType
{
	ZCY,
	ZYP,
	WY,
	ZJJ
}
