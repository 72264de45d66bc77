/*
 * Shows a two-tier limited-time sale offer, where the tier comes from the stored saleIdx. Register
 * hooks the close and buy buttons and the purchase listener. Show sets the tier's item, price text
 * and countdown. OnBuy starts a purchase for that tier. OnPurcasePackageSuccess maps the returned
 * sku to a tier and passes it to AddSaleThings, which grants and equips the items and adds coins.
 */
using UnityEngine;
using System;

public class SaleWin : WindowBase
{
	internal SaleView gameView;
	DateTime endTick;
	TimeSpan timeSpan;
	
	int currentIdx;
	
	/// <summary>
	/// Static flag. Setting it to false hides the remaining-time object for the next Show only,
	/// because Show sets it back to true.
	/// </summary>
	internal static bool showLeftTime = true;
	
	protected override void Register ()
	{
		base.Register ();
		
		gameView = (SaleView)(this.view);
		
		UIEventListener.Get (gameView.closeBt).onClick += OnClose;
		UIEventListener.Get (gameView.buyBt).onClick += OnBuy;
		
		Platform.Instance.RegisterOnPurchaseListener (OnPurcasePackageSuccess);
	}
	
	public override void Show ()
	{
		base.Show ();
		
		currentIdx = Singleton<GameDataManager>.Instance.gameSetting.saleIdx;
		
		gameView.ShowItem (currentIdx);
		
		// The offer ends a fixed time after the enter tick: 48 hours for tier 0 and 96 hours for
		// any other tier.
		endTick = GameDataManager.GetEnterTick ().AddHours (currentIdx == 0 ? 48 : 96);
		
		gameView.countDown.StartShow (gameObject, endTick);
		
		if (!showLeftTime) {
			gameView.leftTimeObj.SetActiveRecursively (false);
		}
		showLeftTime = true;
		gameView.salePriceLabel.text = currentIdx == 0 ? "$4.99" : "$19.99";
		
		Platform.FlurryLogEventMap ("LTO", "LTO_Show", "1");
	}
	
	/// <summary>
	/// Adds the sale things.
	/// </summary>
	/// <param name='idx'>
	/// Idx.
	/// </param>
	public void AddSaleThings (int idx)
	{
		// Tier 0 grants and equips car 3, tyre 4 and rocket 4, plus 2400 coins. Any other idx
		// takes the second branch.
		if (idx == 0) {
			Singleton<GameDataManager>.Instance.playerData.BoughtCar (3);
			Singleton<GameDataManager>.Instance.playerData.carID = 3;
			
			Singleton<GameDataManager>.Instance.playerData.BoughtTyre (4);
			Singleton<GameDataManager>.Instance.playerData.wheelID = 4;
			
			Singleton<GameDataManager>.Instance.playerData.BoughtRocket (4);
			Singleton<GameDataManager>.Instance.playerData.ventID = 4;
			
			Singleton<GameDataManager>.Instance.CoinNum += 2400;
		} else {
			Singleton<GameDataManager>.Instance.playerData.BoughtCar (4);
			Singleton<GameDataManager>.Instance.playerData.carID = 4;
			
			Singleton<GameDataManager>.Instance.playerData.BoughtTyre (5);
			Singleton<GameDataManager>.Instance.playerData.wheelID = 5;
			
			Singleton<GameDataManager>.Instance.playerData.BoughtRocket (5);
			Singleton<GameDataManager>.Instance.playerData.ventID = 5;
			
			Singleton<GameDataManager>.Instance.CoinNum += 15000;
		}
		// Reloads the player car so the newly equipped parts appear.
		Singleton<UIScene>.Instance.LoadPlayerCar ();
	}
	
	void OnClose (GameObject go)
	{
		Hide ();
	}
	
	void OnBuy (GameObject go)
	{
		Platform.FlurryLogEventMap ("LTO", "LTO_Buy", "1");

		// The good id is 12 plus the tier, so tier 0 buys 12 and tier 1 buys 13.
		Platform.buyGood (12 + currentIdx);
	}
	
	public void OnPurcasePackageSuccess (string skuId)
	{
		Platform.FlurryLogEventMap ("LTO", "LTO_success", "1");
		Platform.FlurryLogEventMap ("LTO", "LTO_Level", (Singleton<GameDataManager>.Instance.playerData.currentLevel + 1).ToString ());
		
		// Any other sku grants nothing, but the success events above are still logged.
		if (skuId == "sale_499") {
			AddSaleThings (0);
		} else if (skuId == "sale_1999") {
			AddSaleThings (1);
		}	
		
		// Hides the window half a second later, and only while it is still showing.
		if (isShowing) Invoke ("Hide", 0.5f);
	}
}
