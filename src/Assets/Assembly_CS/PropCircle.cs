/*
 * Attaches a marker to a target. The large form sits centered on it at scale 18 and stays
 * disabled. The small form, at scale 4, runs LateUpdate to stay 6 units in front of the target
 * along the camera's flattened forward, at height 0.5.
 */
using System;
using UnityEngine;

public class PropCircle : MonoBehaviour
{
	private Transform mTransform;
	internal Transform target;
	private Transform cam;
	
	void Awake()
	{
		mTransform = transform;
	}
	
	public void Init (Transform pTarget, bool isSmall)
	{
		target = pTarget;
		mTransform.parent = pTarget;
		if (isSmall)
		{
			mTransform.localScale = new Vector3(4, 4, 4);
			cam = Camera.main.transform;
		}
		else
		{
			mTransform.localPosition = Vector3.zero;
			mTransform.localScale = new Vector3(18, 18, 18);
		}
		// Only the small form sets cam, so LateUpdate stays off for the large one.
		enabled = isSmall;
	}
	
	void LateUpdate ()
	{
		Vector3 camF = cam.forward;
		camF.y = 0;
		camF.Normalize();
		Vector3 pos = target.position + camF * 6;
		pos.y = 0.5f;
		mTransform.position = pos;
	}
}
