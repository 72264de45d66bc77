/*
 * Pre-match screen for the next championship game. It picks the normal or death cup from
 * GlobalData.gameType, shows the player's logo beside the current opponent's, and shows the rule
 * text and the chosen weapon and boost. The weapon and boost buttons open selection popups, and
 * ChildWinBack redraws the matching icon when one closes. Next goes through the loading scene into
 * the game; back returns to the bracket window.
 */
using UnityEngine;
public class ChampionShipInfoView:WindowView {
	public GameObject backBt, nextBt;
	public GameObject selectWeapon, selectBoost;
	public UISprite myLogo, opLogo;
	public UILabel ruleTxt;
	public UISprite prop;
	public UISprite boostSprite;
	
	/// <summary>
	/// Indexed directly by playerData.weaponID.
	/// </summary>
	private string[] propsSpriteName = {
		"huojian_anniu",
		"hudun_anniu",
		"chongjibo_anniu",
		"dingci_anniu",
		"bingdong_anniu",
		"dilei_anniu",
		"gouzhua_anniu",
		"genzhonghuojian_anniu",
		"tiemen_anniu",
		"shijian_anniu",
	};
	/// <summary>
	/// Indexed directly by playerData.boostID when it is 0 or more.
	/// </summary>
	private string[] boostSpriteName = {
		"boost01",
		"boost02",
		"boost03",
		"boost04",
		"boost05",
		"boost06",
	};
	
	public void UpdateCurrentWeapon(int idx){
		prop.spriteName = propsSpriteName[idx];
		GameTools.AdjustSprite(prop, 65, 65);
	}
	public void UpdateCurrentBoost(int idx){
		// A negative boost ID means no boost is chosen, so a placeholder sprite is shown in its
		// place.
		if(idx < 0){
			boostSprite.spriteName = "jiahao";
		}else{
			boostSprite.spriteName = boostSpriteName[idx];
		}
		GameTools.AdjustSprite(boostSprite, 65, 65);
	}
}

public class ChampionShipInfoWin : WindowBase {
	internal ChampionShipInfoView gameView;
	public override void Show ()
	{
		base.Show ();
		var playerData = GameDataManager.Instance.playerData;
		int state;
		MatchInfo[] info;

		if (GlobalData.gameType == GameType.NormalMatch) {
			state = playerData.cup1State;
			info = playerData.normalMatchCup;
		} else {
			state = playerData.cup2State;
			info = playerData.deathCup;
		}
		int idx = 0;
		// State counts games played in the cup: below 3 the player is in first-round entry 0, 3 to
		// 5 in semi-final entry 4, otherwise in final entry 6. The player is always teamIdx1 in
		// these entries, so teamIdx2 is the opponent.
		if (state < 3) {
			idx = info[0].teamIdx2;
		} else if (state < 6) {
			idx = info[4].teamIdx2;
		} else {
			idx = info[6].teamIdx2;
		}
		// The player's logo takes an "m" prefix and a 1-based team number; opponent logos are the
		// bare 1-based number, so team 4 shows "5".
		gameView.myLogo.spriteName = "m" + (playerData.myTeamIdx + 1);
		gameView.opLogo.spriteName = (idx+1).ToString();

		if (GlobalData.gameType == GameType.NormalMatch) {
			gameView.ruleTxt.text = "Regular Match";
		} else {
			gameView.ruleTxt.text = "Battle Royale Match";
		}
		gameView.UpdateCurrentWeapon(GameDataManager.Instance.playerData.weaponID);
		gameView.UpdateCurrentBoost(GameDataManager.Instance.playerData.boostID);
	}
	/// <summary>
	/// Only the slot whose popup just closed is redrawn.
	/// </summary>
	public override void ChildWinBack (WindowBase child)
	{
		base.ChildWinBack (child);
		if(child.winName == WindowName.SelectItem){
			gameView.UpdateCurrentBoost(GameDataManager.Instance.playerData.boostID);
		}
		else if(child.winName == WindowName.SelectWeapon){
			gameView.UpdateCurrentWeapon(GameDataManager.Instance.playerData.weaponID);
		}
	}
	protected override void Register ()
	{
		gameView = (ChampionShipInfoView)view;
		UIEventListener.Get(gameView.backBt).onClick += OnBackBtClick;
		UIEventListener.Get(gameView.nextBt).onClick += OnNextBtClick;
		UIEventListener.Get(gameView.selectWeapon).onClick += SelectWeapon;
		UIEventListener.Get(gameView.selectBoost).onClick += SelectBoost;
	}

	public override void OnEscape ()
	{
		OnBackBtClick(null);
	}

	void SelectWeapon(GameObject go){
		UIManager.Instance.ShowPopWin(WindowName.SelectWeapon);
	}
	void SelectBoost(GameObject go){
		UIManager.Instance.ShowPopWin(WindowName.SelectItem);
	}

	private void OnBackBtClick(GameObject go) {
		UIManager.Instance.ChangeToNextWin(WindowName.ChampionShipWin);
	}
	
	/// <summary>
	/// LoadToGame loads scene index 2 by way of the loading scene.
	/// </summary>
	private void OnNextBtClick(GameObject go) {
		Loading.LoadToGame();
	}
}
