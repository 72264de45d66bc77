/*
 * One tile of the seven-day daily bonus. The day number is 1-based and picks entries day - 1 from
 * the tables. SetState shows either the claimed look or the pending reward amounts, and Claim
 * grants that day's wheel coins plus its main reward.
 */
using UnityEngine;

public class DailyItem : MonoBehaviour {
	public UISprite selectLight;
	public GameObject bottomShowSelectObj;
	public UISprite mainBg;
	public GameObject itemRewardObj;
	
	public UILabel dayTitle;
	
	public UILabel[] itemNum;
	public UISprite[] uiSprite;
	private int dayIdx;
	private bool isFirstWeek;
	/// <summary>
	/// Wheel coins added on every claim, whichever week it is.
	/// </summary>
	int[] coinNum = new int[] {1,2,1,1,1,1,3};
	int[] typeFirstWeek = new int[] {1, 3, 2, 2, 1, 2,4 };//1,金币；2---宝石 ;3,道具;4车
	int[] numFirstWeek = new int[] {500, 1, 5 ,10,1500 , 20, 1};
	/// <summary>
	/// A second-week type of 0 falls back to the first-week reward for that day. For example, day 2
	/// of week two gives 1000 coins, but day 3 gives the first week's 5 gems.
	/// </summary>
	int[] typeSecondWeek = new int[] {0, 1, 0, 0, 0, 0 ,1};
	int[] numSecondWeek = new int[] {0, 1000, 0, 0, 0, 0, 2500};
	public void SetState(int day, bool claimed, bool first) {
		dayIdx = day;
		isFirstWeek = first;
		this.dayTitle.text = "DAY" + day;

		if (claimed) {
			itemRewardObj.SetActiveRecursively(false);
			mainBg.spriteName = "day" + day;
		
			bottomShowSelectObj.SetActiveRecursively (true);
		} else {
			itemRewardObj.SetActiveRecursively(true);
			bottomShowSelectObj.SetActiveRecursively (false);
			mainBg.spriteName = "kongbai";
			int num = 0;
			if(first|| typeSecondWeek[day -1] == 0)
			{
				num = numFirstWeek[day - 1];
				// The two icons are toggled only on tiles that have exactly two sprites.
				if(uiSprite.Length == 2)
				{
					uiSprite[0].enabled = true;
					uiSprite[1].enabled = false;
				}
			}
			else
			{
				if(uiSprite.Length == 2)
				{
					uiSprite[0].enabled = false;
					uiSprite[1].enabled = true;
				}
				num = numSecondWeek[day - 1];
			}
			itemNum[0].text = "x" + coinNum[day - 1].ToString();
			itemNum[1].text = "x" + num;
		}


	}
	public void Claim()
	{
		PlayerData playerData = GameDataManager.Instance.playerData;
		playerData.wheelCoin += coinNum[dayIdx - 1];
		int type = 0;
		int num = 0;
		if(isFirstWeek || typeSecondWeek[dayIdx-1] == 0)
		{
			type = typeFirstWeek[dayIdx-1];
			num = numFirstWeek[dayIdx-1];
		}
		else
		{
			type = typeSecondWeek[dayIdx-1];
			num = numSecondWeek[dayIdx -1];
		}
		switch(type)
		{
		case 1:
			GameDataManager.Instance.CoinNum += num;
			break;
		case 2:
			GameDataManager.Instance.GemNum += num;
			break;
		// Types 3 and 4 call fixed purchases and ignore num.
		case 3:
			playerData.BoughtOr(3);
			break;
		case 4:
			playerData.BoughtCar(2);
			break;
		}
	}
}
