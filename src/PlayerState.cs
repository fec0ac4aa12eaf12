/// <summary>
/// Movement states Idle, Walk and Run, numbered 0 to 2.
/// </summary>
public enum PlayerState
{
	Idle,
	Walk,
	Run
}
