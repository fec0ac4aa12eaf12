/// <summary>
/// Four DVD status steps, from None at 0 through Three at 3.
/// </summary>
public enum NewDVDStatus
{
	None,
	One,
	Two,
	Three
}
