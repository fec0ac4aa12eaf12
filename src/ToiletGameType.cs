/// <summary>
/// Internal game phases, numbered 0 to 4, with ATMOSPHERE as the default.
/// </summary>
internal enum ToiletGameType
{
	ATMOSPHERE,
	READY,
	GAMING,
	GAME_SUCCESS,
	GAME_FAIL
}
