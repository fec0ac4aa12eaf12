/// <summary>
/// Two lock kinds: ToolBox is 0 and SymbolBox is 1.
/// </summary>
public enum PasswordLockType
{
	ToolBox,
	SymbolBox
}
