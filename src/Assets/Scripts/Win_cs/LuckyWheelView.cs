/*
 * Holds the lucky wheel's controls and visuals and lazily caches the Reward component found on the
 * first child of rewardItem. Show hides that reward object once it is cached; on the first show it
 * only looks the component up.
 */
using UnityEngine;


public class LuckyWheelView : WindowView
{
	public GameObject closeBt;
	public GameObject spinBt;
	public GameObject buy1Bt;
	public GameObject buy10Bt;
	
	public UILabel currentCoinLabel;
	
	public GameObject lightObj;
	public Transform[] items;
	public Transform rewardItem;
	
	public UITweener coinTw;
	
	public Animation wheelAnim;
	public Particle2D wheelSmoke;
	
	private Reward reward;
	public Reward GetRewardWin()
	{
		if (reward != null)
		{
			return reward;
		}
		
		reward = rewardItem.GetChild(0).GetComponent<Reward>();
		return reward;
	}
	
	public override void Show()
	{
		base.Show();
		if (reward)
		{
			reward.gameObject.SetActiveRecursively(false);
		}
		else
		{
			GetRewardWin();
		}
	}
	
	
}
