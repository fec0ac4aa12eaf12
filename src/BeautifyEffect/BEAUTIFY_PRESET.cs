/*
 * Preset levels step by 10, from Soft at 10 to Exaggerated at 40, and Custom is 999; the default
 * value 0 matches none of them.
 */
namespace BeautifyEffect
{
	public enum BEAUTIFY_PRESET
	{
		Soft = 10,
		Medium = 20,
		Strong = 30,
		Exaggerated = 40,
		Custom = 999
	}
}
