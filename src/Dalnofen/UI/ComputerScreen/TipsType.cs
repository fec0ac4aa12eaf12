/*
 * Two tips kinds: NeedToggle is 0 and OnlyButton is 1.
 */
namespace Dalnofen.UI.ComputerScreen
{
	public enum TipsType
	{
		NeedToggle,
		OnlyButton
	}
}
