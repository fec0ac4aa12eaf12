/*
 * Fox kinds Down is 0 and Up is 1; MoveDirection orders these the other way round, so casting
 * between the two enums swaps them.
 */
namespace Pooyan
{
	public enum FoxType
	{
		Down,
		Up
	}
}
