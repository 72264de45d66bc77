// Display names of the player's own car, one per team the player may have chosen (ChooseTeam).
public static class UINameDefine
{
	static string[] myNames = new string[] { "Che", "Orpheus", "Ares" };

	public static string GetMyName(int myTeamIdx)
	{
		return myNames[myTeamIdx];
	}
}
