/*
 * Two options: Linear is 0 and the default, ACES is set to 10.
 */
namespace BeautifyEffect
{
	public enum BEAUTIFY_TMO
	{
		Linear,
		ACES = 10
	}
}
