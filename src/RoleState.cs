/// <summary>
/// Six role states, numbered 0 to 5, with Idle as the default.
/// </summary>
public enum RoleState
{
	Idle,
	Cry,
	Sigh,
	ShakeHead,
	RaiseHand,
	StandHand
}
