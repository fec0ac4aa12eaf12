/// <summary>
/// Two save/read screen modes: Read is 0 and Save is 1.
/// </summary>
public enum SaveAndReadUIType
{
	Read,
	Save
}
