/*
 * Each value equals the number in its name, powers of two from 32 to 2048; the default value 0
 * matches none of them.
 */
namespace VolumetricLights
{
	public enum ShadowResolution
	{
		_32 = 32,
		_64 = 64,
		_128 = 128,
		_256 = 256,
		_512 = 512,
		_1024 = 1024,
		_2048 = 2048
	}
}
