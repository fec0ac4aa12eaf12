/*
 * Two shadow bake timings: OnStart is 0 and EveryFrame is 1.
 */
namespace VolumetricLights
{
	public enum ShadowBakeInterval
	{
		OnStart,
		EveryFrame
	}
}
