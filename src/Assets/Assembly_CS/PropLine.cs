/*
 * Parents the object to a target with zero local offset and rotation, so it follows the target's
 * position and heading.
 */
using UnityEngine;

public class PropLine : MonoBehaviour
{
	private Transform mTransform;
	internal Transform target;
	
	void Awake()
	{
		mTransform = transform;
	}
	
	public void Init (Transform pTarget)
	{
		target = pTarget;
		mTransform.parent = pTarget;
		mTransform.localPosition = Vector3.zero;
		mTransform.localEulerAngles = Vector3.zero;
	}
}
