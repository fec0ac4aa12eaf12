/*
 * Three quality levels, numbered 0 to 2, with BestQuality as the default.
 */
namespace BeautifyEffect
{
	public enum BEAUTIFY_QUALITY
	{
		BestQuality,
		BestPerformance,
		Basic
	}
}
