/*
 * Show works out the result, the MVP and both team tables, then adds this match to the player's
 * lifetime statistics and saves. win and isMyMVP are public statics that keep the last match's
 * outcome, and Next passes win on to ChampionShipWin.FinishedMatch.
 */
using UnityEngine;

// The match result: who won, each car's score, goals, kills and damage with the MVP, then on to the story's level result, the league's cup or the main menu.
public class ResultWin : WindowBase
{
	public static bool win;
	public static bool isMyMVP;
	
	internal ResultWinView gameView;
	
	protected override void Register()
	{
		base.Register();
		gameView = (ResultWinView)view;
		UIEventListener.Get(gameView.nextBt).onClick += Next;
	}
	
	public override void Show()
	{
		base.Show();
		GameSession session = GameManager.instance.gameSession;
		// Blue wins only with a strictly higher score, so a draw shows as a loss.
		win = session.blueScores > session.redScores;
		gameView.winObj.SetActiveRecursively(win);
		gameView.loseObj.SetActiveRecursively(!win);
		
		CarManager cm = Singleton<CarManager>.Instance;
		// The search starts from the player's car, then checks red, then blue. Only a strictly
		// higher score replaces the current best, so on a tie the player, or else the earlier car,
		// keeps the MVP.
		CarBase mvp = GetMvp(cm.blueTeamC, GetMvp(cm.redTeamC, cm.playerController));
		isMyMVP = mvp == cm.playerController;
		ShowTeam(gameView.blueDatas, cm.blueTeamC, mvp);
		ShowTeam(gameView.redDatas, cm.redTeamC, mvp);
		
		//统计
		PlayerData pd = Singleton<GameDataManager>.Instance.playerData;
		CarData my = cm.playerController.carData;
		pd.matchesFinished++;
		pd.goalsAchieve += my.goal;
		pd.opponentCrash += my.crash;
		pd.dieTimes += my.die;
		if (isMyMVP)
		{
			pd.mvpAchieve++;
		}
		Singleton<GameDataManager>.Instance.Save();
		
		Singleton<AudioManager>.Instance.PlayWinOrLose(win);
		if (TutorialManager.isInTut)
		{
			Singleton<TutorialManager>.Instance.AfterCloseRate();
		}
	}
	
	CarBase GetMvp(CarBase[] cars, CarBase best)
	{
		for (int i = 0; i < cars.Length; i++)
		{
			if (cars[i].carData.GetScore() > best.carData.GetScore())
			{
				best = cars[i];
			}
		}
		return best;
	}
	
	void ShowTeam(Result_Data[] datas, CarBase[] cars, CarBase mvp)
	{
		for (int i = 0; i < datas.Length; i++)
		{
			if (i >= cars.Length)
			{
				datas[i].gameObject.SetActiveRecursively(false);
				continue;
			}
			CarData d = cars[i].carData;
			datas[i].SetData(cars[i].name, d.GetScore(), d.goal, d.crash, d.damage);
			// The mark is cleared on each shown row, so that only the MVP's row carries it.
			datas[i].mvpSprite.enabled = false;
			if (cars[i] == mvp)
			{
				datas[i].SetMvp();
			}
		}
	}
	
	void Next(GameObject go)
	{
		// Story mode goes on to its level result within this scene. The other modes reload the UI
		// scene, which opens UIScene.nextWin when it starts.
		if (GlobalData.gameMode == GameMode.Story)
		{
			Singleton<UIManager>.Instance.ChangeToNextWin(WindowName.LevelResultWin);
			return;
		}
		if (GlobalData.gameMode == GameMode.Champion)
		{
			ChampionShipWin.FinishedMatch(win);
			UIScene.nextWin = WindowName.ChampionShipWin;
		}
		else
		{
			UIScene.nextWin = WindowName.MainWin;
		}
		Loading.LoadToUI();
	}
}
