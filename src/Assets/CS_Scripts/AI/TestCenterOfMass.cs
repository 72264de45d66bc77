/*
 * Places the rigidbody's center of mass at transform t, then logs it every frame.
 */
using UnityEngine;

public class TestCenterOfMass : MonoBehaviour 
{
	public Transform t;

	void Start () 
	{
		// centerOfMass is in local space, so t's world position is converted first.
		this.rigidbody.centerOfMass = transform.InverseTransformPoint(t.position);

	}

	void Update () 
	{
		print(this.rigidbody.centerOfMass);
	}
}
