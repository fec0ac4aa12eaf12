/// <summary>
/// Thirteen UI kinds, numbered 0 to 12, with GameUI as the default.
/// </summary>
public enum NormalUIType
{
	GameUI,
	CheatUI,
	GameSettingUI,
	GameDetailSettingUI,
	StartGameUI,
	NotebookUI,
	SaveAndReadUI,
	GhostUI,
	TeachingUI,
	TimeBackUI,
	PooyanGameUI,
	EyeWatchUI,
	GameOverUI
}
