/*
 * Shows one achievement row: progress toward the current tier's target, stars for tiers already
 * claimed, a description, a category logo and a reward button. Init reads the tier from the
 * player's achievementState (0 to 2 for the next tier, higher meaning all three done). It picks
 * that tier's target and reward from the achievement table and compares them with the counter
 * GetAchievementNum returns. Claiming through the button advances the tier, pays the reward in
 * coins or gems and calls Init again to redraw. The static IsFinished and its helpers run the same
 * test without a row, letting callers check whether any of the 21 achievements has a claimable
 * tier.
 */
using UnityEngine;

/// <summary>
/// AchievementItem.cs
/// ui for each achievement item
/// </summary>
public class AchievementItem : MonoBehaviour {
	public UISprite logo;
	public GameObject[] bgStars;
	public GameObject[] fgStars;
	public UILabel contentLabel;
	public UISprite rewardUnitSprite;
	public GameObject completeLabelObj;
	public UILabel rewardNumLabel;
	public UISlider progressSlider;
	public UILabel progressLabel;
	public GameObject rewardBt;
	public UISprite btSprite;
	public UIButtonScale btScale;
	public Collider btCollider;
	public GameObject selectObj;
	
	/// <summary>
	/// Table row this item shows; the claim handler reads it to know which achievement to advance.
	/// </summary>
	int currentIdx;
	/// <summary>
	/// Reward of the tier shown, set by Init and paid out by GetAchieveReward.
	/// </summary>
	int rewardNum;
	
	/// <summary>
	/// Logo sprites by category, indexed by category - 1, so categories 1 to 5 are expected.
	/// </summary>
	string[] logoName = 
	new string[]{
		"chengjiu1",
		"chengjiu2",
		"chengjiu3",
		"chengjiu4",
		"chengjiu5"
		
	};
	
	public void Init(int idx)
	{
		currentIdx = idx;
		
		//get playerdata, idx - progress, achievement - each progress (v)
		PlayerData playerData = Singleton<GameDataManager>.Instance.playerData;
		AchievementData achievementData = CSVData.instance.achievementData[idx];
		AchievementTypeData typeData = CSVData.instance.achievementTypeData[idx];
		
		// Current value of the tracked counter, for example coins collected for row 0.
		int achievementNum = GetAchievementNum(idx);
		
		int achievementV = 0;
		int starsNum = 0;
		int btState = 0;
		if (playerData.achievementState[idx] == 0)
		{
			//not finished
			achievementV = achievementData.v1;
			rewardNum = achievementData.r1;		
		}
		else if (playerData.achievementState[idx] == 1)
		{
			//the first is finished
			achievementV = achievementData.v2;
			starsNum = 1;
			rewardNum = achievementData.r2;
		}
		else if (playerData.achievementState[idx] == 2)
		{
			//the second is finished
			achievementV = achievementData.v3;
			rewardNum = achievementData.r3;
			starsNum = 2;
		}
		else
		{
			//the progress is all finished
			achievementV = achievementData.v3;
			// A fully finished row shows the last target as its progress, so the slider is full
			// and the label reads v3/v3.
			achievementNum = achievementV;
			starsNum = 3;
			btState = 2;
		}
		
		//check the button state
		if (btState == 0 && achievementV <= achievementNum)
		{
			btState = 1;
		}
		
		SetSlide(achievementNum, achievementV);
		SetStar(starsNum);
		SetContent(typeData.type, achievementV);
		SetLogo(typeData.category - 1);
		SetButton(btState, achievementData.unit, rewardNum);
		
	}
	
	/// <summary>
	/// Determines whether the achievement is finished.
	/// </summary>
	/// <returns>
	/// <c>true</c> if this instance is achievement finished; otherwise, <c>false</c>.
	/// </returns>
	public static bool IsAchievementFinished()
	{
		bool isFinished = false;
		
		// Checks rows 0 to 20, the 21 counters GetAchievementNum maps, and stops at the first
		// claimable one.
		for (int i = 0; i < 21; ++i)
		{
			if (IsFinished (i))
			{
				isFinished = true;
				break;
			}
		}
		return isFinished;
	}
	
	public static int GetFirstAchievementFinished()
	{
		for (int i = 0; i < 21; ++i)
		{
			if (IsFinished (i))
			{
				return i;
			}
		}
		
		// Returns -1 when no row has a claimable tier.
		return -1;	
	}
	
	/// <summary>
	/// Determines whether this instance is finished the specified idx.
	/// </summary>
	/// <returns>
	/// <c>true</c> if this instance is finished the specified idx; otherwise, <c>false</c>.
	/// </returns>
	/// <param name='idx'>
	/// If set to <c>true</c> idx.
	/// </param>
	public static bool IsFinished(int idx)
	{
		//get playerdata, idx - progress, achievement - each progress (v)
		PlayerData playerData = Singleton<GameDataManager>.Instance.playerData;
		AchievementData achievementData = CSVData.instance.achievementData[idx];
		int achievementNum = GetAchievementNum(idx);
		
		// Returns true only when the next unclaimed tier's target is met; rows past their third
		// tier return false.
		int achievementV = 0;
		if (playerData.achievementState[idx] == 0)
		{
			achievementV = achievementData.v1;
		}
		else if (playerData.achievementState[idx] == 1)
		{
			achievementV = achievementData.v2;
		}
		else if (playerData.achievementState[idx] == 2)
		{
			achievementV = achievementData.v3;
		}
		else
		{
			//the progress is all finished
			return false;
		}
		
		if (achievementV <= achievementNum)
		{
			return true;
		}
		
		return false;
	}
	
	public static int GetAchievementNum(int idx)
	{
		PlayerData playerData = Singleton<GameDataManager>.Instance.playerData;
		
		// Cases are idx + 1, so row 0 maps to coins collected and row 20 to boosts used; any other
		// index counts as 0.
		switch (idx + 1)
		{
			case 1:
				return playerData.coinGet;
			case 2:
				return playerData.gemsGet;
			case 3:
				return playerData.carGet;
			case 4:
				return playerData.tyreGet;
			case 5:
				return playerData.rocketGet;
			case 6:
				return playerData.orGet;
			case 7:
				return playerData.weaponGet;
			case 8:
				return playerData.currentChapter;
			case 9:
				return playerData.cup1;
			case 10:
				return playerData.cup2;
			case 11: 
				// Total stars over the first ten chapters.
				int starNum = 0;
				for (int i = 0; i < 10; ++i)
				{
					starNum += playerData.chapterStar[i];
				}
				return starNum;
			case 12:
				return playerData.currentLevel;
			case 13:
				return playerData.dailyTaskFinished;
			case 14:
				return playerData.luckWheelTimes;
			case 15:
				return playerData.maxBP;
			case 16:
				return playerData.matchesFinished;
			case 17:
				return playerData.goalsAchieve;
			case 18:
				return playerData.opponentCrash;
			case 19:
				return playerData.mvpAchieve;
			case 20:
				return playerData.dieTimes;
			case 21:
				return playerData.boostUsed;
			default:
				return 0;
		}
	}
		
	
	public void SetSlide(int progress, int goal)
	{
		// Fraction of the goal reached; for example, 30 of 50 gives 0.6 and the label 30/50.
		progressSlider.value = (float)progress / goal;
		progressLabel.text = progress.ToString() + "/" + goal.ToString();
	}
	
	public void SetStar(int starsNum)
	{
		// Lights the first starsNum stars: a value of 2 lights stars 0 and 1 and leaves star 2 as
		// background only.
		for (int i = 0; i < 3; i ++)
		{
			if (i < starsNum)
			{
				bgStars[i].active = false;
				fgStars[i].active = true;
			}
			else
			{
				bgStars[i].active = true;
				fgStars[i].active = false;
			}
		}
	}
	
	public void SetContent(string fstr, int v)
	{
		// The type text is a format string whose {0} receives the target value.
		contentLabel.text = string.Format(fstr, v);
	}
	
	public void SetLogo(int type)
	{
		logo.spriteName = logoName[type];
	}
	
	/// <summary>
	/// st 0 shows the reward on a disabled yellow button, 1 enables the blue claim button, and 2
	/// hides the reward and shows the complete label; unit 0 means coins, anything else gems.
	/// </summary>
	public void SetButton(int st, int unit = 0, int num = 0)
	{
		if (st == 0)//doing
		{
			completeLabelObj.active = false;
			rewardUnitSprite.spriteName = unit == 0 ? "luoshi" : "zhuanshi";
			GameTools.AdjustSprite(rewardUnitSprite, 800);
			rewardNumLabel.text = num.ToString();
			btCollider.enabled = false;
			btScale.enabled = false;
			btSprite.spriteName = "biankuang1_yellow";
			selectObj.active = false;
		}
		else if(st == 1)//finished
		{
			completeLabelObj.active = false;
			rewardUnitSprite.spriteName = unit == 0 ? "luoshi" : "zhuanshi";
			GameTools.AdjustSprite(rewardUnitSprite, 800);
			rewardNumLabel.text = num.ToString();
			btCollider.enabled = true;
			btScale.enabled = true;
			btSprite.spriteName = "biankuang1_lan";
			selectObj.active = true;
			
			UIEventListener bt = rewardBt.GetComponent<UIEventListener>();
			// The click handler is attached only when the listener is first added, so repeated
			// Init calls do not stack handlers.
			if (bt == null)
			{
				bt = rewardBt.AddComponent<UIEventListener>();
				bt.onClick += GetAchieveReward;
			}			
		}
		else if(st == 2)//complete
		{
			completeLabelObj.active = true;
			rewardUnitSprite.gameObject.active = false;
			rewardNumLabel.gameObject.active = false;
			btCollider.enabled = false;
			btScale.enabled = false;
			btSprite.spriteName = "biankuang1_yellow";
			selectObj.active = false;
		}
	
	}
	
	void GetAchieveReward(GameObject go)
	{
		PlayerData playerData = Singleton<GameDataManager>.Instance.playerData;
		
		int num = currentIdx;
		AchievementData achievementData = CSVData.instance.achievementData[num];
		// Advancing the state moves the row to its next tier before the redraw below.
		playerData.achievementState[currentIdx] += 1;
		
		//unit =0, it is coin; unit = 1, is gem
		if (achievementData.unit == 0)
		{	
			Singleton<AudioManager>.Instance.GetScrew();
			Singleton<GameDataManager>.Instance.CoinNum += rewardNum;
		}
		else
		{	
			Singleton<AudioManager>.Instance.GetGem();
			Singleton<GameDataManager>.Instance.GemNum += rewardNum;
		}
		Init(num);
		Singleton<UIManager>.Instance.GetWindowByName(WindowName.AchievementWin).Show();
	}
}
