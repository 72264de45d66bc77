/*
 * Turns the object to face the main camera every frame, using the camera cached at Start.
 */
using UnityEngine;

public class Prop3dUI : MonoBehaviour
{
	Transform mTransform;
	Transform cam;
	
	void Start ()
	{
		mTransform = transform;
		cam = Camera.main.transform;
	}
	
	void Update ()
	{
		mTransform.LookAt(cam);
	}
}
