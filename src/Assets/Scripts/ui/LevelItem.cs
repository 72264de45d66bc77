/*
 * One level button in the story-mode list. Init reads the level's type from the CSV data and
 * unlocks the button when playerData.currentLevel has reached the level. It lights stars from a
 * bitmask and may scroll the list to itself. A click stores the level in GlobalData and opens the
 * level info window.
 */
using UnityEngine;

public class LevelItem : MonoBehaviour {
	public UISprite mask;
	public UILabel title;
	public UILabel typeLabel;
	public GameObject[] stars;
	public GameObject[] unStars;

	public UISprite typeSprite;

	public static string[] typeSpriteName = new string[] {
		"JingDian",
		"SheMen",
		"DaTaoSha"
	};

	internal int levelIdx;

	private int gameType;

	public void Init(int pLevel) {
		this.title.text = "LEVEL " + (pLevel+1);

		// The CSV type is 1-based, so type 1 picks entry 0 of the sprite and name tables.
		LevelData data = CSVData.instance.levelData[pLevel];
		//类型
		gameType = data.type - 1;
		typeSprite.spriteName = typeSpriteName[gameType];
		typeLabel.text = GlobalDefine.typeName[gameType];

		PlayerData playerData = GameDataManager.Instance.playerData;

		if (playerData.currentLevel >= pLevel) {
			//可以玩，
			EnableButton();
			ShowStar(playerData.levelStar[pLevel]);

			// Centres either the current level when it is past the third level of its chapter, or
			// an already passed level in the fifth spot of a chapter.
			if(playerData.currentLevel == pLevel && pLevel % GlobalData.LevelsPerChapter > 2
				|| pLevel < playerData.currentLevel && pLevel % GlobalData.LevelsPerChapter == 4) {
				//正好滑动到最后一段关卡，移动到中心
				MoveToCenter();
			}
		} else {
			DisableButton();
			ShowStar(0);
		}

		levelIdx = pLevel;
	}

	public void MoveToCenter() {
		var panel = NGUITools.FindInParents<UIPanel>(gameObject);
		if(panel == null || panel.clipping == UIDrawCall.Clipping.None) {
			return;
		}
		var scrollView = panel.GetComponent<UIScrollView>();
		// Negating the item's position in panel space gives the panel offset that brings the item
		// to the panel's origin. Axes the scroll view cannot move keep the panel's current
		// position.
		Vector3 pos = -panel.cachedTransform.InverseTransformPoint(transform.position);
		if (!scrollView.canMoveHorizontally) pos.x = panel.cachedTransform.localPosition.x;
		if (!scrollView.canMoveVertically) pos.y = panel.cachedTransform.localPosition.y;
		SpringPanel.Begin(panel.cachedGameObject, pos, 6f);
	}

	//显示星
	void ShowStar(int num) {
		// Bit i of the value lights star i, so 5 (binary 101) lights stars 0 and 2.
		for(int i=0;i<3;i++) {
			if((num & (1 << i)) == 0){
				//没获得
				stars[i].active = false;
				unStars[i].active = true;
			}else{
				//获得
				stars[i].active = true;
				unStars[i].active = false;
			}
		}
	}

	//禁用按钮
	void DisableButton() {
		// Locked levels have no active collider, so they receive no clicks.
		collider.enabled = false;
		mask.enabled = true;
	}

	//启用按钮
	void EnableButton() {
		mask.enabled = false;
		collider.enabled = true;
	}
		
	public void OnClick() {
		GlobalData.level = levelIdx;
		UIManager.Instance.ChangeToNextWin(WindowName.StoryModeInfoWin);
	}	
}
