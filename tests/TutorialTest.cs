using UnityEngine;
using Xunit;

// The first-run guide: team choice, the guided match, the garage walk-through; once finished it is not shown again.
public class TutorialTest
{
	/// <summary>
	/// Runs ';'-separated commands in order and returns the screen after the last one.
	/// </summary>
	static string Run(Host h, string commands)
	{
		string screen = null;
		foreach (string c in commands.Split(';')) screen = h.Do(c);
		return screen;
	}

	[Fact]
	public void NewSaveRunsTheGuideOnce()
	{
		Host h = Game.Start(false);
		Assert.Contains("Choose your team", h.Screen());
		// Team 1 is picked here. It is saved as myTeamIdx 1 below.
		Assert.Contains("Drag left button to move", Run(h, "click bg;click team1;click okBt;wait 6.5;click bgCollider;click bgCollider;click bgCollider;click bgCollider"));
		Run(h, "touch 140 230;wait 3;touch up;wait 3;click bgCollider;click propBt;collide Missile Rusty;wait 15;click propBt;collide Missile Rusty;wait 1;click bgCollider");
		Assert.Contains("Hold right button to speed up", Run(h, "touch 140 230;wait 0.5;touch up"));
		Assert.Contains("You Win", Run(h, "press boostBt;wait 1;release boostBt;trigger RedDoor Ball;wait 3"));
		Assert.Contains("Good job bro!", Run(h, "click nextBt;click nextBt;wait 3"));
		Run(h, "click bgCollider;click bgCollider;click bgCollider;click garageBt;click smallBt3;click decor1;click buyBt;wait 3;click bgCollider;click bgCollider;click bgCollider;click bgCollider");
		Run(h, "click matchBt;click storyMode;click chapter0;click level1;click selectWeapon;click ownBt;click closeBt;click nextBt;wait 3");
		PlayerData pd = Singleton<GameDataManager>.Instance.playerData;
		Assert.False(TutorialManager.isInTut);
		// tutorialState 4 marks the guided steps as done, so the team choice is not shown again.
		Assert.Equal(new[] { 1, 4, 0, 1000 }, new[] { pd.myTeamIdx, pd.tutorialState, pd.weaponID, GameDataManager.Instance.CoinNum });
		Assert.DoesNotContain("Choose your team", h.Screen());
		Assert.Empty(Player.Errors);

		// A second start shows the daily bonus, not the team choice.
		h = Host.Start(Application.persistentDataPath);
		Assert.Contains("[DailyBonusWin]", h.Screen());
		// The player-info and lucky-wheel guides each show on their first visit.
		Assert.Contains("This is your level", Run(h, "click closeBt;click playerInfoBt;wait 2"));
		Assert.Contains("Welcome to the vegas!", Run(h, "click bgCollider;click bgCollider;click closeBt;click luckyWheelBt;wait 2"));
		Run(h, "click bgCollider;click bgCollider;click bgCollider");
		// Only the two guides just seen are marked as shown.
		Assert.Equal(new[] { true, true, false, false }, Singleton<GameDataManager>.Instance.playerData.hasTut);
		Assert.False(TutorialManager.isInTut);
		Assert.Empty(Player.Errors);
	}
}
