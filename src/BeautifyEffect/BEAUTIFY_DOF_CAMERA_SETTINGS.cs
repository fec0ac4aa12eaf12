/*
 * Two depth-of-field camera modes: Classic is 0 and the default, Real is 1.
 */
namespace BeautifyEffect
{
	public enum BEAUTIFY_DOF_CAMERA_SETTINGS
	{
		Classic,
		Real
	}
}
