using UnityEngine;

// The match's pause menu (GameWin stops time when it opens it): resume the match, or quit to the main menu.
public class PauseWin : WindowBase
{
	internal PauseWinView gameView;
	
	protected override void Register()
	{
		base.Register();
		gameView = (PauseWinView)view;
		UIEventListener.Get(gameView.resumeBt).onClick += Resume;
		UIEventListener.Get(gameView.quitBt).onClick += Quit;
	}
	
	public override void OnEscape()
	{
		Resume(null);
	}
	
	void Resume(GameObject go)
	{
		Time.timeScale = 1;
		Singleton<UIManager>.Instance.ChangeToNextWin(WindowName.GameWin);
	}
	
	void Quit(GameObject go)
	{
		Time.timeScale = 1;
		UIScene.nextWin = WindowName.MainWin;
		Loading.LoadToUI();
	}
}
