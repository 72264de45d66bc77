/*
 * Shows a story level's title, match type, missions and earned stars before play. Show also writes
 * that level's settings into GlobalData, so Next can load the game from them. The weapon and boost
 * buttons open popups, and ChildWinBack refreshes the matching icon when a child window with that
 * name returns. The view maps weapon and boost ids to sprite names.
 */
using UnityEngine;

public class StoryModeInfoView : WindowView
{
	public UISprite logo;
	
	public UILabel matchTxt;
	public UILabel titleTxt;
	
	public UILabel[] missionTxts;
	
	public GameObject[] stars;
	public GameObject[] unStars;
	
	public GameObject backBt;
	public GameObject nextBt;
	
	public GameObject selectWeapon;
	public GameObject selectBoost;
	
	public UISprite prop;
	public UISprite boostSprite;
	
	string[] propsSpriteName = new string[] {
		"huojian_anniu",
		"hudun_anniu",
		"chongjibo_anniu",
		"dingci_anniu",
		"bingdong_anniu",
		"dilei_anniu",
		"gouzhua_anniu",
		"genzhonghuojian_anniu",
		"tiemen_anniu",
		"shijian_anniu"		
	};
	
	string[] boostSpriteName = new string[] {
		"boost01",
		"boost02",
		"boost03",
		"boost04",
		"boost05",
		"boost06"
	};
	
	/// <summary>
	/// A negative id shows the "jiahao" sprite. Otherwise the id indexes propsSpriteName, so it
	/// must be in 0..9.
	/// </summary>
	public void UpdateCurrentWeapon (int idx)
	{
		if (idx < 0) {
			prop.spriteName = "jiahao";
		} else {
			prop.spriteName = propsSpriteName[idx];
		}
		
		// Both icons are fitted to 65 by 65.
		GameTools.AdjustSprite (prop, 65, 65);
	}
	
	public void UpdateCurrentBoost (int idx)
	{
		// A negative id shows the "jiahao" sprite. Otherwise the id indexes boostSpriteName
		// (0..5).
		if (idx < 0) {
			boostSprite.spriteName = "jiahao";
		} else {
			boostSprite.spriteName = boostSpriteName[idx];
		}
		
		GameTools.AdjustSprite (boostSprite, 65, 65);
	}
}

public class StoryModeInfoWin : WindowBase
{
	internal StoryModeInfoView gameView;
	
	protected override void Register ()
	{
		base.Register ();
		
		gameView = (StoryModeInfoView)(this.view);
		
		UIEventListener.Get (gameView.backBt).onClick += Back;
		UIEventListener.Get (gameView.nextBt).onClick += Next;
		
		UIEventListener.Get (gameView.selectWeapon).onClick += SelectWeapon;
		UIEventListener.Get (gameView.selectBoost).onClick += SelectBoost;
	}
	
	public override void ChildWinBack (WindowBase child)
	{
		base.ChildWinBack (child);
		
		if (child.winName == WindowName.SelectItem) {
			gameView.UpdateCurrentBoost (Singleton<GameDataManager>.Instance.playerData.boostID);
		} else if (child.winName == WindowName.SelectWeapon) {
			gameView.UpdateCurrentWeapon (Singleton<GameDataManager>.Instance.playerData.weaponID);
		}
	}
		
	public override void Show ()
	{
		base.Show ();
		
		// The level index is zero-based, so level 0 shows "LEVEL 1".
		int level = GlobalData.level;
		
		gameView.titleTxt.text = "LEVEL " + (level + 1);
		
		LevelData levelData = CSVData.instance.levelData[level];
		// The type field is one-based; subtracting 1 gives the index into typeName and the match
		// type.
		int matchType = levelData.type - 1;
		
		gameView.matchTxt.text = GlobalDefine.typeName[matchType];
		
		// The logo sprite is named by the one-based chapter number.
		int chapter = GlobalData.GetChapterFromLevel () + 1;
		
		gameView.logo.spriteName = chapter.ToString ();
		
		LevelMissionData[] dataArr = CSVData.instance.levelMissionData;
		// The first mission line always uses the first mission entry, without formatting.
		gameView.missionTxts[0].text = dataArr[0].mission;
		
		// mission2 and mission3 are one-based ids. For example, mission2 = 3 reads dataArr[2] and
		// fills its format slot with v2.
		string missionFormat = dataArr[(levelData.mission2 - 1)].mission;
		gameView.missionTxts[1].text = string.Format (missionFormat, levelData.v2);
		
		missionFormat = dataArr[(levelData.mission3 - 1)].mission;
		gameView.missionTxts[2].text = string.Format (missionFormat, levelData.v3);
		
		int starLevel = Singleton<GameDataManager>.Instance.playerData.levelStar[level];
		
		for (int i = 0; i < 3; i++) {
			// levelStar is a bit mask with one bit per star. For example, 5 (binary 101) lights
			// stars 0 and 2 and leaves star 1 unlit.
			if ((starLevel & 1 << i) == 0) {
				gameView.stars[i].active = false;
				gameView.unStars[i].active = true;
			} else {
				gameView.stars[i].active = true;
				gameView.unStars[i].active = false;
			}
		}
		
		// This must run in Show, because Next loads the game straight from these global values.
		SetLevelGloablData(levelData);
		
		gameView.UpdateCurrentWeapon(Singleton<GameDataManager>.Instance.playerData.weaponID);
		gameView.UpdateCurrentBoost(Singleton<GameDataManager>.Instance.playerData.boostID);
		
		PlayerData playerData = Singleton<GameDataManager>.Instance.playerData;
		
		// Tutorial 2 appears on level index 2 and tutorial 3 on level index 4, each only while its
		// hasTut flag is still false.
		if (level== 2 && !playerData.hasTut[2]) {
			Singleton<TutorialManager>.Instance.ShowTut (2);
		}
		
		if (level == 4 && !playerData.hasTut[3]) {
			Singleton<TutorialManager>.Instance.ShowTut (3);
		}
	}
	
	/// <summary>
	/// Static so the globals for a level can be set without this window. Type 1 gives a normal
	/// match, type 2 gives shot balls, and any other type gives a deathmatch.
	/// </summary>
	public static void SetLevelGloablData(LevelData data) {
		GlobalData.PitchIdx = data.pitch;
		
		int matchType = data.type - 1;
		
		if (matchType == 0) {
			GlobalData.gameType = GameType.NormalMatch;
		} else if (matchType == 1) {
			GlobalData.gameType = GameType.ShotBallsMatch;
		} else {
			GlobalData.gameType = GameType.Deathmatch;
		}
		
		// ai values 1 to 4 map to Easy through Hell. Any other value leaves the previous
		// AIDifficult in place.
		if (data.ai == 1) {
			GlobalData.AIDifficult = AIType.Easy;
		} else if (data.ai == 2) {
			GlobalData.AIDifficult = AIType.Mid;
		} else if (data.ai == 3) {
			GlobalData.AIDifficult = AIType.Hard;
		} else if (data.ai == 4) {
			GlobalData.AIDifficult = AIType.Hell;
		}
		
		GlobalData.gameMode = GameMode.Story;
		// Story matches always use three players per team.
		GlobalData.RedTeamMember = GlobalData.BlueTeamMember = 3;
	}
	
	public override void OnEscape ()
	{
		Singleton<UIManager>.Instance.ChangeToNextWin (WindowName.StoryModeLevelWin);
	}
	
	void Back (GameObject go)
	{
		Singleton<UIManager>.Instance.ChangeToNextWin (WindowName.StoryModeLevelWin);
	}
	
	void Next (GameObject go)
	{
		Loading.LoadToGame ();
	}
	
	void SelectWeapon (	GameObject go)
	{
		Singleton<UIManager>.Instance.ShowPopWin (WindowName.SelectWeapon, true);
	}
	
	void SelectBoost (GameObject go)
	{
		Singleton<UIManager>.Instance.ShowPopWin (WindowName.SelectItem, true);
	}
}
