using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the host does, each test in a fresh world with a new save folder.
public static class Game
{
	// guideDone: the save is a new one whose first-run guide is finished (tutorialState 4, as NPCDialog leaves it),
	// so the game opens on the main menu; otherwise it is a brand new save and the guide starts.
	public static Host Start(bool guideDone = true)
	{
		// A new folder per test, so no save carries over between tests.
		string data = Path.Combine(Path.GetTempPath(), "carsoccer-test-" + Guid.NewGuid().ToString("N"));
		if (guideDone)
		{
			Directory.CreateDirectory(data);
			// Reset comes before Save, so Save writes the edited data into this folder.
			Player.Reset(data);
			Singleton<GameDataManager>.Instance.playerData.tutorialState = 4;
			Singleton<GameDataManager>.Instance.Save();
		}
		return Host.Start(data);
	}

	// The main menu of a save whose guide is done, its daily bonus closed.
	public static Host Menu()
	{
		Host h = Start();
		// A fresh start opens the daily bonus. This closes it unclaimed.
		h.Do("click closeBt");
		return h;
	}

	// Loads a story level's match as its info window's Play does.
	public static Host Level(int level, Host h = null)
	{
		h = h ?? Menu();
		GlobalData.level = level;
		StoryModeInfoWin.SetLevelGloablData(CSVData.instance.levelData[level]);
		Loading.LoadToGame();
		return h;
	}
}
