/*
 * Presets step by 10, from Default at 10 to LightSpeed at 40, and UserDefined is 0.
 */
namespace VolumetricLights
{
	public enum RaymarchPresets
	{
		UserDefined,
		Default = 10,
		Faster = 20,
		EvenFaster = 30,
		LightSpeed = 40
	}
}
