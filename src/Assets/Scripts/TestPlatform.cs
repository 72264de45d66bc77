/*
 * Debug screen. It logs the touch count every frame and draws buttons sized from the screen that
 * show or hide the feature and full-screen views through Platform. A last button resets saved data
 * through GameDataManager.CreateNewRecord.
 */
using UnityEngine;

public class TestPlatform : MonoBehaviour 
{

	public	void Update()
	{
		Debug.Log("==== " + Input.touchCount);
	}
	
	void OnGUI()
	{
		// Font size is 5% of screen height, e.g. 48 at a height of 960.
		GUI.skin.button.fontSize = (int)(0.05f*Screen.height);
		
		// The first four buttons start 30% from the left, are 60% wide and 10% high, and their
		// tops step down by 12.5% of height.
		Rect rect = new Rect(0.3f*Screen.width,0.05f*Screen.height,0.6f*Screen.width,0.1f*Screen.height);
		
		if (GUI.Button(rect, "Show FeatureView")) {
				Platform.ShowFeatureView();	
		}
		
		Rect rect1 = new Rect(0.3f*Screen.width,0.175f*Screen.height,0.6f*Screen.width,0.1f*Screen.height);
		if (GUI.Button(rect1, "Hide FeatureView")) {
				Platform.HideFeatureView();	
		}
		
		Rect rect2 = new Rect(0.3f*Screen.width,0.3f*Screen.height,0.6f*Screen.width,0.1f*Screen.height);
		
		if (GUI.Button(rect2, "Show FulllScreenView")) {
			Platform.ShowFullScreenSmall();	
		}
		
		Rect rect3 = new Rect(0.3f*Screen.width,0.425f*Screen.height,0.6f*Screen.width,0.1f*Screen.height);
		
		
		if (GUI.Button(rect3, "Hide FulllScreenView")) {
			Platform.HideFullScreenSmall();	
		}		
		
		
		// Clear Data is half as wide and sits lower, 20% from the left and 60% down.
		Rect rect4 = new Rect(0.2f*Screen.width,0.6f*Screen.height,0.3f*Screen.width,0.1f*Screen.height);
		
		
		if (GUI.Button(rect4, "Clear Data")) {
			 Singleton<GameDataManager>.Instance.CreateNewRecord();
		}		
		
	}
		
	
}
