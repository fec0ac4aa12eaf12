/*
 * Up is 0 and Down is 1, the reverse of FoxType.
 */
namespace Pooyan
{
	public enum MoveDirection
	{
		Up,
		Down
	}
}
