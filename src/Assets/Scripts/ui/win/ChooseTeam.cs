/*
 * First-time team picker that moves through st: 0 while the intro content shows, 1 while teams are
 * offered, and 2 once one is picked. Background and team clicks advance or step back depending on
 * st. OK stores the pick in PlayerData, logs it and shows a loading screen. That screen closes
 * after six seconds or on a tap of the loading background, whichever comes first, and then hands
 * over to TutorialManager.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ChooseTeam.cs
/// choose your team for the first time
/// you can only select one of the three teams
/// and can't cancle then forever!!!
/// </summary>
public class ChooseTeam : MonoBehaviour {
	public GameObject content;
	public GameObject bg;
	public GameObject effect;
	public GameObject teamRoot;
	public GameObject[] teams;
	public GameObject backBt;
	public GameObject okBt;
	
	public TweenAlpha twAlpha;
	public GameObject[] teamInfoLabel;
	
	public GameObject loadingRoot;
	public GameObject loadingBg;
	
	int currentIdx;
	int st;
	
	public void Awake() {
		// Deactivates the whole hierarchy, then reactivates only the background and intro pieces,
		// so the team and loading roots start hidden.
		gameObject.SetActiveRecursively(false);
		
		int len = teams.Length;
		for (int i = 0; i < len; i++)
		{
			UIEventListener.Get(teams[i]).onClick += TeamClick;
		}
		
		UIEventListener.Get(backBt).onClick += Back;
		UIEventListener.Get(okBt).onClick += OK;
		UIEventListener.Get(bg).onClick += bgClick;
		UIEventListener.Get(loadingBg).onClick += ClickLoadingBg;
		
		gameObject.active = true;
		bg.active = true;
		
		content.active = true;
		effect.active = true;
	}
	
	public void FinishedShowing()
	{
		StartCoroutine(ChangeSt());
	}
	
	IEnumerator ChangeSt()
	{
		TweenAlpha.Begin(content, 2, 0);
		// If a background click already showed the teams during the fade, st is 1 and ShowTeam
		// does not run a second time.
		yield return Yielder.GetWaitForSeconds(2);
		
		if (st == 1)
			yield break;
		
		ShowTeam();		
	}
	
	private void ShowTeam()
	{
		st = 1;
		content.active = false;
		teamRoot.SetActiveRecursively(true);
		TweenAlpha.Begin(teamRoot, 0.8f, 1);
		TweenScale.Begin(teamRoot, 0.6f, Vector3.one);
	}
	
	private void bgClick(GameObject go)
	{
		if (st == 0)
		{
			ShowTeam();
		}
		else if(st == 2)
		{
			Back(null);
		}
	}
	
	public void TeamClick(GameObject go)
	{
		if (st == 1)
		{
			int len = teams.Length;
			for (int i = 0; i < len; i++)
			{
				if (teams[i] == go)
				{
					currentIdx = i;
					teams[i].SendMessage("Play");
					// Raising the picked team's depth to 10 draws it above the others; Back lowers
					// it to 2.
					teams[i].GetComponent<UITexture>().depth = 10;
					
					twAlpha.gameObject.SetActiveRecursively(true);
					twAlpha.PlayForward();
					st = 2;
					
					for (int j = 0; j < len; j++)
					{
						if (j != i)
						{
							teamInfoLabel[j].SetActiveRecursively(false);
						}
					}
				}	
			}
		}
		else if(st == 2)
		{
			Back(null);
		}
	}
	
	public void OK(GameObject go)
	{
		loadingRoot.SetActiveRecursively(true);
		Singleton<GameDataManager>.Instance.playerData.myTeamIdx = currentIdx;
		
		// Logs the team number counting from 1.
		Platform.FlurryLogEventMap("other", "team_choice", "" + (currentIdx + 1));
		Platform.FlurryLogEventMap("guide", "newbie", "2-fake loading");
		
		StartCoroutine(LoadingToScene());
	}
	
	IEnumerator LoadingToScene()
	{
		twAlpha.gameObject.SetActiveRecursively(false);
		teamRoot.SetActiveRecursively(false);
		bg.active = false;
		yield return new WaitForSeconds(6);
		
		StartShowGameScene(); 
	}
	
	private void StartShowGameScene()
	{
		// This guard ensures the timer and the loading tap finish the screen only once between
		// them.
		if (!gameObject.active) return;
		gameObject.SetActiveRecursively(false);
		Singleton<TutorialManager>.Instance.FinishedShowTeam();
	}
	
	public void ClickLoadingBg(GameObject go)
	{
		StartShowGameScene();
	}
	
	public void Back(GameObject go)
	{
		teams[currentIdx].SendMessage("PlayReverse");
		twAlpha.PlayReverse();
		teams[currentIdx].GetComponent<UITexture>().depth = 2;
		st = 1;
	}
}
