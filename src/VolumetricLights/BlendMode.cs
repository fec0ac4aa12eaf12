/*
 * Three blend modes, numbered 0 to 2, with Additive as the default.
 */
namespace VolumetricLights
{
	public enum BlendMode
	{
		Additive,
		Blend,
		PreMultiply
	}
}
