/*
 * A shop window with two tabs. Each tab has a small button, a big (selected) graphic and a content
 * object. The static tabIdx lets other code pick the tab before the window opens: Show reopens
 * whichever tab was last chosen or set.
 */
using UnityEngine;

public class ShopWinView : WindowView
{
	public GameObject closeBt;
	
	public GameObject[] smallTab;
	public GameObject[] bigTab;
	
	public GameObject[] tabContent;
	
	
}

public class ShopWin : WindowBase
{
	internal ShopWinView gameView;
	
	/// <summary>
	/// Static, so the choice persists across windows and shows. SetCoinTab sets it to 0 and
	/// SetGemTab sets it to 1.
	/// </summary>
	internal static int tabIdx = 0;
	
	public static void SetCoinTab ()
	{
		tabIdx = 0;
	}
	
	public static void SetGemTab ()
	{
		tabIdx = 1;
	}
	
	
	
	public override void Show ()
	{
		base.Show ();
		
		ShowTab (tabIdx);
	}
	
	protected override void Register ()
	{
		base.Register ();
		
		gameView = (ShopWinView)(this.view);
		
		UIEventListener.Get (gameView.closeBt).onClick += delegate(GameObject go) {
			Hide ();
		};
		
		// Only the first two entries of each array are used, so every array needs at least two.
		for (int i = 0; i < 2; i ++) {
			UIEventListener.Get (gameView.smallTab[i]).onClick += TabBtChoose;
		}
	}
	
	public void TabBtChoose (GameObject go)
	{
		for (int i = 0; i < 2; i ++) {
			// Matches the clicked object against the small tab buttons to find its index, then
			// remembers it.
			if (gameView.smallTab[i] == go) {
				tabIdx = i;
				ShowTab (i);
			}
		}
	}
	
	public void ShowTab (int idx)
	{
		for (int i = 0; i < 2; i ++) {
			// The selected tab hides its small button and shows its big graphic and content; the
			// other tab does the reverse.
			if (i == idx) {
				gameView.smallTab[i].SetActiveRecursively (false);
				gameView.bigTab[i].SetActiveRecursively (true);
				
				gameView.tabContent[i].SetActiveRecursively (true);
			} else {
				gameView.smallTab[i].SetActiveRecursively (true);
				gameView.bigTab[i].SetActiveRecursively (false);
				
				gameView.tabContent[i].SetActiveRecursively (false);
			}
		}
	}
	
	public override void OnEscape ()
	{
		Hide ();
	}
}
