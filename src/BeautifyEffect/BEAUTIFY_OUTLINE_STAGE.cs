/*
 * Two outline stages: BeforeBloom is 0 and AfterBloom is set to 10, so the values 1 to 9 are
 * unused.
 */
namespace BeautifyEffect
{
	public enum BEAUTIFY_OUTLINE_STAGE
	{
		BeforeBloom,
		AfterBloom = 10
	}
}
