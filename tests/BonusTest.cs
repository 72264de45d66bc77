using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Issue 5: the daily bonus, the quests, the player info and the lucky wheel, played through the host.
public class BonusTest
{
	static PlayerData Pd { get { return GameDataManager.Instance.playerData; } }

	[Fact]
	public void DailyBonusPaysDayOneAndIsNotOfferedAgainThatDay()
	{
		Host host = Game.Start();
		Assert.Contains("[DailyBonusWin]", host.Screen());
		int coins = Pd.coin, wheel = Pd.wheelCoin;
		string s = host.Do("click claimBt");
		Assert.Equal(coins + 500, Pd.coin);
		Assert.Equal(wheel + 1, Pd.wheelCoin);
		Assert.Matches("dayTitle: DAY1\\s+claimed: Claimed", s);
		Assert.Null(host.Find("claimBt"));
		Assert.Equal(0, PlayerPrefs.GetInt("BonusCount", -1));
		Assert.Empty(Player.Errors);
		host = Host.Start(Application.persistentDataPath);
		Assert.DoesNotContain("[DailyBonusWin]", host.Screen());
		Assert.Equal(coins + 500, Pd.coin);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void ScratchPlayerInfoHighLevel()
	{
		Host host = Game.Start();
		host.Do("click closeBt");
		Pd.playerLevel = 5; Pd.exp = 3;
		Console.Error.WriteLine(host.Do("click playerInfoBt"));
		host.Wait(1);
		Pd.playerLevel = 25;
		host.Do("click closeBt");
		Console.Error.WriteLine(host.Do("click playerInfoBt"));
		Assert.Empty(Player.Errors);
	}
}
