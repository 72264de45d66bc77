/*
 * Drives the garage screen, where the player previews items on tabs 0 to 5 (car, rocket, tyre,
 * decoration, boost fire, weapon) and buys or equips them. Show refreshes the equipped battle
 * power and hides the buy, own and equip buttons. It then lays out the tabs, asks the tab's item
 * collection to show its item and draws the stat sliders. Buying or equipping writes the chosen ID
 * into the shared player data, then CalcCurrentV recomputes the capped stats and ShowSelectTabItem
 * redraws. The static currentTab and the preview IDs held by UIScene carry the selection between
 * calls.
 */
using UnityEngine;


public class GarageWin : WindowBase
{
	/// <summary>
	/// These caps limit the summed loadout stats in CalcCurrentV and are the slider denominators in
	/// ShowSlides; for example, 3000 HP fills 3000 / 4500 ≈ 0.67 of the first slider.
	/// </summary>
	public const float MAX_HP = 4500;
	public const float MAX_V  =  150;
	public const float MAX_N2O = 400;
	
	internal GarageView gameView;
	private Transform[] cacheSmallTrans;
	/// <summary>
	/// It is static, so the chosen tab survives the window being hidden and shown again.
	/// </summary>
	public static int currentTab = 0;
	
	/// <summary>
	/// Battle power of the equipped loadout, refreshed by GetCarBP; SetBPScore shows it beside the
	/// value of the previewed loadout.
	/// </summary>
	private int carBp;
	private float currentHP;
	private float currentV;
	private float currentN2O;
	
	public override void Show()
	{
		base.Show();
		// The equipped BP must be current before ShowSelectTabItem, because SetBPScore compares
		// against it.
		GetCarBP();
		// ShowBuy, ShowOwn and ShowEquip each leave exactly one of these three buttons visible
		// afterwards.
		HideAllBts();
		ShowTab();
		ShowSelectTabItem();
		// The sale popup opens only outside the tutorial, when a sale may be shown and the garage
		// has not shown it yet.
		if (!TutorialManager.isInTut && Singleton<GameDataManager>.Instance.CouldShowSale() && !Singleton<GameDataManager>.Instance.HaveShowSaleGarage())
		{
			Singleton<UIManager>.Instance.ShowPopWin(WindowName.SaleWin, true);
		}
		
	}
	public override void OnEscape()
	{
		Match(null);
	}
	
	/// <summary>
	/// Activates the current tab's content and large button and shows the small buttons of the
	/// other tabs, stacked at 62-unit steps, with those after the current tab moved down a further
	/// 18. With currentTab 1, tab 0 sits at 0 and tab 3 at -3 * 62 - 18 = -204. It then turns the
	/// car model and chooses the weapon or car preview.
	/// </summary>
	public void ShowTab()
	{
		for (int i = 0; i < gameView.content.Length; i++)
		{
			if (i != currentTab)
			{
				gameView.content[i].SetActiveRecursively(false);
				gameView.bigBt[i].SetActiveRecursively(false);
				gameView.smallBt[i].SetActiveRecursively(true);
				if (i < currentTab)
				{
					gameView.smallBt[i].transform.SetLocalPositionY(- i * 62);
				}
				else
				{
					gameView.smallBt[i].transform.SetLocalPositionY(- i * 62 - 18);
				}
			}
			else
			{
				gameView.content[i].SetActiveRecursively(true);
				gameView.bigBt[i].SetActiveRecursively(true);
				gameView.smallBt[i].SetActiveRecursively(false);
			}
		}
		
		// Tabs 0, 2 and 3 turn the car forward, 1 and 4 turn it back, and tab 5 rotates it to 10.
		if (currentTab == 0 || currentTab == 2 || currentTab == 3)
		{
			Singleton<UIScene>.Instance.carRotation.MoveForwardRotation();
		}
		else if (currentTab == 1 || currentTab == 4)
		{
			Singleton<UIScene>.Instance.carRotation.MoveBackRotation();
		}
		else if (currentTab == 5)
		{
			Singleton<UIScene>.Instance.carRotation.RotationToTarget(10);
		}
		
		// The weapon tab shows the weapon and its description; every other tab shows the car, with
		// the boost fire on tab 4 only.
		if (currentTab == 5)
		{
			Singleton<UIScene>.Instance.ShowWeapon();
			ShowWeaponInfo();
		}
		else
		{
			ShowSpecialPower();
			gameView.ShowItemInfo(false);
			Singleton<UIScene>.Instance.ShowCar();
			if (currentTab == 4)
			{
				Singleton<UIScene>.Instance.ShowBoostFire(true);
			}
			else
			{
				Singleton<UIScene>.Instance.ShowBoostFire(false);
			}
		}
	}
	
	/// <summary>
	/// The weapon ID from UIScene indexes weaponData directly.
	/// </summary>
	public void ShowWeaponInfo()
	{
		int weaponIdx = Singleton<UIScene>.Instance.currentWeaponID;
		WeaponData data = CSVData.instance.weaponData[weaponIdx];
		gameView.ShowItemInfo(data.describe);
	}
	
	/// <summary>
	/// Only some items carry special text: car ID 5, rocket and tyre ID 6 (row 5, since those IDs
	/// are 1-based), and decoration IDs from 8 up. Tab 4 matches no case. An empty result hides the
	/// info panel.
	/// </summary>
	public void ShowSpecialPower()
	{
		if (currentTab == 5)
		{
			return;
		}
		string special = "";
		switch (currentTab)
		{
		case 0:
			if (Singleton<UIScene>.Instance.currentCarID == 5)
			{
				special = CSVData.instance.carItemData[5].special;
			}
			break;
		case 1:
			if (Singleton<UIScene>.Instance.currentVentID == 6)
			{
				special = CSVData.instance.rocketData[5].special;
			}
			break;
		case 2:
			if (Singleton<UIScene>.Instance.currentWheelID == 6)
			{
				special = CSVData.instance.tyreData[5].special;
			}
			break;
		case 3:
			if (Singleton<UIScene>.Instance.currentOrID >= 8)
			{
				special = CSVData.instance.decorData[Singleton<UIScene>.Instance.currentOrID-1].special;
			}
			break;
		}
		if (special != string.Empty)
		{
			gameView.ShowItemInfo(special);
		}
		else
		{
			gameView.ShowItemInfo(false);
		}
	}
	
	public void ShowSelectTabItem()
	{
		SetBPScore();
		gameView.itemsCollects[currentTab].ShowItem();
		ShowSlides();
	}
	
	/// <summary>
	/// Computes the BP of the previewed car, wheel, vent and decoration and passes it with the
	/// equipped carBp, so the view can show both.
	/// </summary>
	public void SetBPScore()
	{
		int nextBp = Singleton<GameDataManager>.Instance.GetBPValue(Singleton<UIScene>.Instance.currentCarID ,
		                                                            Singleton<UIScene>.Instance.currentWheelID , 
		                                                            Singleton<UIScene>.Instance.currentVentID , 
		                                                            Singleton<UIScene>.Instance.currentOrID);
		gameView.SetBPValue(carBp,nextBp);
	}
	
	public void GetCarBP()
	{
		PlayerData playerData = Singleton<GameDataManager>.Instance.playerData;
		carBp = Singleton<GameDataManager>.Instance.GetBPValue(playerData.carID,playerData.wheelID,playerData.ventID,playerData.orID);
	}
	
	/// <summary>
	/// Each small tab button is routed to ItemButtonClick, which finds its tab by comparing
	/// objects. CalcCurrentV runs here so the stat fields hold values before the first ShowSlides.
	/// </summary>
	protected override void Register()
	{
		gameView = (GarageView)view;
		UIEventListener.Get(gameView.matchBt).onClick += Match;
		UIEventListener.Get(gameView.buyBt).onClick += BuyBtClick;
		UIEventListener.Get(gameView.ownBt).onClick += OwnBtClick;
		for (int i = 0; i < gameView.smallBt.Length; i++)
		{
			UIEventListener.Get(gameView.smallBt[i]).onClick += ItemButtonClick;
		}
		
		CalcCurrentV();
	}
	
	/// <summary>
	/// If the clicked object matches no small button, currentTab is unchanged; either way the whole
	/// window is rebuilt through Show.
	/// </summary>
	void ItemButtonClick(GameObject go)
	{
		for (int i = 0; i < gameView.smallBt.Length; i++)
		{
			if (gameView.smallBt[i] == go)
			{
				currentTab = i;
				break;
			}
		}
		Show();
	}
	
	/// <summary>
	/// The clicked object is not used, which is why OnEscape can pass null.
	/// </summary>
	public void Match(GameObject go)
	{
		Singleton<UIManager>.Instance.ChangeToNextWin(WindowName.MainWin);
		Singleton<UIScene>.Instance.ShowMainWin();
	}
	
	/// <summary>
	/// Hides the equip and own buttons and passes the price type and amount to the view.
	/// </summary>
	public  void ShowBuy(int type,int num)
	{
		if (!gameView.buyBt.active)
		{
			gameView.buyBt.SetActiveRecursively(true);
		}
		
		gameView.equipBt.SetActiveRecursively(false);
		gameView.ownBt.SetActiveRecursively(false);
		
		gameView.ShowBuy(type,num);
	}

	public void ShowOwn()
	{
		gameView.buyBt.SetActiveRecursively(false);
		gameView.equipBt.SetActiveRecursively(false);
		
		if (!gameView.buyBt.active)
			gameView.ownBt.SetActiveRecursively(true);
	}	
	
	public void ShowEquip()
	{
		gameView.buyBt.SetActiveRecursively(false);
		
		if (!gameView.equipBt.active)
		{
			gameView.equipBt.SetActiveRecursively(true);
		}
		gameView.ownBt.SetActiveRecursively(false);
	}	
	
	public void HideAllBts()
	{
		gameView.buyBt.SetActiveRecursively(false);
		gameView.equipBt.SetActiveRecursively(false);
		gameView.ownBt.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Charges for the item previewed on the current tab: a unit of 0 takes coins, any other unit
	/// takes gems, and nothing is spent if the balance is below cost. On success the item is
	/// recorded as bought and becomes the equipped item.
	/// </summary>
	void BuyBtClick(GameObject 	go)
	{
		bool bSuccess = false;
		// Remembers which currency was needed, so a failed purchase opens the shop on the matching
		// tab; a tab outside 0 to 5 leaves this true and bSuccess false.
		bool gold = true;
		if (currentTab == 0)
		{
			int carID = Singleton<UIScene>.Instance.currentCarID;
			// Car IDs index carItemData directly, while rocket, tyre and decoration IDs below are
			// 1-based and are reduced by one.
			CarItemData data = CSVData.instance.carItemData[carID];
			if (data.unit == 0)
			{
				gold = true;
				if (Singleton<GameDataManager>.Instance.CoinNum >= data.cost)
				{
					Singleton<GameDataManager>.Instance.CoinNum -= data.cost;
					bSuccess = true;
				}
			}
			else
			{
				gold = false;
				if (Singleton<GameDataManager>.Instance.GemNum >= data.cost)
				{
					Singleton<GameDataManager>.Instance.GemNum -= data.cost;
					bSuccess = true;
				}
			}
			
			if (bSuccess)
			{
				Singleton<GameDataManager>.Instance.playerData.carID = carID;
				Singleton<GameDataManager>.Instance.playerData.BoughtCar(carID);
				Singleton<AudioManager>.Instance.PlayUnlock();
				Singleton<UIScene>.Instance.PlayBuyCarEffect();
			}
		}
		else if(currentTab == 1)
		{
			int ventID = Singleton<UIScene>.Instance.currentVentID;
			RocketData data = CSVData.instance.rocketData[ventID - 1];
			if (data.unit == 0)
			{
				gold = true;
				if (Singleton<GameDataManager>.Instance.CoinNum >= data.cost)
				{
					Singleton<GameDataManager>.Instance.CoinNum -= data.cost;
					bSuccess = true;
				}
			}
			else
			{
				gold = false;
				if (Singleton<GameDataManager>.Instance.GemNum >= data.cost)
				{
					Singleton<GameDataManager>.Instance.GemNum -= data.cost;
					bSuccess = true;
				}
			}
			
			if (bSuccess)
			{
				Singleton<GameDataManager>.Instance.playerData.ventID = ventID;
				Singleton<GameDataManager>.Instance.playerData.BoughtRocket(ventID);
			}
		}
		else if(currentTab == 2)
		{
			int wheelID = Singleton<UIScene>.Instance.currentWheelID;
			TyreData data = CSVData.instance.tyreData[wheelID - 1];
			
			if (data.unit == 0)
			{
				gold = true;
				if (Singleton<GameDataManager>.Instance.CoinNum >= data.cost)
				{
					Singleton<GameDataManager>.Instance.CoinNum -= data.cost;
					bSuccess = true;
				}
			}
			else
			{
				gold = false;
				if (Singleton<GameDataManager>.Instance.GemNum >= data.cost)
				{
					Singleton<GameDataManager>.Instance.GemNum -= data.cost;
					bSuccess = true;
				}
			}
			
			if (bSuccess)
			{
				Singleton<GameDataManager>.Instance.playerData.wheelID = wheelID;
				Singleton<GameDataManager>.Instance.playerData.BoughtTyre(wheelID);
			}
		}
		else if(currentTab == 3)
		{
			int orID = Singleton<UIScene>.Instance.currentOrID;
			DecorData data = CSVData.instance.decorData[orID - 1];
			if (data.unit == 0)
			{
				gold = true;
				if (Singleton<GameDataManager>.Instance.CoinNum >= data.cost)
				{
					Singleton<GameDataManager>.Instance.CoinNum -= data.cost;
					bSuccess = true;
				}
			}
			else
			{
				gold = false;
				if (Singleton<GameDataManager>.Instance.GemNum >= data.cost)
				{
					Singleton<GameDataManager>.Instance.GemNum -= data.cost;
					bSuccess = true;
				}
			}
			
			if (bSuccess)
			{
				Singleton<GameDataManager>.Instance.playerData.orID = orID;
				Singleton<GameDataManager>.Instance.playerData.BoughtOr(orID);
			}
		}
		else if (currentTab == 4)
		{
			int fireID = Singleton<UIScene>.Instance.currentFireID;
			// Fire and weapon IDs also index their tables directly; fire ownership is set straight
			// in the hasBoughtFire array.
			FireData data = CSVData.instance.fireData[fireID];
			if (data.unit == 0)
			{
				gold = true;
				if (Singleton<GameDataManager>.Instance.CoinNum >= data.cost)
				{
					Singleton<GameDataManager>.Instance.CoinNum -= data.cost;
					bSuccess = true;
				}
			}
			else
			{
				gold = false;
				if (Singleton<GameDataManager>.Instance.GemNum >= data.cost)
				{
					Singleton<GameDataManager>.Instance.GemNum -= data.cost;
					bSuccess = true;
				}
			}
			
			if (bSuccess)
			{
				Singleton<GameDataManager>.Instance.playerData.fireID = fireID;
				Singleton<GameDataManager>.Instance.playerData.hasBoughtFire[fireID] = true;
			}
		}
		else if(currentTab == 5)
		{
			int weaponIdx = Singleton<UIScene>.Instance.currentWeaponID;
			WeaponData data = CSVData.instance.weaponData[weaponIdx];
			if (data.unit == 0)
			{
				gold = true;
				if (Singleton<GameDataManager>.Instance.CoinNum >= data.cost)
				{
					Singleton<GameDataManager>.Instance.CoinNum -= data.cost;
					bSuccess = true;
				}
			}
			else
			{
				gold = false;
				if (Singleton<GameDataManager>.Instance.GemNum >= data.cost)
				{
					Singleton<GameDataManager>.Instance.GemNum -= data.cost;
					bSuccess = true;
				}
			}
			
			if (bSuccess)
			{
				Singleton<GameDataManager>.Instance.playerData.weaponID = weaponIdx;
				Singleton<GameDataManager>.Instance.playerData.BoughtWeapon(weaponIdx);
			}
		}
		
		// When funds are short, the shop popup opens and the loadout stays as it was.
		if (!bSuccess)
		{
			if(gold)
				ShopWin.SetCoinTab();
			else
				ShopWin.SetGemTab();
			
			Singleton<UIManager>.Instance.ShowPopWin(WindowName.ShopWin, true);
		}
		else
		{
			// A purchase changes the equipped loadout, so its BP is recomputed before the redraw
			// below.
			GetCarBP();
			if (currentTab ==  0)
			{
				Singleton<AudioManager>.Instance.PlayUnlock();
			}
			else
			{
				Singleton<AudioManager>.Instance.Equip();
			}
		}
		
		CalcCurrentV();
		ShowSelectTabItem();
	}
	
	/// <summary>
	/// Equips the previewed item of the current tab without charging, then refreshes BP, stats and
	/// display in the same order as after a purchase.
	/// </summary>
	void OwnBtClick(GameObject go)
	{
		if (currentTab == 0)
		{
			Singleton<GameDataManager>.Instance.playerData.carID = Singleton<UIScene>.Instance.currentCarID;
		}
		else if (currentTab == 1)
		{
			Singleton<GameDataManager>.Instance.playerData.ventID = Singleton<UIScene>.Instance.currentVentID;
		}
		else if (currentTab == 2)
		{
			Singleton<GameDataManager>.Instance.playerData.wheelID = Singleton<UIScene>.Instance.currentWheelID;
		}
		else if (currentTab == 3)
		{
			Singleton<GameDataManager>.Instance.playerData.orID = Singleton<UIScene>.Instance.currentOrID;
		}
		else if (currentTab == 4)
		{
			Singleton<GameDataManager>.Instance.playerData.fireID = Singleton<UIScene>.Instance.currentFireID;
		}
		else if(currentTab == 5)
		{
			Singleton<GameDataManager>.Instance.playerData.weaponID = Singleton<UIScene>.Instance.currentWeaponID;
		}
		
		GetCarBP();
		CalcCurrentV();
		ShowSelectTabItem();
	}
	
	/// <summary>
	/// Sums HP, speed and fuel over the equipped car, rocket and tyre, adds the decoration when one
	/// is set, and caps each total. An orID of 0 gives orIdx -1, so no decoration is added. For
	/// example, HP of 2000 + 1500 + 1200 = 4700 is capped to 4500.
	/// </summary>
	public void  CalcCurrentV()
	{
		int carIdx = Singleton<GameDataManager>.Instance.playerData.carID;
		int ventIdx = Singleton<GameDataManager>.Instance.playerData.ventID - 1;
		int tyreIdx = Singleton<GameDataManager>.Instance.playerData.wheelID - 1;
		int orIdx = Singleton<GameDataManager>.Instance.playerData.orID - 1;
		
		int hp = CSVData.instance.carItemData[carIdx].hp;
		hp += CSVData.instance.rocketData[ventIdx].hp;
		hp += CSVData.instance.tyreData[tyreIdx].hp;
		if (orIdx >= 0)
		{
			hp += CSVData.instance.decorData[orIdx].hp;
		}
		currentHP = Mathf.Min(hp, MAX_HP);
		int v = CSVData.instance.carItemData[carIdx].speed;
		v += CSVData.instance.rocketData[ventIdx].speed;
		v += CSVData.instance.tyreData[tyreIdx].speed;
		if (orIdx >= 0)
		{
			v += CSVData.instance.decorData[orIdx].speed;
		}
		currentV = Mathf.Min(v, MAX_V);
		int n2o = CSVData.instance.carItemData[carIdx].max_fuel;
		n2o += CSVData.instance.rocketData[ventIdx].max_fuel;
		n2o += CSVData.instance.tyreData[tyreIdx].max_fuel;
		if (orIdx >= 0)
		{
			n2o += CSVData.instance.decorData[orIdx].max_fuel;
		}
		currentN2O = Mathf.Min(n2o, MAX_N2O);

	}
	
	/// <summary>
	/// Sets the three sliders (HP, speed, fuel) to the equipped stat fraction plus a change. The
	/// change is the previewed item's stat minus the equipped item's stat of the same kind, so it
	/// can be negative; both are divided by the cap. With currentHP 3000 and a 2200 HP previewed
	/// car against an equipped 2000, slider 0 gets 0.67 and 200 / 4500 ≈ 0.044. Tabs 4 and 5 leave
	/// the sliders untouched.
	/// </summary>
	public void ShowSlides()
	{
		switch (currentTab)
		{
		case 0:
		{
			int playerId = Singleton<GameDataManager>.Instance.playerData.carID;
			int selectId = Singleton<UIScene>.Instance.currentCarID;
			
			float boostHp = CSVData.instance.carItemData[selectId].hp - CSVData.instance.carItemData[playerId].hp;
			gameView.SetSlider(0, currentHP / MAX_HP, boostHp / MAX_HP);
			
			float boostV = CSVData.instance.carItemData[selectId].speed - CSVData.instance.carItemData[playerId].speed;
			gameView.SetSlider(1, currentV / MAX_V, boostV / MAX_V);
			
			float boostN2o = CSVData.instance.carItemData[selectId].max_fuel - CSVData.instance.carItemData[playerId].max_fuel;
			gameView.SetSlider(2, currentN2O / MAX_N2O,boostN2o / MAX_N2O);
		}
			break;
		case 1:
		{
			int playerId = Singleton<GameDataManager>.Instance.playerData.ventID - 1;
			int selectId = Singleton<UIScene>.Instance.currentVentID - 1;
			
			float boostHp = CSVData.instance.rocketData[selectId].hp - CSVData.instance.rocketData[playerId].hp;
			gameView.SetSlider(0, currentHP / MAX_HP, boostHp / MAX_HP);
			
			float boostV = CSVData.instance.rocketData[selectId].speed - CSVData.instance.rocketData[playerId].speed;
			gameView.SetSlider(1, currentV / MAX_V, boostV / MAX_V);
			
			float boostN2o = CSVData.instance.rocketData[selectId].max_fuel - CSVData.instance.rocketData[playerId].max_fuel;
			gameView.SetSlider(2, currentN2O / MAX_N2O,boostN2o / MAX_N2O);
		}
			break;
		case 2:
		{
			int playerId = Singleton<GameDataManager>.Instance.playerData.wheelID - 1;
			int selectId = Singleton<UIScene>.Instance.currentWheelID - 1;
			
			float boostHp = CSVData.instance.tyreData[selectId].hp - CSVData.instance.tyreData[playerId].hp;
			gameView.SetSlider(0, currentHP / MAX_HP, boostHp / MAX_HP);
			
			float boostV = CSVData.instance.tyreData[selectId].speed - CSVData.instance.tyreData[playerId].speed;
			gameView.SetSlider(1, currentV / MAX_V, boostV / MAX_V);
			
			float boostN2o = CSVData.instance.tyreData[selectId].max_fuel - CSVData.instance.tyreData[playerId].max_fuel;
			gameView.SetSlider(2, currentN2O / MAX_N2O,boostN2o / MAX_N2O);
		}
			break;
		case 3:
		{
			// A decoration ID of 0 becomes -1 here, marking an empty slot, and the branches below
			// never index decorData with it.
			int playerId = Singleton<GameDataManager>.Instance.playerData.orID - 1;
			int selectId = Singleton<UIScene>.Instance.currentOrID - 1;
			
			if (playerId < 0 && selectId < 0)
			{
				gameView.SetSlider(0,currentHP / MAX_HP,0);
				gameView.SetSlider(1,currentV / MAX_V,0);
				gameView.SetSlider(2,currentN2O / MAX_N2O,0);
			}
			else if (playerId >= 0)
			{
				// An empty preview counts as 0, so previewing no decoration against an equipped
				// one shows a negative change.
				float boostHp = (selectId >= 0 ? CSVData.instance.decorData[selectId].hp : 0) - CSVData.instance.decorData[playerId].hp;
				gameView.SetSlider(0,currentHP / MAX_HP,boostHp / MAX_HP);
				
				float boostV = (selectId >= 0 ? CSVData.instance.decorData[selectId].speed : 0) - CSVData.instance.decorData[playerId].speed;
				gameView.SetSlider(1,currentV / MAX_V,boostV / MAX_V);
				
				float boostN2o = (selectId >= 0 ? CSVData.instance.decorData[selectId].max_fuel : 0) - CSVData.instance.decorData[playerId].max_fuel;
				gameView.SetSlider(2,currentN2O / MAX_N2O,boostN2o / MAX_N2O);
			}
			else
			{
				// With nothing equipped, the change is the previewed decoration's full stat.
				float boostHp = CSVData.instance.decorData[selectId].hp;
				gameView.SetSlider(0,currentHP / MAX_HP,boostHp / MAX_HP);
				
				float boostV = CSVData.instance.decorData[selectId].speed;
				gameView.SetSlider(1,currentV / MAX_V,boostV / MAX_V);
				
				float boostN2o = CSVData.instance.decorData[selectId].max_fuel;
				gameView.SetSlider(2,currentN2O / MAX_N2O,boostN2o / MAX_N2O);
			}
		}
			break;
		}
	}
	
}
