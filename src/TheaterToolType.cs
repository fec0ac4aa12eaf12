/// <summary>
/// Theater tools Photo, Recorder, Knife and Board, numbered 0 to 3.
/// </summary>
public enum TheaterToolType
{
	Photo,
	Recorder,
	Knife,
	Board
}
