/*
 * A chapter card that is unlocked, star-counted and centered in its scroll view once reached, and
 * that opens the chapter's level window on click.
 */
using UnityEngine;

public class ChatperItem : MonoBehaviour {
	public int chapterIdx;
	public UILabel starNum;
	public UILabel starPercent;
	public UILabel completeItem;
	public GameObject go;
	public UISprite maskSprite;
	public UILabel chapterTxt;
	public UILabel titleTxt;
	
	public void Init()
	{
		PlayerData playerData = Singleton<GameDataManager>.Instance.playerData;
	
		// Chapters up to and including currentChapter are open; the current one is scrolled into
		// view only when its index is past 2.
		if (playerData.currentChapter >= chapterIdx)
		{
			EnableBt();
			SetStar(playerData.chapterStar[chapterIdx]);
			
			if (playerData.currentChapter == chapterIdx && chapterIdx > 2)
			{
				MoveToCenter();
			}
			
		}
		else
		{
			DisableBt();
		}
		
		chapterTxt.text = "CHAPTER " + (chapterIdx + 1);
		titleTxt.text = CSVData.instance.chapterData[chapterIdx].title;
	}
	
	public void MoveToCenter()
	{
		UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
		if (panel != null && panel.clipping != UIDrawCall.Clipping.None)
		{
			UIScrollView scrollView = panel.GetComponent<UIScrollView>();
			
			// Offset that brings this card to the panel origin; axes the scroll view cannot move
			// keep the panel's current position.
			Vector3 constraint = -panel.cachedTransform.InverseTransformPoint(transform.position);
			if (!scrollView.canMoveHorizontally) constraint.x = panel.cachedTransform.localPosition.x;
			if (!scrollView.canMoveVertically) constraint.y = panel.cachedTransform.localPosition.y;
			
			SpringPanel.Begin(panel.cachedGameObject, constraint, 6);
		}
	}
	
	void SetStar(int num)
	{
		// 15 stars marks a complete chapter; otherwise the percentage uses integer math, so 7
		// stars gives 7*100/15 = 46%.
		if (num == 15)
		{
			completeItem.enabled = true;
			starNum.transform.parent.gameObject.SetActiveRecursively(false);
		}
		else
		{
			starNum.text = num.ToString();
			starPercent.text = (num * 100/15).ToString() + "%";
		}
	}
	
	public void EnableBt()
	{
		maskSprite.enabled = false;
	}
	
	public void DisableBt()
	{
		maskSprite.enabled = true;
		transform.FindChild( "Bottom").gameObject.SetActiveRecursively(false);
	}
	
	
	public void OnClick()
	{
		// The chosen chapter passes to the next window through a static field set before the
		// window change.
		StoryModeLevelWin.chapterIdx = chapterIdx;
		Singleton<UIManager>.Instance.ChangeToNextWin(WindowName.StoryModeLevelWin);
	}
}
