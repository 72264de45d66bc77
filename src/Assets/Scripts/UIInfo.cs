/*
 * Holds scene references to the car flag UI and the camera fader.
 */
using UnityEngine;

public class UIInfo : MonoBehaviour
{
	public	CarUIFlag 	carUIFlag;
	public CameraFade cameraFade;
}
