/*
 * Keeps the player's save record and settings in memory for the whole game, loading both from two
 * files under the persistent data path on Awake and writing both back on every coin or gem change,
 * on pause and on destroy. Changes to the currency properties also update lifetime totals, feed
 * daily and weekly quest progress and notify static listeners. PlayerPrefs holds a separate set of
 * timestamps that drive how long the sale offer lasts and whether it was already shown today.
 * Stats like experience and battle power are derived from the CSVData tables.
 */
using UnityEngine;
using System;



[ExecuteInEditMode]
public class GameDataManager : Singleton<GameDataManager> {

	private string PlayerDataFilePath;
	private string SettingDataFilePath;
	public PlayerData playerData;
	public PlayerGameSetting gameSetting;
	
	void Awake(){
		InitPlayerData();
	}
	
	void InitPlayerData(){
		// The paths must be set before any Save call, because Save writes to both fields.
		PlayerDataFilePath = Application.persistentDataPath + "/abf2e34b";
		SettingDataFilePath = Application.persistentDataPath + "/ce23dda1";
		// A null result from Load falls back to a fresh default record, so the rest of the class
		// can assume both objects exist.
		playerData = (PlayerData)DataHelper.Load(PlayerDataFilePath);
		if(playerData == null){
			CreateNewRecord();
		}
		gameSetting = (PlayerGameSetting)DataHelper.Load(SettingDataFilePath);
		if(gameSetting == null){
			gameSetting = new PlayerGameSetting();
		}
	}
	
	public void CreateNewRecord(){
		playerData = new PlayerData();
		// The starting items sit at fixed slots, so vent and wheel slot 1 and the others' slot 0
		// come owned. The new record is only written to disk by a later Save.
		playerData.hasBoughtCar[0] = true;
		playerData.hasBoughtVent[1] = true;
		playerData.hasBoughtWheel[1] = true;
		playerData.hasBoughtFire[0] = true;
		playerData.hasBoughtWeapon[0] = true;
		playerData.coin = 2000;
		playerData.gem = 0;
		// The loop fills seven entries in each cup array so later reads never hit a null entry.
		for(int i = 0; i < 7; i++){
			playerData.normalMatchCup[i] = new MatchInfo();
			playerData.deathCup[i] = new MatchInfo();
		}
	}
	
	public static Void_Int_Delegate onCoinNumChange;
	public int CoinNum{
		get{
			return playerData.coin;
		}
		set{
		// A gain adds to the lifetime coinGet total, while a loss counts as quest type 13
		// progress. For example, coin 2000 set to 1500 credits 500. Setting the same value returns
		// early, with no event and no save.
		if(value > playerData.coin){
			playerData.coinGet += (value - playerData.coin);
		}else if(value < playerData.coin){
			CheckQuest(13,playerData.coin - value);
		}else{
			return;
		}
		playerData.coin = value;
		
		if(onCoinNumChange != null){
			onCoinNumChange(playerData.coin);
		}
		Save();
		}
	}
	
	public static Void_Int_Delegate onGemNumChange;
	public int GemNum{
		get{
			return playerData.gem;
		}
		set{
			// Works like CoinNum, with quest type 14 for spending. An unchanged value still
			// notifies listeners and saves.
			if(value > playerData.gem){
				playerData.gemsGet += (value - playerData.gem);
			}else if(value < playerData.gem){
				CheckQuest(14,playerData.gem - value);
			}
			playerData.gem = value;
			
			if(onGemNumChange != null){
				onGemNumChange(playerData.gem);
			}
			Save();
		}
	}
	
	public bool IsAdFree{
		get{
				return true;
		}
		set{
			gameSetting.isAdFree = value;
		}
	}
	
	public static bool isFirstEnter{
		get{
			return PlayerPrefs.GetInt("FirstEnter",0) == 0;
		}
		set{
			// Any assigned value marks the first entry as done and stamps the current time, which
			// GetEnterTick later reads as the sale window's start.
			PlayerPrefs.SetInt("FirstEnter",1);
			PlayerPrefs.SetString("EnterTick",DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
		}
	}
	public static DateTime GetEnterTick(){
		string s = PlayerPrefs.GetString("EnterTick");
		// A missing stamp is created on first read, so the sale window starts counting from this
		// call.
		if(string.IsNullOrEmpty(s)){
			PlayerPrefs.SetString("EnterTick",DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
			return DateTime.Now;
		}else{
			return DateTime.Parse(s);
		}
	}
	
	public void CheckQuest(int questID,int num){
		PlayerData data = playerData;
		//DailyQuest:
		int[] types = data.dailyQuestType;
		// Daily quests credit only the first unfinished slot whose type matches, then stop.
		// Progress is clamped to the target, for example target 10, progress 8, num 5 gives 10.
		for (int i = 0; i < types.Length; i++)
		{
			QuestDailyData d = CSVData.instance.questDailyData[types[i]];
			if(d.value <= data.dailyQuestNum[i]){
				continue;
			}
			if(d.type == questID){
				data.dailyQuestNum[i] += num;
				if(d.value < data.dailyQuestNum[i]){
					data.dailyQuestNum[i] = d.value;
				}
				break;
			}
		}
		
		//WeeklyQuest:
		int[] weeklyTypes = data.weeklyQuestType;
		// Unlike the daily loop there is no break here, so every unfinished weekly slot of this
		// type gets credit.
		for (int i = 0; i < weeklyTypes.Length; i++){
			QuestWeeklyData d = CSVData.instance.questWeeklyData[weeklyTypes[i]];
			if(d.value <= data.weeklyQuestNum[i]){
				continue;
			}
			if(d.type == questID){
				data.weeklyQuestNum[i] += num;
				if(d.value < data.weeklyQuestNum[i]){
					data.weeklyQuestNum[i] = d.value;
				}
			}
		}
	}
	
	public bool IsAlreadyBuySale(){
		return playerData.hasBoughtCar[3] && playerData.hasBoughtCar[4];
	}
	
	/// <summary>
	/// Picks the first unowned sale car, with index 0 for car 3 and index 1 for car 4. Callers read
	/// gameSetting.saleIdx after a true result.
	/// </summary>
	public bool CouldShowResultSale(){
		if(!playerData.hasBoughtCar[3]){
			gameSetting.saleIdx = 0;
			return true;
		}else if(!playerData.hasBoughtCar[4]){
			gameSetting.saleIdx = 1;
			return true;
		}else{
			return false;
		}
	}
	
	public bool CouldShowSale(){
		if(gameSetting.shouldShowSale){
			// The sale window is 48 hours from the first entry, or 96 hours once car 3 is owned.
			// After it expires, shouldShowSale is cleared and the sale stays off.
			double t = 48;
			if(playerData.hasBoughtCar[3]){
				t = 96;
			}
			DateTime tt = GetEnterTick().AddHours(t);
			if(tt < DateTime.Now){
				gameSetting.shouldShowSale = false;
				return false;
			}
			if(!playerData.hasBoughtCar[3]){
				gameSetting.saleIdx = 0;
				return true;
			}else if(!playerData.hasBoughtCar[4]){
				gameSetting.saleIdx = 1;
				return true;
			}else{
				gameSetting.shouldShowSale = false;
				return false;
			}
			
		}else{
			return false;
		}
	}
	
	public bool HaveShowSaleToday(){
		// The first call on a new calendar day stamps the day and returns false. Later calls that
		// same day return true, so a caller sees false at most once a day.
		string s = PlayerPrefs.GetString("SaleDay");
		if(string.IsNullOrEmpty(s)){
			PlayerPrefs.SetString("SaleDay",DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
			return false;
		}else{
			DateTime t = DateTime.Parse(s);
			if(t.Date == DateTime.Now.Date){
				return true;
			}else{
				PlayerPrefs.SetString("SaleDay",DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
				return false;
			}
		}
	}
	
	public bool HaveShowSaleGarage(){
		// Same daily gate as HaveShowSaleToday, but tracked under its own key so the garage offer
		// is counted on its own.
		string s = PlayerPrefs.GetString("SaleGarage");
		if(string.IsNullOrEmpty(s)){
			PlayerPrefs.SetString("SaleGarage",DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
			return false;
		}else{
			DateTime t = DateTime.Parse(s);
			if(t.Date == DateTime.Now.Date){
				return true;
			}else{
				PlayerPrefs.SetString("SaleGarage",DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
				return false;
			}
		}
	}
	
	public void Save(){
		DataHelper.Save(playerData,PlayerDataFilePath);
		DataHelper.Save(gameSetting,SettingDataFilePath);
	}
	
	public void OnDestroy(){
		Save();
	}
	
	public void OnApplicationPause(bool paused){
		if(paused){
			Save();
		}
	}
	/// <summary>
	/// Adds experience and levels up at most once per call, carrying the remainder. For example,
	/// exp 80 plus 50 against next_exp 100 gives the next level with exp 30. At level 25 the call
	/// does nothing. Nothing is saved here.
	/// </summary>
	public bool AddExp(int v){
		if(v == 0){
			return false;
		}
		if(playerData.playerLevel == 25){//close
			return false;
		}
		bool levelup = false;
		playerData.exp += v;
		int level = playerData.playerLevel;
		int next_exp = CSVData.instance.playerLevelData[level].next_exp;
		if(playerData.exp >= next_exp){//levelup
			playerData.playerLevel++;
			playerData.exp -= next_exp;
			levelup = true;
			Platform.FlurryLogEventMap("other","Player_Level",playerData.playerLevel.ToString()); 
		}
		return levelup;
	}
	
	/// <summary>
	/// Battle power is the sum of car, player level, tyre and rocket values, plus decor when decIdx
	/// is 1 or more. The wheel, vent and decor indexes are one-based into their tables, so decIdx 2
	/// reads decorData[1].
	/// </summary>
	public int GetBPValue(int carIdx,int wheelIdx,int ventIdx,int decIdx){
		int bp = 0;
		CarItemData car = CSVData.instance.carItemData[carIdx];
		bp += car.bp;
		PlayerLevelData l = CSVData.instance.GetPlayerLevelData(playerData.playerLevel);
		bp += l.bp;
		if(decIdx >= 1){
			DecorData d = CSVData.instance.decorData[decIdx - 1];
			bp += d.bp;
		}
		TyreData w = CSVData.instance.tyreData[wheelIdx - 1];
		bp += w.bp;
		RocketData r = CSVData.instance.rocketData[ventIdx - 1];
		bp += r.bp;
		
		return bp;
	}
}
