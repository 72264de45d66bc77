using UnityEngine;

// The main menu's view: the buttons of the hub (the CommonHead header sits among its children).
public class MainWinView : WindowView
{
	public GameObject garageBt;
	public GameObject storyMode;
	public GameObject leagueBt;
	public GameObject luckyWheelBt;
}
