// Stand-in for Racing Game Kit's RGKCar_Wheel: ground contact, wheel spin and the tyre model (simplified Pacejka magic formula).
using System;
using UnityEngine;

public class RGKCar_Wheel : MonoBehaviour {
	public const float groundHeight = 0.5f;
	public float maxSteeringAngle = 35;
	public float radius = 0.4f;
	public bool isEnableWheel;
	internal float angularVelocity;
	private Transform car;

	public bool onGround {
		get { return Car().position.y <= groundHeight; }
	}

	private Transform Car () {
		if (!car) {
			car = transform;
			while (car.parent != null && car.GetComponent<RGKCar_Setup>() == null) car = car.parent;
		}
		return car;
	}

	void FixedUpdate () {
		Rigidbody rb = Car().rigidbody;
		angularVelocity = isEnableWheel && rb && onGround ? Vector3.Dot(rb.velocity, car.forward) / radius * Mathf.Rad2Deg : 0;
	}

	public void Reset () {
		angularVelocity = 0;
	}

	// F = Fz * D * sin(C * atan(B*x - E*(B*x - atan(B*x)))), x the slip angle (rad) or the slip ratio.
	private static float MagicFormula (float fz, float x, float b, float c, float d, float e) {
		double bx = b * x;
		return fz * d * (float)Math.Sin(c * Math.Atan(bx - e * (bx - Math.Atan(bx))));
	}

	public static float CalcLateralForce (float Fz, float slipAngle) {
		return MagicFormula(Fz, slipAngle, 10, 1.3f, 1, 0.97f);
	}

	public static float CalcLongitudinalForce (float Fz, float slip) {
		return MagicFormula(Fz, slip, 10, 1.65f, 1, 0.97f);
	}
}
