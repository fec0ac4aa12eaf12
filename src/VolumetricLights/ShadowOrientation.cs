/*
 * Two shadow orientations: ToCamera is 0 and FixedDirection is 1.
 */
namespace VolumetricLights
{
	public enum ShadowOrientation
	{
		ToCamera,
		FixedDirection
	}
}
