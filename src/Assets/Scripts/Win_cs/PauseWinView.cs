using UnityEngine;

// The pause menu's view.
public class PauseWinView : WindowView
{
	public GameObject resumeBt;
	public GameObject quitBt;
}
