using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The game starts; the main menu, the garage, the shop, the sale, settings and achievements, exit.
public class MenuTest
{
	static PlayerData Data { get { return Singleton<GameDataManager>.Instance.playerData; } }

	// Starts the game, closes the daily bonus that a new save pops up, and opens the garage, closing its sale.
	static Host Garage()
	{
		Host host = Game.Menu();
		// The sale pops up on the first garage visit of a new save. It must be closed before
		// garage buttons can be clicked.
		Assert.Contains("[SaleWin]", host.Do("click garageBt"));
		host.Do("click closeBt");
		return host;
	}

	[Fact]
	public void StartShowsTheMainMenuAndASecondStartWhatTheFirstSaved()
	{
		Host host = Game.Start();
		string screen = host.Screen();
		Assert.Contains("[MainWin]", screen);
		Assert.Contains("coinTxt: 2000", screen);
		Assert.Contains("gemTxt: 0", screen);
		Assert.Contains("[DailyBonusWin]", screen);
		host.Do("click closeBt");
		host.Do("click garageBt");
		host.Do("click closeBt");
		host.Do("click smallBt2");
		host.Do("click tyre2");
		// 2000 start coins less the tyre's 1500 leaves 500.
		Assert.Contains("coinTxt: 500", host.Do("click buyBt"));
		host.Do("key escape");
		host.Do("click closeBt");
		Assert.Contains("[ExitWin]", host.Do("key escape"));
		host.Do("click yesBt");
		Assert.True(host.Quit);
		Assert.Empty(Player.Errors);

		// A new start on the same data path reads the save, so coins and the bought wheel carry
		// over.
		host = Host.Start(Application.persistentDataPath);
		Assert.Contains("coinTxt: 500", host.Do("click closeBt"));
		Assert.True(Data.hasBoughtWheel[2]);
		Assert.Empty(Player.Errors);

		// a file that holds something other than the game's save is refused, not built
		string other = Application.persistentDataPath + "/other";
		DataHelper.Save(new System.Collections.Hashtable(), other);
		Assert.Throws<System.Runtime.Serialization.SerializationException>(() => DataHelper.Load(other));
	}

	[Fact]
	public void GaragePreviewsBuysWithGemsOrOpensTheShopAndEquips()
	{
		Host host = Garage();
		host.Do("click smallBt0");
		string screen = host.Do("click car3");
		Assert.Contains("buyNumTxt: 150", screen);
		Assert.Contains("gem: gems", screen);
		// The preview shows the current 150 with the car's +200. After the purchase it reads 350.
		Assert.Contains("bpLabel: 150(+200)", screen);
		GarageView view = ((GarageWin)Singleton<UIManager>.Instance.GetWindowByName(WindowName.GarageWin)).gameView;
		// Car 3's bars are 1200 and 2200 of 4500, compared to four decimals.
		Assert.Equal(1200f / 4500, view.slider_yellow[0].value, 4);
		Assert.Equal(2200f / 4500, view.slider_blue[0].value, 4);

		// With 0 gems, buying opens the shop on its gem tab and buys nothing.
		screen = host.Do("click buyBt");
		Assert.Contains("[ShopWin]", screen);
		Assert.Contains("bigTab1: Gems", screen);
		Assert.False(Data.hasBoughtCar[3]);
		host.Do("click closeBt");

		Platform.Instance.OnPurchaseSuccess("gold_999");
		screen = host.Do("click buyBt");
		// Gems start at 0. The car costs 150 and 150 remain, so the pack credited 300.
		Assert.Contains("gemTxt: 150", screen);
		Assert.Contains("equipBt: Equipped", screen);
		Assert.Contains("bpLabel: 350", screen);
		Assert.True(Data.hasBoughtCar[3]);
		Assert.Equal(3, Data.carID);

		Assert.Contains("ownBt: Equip", host.Do("click car0"));
		Assert.Contains("equipBt: Equipped", host.Do("click ownBt"));
		Assert.Equal(0, Data.carID);

		// each item bought keeps its own got-flag: the last decor and the second weapon too
		Platform.Instance.OnPurchaseSuccess("gold_1999");
		host.Do("click smallBt3");
		host.Do("click decor10");
		host.Do("click buyBt");
		host.Do("click smallBt5");
		host.Do("click weapon1");
		host.Do("click buyBt");
		Assert.True(Data.hasBoughtOrnament[10] && Data.hasBoughtWeapon[1]);
		Assert.Equal(3, Data.HasGetWheelItem.Count(b => b));
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void ShopPacksAskTheStoreAndOnlyItsCallbackCredits()
	{
		Host host = Garage();
		Assert.Contains("bigTab1: Gems", host.Do("click buy_gem"));
		Assert.Contains("bigTab0: Screws", host.Do("click smallTab0"));
		// Clicking a pack only asks the store. Coins stay at 2000 until the callback.
		Assert.Contains("coinTxt: 2000", host.Do("click screws0/bt"));

		Platform.Instance.OnPurchaseSuccess("coin_199");
		// The callback credits 5000: 2000 becomes 7000.
		Assert.Contains("coinTxt: 7000", host.Do("wait 1"));
		string screen = host.Do("key escape");
		Assert.Contains("[GarageWin]", screen);
		Assert.DoesNotContain("[ShopWin]", screen);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void SalePopsInTheGarageOnceADayWithin48Hours()
	{
		Host host = Game.Menu();
		string screen = host.Do("click garageBt");
		Assert.Contains("[SaleWin]", screen);
		Assert.Contains("salePriceLabel: $4.99", screen);
		// The countdown starts one second into a 48-hour window.
		Assert.Matches("countDown: 47:59:\\d\\d", screen);
		// Buying the sale goes to the store. Coins and car ownership stay as they were.
		Assert.Contains("coinTxt: 2000", host.Do("click buyBt"));
		Assert.False(Data.hasBoughtCar[3]);
		screen = host.Do("click closeBt");
		Assert.Contains("[GarageWin]", screen);
		Assert.DoesNotContain("[SaleWin]", screen);

		host.Do("click matchBt");
		host.Do("click closeBt");
		// Going back to the garage the same day does not show the sale again.
		Assert.DoesNotContain("[SaleWin]", host.Do("click garageBt"));

		// The first entry is put 49 hours back, past the 48-hour window. The last sale shown is a
		// day back, so the once-a-day rule alone would allow it. Only the window hides it.
		PlayerPrefs.SetString("EnterTick", DateTime.Now.AddHours(-49).ToString("yyyy-MM-dd HH:mm:ss"));
		PlayerPrefs.SetString("SaleGarage", DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd HH:mm:ss"));
		host = Host.Start(Application.persistentDataPath);
		host.Do("click closeBt");
		Assert.DoesNotContain("[SaleWin]", host.Do("click garageBt"));
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void SettingsToggleTheSavedSettingAndAchievementsPayAReachedTierOnce()
	{
		Host host = Game.Menu();
		Assert.Contains("[SettingWin]", host.Do("click settingBt"));
		host.Do("click music");
		host.Do("click sfx");
		host.Do("click notification");
		PlayerGameSetting setting = Singleton<GameDataManager>.Instance.gameSetting;
		Assert.False(setting.isMusicOn || setting.isSoundOn || setting.isNotificationOn);
		Assert.False(Singleton<AudioManager>.Instance.isMusicOn || Singleton<AudioManager>.Instance.isSoundOn);
		host.Do("click music");
		Assert.True(setting.isMusicOn && Singleton<AudioManager>.Instance.isMusicOn);
		Assert.DoesNotContain("[SettingWin]", host.Do("click closeBt"));

		Platform.Instance.OnPurchaseSuccess("gold_199");
		string screen = host.Do("click cupBt");
		// Each achievement row has one content label, so 21 labels are 21 rows.
		Assert.Equal(21, screen.Split("contentLabel:").Length - 1);
		Assert.Contains("progressLabel: 50/50", screen);
		// The reached tier pays 1000: 2000 becomes 3000. Once paid, its button is no longer
		// clickable.
		Assert.Contains("coinTxt: 3000", host.Do("click rewardBt"));
		Assert.StartsWith("no clickable object", host.Do("click rewardBt"));
		Assert.Equal(3000, GameDataManager.Instance.CoinNum);
		Assert.Empty(Player.Errors);
	}

	[Fact]
	public void EscapeOnTheMainMenuAsksToExit()
	{
		Host host = Game.Menu();
		Assert.Contains("[ExitWin]", host.Do("key escape"));
		Assert.DoesNotContain("[ExitWin]", host.Do("click noBt"));
		host.Do("key escape");
		host.Do("click yesBt");
		Assert.True(host.Quit);
		Assert.Empty(Player.Errors);
	}
}
