/// <summary>
/// Nine title kinds, from Prologue at 0 through End3 at 8.
/// </summary>
public enum TitleType
{
	Prologue,
	ChapterOne,
	ChapterTwo,
	ChapterThree,
	ChapterFour,
	Final,
	End1,
	End2,
	End3
}
