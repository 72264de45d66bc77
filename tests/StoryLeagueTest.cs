using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Story mode and the league, through the loading scene into a match and back.
public class StoryLeagueTest
{
	static PlayerData Data { get { return Singleton<GameDataManager>.Instance.playerData; } }

	// Plays the match that has just been loaded as the host can: the player's car (Che) touches the ball first and
	// into the red door `goals` times, the clock runs through both halves, and ResultWin's next is clicked.
	static string Play(Host h, int goals)
	{
		// 12 s skips the intro and the countdown.
		h.Wait(12);
		for (int i = 0; i < goals; i++)
		{
			h.Do("collide Ball Che");
			h.Do("trigger RedDoor Ball");
			// Each goal is given 10 s for its replay and kick-off.
			h.Wait(10);
		}
		// The first half is kept at 45 s in all: 2 goals leave 25 s. goals must stay at 4 or under
		// so the wait is not negative.
		h.Wait(45 - 10 * goals);
		Assert.Contains("[GameWin]", h.Do("click bg"));
		h.Wait(52);
		Assert.Contains("[ResultWin]", h.Screen());
		return h.Do("click nextBt");
	}

	[Fact]
	public void StoryLevelIsPlayedThroughLoadingAndItsStarsAndUnlockAreSaved()
	{
		Host h = Game.Menu();
		Assert.Contains("titleTxt: The Black God", h.Do("click storyMode"));
		string s = h.Do("click chapter0");
		Assert.Contains("title: LEVEL 5", s);
		Assert.Contains("typeLabel: SHOT BALLS", s);
		// Level 1 stays locked until level 0 is won.
		Assert.StartsWith("no clickable object", h.Do("click level1"));
		Assert.Contains("mission1: Score 2 goals", h.Do("click level0"));
		h.Do("click selectBoost");
		h.Do("click buyBt");
		Assert.Contains("equipBt: Unequip", h.Do("click ownBt"));
		// The boost costs 300: 2000 becomes 1700.
		Assert.Equal(1700, GameDataManager.Instance.CoinNum);
		h.Do("click closeBt");
		h.Do("click selectWeapon");
		// Without enough currency, buying a weapon opens the shop.
		Assert.Contains("[ShopWin]", h.Do("click buyBt"));
		h.Do("click closeBt");
		h.Do("click closeBt");
		Assert.Contains("[GameWin]", h.Do("click nextBt"));
		Assert.Equal(GameMode.Story, GlobalData.gameMode);
		Assert.Equal(GameType.NormalMatch, GlobalData.gameType);

		s = Play(h, 2);
		Assert.Contains("[LevelResultWin]", s);
		Assert.DoesNotContain("Retry", s);
		Assert.Equal(3, Data.levelStar[0]);
		Assert.Equal(2, Data.chapterStar[0]);
		Assert.Equal(1, Data.currentLevel);
		s = h.Do("click nextBt");
		Assert.Contains("[StoryModeLevelWin]", s);
		Assert.Contains("starNumLabel: 2", s);

		h = Host.Start(Application.persistentDataPath);
		h.Do("click closeBt");
		Assert.Contains("starNum: 2", h.Do("click storyMode"));
		h.Do("click chapter0");
		// After a restart, level 2 is still locked; only level 1 was opened.
		Assert.StartsWith("no clickable object", h.Do("click level2"));
		Assert.Contains("titleTxt: LEVEL 2", h.Do("click level1"));
		h.Do("click nextBt");
		s = Play(h, 0);
		// A lost level offers Retry and unlocks nothing.
		Assert.Contains("retryBt: Retry", s);
		Assert.Equal(1, Data.currentLevel);
		Assert.Contains("[GameWin]", h.Do("click retryBt"));
		// Retry loads the match scene directly, with the same level.
		Assert.Equal(2, Application.loadedLevel);
		Assert.Equal(1, GlobalData.level);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void ChapterBoxOpensAtFifteenStarsAndPaysOnce()
	{
		Host h = Game.Menu();
		h.Do("click storyMode");
		h.Do("click chapter0");
		Assert.StartsWith("no clickable object", h.Do("click claim"));
		h.Do("click backBt");
		Data.chapterStar[0] = 15; // as five levels won with every mission would leave it
		h.Do("click chapter0");
		int coins = GameDataManager.Instance.CoinNum;
		Assert.Contains("thingNameLabel: x1000", h.Do("click claim"));
		Assert.Equal(coins + 1000, GameDataManager.Instance.CoinNum);
		Assert.Equal(3, Data.wheelCoin);
		h.Do("click bgBt");
		Assert.StartsWith("no clickable object", h.Do("click claim"));
		h.Do("click backBt");
		h.Do("click chapter0");
		Assert.StartsWith("no clickable object", h.Do("click claim"));
		Assert.Equal(coins + 1000, GameDataManager.Instance.CoinNum);
		Assert.Empty(Player.Errors);
	}

	/// <summary>
	/// These are the eight team indexes of the first four matches, used to tell one draw from
	/// another.
	/// </summary>
	static int[] Teams(MatchInfo[] m) { return m.Take(4).SelectMany(i => new[] { i.teamIdx1, i.teamIdx2 }).ToArray(); }

	[Fact]
	public void LeagueCupIsDrawnPlayedWonAndPaidOnceOrLost()
	{
		Host h = Game.Menu();
		h.Do("click leagueBt");
		Assert.Contains("name: Revolutionary", h.Do("click menuButton0"));
		int[] drawn = Teams(Data.normalMatchCup);
		h.Do("click resetBt");
		h.Do("click yesBt");
		// Resetting draws the cup again.
		Assert.NotEqual(drawn, Teams(Data.normalMatchCup));
		int coins = GameDataManager.Instance.CoinNum;
		string s = null;
		for (int match = 0; match < 6; match++)
		{
			h.Do("click nextBt");
			Assert.Contains("ruleTxt: Regular Match", h.Screen());
			h.Do("click nextBt");
			s = Play(h, 1);
			Assert.Contains("[ChampionShipWin]", s);
			if (match == 1)
			{
				Assert.Equal(3, Data.cup1State);
				h.Do("click backBt");
				h.Do("click menuButton1");
				h.Do("click backBt");
				// Leaving for the other cup and coming back keeps the draw that is in play.
				Assert.Equal(2, Regex.Matches(h.Do("click menuButton0"), "Revolutionary").Count);
			}
		}
		// After six wins the prize of 2000 is paid once. Opening the cup again pays nothing more.
		Assert.Equal(9, Data.cup1State);
		Assert.Contains("screwsLabel: x2000", s);
		Assert.DoesNotContain("nextBt", s);
		Assert.Equal(coins + 2000, GameDataManager.Instance.CoinNum);
		h.Do("click bgBt");
		h.Do("click backBt");
		Assert.Contains("cupsNum: x1", h.Screen());
		h.Do("click menuButton0");
		Assert.Equal(coins + 2000, GameDataManager.Instance.CoinNum);

		h.Do("click resetBt");
		h.Do("click yesBt");
		// Two lost matches end the run with no next match and no prize.
		for (int match = 0; match < 2; match++)
		{
			h.Do("click nextBt");
			h.Do("click nextBt");
			s = Play(h, 0);
		}
		Assert.Equal(2, Data.normalMatchCup[0].score2);
		Assert.DoesNotContain("nextBt", s);
		Assert.Equal(coins + 2000, GameDataManager.Instance.CoinNum);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void LoadingSavesThenLoadsTheNextSceneWithItsBarFollowing()
	{
		Host h = Game.Menu();
		h.Do("click storyMode");
		h.Do("click chapter0");
		h.Do("click level0");
		h.Do("click selectBoost");
		h.Do("click buyBt");
		h.Do("click ownBt");
		h.Do("click closeBt");
		string save = Application.persistentDataPath + "/abf2e34b";
		// Equipping the boost alone does not write the save.
		Assert.Equal(-1, ((PlayerData)DataHelper.Load(save)).boostID);
		// The click is sent directly, so the loading can be stepped in 0.02 s ticks.
		h.Find("nextBt").SendMessage("OnClick");
		h.Wait(0.02f);
		Assert.Equal(1, Application.loadedLevel);
		UISprite bar = ((Loading)Object.FindObjectOfType(typeof(Loading))).loadingBar;
		h.Wait(0.02f);
		// The loading scene writes the save before it loads the next scene.
		Assert.Equal(0, ((PlayerData)DataHelper.Load(save)).boostID);
		Assert.Equal(0f, bar.fillAmount);
		h.Wait(0.02f);
		// The bar reads 0 on one tick and 0.9 on the next, when the match scene is in.
		Assert.Equal(0.9f, bar.fillAmount);
		Assert.Equal(2, Application.loadedLevel);
		Assert.NotNull(GameManager.instance);
		Assert.Empty(Player.Errors);
	}
}
