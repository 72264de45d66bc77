/*
 * Shows the time left until a target moment on an NGUI label as hours:minutes:seconds, and
 * notifies the caller when it runs out. It stays disabled until StartShow, so Update does nothing
 * before then.
 */
using UnityEngine;
using System;

public class CountDownLabel : MonoBehaviour {

	DateTime		endTick;	
	TimeSpan 		timeSpan;

	GameObject	caller;
	UILabel 	label;


	void Awake() {
		label = GetComponent<UILabel> ();
		if (label == null)
		{
			Debug.LogError("Cann't find Label!");
		}
		
		this.enabled = false;
	}


	public void StartShow(GameObject _caller, DateTime _endTick)
	{
		caller = _caller;
        endTick = _endTick;
		this.enabled = true;
	}

	// Update is called once per frame
	public void Update () {
		if (endTick > DateTime.Now) {
            timeSpan = endTick - DateTime.Now;
			// Hours come from TotalHours, so they are not capped at 24: 26 h 5 min 3 s shows as
			// 26:05:03.
			label.text = string.Format ("{0:00}:{1:00}:{2:00}", (int)timeSpan.TotalHours, timeSpan.Minutes, timeSpan.Seconds);
		} 
		else
		{
			label.text ="00:00:00";
			this.enabled = false;

			caller.SendMessage("FinishCountDown", SendMessageOptions.DontRequireReceiver);
        }
	
	}

}
