/*
 * Daily bonus window view. It finds the Reward component on the first child of rewardItem on first
 * use and caches it; each later Show hides that reward panel.
 */
using UnityEngine;

public class DailyBonusView : WindowView {
	public GameObject closeBt;
	public DailyItem[] dailyItems;
	public GameObject claimBt;
	public Transform rewardItem;
	
	private Reward reward;
	
	public Reward GetRewardWin() {
		
		if (reward != null) {
			return reward;
		}

		reward = rewardItem.GetChild(0).GetComponent<Reward>();
		
		return reward;
	}
	
	public override void Show() {
		base.Show();
		if (reward) {
			reward.gameObject.SetActiveRecursively(false);
		} else {
			GetRewardWin();
		}
	}
}
