/*
 * Scales the object uniformly by screen aspect relative to 5:3; for example, 16:9 gives about
 * 1.07.
 */
using UnityEngine;

public class ChangePanelScale : MonoBehaviour {
	public UIChangeType changeType;
	
	
	
	void Awake()
	{
		float scale = (float)Screen.width / (float)Screen.height / (5f/3f);
		transform.localScale = new Vector3(scale, scale, scale);
	}
}
