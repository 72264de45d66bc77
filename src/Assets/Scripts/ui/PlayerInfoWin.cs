/*
 * Show fills the level list and the player's progress bar each time the window opens. The list
 * rows are cloned from firstItem only on the first Show and are then kept on the view for later
 * openings.
 */
using UnityEngine;

// The player's level and experience, and the ability each level gives.
public class PlayerInfoWin : WindowBase
{
	internal PlayerInfoWinView gameView;
	
	protected override void Register()
	{
		base.Register();
		gameView = (PlayerInfoWinView)view;
		UIEventListener.Get(gameView.closeBt).onClick += OnClose;
	}
	
	public override void Show()
	{
		base.Show();
		PlayerLevelData[] levelData = CSVData.instance.playerLevelData;
		if (gameView.levelItems == null)
		{
			Transform parent = gameView.firstItem.transform.parent;
			gameView.levelItems = new PlayerLevelItem[levelData.Length];
			gameView.levelItems[0] = gameView.firstItem;
			for (int i = 1; i < levelData.Length; i++)
			{
				// Each level-table entry gets one row, stacked 80 units apart under firstItem's
				// parent; row 3, for example, sits at y = -240.
				Transform trans = Instantiate(gameView.firstItem.transform) as Transform;
				trans.parent = parent;
				trans.localPosition = new Vector3(0, -80 * i, 0);
				trans.localScale = Vector3.one;
				gameView.levelItems[i] = trans.GetComponent<PlayerLevelItem>();
			}
		}
		for (int i = 0; i < levelData.Length; i++)
		{
			gameView.levelItems[i].Init(i);
		}
		
		PlayerData pd = Singleton<GameDataManager>.Instance.playerData;
		// playerLevel is 0-based, so level 0 shows as Lv.1. At or past the table's length, the bar
		// is full and reads MAX.
		gameView.levelLabel.text = "Lv." + (pd.playerLevel + 1).ToString();
		if (pd.playerLevel < levelData.Length)
		{
			int nextExp = levelData[pd.playerLevel].next_exp;
			gameView.expLabel.text = pd.exp.ToString() + "/" + nextExp.ToString();
			gameView.expSlider.value = (float)pd.exp / nextExp;
		}
		else
		{
			gameView.expLabel.text = "MAX";
			gameView.expSlider.value = 1;
		}
		if (pd.playerLevel > 3)
		{
			// The list scrolls only past level 3, and the index is clamped so it points at the
			// last row at most.
			GameTools.MoveToCenter(gameView.levelItems[Mathf.Min(pd.playerLevel, levelData.Length - 1)].gameObject);
		}
		if (!pd.hasTut[0]) Singleton<TutorialManager>.Instance.ShowTut(0);
	}
	
	public override void OnEscape()
	{
		Hide();
	}
	
	void OnClose(GameObject go)
	{
		Hide();
	}
}
