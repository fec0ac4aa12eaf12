/// <summary>
/// Trigger modes: ClickAddDrag is 0, Click is 1 and Drag is 2.
/// </summary>
public enum TriggerMode
{
	ClickAddDrag,
	Click,
	Drag
}
