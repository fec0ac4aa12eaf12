/*
 * Three icon states, numbered 0 to 2, with Default as the zero value.
 */
namespace Dalnofen.UI.ComputerScreen
{
	public enum IconState
	{
		Default,
		SingleClick,
		DoubleClick
	}
}
