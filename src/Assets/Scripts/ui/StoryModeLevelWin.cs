/*
 * Shows the levels of one chapter, chosen by the static chapterIdx, along with the chapter's star
 * count and its star box. The view caches the reward popup, picks the chapter background, and
 * resets the scroll list's offset when hidden. SetBox chooses the box sprite from stars and claim
 * state, and OpenBox grants the box reward once per chapter.
 */
using UnityEngine;

public class StoryModeLevelView : WindowView
{
	public GameObject backBt;
	
	public LevelItem[] levelItems;
	
	public UILabel chapterTxt;
	public UILabel titleTxt;
	
	public UISprite logo;
	public UISprite lightSprite;
	
	public UILabel starNumLabel;
	
	public UISprite[] boxSprite;
	
	public Transform rewardItem;

	Reward reward;
	
	string[] chapterSprite = new string[] {
		"chapter1",
		"chapter2_9",
		"chapter10"
	};
	
	public UISprite bgItem;
	
	/// <summary>
	/// Finds the Reward under rewardItem's first child on the first call and caches it for later
	/// calls.
	/// </summary>
	public Reward GetRewardWin ()
	{
		if (reward != null) {
			return reward;
		} else {
			reward = rewardItem.GetChild (0).GetComponent<Reward>();
			return reward;
		}
	}
	
	public override void Show ()
	{
		base.Show ();
		// Hides the reward popup again on each Show, but only if it was fetched before.
		if (reward) {
			reward.gameObject.SetActiveRecursively (false);
		}
	}
	
	public override void Hide ()
	{
		UIScrollView scrollView = GetComponentInChildren<UIScrollView>();
		if (scrollView) {
			// Folds the clip offset's x into the scroll view's position and zeroes the offset. For
			// example, offset 300 with position -300 becomes position 0 and offset 0, so the list
			// reopens at its start.
			Vector2 clipPos = scrollView.panel.clipOffset;
			float x = clipPos.x;
			
			Vector3 pos = scrollView.transform.localPosition;
			pos.x += x; 
			scrollView.transform.localPosition = pos;
			
			clipPos.x = 0;
			scrollView.panel.clipOffset = clipPos;
		}
		
		base.Hide ();
	}
	
	public void ShowChapterBg (int chapterIdx)
	{
		// Index 0 uses the first background, 1 to 8 the second, and 9 or higher the third. For
		// example, index 5 gets "chapter2_9".
		if (chapterIdx == 0) {
			bgItem.spriteName = chapterSprite[0];
		} else if (chapterIdx < 9) {
			bgItem.spriteName = chapterSprite[1];
		} else {
			bgItem.spriteName = chapterSprite[2];
		}
	}
}

public class StoryModeLevelWin : WindowBase
{
	internal StoryModeLevelView gameView;
	/// <summary>
	/// Static; set before this window shows to pick the chapter. The locals of the same name in the
	/// methods below copy it.
	/// </summary>
	public static int chapterIdx = 0;
	
	protected override void Register ()
	{
		base.Register ();
		
		gameView = (StoryModeLevelView)(this.view);
		
		UIEventListener.Get (gameView.backBt).onClick += Back;
		UIEventListener.Get (gameView.boxSprite[1].gameObject).onClick += OpenBox;
		
	}
	
	public override void Show ()
	{
		base.Show ();
		
		int chapterIdx = StoryModeLevelWin.chapterIdx;
		
		for (int i = 0; i < gameView.levelItems.Length; i++) {
			// Each item gets its global level index. For example, item 2 of chapter 1 is
			// LevelsPerChapter + 2.
			gameView.levelItems[i].Init (chapterIdx * GlobalData.LevelsPerChapter + i);
		}
		
		// Chapter indices 0 and 9 show no logo or light. Other chapters show a logo named by their
		// one-based number.
		if (chapterIdx == 0 || chapterIdx == 9) {
			gameView.logo.enabled = false;
			gameView.lightSprite.enabled = false;
		} else {
			gameView.logo.spriteName = (chapterIdx + 1).ToString ();
			gameView.logo.enabled = true;
			gameView.lightSprite.enabled = true;
		}
		
		gameView.chapterTxt.text = "CHAPTER " + (chapterIdx + 1);
		
		gameView.titleTxt.text = CSVData.instance.chapterData[chapterIdx].title;
		
		gameView.ShowChapterBg (StoryModeLevelWin.chapterIdx);
		
		SetBox ();
		
		// Fetches and caches the reward popup so OpenBox can use it.
		gameView.GetRewardWin ();
	}
	
	void SetBox ()
	{
		int chapterIdx = StoryModeLevelWin.chapterIdx;
		
		int chapterStar = Singleton<GameDataManager>.Instance.playerData.chapterStar[chapterIdx];
		
		gameView.starNumLabel.text = chapterStar.ToString ();
		// Below 15 stars the first sprite shows. At 15 or more, the third sprite shows if the box
		// was already claimed, otherwise the second.
		if (chapterStar < 15) {
			gameView.boxSprite[0].enabled = true;
			gameView.boxSprite[1].enabled = false;
			gameView.boxSprite[2].enabled = false;				
		} else if (Singleton<GameDataManager>.Instance.playerData.hasGetChapterBox[chapterIdx]) {
			gameView.boxSprite[2].enabled = true;
			gameView.boxSprite[1].enabled = false;
			gameView.boxSprite[0].enabled = false;				
		} else {
			gameView.boxSprite[1].enabled = true;
			gameView.boxSprite[0].enabled = false;
			gameView.boxSprite[2].enabled = false;				
		}
	}
	
	void OpenBox (GameObject go)
	{
		int chapterIdx = StoryModeLevelWin.chapterIdx;
		
		// The only guard here is the claimed flag; the 15-star threshold is applied in SetBox, and
		// only the second sprite is wired to this handler.
		if (Singleton<GameDataManager>.Instance.playerData.hasGetChapterBox[chapterIdx]) {
			return;
		}
		
		gameView.GetRewardWin().ShowTwoReward ("yingbi", "x3", "jinbi02", "x1000");
		
		// The box is marked claimed before SetBox runs, so the refresh switches it to the claimed
		// sprite.
		Singleton<GameDataManager>.Instance.playerData.hasGetChapterBox[chapterIdx] = true;
		Singleton<GameDataManager>.Instance.CoinNum += 1000;
		Singleton<GameDataManager>.Instance.playerData.wheelCoin += 3;
		
		SetBox ();
		
		Platform.FlurryLogEventMap ("Story Mode", "Star_Box", (chapterIdx + 1).ToString ());
		
	}
	
	public override void OnEscape ()
	{
		Singleton<UIManager>.Instance.ChangeToNextWin (WindowName.StoryModeChapterWin);
	}
	
	void Back (GameObject go)
	{
		Singleton<UIManager>.Instance.ChangeToNextWin (WindowName.StoryModeChapterWin);
	}
}
