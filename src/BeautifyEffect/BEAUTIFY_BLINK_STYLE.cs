/*
 * Two blink styles: Cutscene is 0 and is the default, Human is 1.
 */
namespace BeautifyEffect
{
	public enum BEAUTIFY_BLINK_STYLE
	{
		Cutscene,
		Human
	}
}
