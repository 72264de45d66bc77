/*
 * Copies the target's world position each frame; disabling clears target, so it must be set again
 * after re-enabling.
 */
using UnityEngine;

public class FollowTarget : MonoBehaviour
{
	public Transform target;
	
	private Transform mTransform;
	
	void Awake()
	{
		mTransform = transform;
	}
	
	void Update()
	{
		if(target != null)
		{
			mTransform.position = target.position;
		}
	}
	
	void OnDisable()
	{
		target = null;
	}
}
