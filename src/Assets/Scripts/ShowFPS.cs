using UnityEngine;

[RequireComponent (typeof (GUILayer))]
public class ShowFPS : MonoBehaviour {
	
	private GUIText gui;
	private float lastInterval;
	private int frames = 0;
	private float updateInterval = 1;
 
	/// <summary>
	/// Builds its own text object on the first enable; OnDisable destroys it, so every enable makes
	/// a fresh one.
	/// </summary>
	void OnEnable() {
		if(!gui) {
			GameObject go = new GameObject("FPS_Display");
			go.AddComponent (typeof (GUIText));
			go.transform.position = new Vector3(.5f, 0, 100);
			gui = go.guiText;
			
			// Half a screen left of centre and 10 px below the top puts the text at the top-left
			// corner.
			gui.pixelOffset = new Vector2(-Screen.width/2,Screen.height - 10);
			if(Screen.width >1024)
				gui.fontSize = 40;
			else
				gui.fontSize = 24;
		}
	}
	
	void Update() {
		++frames;
 
		// Uses real time, so the reading ignores Time.timeScale; e.g. 45 frames over 1.5 s shows
		// 30.00.
		float now = Time.realtimeSinceStartup;
		// See if we are above the refresh interval
 		if(now > lastInterval+ updateInterval)
		{
			// Convert the time to fraction
			float fps = frames / (now - lastInterval);
			
			// Update the GUI text with the new value
			gui.text = fps.ToString("f2");
 
			// Change the GUI text color based on the FPS the color
			// is green if FPS >= 30
			// is yellow if 20 <= FPS < 30 and red if FPS is < 20
			
			if (fps < 20)
			{
				gui.material.color = Color.red;
			}
			else if (fps < 30)
			{
				gui.material.color = Color.yellow;
			}
			else
			{
				gui.material.color = Color.green;
			}
 
			// Reset variables
			frames = 0;
			lastInterval = now;
		}
	}
	
	void OnDisable()
	{
		if(gui)
		{
			DestroyImmediate(gui.gameObject);	
		}
		gui = null;
	}
	
}
