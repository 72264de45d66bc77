using System.Linq;
using UnityEngine;
using Xunit;

// A match runs: the start of each game type, the clock and halves, goals, pause and the result.
public class MatchTest
{
	static GameWinView View { get { return GameManager.instance.gameWin.gameView; } }
	static CarManager Cars { get { return Singleton<CarManager>.Instance; } }

	[Fact]
	public void EachGameTypeStartsOnItsPitchWithBothTeamsItsBallsTheIntroAndTheCountdown()
	{
		string[] pitchNames = { "Weststeel Factory", "Weststeel Factory-SP", "Highland Arena-SP" };
		foreach (int level in new[] { 0, 2, 4 }) // normal match on pitch 1, shot balls on pitch 3, deathmatch on pitch 4
		{
			Host h = Game.Menu();
			h.Do("click garageBt");
			h.Do("click closeBt");
			h.Do("click smallBt2");
			h.Do("click tyre2");
			h.Do("click buyBt");
			// The garage's yellow bar is a fraction of MAX_HP. Scaled back, it is the health the
			// bought tyre should bring into the match, checked to one decimal below.
			float hp = ((GarageWin)Singleton<UIManager>.Instance.GetWindowByName(WindowName.GarageWin)).gameView.slider_yellow[0].value * GarageWin.MAX_HP;
			Game.Level(level, h);
			// level / 2 maps levels 0, 2 and 4 to indexes 0, 1 and 2, here and in the ball counts
			// below.
			Assert.Contains("animLabel: " + pitchNames[level / 2], h.Do("wait 4"));
			PitchInfo pitch = Singleton<PitchManager>.Instance.pitchInfo;
			Assert.Equal(level == 4 ? "Pitch02(Clone)" : "Pitch01(Clone)", pitch.name);
			Assert.Equal(level == 2, pitch.lift && pitch.lift.gameObject.activeSelf);
			Assert.Equal(level == 4, pitch.redSolidDoor.activeSelf && pitch.blueSolidDoor.activeSelf);
			Assert.Equal(new[] { 1, 9, 0 }[level / 2], Object.FindObjectsOfType(typeof(Ball)).Length);
			Assert.IsType<JoysticCarController>(Cars.playerController);
			Assert.Equal(Singleton<GameDataManager>.Instance.playerData.carID, Cars.playerController.carSetup.carIndex);
			Assert.Equal(hp, Cars.playerController.carSetup.carBlood, 1);
			Assert.Equal(5, Cars.blueTeamC.Concat(Cars.redTeamC).OfType<AICarController>().Count());
			string count = "";
			// This polls every 0.1 s, up to 150 times (15 s), until play starts. A sprite is
			// appended only when it differs from the last one kept, so many frames of "3" add one
			// "3". A null sprite becomes "", which every string ends with, so it adds nothing.
			for (int i = 0; i < 150 && GameManager.instance.gameState != GameState.Playing; i++)
			{
				h.Wait(0.1f);
				string s = View.uiStateSprite.spriteName ?? "";
				if (!count.EndsWith(s)) count += s;
			}
			Assert.Equal("321", count);
			Assert.Equal("go", View.uiStateSprite2.spriteName);
			// The red car's place is taken before the clock runs, so a change proves the AI
			// drives.
			Vector3 red = Cars.redTeam[0].position;
			// About 2.5 s after kick-off a 1:30 clock reads 1:27. The deathmatch clock reads 1:57.
			Assert.Contains(level == 4 ? "time: 1:57" : "time: 1:27", h.Do("wait 2.5"));
			Assert.NotEqual(red, Cars.redTeam[0].position);
			Assert.Empty(Player.Errors);
		}
	}

	[Fact]
	public void ClockCountsDownStopsAtHalfTimeWithTheScoreAndTheSecondHalfRunsToTheEnd()
	{
		Host h = Game.Menu();
		h.Do("click storyMode");
		h.Do("click chapter0");
		h.Do("click level0");
		h.Do("click nextBt");
		string s = h.Do("wait 9");
		Assert.Contains("time: 1:30", s);
		Assert.Contains("firstHalfLabel: First Half", s);
		// "1:2" is a prefix, so any of 1:20 to 1:29 passes.
		Assert.Contains("time: 1:2", h.Do("wait 3"));
		h.Do("collide Ball Che");
		h.Do("trigger RedDoor Ball");
		Assert.Contains("time: 0:4", h.Do("wait 40"));
		s = h.Do("wait 3");
		Assert.Contains("[HalfTimeWin]", s);
		Assert.Contains("blueScore: 1", s);
		Assert.Contains("redScore: 0", s);
		// At half time the clock stays frozen at 0:45, half of 1:30.
		Assert.Equal("0:45", View.time.text);
		// The first click on the background keeps the half-time window up. Only a click after the
		// 2 s wait closes it.
		Assert.Contains("[HalfTimeWin]", h.Do("click bg"));
		h.Wait(2);
		s = h.Do("click bg");
		Assert.Contains("firstHalfLabel: Second Half", s);
		Assert.Contains("time: 0:45", s);
		// Through the second-half countdown the clock holds at 0:45.
		Assert.Contains("time: 0:45", h.Do("wait 3"));
		Assert.Equal("1", View.uiStateSprite.spriteName);
		Assert.Contains("time: 0:44", h.Do("wait 1.5"));
		Assert.Equal("go", View.uiStateSprite2.spriteName);
		Assert.Contains("time: 0:00", h.Do("wait 44"));
		Assert.Contains("[ResultWin]", h.Do("wait 2.5"));
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void GoalScoresForTheOtherTeamThenSlowMotionReplayAndKickOffAndAGoalInTheReplayDoesNotCount()
	{
		Host h = Game.Level(0);
		h.Wait(12);
		GameSession session = GameManager.instance.gameSession;
		// a goal listener that unregisters itself: it and the one after it each hear the goal once
		int heard = 0;
		EventManager.EventDelegate once = null;
		once = () => { heard++; EventManager.Instance.UnregisterListener(GameEvent.Game_Goal, once); };
		EventManager.Instance.RegisterListener(GameEvent.Game_Goal, once);
		EventManager.Instance.RegisterListener(GameEvent.Game_Goal, () => heard += 10);
		h.Do("collide Ball Che");
		h.Do("trigger RedDoor Ball");
		// 11 is 1 from the listener that removes itself plus 10 from the next one. Removing itself
		// during the dispatch must not make the next listener be skipped.
		Assert.Equal(11, heard);
		Assert.Equal("B1", View.blueNumSprites[0].spriteName);
		Assert.Equal("R0", View.redNumSprites[0].spriteName);
		Assert.Equal("GOAL01", View.uiStateSprite2.spriteName);
		Assert.Equal(1, Cars.playerController.carData.goal);
		h.Wait(0.1f);
		// Just after a goal the game runs in slow motion. The time scale is back at 1 once the
		// replay shows.
		Assert.True(Time.timeScale < 0.5f);
		Assert.Contains("replayBg: Replay", h.Do("wait 2"));
		Assert.Equal(1f, Time.timeScale);
		// A goal during the replay changes neither the score nor the scorer's goal count.
		h.Do("trigger RedDoor Ball");
		Assert.Equal(1, session.blueScores);
		Assert.Equal(1, Cars.playerController.carData.goal);
		Assert.Contains("pauseBt: Pause", h.Do("click replayBg"));
		PitchInfo pitch = Singleton<PitchManager>.Instance.pitchInfo;
		// Kick-off puts the red car back within 3 units of its start. The ball is dropped high
		// over the centre line.
		Assert.True((Cars.redTeam[0].position - pitch.redStartPos[0].position).magnitude < 3);
		Vector3 ball = Singleton<PitchManager>.Instance.ballTrans.position;
		Assert.True(Mathf.Abs(ball.x) < 2 && ball.y > 25 && ball.z == 0);
		// The blue door scores for red, the team whose door it is not.
		h.Do("trigger BlueDoor Ball");
		Assert.Equal("R1", View.redNumSprites[0].spriteName);
		Assert.Equal(1, session.redScores);
		Assert.Contains("replayBg: Replay", h.Do("wait 2"));
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void PauseStopsTheClockResumeRunsItAndQuitGoesToTheMenu()
	{
		Host h = Game.Level(0);
		h.Wait(13);
		string time = View.time.text;
		Assert.Contains("[PauseWin]", h.Do("click pauseBt"));
		h.Wait(3);
		Assert.Equal(time, View.time.text);
		Assert.Contains("[GameWin]", h.Do("click resumeBt"));
		h.Wait(2);
		Assert.NotEqual(time, View.time.text);
		// Escape opens the pause window with the time scale at 0. A second escape resumes at 1.
		Assert.Contains("[PauseWin]", h.Do("key escape"));
		Assert.Equal(0f, Time.timeScale);
		Assert.Contains("[GameWin]", h.Do("key escape"));
		Assert.Equal(1f, Time.timeScale);
		h.Do("click pauseBt");
		h.Do("click quitBt");
		Assert.Contains("[MainWin]", h.Do("wait 1"));
		// Quitting from pause gives the time scale back to 1, so the menu does not stay frozen.
		Assert.Equal(1f, Time.timeScale);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void ResultShowsLoseRowsAndTheRedMvpThenQuickPlayGoesToTheMenu()
	{
		Host h = Game.Menu();
		GlobalData.gameMode = GameMode.QuickPlay;
		GlobalData.gameType = GameType.NormalMatch;
		GlobalData.PitchIdx = 2;
		Loading.LoadToGame();
		h.Wait(12);
		CarBase redCar = Cars.redTeamC[1];
		string red = redCar.name;
		// Che scores once and the red car twice, so the player loses 1:2 and the red car is the
		// MVP.
		foreach (string car in new[] { "Che", red, red })
		{
			h.Do("collide Ball " + car);
			h.Do(car == "Che" ? "trigger RedDoor Ball" : "trigger BlueDoor Ball");
			h.Wait(2);
			h.Do("click replayBg");
		}
		// 42 s ends the first half. After the half-time window, 52 s covers the second half and
		// the result.
		h.Wait(42);
		h.Do("click bg");
		string s = h.Do("wait 52");
		Assert.Contains("lose: You Lose", s);
		Assert.DoesNotContain("You Win", s);
		Assert.False(ResultWin.win);
		Assert.False(ResultWin.isMyMVP);
		ResultWinView v = ((ResultWin)Singleton<UIManager>.Instance.GetWindowByName(WindowName.ResultWin)).gameView;
		Assert.Equal(new[] { "Che", "1000", "1", "0", "0" }, new[] { v.blueDatas[0].nameTxt, v.blueDatas[0].scoresTxt, v.blueDatas[0].goalTxt, v.blueDatas[0].killTxt, v.blueDatas[0].damageTxt }.Select(l => l.text));
		CarData d = redCar.carData; // the AI's weapons may have dealt damage
		Assert.Equal(new[] { red, d.GetScore().ToString(), "2", d.crash.ToString(), d.damage.ToString() }, new[] { v.redDatas[1].nameTxt, v.redDatas[1].scoresTxt, v.redDatas[1].goalTxt, v.redDatas[1].killTxt, v.redDatas[1].damageTxt }.Select(l => l.text));
		Assert.True(v.redDatas[1].mvpSprite.enabled);
		Assert.False(v.blueDatas[0].mvpSprite.enabled);
		Assert.Equal(1, Singleton<GameDataManager>.Instance.playerData.goalsAchieve);
		h.Do("click nextBt");
		Assert.Contains("[MainWin]", h.Do("wait 1"));
		Assert.Empty(Player.Errors);
	}
}
