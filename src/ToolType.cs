/// <summary>
/// Tool ids (ToolInfo.id), see ToolIdCollection.
/// </summary>
public enum ToolType
{
	Player = 1200092,
	PlayerPowerLine = 1200093
}
