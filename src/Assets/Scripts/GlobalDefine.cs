using UnityEngine;

// Shared UI values: typeName by level type - 1 (level.csv "type" 1 Normal, 2 ShotBalls, 3 Deathmatch); MinScale fits the 800x480 layout to the screen.
public static class GlobalDefine
{
	public const float DesignWidth = 800f;
	public const float DesignHeight = 480f;

	public static string[] typeName = new string[] { "NORMAL MATCH", "SHOT BALLS", "DEATHMATCH" };

	public static float MinScale = 1f;

	public static void init()
	{
		MinScale = Mathf.Min(Screen.width / DesignWidth, Screen.height / DesignHeight);
	}
}
