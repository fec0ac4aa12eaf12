/*
 * Two attenuation choices: Simple is 0 and Quadratic is 1.
 */
namespace VolumetricLights
{
	public enum AttenuationMode
	{
		Simple,
		Quadratic
	}
}
