/*
 * Two bullet kinds: Normal is 0 and Camera is 1.
 */
namespace Pooyan
{
	public enum BulletType
	{
		Normal,
		Camera
	}
}
