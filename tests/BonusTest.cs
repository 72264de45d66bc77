using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The daily bonus, the quests, the player info and the lucky wheel, played through the host.
public class BonusTest
{
	static PlayerData Pd { get { return GameDataManager.Instance.playerData; } }

	//opens the lucky wheel the first time: its guide hint shows, three taps dismiss it
	static void OpenWheel(Host host)
	{
		host.Do("click luckyWheelBt");
		host.Wait(2);
		for (int i = 0; i < 3; i++) host.Do("click bgCollider");
	}

	/// <summary>
	/// Expects no gems or wheel coins first: 130 gems less 10 for one coin leaves 120, and less 90
	/// for ten more leaves 30 with 11 coins.
	/// </summary>
	static void BuyWheelCoins(Host host)
	{
		Platform.Instance.OnPurchaseSuccess("gold_499");//the store's callback: 130 gems paid
		host.Do("click buy1Bt");
		Assert.Equal(1, Pd.wheelCoin);
		Assert.Equal(120, Pd.gem);
		host.Do("click buy10Bt");
		Assert.Equal(11, Pd.wheelCoin);
		Assert.Equal(30, Pd.gem);
	}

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
		// Day one is stored as 0. The -1 default makes a missing key fail.
		Assert.Equal(0, PlayerPrefs.GetInt("BonusCount", -1));
		Assert.Empty(Player.Errors);
		// A second launch on the same save the same day shows no bonus window, and the coins come
		// only from the save.
		host = Host.Start(Application.persistentDataPath);
		Assert.DoesNotContain("[DailyBonusWin]", host.Screen());
		Assert.Equal(coins + 500, Pd.coin);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void QuestsCountGemsSpentAndAFinishedQuestPaysOnce()
	{
		UnityEngine.Random.seed = 2;//the draw then holds gem quests
		Host host = Game.Menu();
		UISprite badge = host.FindAny("quesetNewSprite").GetComponent<UISprite>();
		Assert.False(badge.enabled);
		OpenWheel(host);
		BuyWheelCoins(host);
		host.Do("click closeBt");
		Assert.True(badge.enabled);
		string s = host.Do("click questBt");
		int reward = Regex.Matches(s, "getNum: x(\\d+)").Sum(m => int.Parse(m.Groups[1].Value));
		Assert.True(reward > 0);
		int coins = Pd.coin;
		// Each click claims one finished quest. Six bounds the loop if the button never goes away.
		for (int i = 0; i < 6 && host.Find("getBt") != null; i++)
			s = host.Do("click getBt");
		Assert.Equal(coins + reward, Pd.coin);
		Assert.Contains("done: Done", s);
		host.Do("click closeBt");
		Assert.False(badge.enabled);
		Assert.DoesNotContain("getNum", host.Do("click questBt"));
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void PlayerInfoShowsLevelExperienceAndTheAbilityOfEachLevelReached()
	{
		Host host = Game.Menu();
		string s = host.Do("click playerInfoBt");
		PlayerLevelData[] levels = CSVData.instance.playerLevelData;
		Assert.Contains("levelLabel: Lv.1\n  expLabel: 0/" + levels[0].next_exp, s);
		// One label for the player's own level and one per table row.
		Assert.Equal(levels.Length + 1, Regex.Matches(s, "levelLabel: Lv\\.").Count);
		Assert.Single(Regex.Matches(s, "abilityLabel: " + Regex.Escape(levels[0].content)));
		Assert.Single(Regex.Matches(s, "abilityLabel"));
		host.Wait(2);
		host.Do("click bgCollider");
		host.Do("click bgCollider");
		Assert.DoesNotContain("[PlayerInfoWin]", host.Do("click closeBt"));
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void LuckyWheelSpinCostsACoinAndPaysTheSlotItStopsOn()
	{
		Host host = Game.Menu();
		OpenWheel(host);
		host.Do("click spinBt");
		Assert.Equal(0, Pd.luckWheelTimes);
		BuyWheelCoins(host);
		LuckyWheelView view = Player.Objects().SelectMany(g => g.GetComponents<LuckyWheelView>()).Single();
		int coin = Pd.coin, gem = Pd.gem, boosts = Pd.boostNum.Sum(), parts = Pd.HasGetWheelItem.Count(b => b);
		host.Do("click spinBt");
		Assert.Equal(10, Pd.wheelCoin);
		host.Wait(5);
		// The slot paid is the one under the light. The == operator takes positions within about
		// 1e-5 as equal.
		int i = Array.FindIndex(view.items, t => t.position == view.lightObj.transform.position);
		int num = view.items[i].GetComponent<WheelItem>().num;
		// Slot i on the wheel is row i of the table.
		string type = CSVData.instance.luckyWheelData[i].type;
		// "screws" pay into coin and "coins" into wheelCoin. The 10 is the count left after the
		// spin.
		Assert.Equal(type == "screws" ? coin + num : coin, Pd.coin);
		Assert.Equal(type == "gems" ? gem + num : gem, Pd.gem);
		Assert.Equal(type == "coins" ? 10 + num : 10, Pd.wheelCoin);
		Assert.Equal(type == "boost" ? boosts + 1 : boosts, Pd.boostNum.Sum());
		Assert.Equal(type.StartsWith("equip") || type == "weapon" ? parts + 1 : parts, Pd.HasGetWheelItem.Count(b => b));
		Assert.Equal(1, Pd.luckWheelTimes);
		Assert.Empty(Player.Errors);
	}
}
