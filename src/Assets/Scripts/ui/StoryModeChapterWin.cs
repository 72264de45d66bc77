/*
 * Lists the story-mode chapters, refreshing each chapter item on every Show. The back button and
 * Escape both return to the main window.
 */
using UnityEngine;

public class StoryModeChapterView : WindowView
{
	public GameObject backBt;
	
	public ChatperItem[] chapterItems;
	
	
}

public class StoryModeChapterWin : WindowBase
{
	internal StoryModeChapterView gameView;
	
	protected override void Register ()
	{
		base.Register ();
		
		gameView = (StoryModeChapterView)(this.view);
		
		UIEventListener.Get (gameView.backBt).onClick += Back;
	}
	
	public override void Show ()
	{
		base.Show ();
		
		for (int i = 0; i < gameView.chapterItems.Length; i++) {
			gameView.chapterItems[i].Init ();
		}
	}
	
	public override void OnEscape ()
	{
		Singleton<UIManager>.Instance.ChangeToNextWin (WindowName.MainWin);
	}
	
	void Back (GameObject go)
	{
		Singleton<UIManager>.Instance.ChangeToNextWin (WindowName.MainWin);
	}
}
