/*
 * Serializable save record of a player's currency, equipped item IDs, purchase flags, quests,
 * tournament progress, level stars and play statistics. Each Bought* method does nothing for an
 * item already owned. For a new item it logs a Garage analytics event, sets the item's own
 * purchase flag and a slot in the shared HasGetWheelItem array, and adds one to that kind's count.
 * GetBoost adds to a boost's stock every call, with no ownership check.
 */
using UnityEngine;
using System;



//===============================================================================
[Serializable]
public class PlayerData  
{
	public int coin = 0;
	public int gem = 0;
	public int myTeamIdx = 0;
	public int playerLevel = 0	;
	public int wheelCoin = 0	;
	public int exp = 0	;
	public int tutorialState = 0	;
	
	public int carID = 0;//目前（大家都）买的车ID
	public int wheelID = 1;//轮胎ID
	public int ventID = 1;//喷口ID
	public int orID = -1;//装饰ID
	public int boostID = -1;//场上用的Boost的ID
	public int fireID = 0;//trace的效果ID
	public int weaponID = 0;//装备的武器ID
	
	/// <summary>
	/// Array sizes fix how many item indices each kind has; Bought* and GetBoost index these arrays
	/// directly with the given idx.
	/// </summary>
	public bool[] hasBoughtCar = new bool[8];//有没有买这个车
	public bool[] hasBoughtVent = new bool[7];//有没有买这个喷口
	public bool[] hasBoughtOrnament = new bool[11];//有没有买这个装饰
	public bool[] hasBoughtWheel = new bool[7];//有没有买这个Wheel
	public bool[] hasBoughtFire = new bool[11];//有没有买这个Trace
	public bool[] hasBoughtWeapon = new bool[11];//有没有买这个武器
	
	public int[] boostNum = new int[6];//每个Boost的数量
	
	public int[] dailyQuestType = new int[3];//每日所有任务类型
	public int[] dailyQuestNum = new int[3];//每日所有任务num
	public int[] weeklyQuestType = new int[3];//每周所有任务类型
	public int[] weeklyQuestNum = new int[3];//每周所有任务Num
	
	public string dailyQuestTime;//每日任务产生时间
	public string weeklyQuestTime;//每周任务产生时间
	
	public int[] growQuestState = new int[2];//成长任务状态，0：没有领取或者领取中途就没管了，1：领取了，2：领取完毕
	
	
	public int cup1 = 0;//快速锦标赛各种不同状态的表示量
	
	public int cup2 = 0;//死亡锦标赛各种不同状态的表示量

	
	public bool hasGetReward1 = false;//普通锦标赛领没领状态

	public bool hasGetReward2 = false;//死亡锦标赛领没领状态
	
	public int currentChapter = 0;
	public int currentLevel = 0;
	
	public int currentRewardChapter = 1;//领取关卡奖励中的章节锁定
	public int currentRewardLevel = 1;//领取关卡奖励中的关卡锁定
	public int[] levelStar = new int[50];//关卡星星数目
	public int[] chapterStar = new int[10];//章节星星数目
	public bool[] hasGetChapterBox = new bool[10];//3星奖励领取状态
	
	//上次测试播的关卡
	public int lastFirstPlayLevel = 0;


	public int[] achievementState = new int[21];//成就状态：0：不可领取（未完成），1：可领取，2：已领取
	
	public MatchInfo[] normalMatchCup = new MatchInfo[7];
	public MatchInfo[] deathCup = new MatchInfo[7];
	public int cup1State = -1;//-1 未开启，0 可进入锦标赛， 1 进入失败 ， 3 完成
	public int cup2State = -1;
	
	//金币奖励倍数计算
	public int coinGet = 0;
	public int gemsGet = 0;
	public int orGet = 0;
	
	/// <summary>
	/// These counts start at 1 while orGet starts at 0; each rises only when a Bought* call adds a
	/// newly owned item.
	/// </summary>
	public int carGet = 1;
	public int tyreGet = 1;
	public int rocketGet = 1;
	public int weaponGet = 1;

	public bool[] hasTut = new bool[4];

	//---------统计项区域--------
	public int matchesFinished = 0;
	public int goalsAchieve = 0;
	public int dailyTaskFinished = 0;
	
	public int luckWheelTimes = 0;//玩转盘的次数
	public int maxBP = 0;//最大连进BP数
	
	public int opponentCrash = 0;//撞爆对手次数
	public int mvpAchieve = 0;//拿MVP次数
	
	public int dieTimes = 0;//死亡次数
	
	public int equipTimes = 0;//装备次数
	public int boostUsed = 0;//使用加速器次数
	
	public void BoughtCar(int idx)
	{
		if(hasBoughtCar[idx])
			return ;
		
		// The car event label is idx + 1, e.g. car 2 logs "3"; tyre, rocket and ornament labels
		// use idx as is.
		Platform.FlurryLogEventMap("Garage", "car", (idx + 1).ToString());
		// Cars use HasGetWheelItem slot idx - 1, e.g. car 3 sets slot 2.
		HasGetWheelItem[idx - 1] = true;
		hasBoughtCar[idx] = true;
		carGet ++;
	}
	
	public void BoughtTyre(int idx)
	{
		if(hasBoughtWheel[idx])
			return ;
		
		Platform.FlurryLogEventMap("Garage", "tyre", idx.ToString());
		// Tyres use slot idx + 7, e.g. tyre 2 sets slot 9.
		HasGetWheelItem[idx + 7] = true;
		hasBoughtWheel[idx] = true;
		tyreGet ++;
	}
	
	public void BoughtRocket(int idx)
	{
		if(hasBoughtVent[idx])
			return ;
		
		Platform.FlurryLogEventMap("Garage", "rocket", idx.ToString());
		// Rockets use slot idx + 14.
		HasGetWheelItem[idx + 14] = true;
		hasBoughtVent[idx] = true;
		rocketGet ++;
	}
	
	public void BoughtOr(int idx)
	{
		if(hasBoughtOrnament[idx])
			return ;
		
		Platform.FlurryLogEventMap("Garage", "decor", idx.ToString());
		// Ornaments use slot idx + 21.
		HasGetWheelItem[idx + 21] = true;
		hasBoughtOrnament[idx] = true;
		orGet ++;
	}

	public void BoughtWeapon(int idx)
	{
		if(hasBoughtWeapon[idx])
			return;

		Platform.FlurryLogEventMap("Garage","weapon",(idx + 1).ToString());
		// Weapons use slot idx + 32, and their event label is idx + 1 like cars.
		HasGetWheelItem[idx + 32] = true;
		hasBoughtWeapon[idx] = true;
		weaponGet ++;
	}
	
	public void GetBoost(int idx)
	{
		// Adds one boost of this type per call, with no limit.
		boostNum[idx]++;
		Platform.FlurryLogEventMap("Garage", "boost", (idx + 1).ToString());
	}
	
	
	/// <summary>
	/// Flat flag array of 50 slots shared by all Bought* methods, each item kind written at its own
	/// offset (car -1, tyre +7, rocket +14, ornament +21, weapon +32).
	/// </summary>
	public bool[] HasGetWheelItem = new bool[50];
	
}


/// <summary>
/// One tournament match: two team indices and their scores, kept per round in normalMatchCup and
/// deathCup.
/// </summary>
[Serializable]
public class MatchInfo
{
	public int teamIdx1;
	public int teamIdx2;
	public int score1;
	public int score2;	
}
