/*
 * Spins up to three Rotation components in proportion to the car's speed, from 0 at rest up to
 * each maxAngularSpeed at 100 km/h, since Lerp clamps beyond that.
 */
using UnityEngine;

public class CarGearRotation : MonoBehaviour {
	
	public Rotation rotation1, rotation2, rotation3;
	private RGKCar_Engine engine;
	public float maxAngularSpeed1 = 720, maxAngularSpeed2 = 720, maxAngularSpeed3 = 720;
	
	private void Start () {
		engine = GetComponent<RGKCar_Engine>();
	}
	
	private void Update () {
		if (rotation1 && engine) {
			rotation1.rotateSpeed = Mathf.Lerp(0, maxAngularSpeed1, engine.SpeedAsKM/100);
		}
		if (rotation2 && engine) {
			rotation2.rotateSpeed = Mathf.Lerp(0, maxAngularSpeed2, engine.SpeedAsKM/100);
		}
		if (rotation3 && engine) {
			rotation3.rotateSpeed = Mathf.Lerp(0, maxAngularSpeed3, engine.SpeedAsKM/100);
		}
	}
}
