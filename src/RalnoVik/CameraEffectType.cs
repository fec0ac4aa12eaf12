/*
 * Five camera effect kinds, numbered 0 to 4.
 */
namespace RalnoVik
{
	public enum CameraEffectType
	{
		ONCE_BACKDATE,
		BACKDATE,
		GRADIENTS_ELECTRIC,
		GRADIENTS_TECH,
		TRANCE
	}
}
