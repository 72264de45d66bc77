/*
 * Runs the league menu: it shows the two cup counts, returns to the main window on back or escape,
 * and opens the championship window with type 0 for the first menu button and 1 for any other.
 */
using UnityEngine;


public class LeagueMenuWin : WindowBase {

	internal LeagueMenuView gameView;

	public override void Show(){
		base.Show();

		PlayerData data = Singleton<GameDataManager>.Instance.playerData;
		// Each count is shown as "x" followed by the number, for example x3.
		gameView.cupsNum [0].text = "x" + data.cup1.ToString();
		gameView.cupsNum [1].text = "x" + data.cup2.ToString();
	}

	protected override void Register(){
		gameView = (LeagueMenuView)view;
		UIEventListener.Get (gameView.backBt).onClick += Back;
		UIEventListener.Get (gameView.menuButton [0]).onClick += MenuClick;
		UIEventListener.Get (gameView.menuButton [1]).onClick += MenuClick;
	}

	public override void OnEscape()
	{
		Singleton<UIManager>.Instance.ChangeToNextWin(WindowName.MainWin);
	}
	
	void Back(GameObject go){
		Singleton<UIManager>.Instance.ChangeToNextWin (WindowName.MainWin);
	}

	public void MenuClick(GameObject go){

		if (go == gameView.menuButton [0]) {
			ChampionShipWin.type = 0;
		} else {
			ChampionShipWin.type = 1;
		}
		Singleton<UIManager>.Instance.ChangeToNextWin (WindowName.ChampionShipWin);
	}

	public void InfoBtClick(GameObject go){
	}
}
