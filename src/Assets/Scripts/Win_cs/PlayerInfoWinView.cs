using UnityEngine;

// The player info's view: level, experience, and the first row of the level list (cloned for each level).
public class PlayerInfoWinView : WindowView
{
	public GameObject closeBt;
	public UILabel levelLabel;
	public UILabel expLabel;
	public UISlider expSlider;
	public PlayerLevelItem firstItem;
	internal PlayerLevelItem[] levelItems;
}
