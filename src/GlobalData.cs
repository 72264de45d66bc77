// The match set-up: the menus fill it before the match scene loads, and the match reads it. level and chapter are 0-based, PitchIdx 1-4.
public static class GlobalData
{
	public const int LevelsPerChapter = 5;

	public static GameType gameType = GameType.NormalMatch;
	public static GameMode gameMode = GameMode.QuickPlay;
	public static AIType AIDifficult = AIType.Easy;
	public static int level = 0;
	public static int PitchIdx = 1;
	public static int BlueTeamMember = 3;
	public static int RedTeamMember = 3;

	public static int GetChapterFromLevel()
	{
		return level / LevelsPerChapter;
	}
}
