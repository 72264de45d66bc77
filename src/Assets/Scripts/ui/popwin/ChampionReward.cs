/*
 * Popup that shows a championship rank's exp and screw rewards, using one cup sprite for rank 1
 * and another for any other rank, and closes on a background click.
 */
using UnityEngine;

/// <summary>
/// ChampionReward
/// get reward for the championship
/// </summary>
public class ChampionReward : MonoBehaviour {
	public UILabel expLabel;
	public UILabel screwsLabel;
	public UISprite rewardCup;
	public GameObject bgBt;
	
	public void ShowRankReward(int rk, int exp, int screws)
	{
		gameObject.SetActiveRecursively(true);
		expLabel.text = "x" + exp;
		screwsLabel.text = "x" + screws;
		rewardCup.spriteName = rk == 1 ? "jiangbei2" : "jiangbei3";
	}
	
	public void Start()
	{
		UIEventListener.Get(bgBt).onClick += Next;	
	}
	
	void Next(GameObject go)
	{
		gameObject.SetActiveRecursively(false);
	}
}
