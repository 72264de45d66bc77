using UnityEngine;

/// <summary>
/// ChampionReset.cs
/// popup window ask if player want to reset
/// the championship progress
/// </summary>
public class ChampionReset : MonoBehaviour {
	public GameObject noBt;
	public GameObject yesBt;
	
	public void Start()
	{
		UIEventListener.Get(noBt).onClick += No;
		UIEventListener.Get(yesBt).onClick += Yes;
	}
	
	public void No(GameObject go)
	{
		gameObject.SetActiveRecursively(false);
	}
	
	public void Yes(GameObject go)
	{
		// Only Yes resets the championship data. No just closes the popup.
		ChampionShipWin win = (ChampionShipWin)Singleton<UIManager>.Instance.GetWindowByName(WindowName.ChampionShipWin);
		win.ResetData();
		gameObject.SetActiveRecursively(false);
	}
}
