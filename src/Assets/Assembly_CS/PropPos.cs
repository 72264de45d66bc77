/*
 * Hides a prop spot's trigger hierarchy when it is collected and reactivates it after cd seconds.
 */
using UnityEngine;
using System.Collections;


public class PropPos : MonoBehaviour
{
	public GameObject trigger; //ui 和 trigger的父体
	public float cd = 5;
	
	public void OnGetProp ()
	{
		trigger.SetActiveRecursively(false);
		StartCoroutine (ReviveProp ());
	}
	
	IEnumerator ReviveProp ()
	{
		yield return Yielder.GetWaitForSeconds (cd);
		// Reactivation runs OnEnable on any PropTrigger beneath, rolling a new prop.
		trigger.SetActiveRecursively(true);
	}
}
