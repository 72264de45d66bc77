/*
 * Shows the half-time score screen with both team logos and ignores the tap that resumes play
 * until a short delay around a full-screen ad has passed. Show fills the labels and logos, clears
 * isWindowReady and starts ShowAd, which sets it again after about 1.8 seconds. Next then switches
 * to the game window and ends half time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HalfTimeView : WindowView
{
	public GameObject bg;
	public UILabel blueTeamScoreLabel;
	public UILabel redTeamScoreLabel;
	
	public UISprite blueTeamLogo;
	public UISprite redTeamLogo;
	
	/// <summary>
	/// Team numbers out of range are logged, then clamped to 1–3 for the own team and 1–10 for the
	/// enemy before the sprite names are built; own team 1 becomes "m1".
	/// </summary>
	public void ShowLogo(int myTeam, int enemyTeam)
	{
		if(myTeam <= 0 || myTeam > 3)
		{
			Debug.LogError(myTeam.ToString());
			myTeam = Mathf.Clamp(myTeam, 1, 3);
		}
		if(enemyTeam <= 0 || enemyTeam > 10)
		{
			Debug.LogError(enemyTeam.ToString());
			enemyTeam = Mathf.Clamp(enemyTeam, 1, 10);
		}
		
		PlayerData data = Singleton<GameDataManager>.Instance.playerData;
		blueTeamLogo.spriteName = "m" + myTeam.ToString();
		redTeamLogo.spriteName = enemyTeam.ToString();
		GameTools.SpriteFitHeight(blueTeamLogo, 110);
		GameTools.SpriteFitHeight(redTeamLogo, 110);
		
	}
}
			
public class HalfTimeWin : WindowBase
{
	private HalfTimeView gameView;
	
	private bool isWindowReady;
	
	public override void Show()
	{
		base.Show();
		SetContent();
		isWindowReady = false;
		StartCoroutine(ShowAd());
	}
	
	public void SetContent()
	{
		int myNum = GameManager.instance.gameSession.blueScores;
		int enemyNum = GameManager.instance.gameSession.redScores;
		
		gameView.blueTeamScoreLabel.text = myNum.ToString();
		gameView.redTeamScoreLabel.text = enemyNum.ToString();
		
		// Both team indexes are 0-based, hence the +1.
		gameView.ShowLogo(Singleton<GameDataManager>.Instance.playerData.myTeamIdx + 1, Singleton<CarManager>.Instance.opTeamIdx + 1);
	}
	
	IEnumerator ShowAd()
	{
		yield return Yielder.GetWaitForSeconds(1.6f);
		Platform.ShowFullScreenSmall();
		yield return Yielder.GetWaitForSeconds(0.2f);
		isWindowReady = true;
	}
	
	protected override void Register()
	{
		base.Register();
		gameView = (HalfTimeView)view;
		UIEventListener.Get(gameView.bg).onClick += Next;
	}
	
	public void Next(GameObject go)
	{
		if (!isWindowReady)
		{
			return;
		}
		
		Singleton<UIManager>.Instance.ChangeToNextWin(WindowName.GameWin);
		GameManager.instance.EndHalfTime();
		return;
	}
}
