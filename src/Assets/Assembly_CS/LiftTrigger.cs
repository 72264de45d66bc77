/*
 * Launches any rigidbody entering the trigger with an impulse of 600 toward the world point
 * (0,50,0), and replays a tween from its start.
 */
using UnityEngine;

public class LiftTrigger : MonoBehaviour
{
	public UITweener tweener;
	private Vector3 targetPos = new Vector3 (0, 50, 0);
	
	void OnTriggerEnter (Collider other)
	{
		Rigidbody rb = other.attachedRigidbody;
		if (rb)
		{
			Vector3 dir = (targetPos - rb.transform.position).normalized;
			rb.AddForce (dir * 600, ForceMode.Impulse);
		}
		// The tween restarts on every entry, even for colliders without a rigidbody.
		ShowLift ();
	}
	
	public void ShowLift ()
	{

		tweener.ResetToBeginning ();
		tweener.PlayForward ();
	}
	
	public void OnFinishedMove ()
	{
		tweener.PlayReverse ();
	}
}
