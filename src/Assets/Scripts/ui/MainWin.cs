/*
 * Register hooks up the four menu buttons once, and Show runs each time the window opens. Show
 * either starts the garage step of the tutorial or offers the daily bonus, never both. The garage,
 * story and league replace the current window, while the lucky wheel and the exit dialog open as
 * popups over it.
 */
using UnityEngine;

// The main menu, the hub that opens the garage, the story, the league and the lucky wheel, and the daily bonus when one is due.
public class MainWin : WindowBase
{
	internal MainWinView gameView;
	
	protected override void Register()
	{
		base.Register();
		gameView = (MainWinView)view;
		UIEventListener.Get(gameView.garageBt).onClick += Garage;
		UIEventListener.Get(gameView.storyMode).onClick += StoryMode;
		UIEventListener.Get(gameView.leagueBt).onClick += League;
		UIEventListener.Get(gameView.luckyWheelBt).onClick += LuckyWheel;
	}
	
	public override void Show()
	{
		base.Show();
		if (Singleton<GameDataManager>.Instance.playerData.tutorialState == 2)//教学关打完,引导进车库
		{
			Singleton<TutorialManager>.Instance.ShowGarage();
		}
		else if (!TutorialManager.isInTut && Platform.GetBonusCount() != -1)
		{
			Singleton<UIManager>.Instance.ShowPopWin(WindowName.DailyBonusWin);
		}
	}
	
	public override void OnEscape()
	{
		Singleton<UIManager>.Instance.ShowPopWin(WindowName.ExitWin);
	}
	
	void Garage(GameObject go)
	{
		Singleton<AudioManager>.Instance.UI_ChangeToGarage();
		Singleton<UIManager>.Instance.ChangeToNextWin(WindowName.GarageWin);
	}
	
	void StoryMode(GameObject go)
	{
		Singleton<UIManager>.Instance.ChangeToNextWin(WindowName.StoryModeChapterWin);
	}
	
	void League(GameObject go)
	{
		Singleton<UIManager>.Instance.ChangeToNextWin(WindowName.LeagueMenuWin);
	}
	
	void LuckyWheel(GameObject go)
	{
		Singleton<UIManager>.Instance.ShowPopWin(WindowName.LuckyWheelWin);
	}
}
