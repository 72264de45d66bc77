/*
 * Sends every scene change through the loading scene at build index 1. The static methods record
 * the target scene; Start then saves game data, collects garbage and loads the target
 * asynchronously, and Update fills the bar from its progress.
 */
using UnityEngine;
using System.Collections;

public class Loading : MonoBehaviour {

	private AsyncOperation async;

	public static int nextLevel = 0;

	public static void LoadToUI() {
		nextLevel = 0;
		Application.LoadLevel (1);
	}

	public static void LoadToGame() {
		nextLevel = 2;
		Application.LoadLevel (1);
	}

	public static bool IsUIScene() {
		return Application.loadedLevel == 0;
	}

	IEnumerator Start()
	{
		GameDataManager.Instance.Save ();
		//回收内存
		System.GC.Collect();
		async = Application.LoadLevelAsync(nextLevel);
		yield return async;
	}

	public UISprite loadingBar;

	void Update() {
		if (loadingBar) {
			loadingBar.fillAmount = async.progress;
		}
	}
}
