/*
 * Fills the achievement popup with 21 entries cloned from a template item, sets up each entry by
 * its index, and scrolls the list to the first finished achievement.
 */
using UnityEngine;

public class AchievementView : WindowView {
	public GameObject closeBt;
	public AchievementItem firstItem;
	internal AchievementItem[] achievementItem;
}

public class AchievementWin : WindowBase {
	internal AchievementView gameView;
	
	internal int currentIdx;
	protected override void Register() {
		base.Register();
		gameView = (AchievementView)view;
		UIEventListener.Get (gameView.closeBt).onClick += OnClose;
	}

	public override void Show() {
		base.Show();
		Transform parent = gameView.firstItem.transform.parent;

		// The clones are built once and cached on the view, so later Shows reuse them.
		if (gameView.achievementItem == null) {
			gameView.achievementItem = new AchievementItem[ 21];
			gameView.achievementItem[0] = gameView.firstItem;

			for(int i=1;i< 21;i++) {
				Transform trans = Instantiate(gameView.firstItem.transform) as Transform;
				trans.parent = parent;
				// Clones sit 180 units apart along x, so entry i lands at x = 180 * i.
				trans.localPosition = new Vector3(180 * i, 0, 0);
				
				trans.localScale = Vector3.one;
				
				gameView.achievementItem[i] = trans.GetComponent<AchievementItem>();
			}
		}

		for (int i=0;i<21;i++) {
			gameView.achievementItem[i].Init(i);
		}
		int currentAchievement = AchievementItem.GetFirstAchievementFinished();

		// Indices 0 to 3 leave the list where it is; higher indices centre that entry.
		if (currentAchievement > 3) {
			GameTools.MoveToCenter (gameView.achievementItem[currentAchievement].gameObject);
		}
	}

	private void OnClose(GameObject go) {
		Hide ();
	}
}
