/*
 * Callback type that takes the current focus distance as a float and returns a float.
 */
namespace BeautifyEffect
{
	public delegate float OnBeforeFocusEvent(float currentFocusDistance);
}
