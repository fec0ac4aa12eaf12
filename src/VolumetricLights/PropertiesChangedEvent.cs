/*
 * Callback that takes a VolumetricLight and returns nothing.
 */
namespace VolumetricLights
{
	public delegate void PropertiesChangedEvent(VolumetricLight volumetricLight);
}
