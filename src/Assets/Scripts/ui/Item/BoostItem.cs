/*
 * One boost entry in the item selection window, showing a description, an icon, the owned count
 * and a button that depends on ownership. Init chooses the button: buy when none are owned, the
 * own button when some are owned, and the equip button when this boost is the equipped one. Their
 * clicks buy, equip and unequip respectively, each changing PlayerData counts and then calling
 * ChildChange on SelectItemWin.
 */
using UnityEngine;

/// <summary>
/// BoostItem.cs
/// select item in the item showcase
/// </summary>
public class BoostItem : MonoBehaviour {
	public GameObject buyBt;
	public GameObject equipBt;
	public GameObject ownBt;
	public UILabel buyNumLabel;
	public UISprite costUnit;
	public UILabel contentLabel;
	public UISprite propSprite;
	public UILabel boostNumLabel;
	
	int currentIdx;
	/// <summary>
	/// Icons by boost index, so indices 0 to 5 are expected.
	/// </summary>
	string[] propsSpriteName = 
	new string[]{
		"boost01",
		"boost02",
		"boost03",
		"boost04",
		"boost05",
		"boost06"
	};	
	
	public void Init(int idx)
	{
		currentIdx = idx;
		PlayerData playerData = Singleton<GameDataManager>.Instance.playerData;
		InstrumentData instrumentData = CSVData.instance.instrumentData[idx];
		SetContent(instrumentData.describe);
		SetPropSprite(idx);
		
		int btState = 0;
		//0, current not contain; 1, can equip; 2, current one is taking
		if (playerData.boostID == idx)
		{
			btState = 2;
		}
		else if (playerData.boostNum[idx] > 0)
		{
			btState = 1;
		}
		
		SetBt(btState, instrumentData.unit, instrumentData.cost);
		SetBoostNum(playerData.boostNum[idx]);
	}
	
	public void SetBoostNum(int num)
	{
		boostNumLabel.text = num.ToString();
	}
	
	public void SetContent(string str)
	{
		contentLabel.text = str;
	}
	
	public void SetPropSprite(int idx)
	{
		propSprite.spriteName = propsSpriteName[idx];
		GameTools.AdjustSprite(propSprite, 90);
	}
	
	public void SetBt(int st, int unit, int value)
	{
		if (st == 0)
		{
			buyBt.SetActiveRecursively(true);
			ownBt.SetActiveRecursively(false);
			equipBt.SetActiveRecursively(false);
			
			costUnit.spriteName = unit == 0 ? "luoshi" : "zhuanshi";
			buyNumLabel.text = value.ToString();
			GameTools.AdjustSprite(costUnit, 40);
			
			// Handlers are attached only the first time each button gets a listener, so repeated
			// Init calls do not add duplicates.
			UIEventListener bt = buyBt.GetComponent<UIEventListener>();
			if (bt == null)
			{
				bt = buyBt.AddComponent<UIEventListener>();
				bt.onClick += Buy;
			}
		}
		else if (st == 1)
		{
			buyBt.SetActiveRecursively(false);
			ownBt.SetActiveRecursively(true);
			equipBt.SetActiveRecursively(false);
			
			UIEventListener bt = ownBt.GetComponent<UIEventListener>();
			if (bt == null)
			{
				bt = ownBt.AddComponent<UIEventListener>();
				bt.onClick += Equip;
			}
		}
		else
		{
			buyBt.SetActiveRecursively(false);
			ownBt.SetActiveRecursively(false);
			equipBt.SetActiveRecursively(true);
			
			UIEventListener bt = equipBt.GetComponent<UIEventListener>();
			if (bt == null)
			{
				bt = equipBt.AddComponent<UIEventListener>();
				bt.onClick += Discard;
			}
		}
		
	}
	
	public void Discard(GameObject go)
	{
		PlayerData data = Singleton<GameDataManager>.Instance.playerData;
	
		
		int currentID = data.boostID;
		// The equipped boost goes back into stock before boostID is cleared to -1, which means
		// none is equipped.
		if (currentID != -1)
		{
			data.boostNum[currentID]++;
		}
		data.boostID = -1;
		
		NotifyParent();
	}
	
	public void Equip(GameObject go)
	{
		PlayerData data = Singleton<GameDataManager>.Instance.playerData;
	
		// Swapping returns the old boost to stock and takes one of this boost: with boost 1
		// equipped, stock[1] at 0 and stock[3] at 2, equipping 3 leaves stock[1] at 1, stock[3] at
		// 1 and boostID at 3.
		int currentID = data.boostID;
		if (currentID >= 0)
		{
			data.boostNum[currentID]++;
		}
		
		data.boostID = currentIdx;
		data.boostNum[currentIdx]--;
		
		NotifyParent();
	}
	
	private void NotifyParent()
	{
		SelectItemWin win = (SelectItemWin)Singleton<UIManager>.Instance.GetWindowByName(WindowName.SelectItem);
		win.ChildChange();
	}
	
	public void Buy(GameObject go)
	{
		bool bought = false;
		bool isCoin = true;
		
		InstrumentData instrumentData = CSVData.instance.instrumentData[currentIdx];	
		
		// unit 0 pays in coins, otherwise gems; the price is subtracted only when the balance
		// covers it.
		if (instrumentData.unit == 0)
		{
			if (Singleton<GameDataManager>.Instance.CoinNum >= instrumentData.cost)
			{
				Singleton<GameDataManager>.Instance.CoinNum -= instrumentData.cost;
				bought = true;
			}
		}
		else
		{
			isCoin = false;
			if (Singleton<GameDataManager>.Instance.GemNum >= instrumentData.cost)
			{
				Singleton<GameDataManager>.Instance.GemNum -= instrumentData.cost;
				bought = true;
			}
		}	
		
		if (bought)
		{
			Singleton<GameDataManager>.Instance.playerData.boostNum[currentIdx]++;
			NotifyParent();
		}
		else
		{
			// When the player is short of money, the shop opens on the tab for the missing
			// currency.
			if (isCoin)
			{
				ShopWin.SetCoinTab();
			}
			else
			{
				ShopWin.SetGemTab();
			}
			
			Singleton<UIManager>.Instance.ShowPopWin(WindowName.ShopWin, false);
			
		}
			
	}
}
