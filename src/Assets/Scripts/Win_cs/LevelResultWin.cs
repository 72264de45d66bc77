/*
 * Builds the story-level result screen from the session outcome, the scores and the level's two
 * extra missions, and records progress. Show turns the win and mission checks into a three-bit
 * star mask and, when the frontier level is won, advances the level and chapter. It merges stars
 * into saved data, logs analytics, sets up the buttons and then saves. FinishedMission checks one
 * mission against the player car's stats.
 */
using UnityEngine;


public class LevelResultWin : WindowBase
{
	internal LevelResultView gameView;
	
	protected override void Register()
	{
		base.Register();
		gameView = (LevelResultView)view;
		UIEventListener.Get(gameView.nextBt).onClick += Next;
		UIEventListener.Get(gameView.menuBt).onClick += Next;
		UIEventListener.Get(gameView.boostBt).onClick += Next;
		UIEventListener.Get(gameView.retryBt).onClick += Retry;
	}
	
	public override void Show()
	{
		base.Show();
		
		if (gameView.starBoom)
		{
			gameView.starBoom.SetActiveRecursively(false);
		}
		
		
		int curLvl = GlobalData.level;
		
		LevelData level = CSVData.instance.levelData[curLvl];
		
		PlayerData playerData = Singleton<GameDataManager>.Instance.playerData;
		
		LevelMissionData[] missionData = CSVData.instance.levelMissionData;
		gameView.missionTxts[0].text = missionData[0].mission;
		
		// Mission IDs in level data are 1-based rows of levelMissionData, and each mission text
		// takes the target value as its format argument.
		string text_mission = missionData[level.mission2 - 1].mission;
		gameView.missionTxts[1].text = string.Format(text_mission, level.v2);
		
		text_mission = missionData[level.mission3 - 1].mission;
		gameView.missionTxts[2].text = string.Format(text_mission, level.v3);
		
		// Bit 0 is the win, bit 1 the second mission and bit 2 the third; missions count only on a
		// win.
		int starMask = 0;

		if (ResultWin.win)
		{
			starMask = 1;
			
			if (FinishedMission(level.mission2, level.v2))
			{
				starMask += 2;
			}
			
			if (FinishedMission(level.mission3, level.v3))
			{
				starMask += 4;
			}
			
			// Progress moves only when the frontier level is won, capped at 50. A win on a level
			// whose index mod 5 is 4, such as 4 or 9, also opens the next chapter, capped at 10.
			if (curLvl == playerData.currentLevel)
			{
				playerData.currentLevel++;
				if (playerData.currentLevel > 50)
				{
					playerData.currentLevel = 50;
				}
				
				if(curLvl%5 == 4)
				{
					playerData.currentChapter++;
					if (playerData.currentChapter > 10)
					{
						playerData.currentChapter = 10;
					}
				}
			}
			
			// level stars
			int oldMask = Singleton<GameDataManager>.Instance.playerData.levelStar[curLvl];
			int oldStarNum = GetStarNum(oldMask); // older star
			
			// Stars are OR-merged, so a replay never loses earlier stars, and only the newly
			// earned count goes to the chapter total: an old 0b011 with a new 0b101 gives 0b111,
			// adding one star.
			oldMask |= starMask;
			Singleton<GameDataManager>.Instance.playerData.levelStar[curLvl] = oldMask;
			
			int starNum = GetStarNum(oldMask);
			if (starNum > oldStarNum)
			{
				int chapter = GlobalData.GetChapterFromLevel();
				Singleton<GameDataManager>.Instance.playerData.chapterStar[chapter] += (starNum - oldStarNum);
			}
			// Analytics use the 1-based level number; a first win is a win on a level that had no
			// saved stars.
			Platform.FlurryLogEventMap("Story Mode", "Level_Win", (GlobalData.level + 1).ToString());
			if(oldStarNum == 0)
			{
				Platform.FlurryLogEventMap("Story Mode", "Level_FirstWin", (GlobalData.level + 1).ToString());
			}
			
		}
		else
		{
			Platform.FlurryLogEventMap("Story Mode", "Level_Fail", (GlobalData.level + 1).ToString());
		}
		
		gameView.ShowStar(starMask);
		
		if(ResultWin.win)
		{
			gameView.menuBt.SetActiveRecursively(false);
			gameView.retryBt.SetActiveRecursively(false);
		}
		else
		{
			gameView.nextBt.SetActiveRecursively(false);
		}
		
		int blueScore = GameManager.instance.gameSession.blueScores;
		int redScore = GameManager.instance.gameSession.redScores;
		gameView.ShowBlueNum(blueScore);
		gameView.ShowRedNum(redScore);
		
		
		if (ResultWin.win)
		{
			gameView.silverKuLou.active = false;
		}
		else
		{
			gameView.goldKuLou.active = false;
		}
		
		if (TutorialManager.isInTut)
		{
			gameView.boostBt.SetActiveRecursively(false);
		}
		
		Singleton<GameDataManager>.Instance.Save();
	}
	
	int GetStarNum(int v)
	{
		int count = 0;
		for (int i = 0; i < 3; ++i)
		{
			if ((v & (1<< i))!= 0)
			{
				++count;
			}
		}
		return count;
	}
	
	/// <summary>
	/// Missions 7 to 11 use fixed thresholds and ignore v; mission 6 and unknown IDs never count as
	/// finished.
	/// </summary>
	public static bool FinishedMission(int missionIdx, int v)
	{
		CarData data = Singleton<CarManager>.Instance.playerController.carData;
		switch (missionIdx)
		{
		case 2: // score
			return data.goal >= v;
		case 3: // crash
			return data.crash >= v;
		case 4: // damage
			return data.damage >= v;
		case 5: // first touch goal
			return data.firstTouch >= v;
		case 6: // speed
			return false;
		case 7:
			return data.goal >= 3;
		case 8:
			return data.maxKill >= 2;
		case 9:
			return data.maxKill >= 3;
		case 10:
			return data.maxKill >= 4;
		case 11:
			return data.maxKill >= 5;
		case 12: // 比分X-0获胜
			return Singleton<CarManager>.Instance.redAce;
		case 13: // MVP
			return ResultWin.isMyMVP;
		case 14:
			return data.useWeapons >= v;
		case 15:
			return data.die == 0;
		default:
			return false;
		}
	}
	
	/// <summary>
	/// The next, menu and boost buttons all lead here: the tutorial goes to the main window,
	/// otherwise to StoryModeLevelWin, both through the loading scene.
	/// </summary>
	private void Next(GameObject go)
	{
		if(TutorialManager.isInTut)
		{
			UIScene.nextWin = WindowName.MainWin;
		}
		else
		{
			UIScene.nextWin = WindowName.StoryModeLevelWin;
		}
		Loading.LoadToUI();
		
	}
	
	/// <summary>
	/// Reloads the current scene to replay the level.
	/// </summary>
	private void Retry(GameObject go)
	{
		Application.LoadLevel(Application.loadedLevel);
	}
}
