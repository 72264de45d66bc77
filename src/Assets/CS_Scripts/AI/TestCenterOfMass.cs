using UnityEngine;

public class TestCenterOfMass : MonoBehaviour 
{
	public Transform t;

	void Start () 
	{
		this.rigidbody.centerOfMass = t.position;

	}

	void Update () 
	{
		print(this.rigidbody.centerOfMass);
	}
}
