/*
 * Plays every tween forward when the league menu shows and resets them on hide, so the next show
 * replays them from the start.
 */
using UnityEngine;


public class LeagueMenuView : WindowView {
	public GameObject backBt;
	public GameObject[] menuButton;
	public GameObject[] infoButton;
	public UILabel[] cupsNum;
	public UITweener[] tws;

	public override void Show() {
		base.Show ();

		for (int i = 0; i < tws.Length; i++) {
			tws[i].PlayForward();
		}
	}

	public override void Hide () {
		base.Hide ();
		for (int i = 0; i < tws.Length; i++) {
			tws[i].ResetToBeginning();
		}
	}
}
