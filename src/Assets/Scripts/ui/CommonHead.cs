/*
 * Header bar that shows coin and gem totals and opens the quest, player info, settings,
 * achievement and shop popups. Awake wires the buttons once. OnEnable subscribes to the coin and
 * gem change events and refreshes the labels and the quest badge, and OnDisable unsubscribes, so
 * the labels only follow changes while the header is active.
 */
using UnityEngine;

public class CommonHead : MonoBehaviour {
	public GameObject questBt;
	public GameObject playerInfoBt;
	public UILabel gemTxt;
	public UILabel coinTxt;
	public GameObject buy_screws,buy_gem;
	public GameObject settingBt,cupBt;
	public UISprite quesetNewSprite;
	
	string[] spriteName = new string[] {
		"duibiaoxiaotu1",
		"duibiaoxiaotu2",
		"duibiaoxiaotu3"
	};
	
	void Awake () {
		UIEventListener.Get(questBt).onClick += OnQuest;
		UIEventListener.Get(playerInfoBt).onClick += OnPlayerInfo;
		UIEventListener.Get(settingBt).onClick += OnSetting;
		UIEventListener.Get(cupBt).onClick += OnCup;
		
		UIEventListener.Get(buy_screws).onClick += BuyCoin;
		UIEventListener.Get(buy_gem).onClick += BuyGem;
		
		SetCoinNum(GameDataManager.Instance.CoinNum);
		SetGemNum(GameDataManager.Instance.GemNum);
	}
	/// <summary>
	/// The shop tab is chosen before the popup opens, so the shop opens on the coin tab; BuyGem
	/// does the same for gems.
	/// </summary>
	private void BuyCoin(GameObject go){
		ShopWin.SetCoinTab();
		UIManager.Instance.ShowPopWin(WindowName.ShopWin);
	}
	private void BuyGem(GameObject go){
		ShopWin.SetGemTab();
		UIManager.Instance.ShowPopWin(WindowName.ShopWin);
	}
	void OnEnable() {
		GameDataManager.onCoinNumChange += SetCoinNum;
		GameDataManager.onGemNumChange += SetGemNum;
		SetCoinNum(GameDataManager.Instance.CoinNum);
		SetGemNum(GameDataManager.Instance.GemNum);
		
		// The badge is shown while QuestWin reports a finished quest.
		quesetNewSprite.enabled = QuestWin.IsQuestFinished();
	}
	void OnDisable() {
		GameDataManager.onCoinNumChange -= SetCoinNum;
		GameDataManager.onGemNumChange -= SetGemNum;
	}
	void SetCoinNum(int num) {
		coinTxt.text = num.ToString();
	}
	void SetGemNum(int num) {
		gemTxt.text = num.ToString();
	}
	
	void OnPlayerInfo(GameObject go) {
		UIManager.Instance.ShowPopWin(WindowName.PlayerInfoWin);
	}
	
	void OnCup(GameObject go) {
		UIManager.Instance.ShowPopWin(WindowName.AchievementWin);
	}
	
	void OnQuest(GameObject go) {
		UIManager.Instance.ShowPopWin(WindowName.QuestWin);
		
		// Opening the quest window clears the badge until the next OnEnable or Refresh.
		quesetNewSprite.enabled = false;
	}
	
	void OnSetting(GameObject go) {
		UIManager.Instance.ShowPopWin(WindowName.SettingWin);
	}
	public void Refresh(){
		quesetNewSprite.enabled = QuestWin.IsQuestFinished();
	}
	
}
