/// <summary>
/// Three notebook tabs: Note is 0, Story is 1 and Character is 2.
/// </summary>
public enum NotebookUIType
{
	Note,
	Story,
	Character
}
