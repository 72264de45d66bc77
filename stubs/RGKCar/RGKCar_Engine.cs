// Stand-in for Racing Game Kit's RGKCar_Engine: turns throttle, brake, handbrake and steer into the car's speed and heading each fixed step, while the car's wheels show.
using UnityEngine;

public class RGKCar_Engine : MonoBehaviour {
	public float throttle, brake, handbrake, steer;
	public int CurrentGear = 1;
	public float acceleration = 12, brakeDeceleration = 25, handbrakeDeceleration = 15, rollDeceleration = 2, overLimitDeceleration = 10;
	public float reverseLimitKM = 30, steerRate = 3, sideGrip = 8, gravity = 9.81f;
	private RGKCar_Setup setup;

	public float SpeedAsKM {
		get { return rigidbody ? Vector3.Dot(rigidbody.velocity, transform.forward) * 3.6f : 0; }
	}

	void Awake () {
		setup = GetComponent<RGKCar_Setup>();
	}

	public void Reset () {
		throttle = brake = handbrake = steer = 0;
		if (rigidbody) rigidbody.velocity = Vector3.zero;
	}

	private static float Toward (float v, float target, float delta) {
		return v > target ? Mathf.Max(target, v - delta) : Mathf.Min(target, v + delta);
	}

	void FixedUpdate () {
		Rigidbody rb = rigidbody;
		if (!rb || !setup) return;
		float dt = Time.fixedDeltaTime;
		Vector3 vel = rb.velocity;
		if (transform.position.y > RGKCar_Wheel.groundHeight) {
			// airborne: no grip, and the stand-in Rigidbody has no gravity of its own
			vel.y -= gravity * dt;
			rb.velocity = vel;
			return;
		}
		Vector3 fwd = transform.forward;
		fwd.y = 0;
		if (fwd.sqrMagnitude < 0.01f) return;
		fwd.Normalize();
		float v = Vector3.Dot(vel, fwd);
		Vector3 side = vel - fwd * v;
		side.y = 0;
		float limit = setup.EngineData.LimitSpeedTo / 3.6f;
		bool wheels = setup.wheelsVisible; // a dead car's wheels are hidden: they carry no drive or steering
		float back = wheels ? Mathf.Max(brake, -throttle) : 0;
		bool drive = CurrentGear >= 2 && wheels;
		if (back > 0 && v > 0.5f) v = Toward(v, 0, brakeDeceleration * back * dt);
		else if (back > 0 && drive) v = Mathf.Max(v - acceleration * back * dt, Mathf.Min(v, -reverseLimitKM / 3.6f));
		else if (throttle > 0 && drive) { if (v < limit) v = Mathf.Min(v + acceleration * throttle * dt, limit); }
		else v = Toward(v, 0, rollDeceleration * dt);
		if (handbrake > 0) v = Toward(v, 0, handbrakeDeceleration * handbrake * dt);
		if (v > limit) v = Mathf.Max(limit, Mathf.Min(v - overLimitDeceleration * dt, Mathf.Max(limit, setup.EngineData.LimitNoSpeedTo / 3.6f)));
		float yaw = (wheels ? steer : 0) * setup.WheelData.MaxSteeringAngle * steerRate * Mathf.Clamp(v / 8, -1, 1) * dt;
		if (yaw != 0) {
			transform.Rotate(Vector3.up, yaw);
			fwd = transform.forward;
			fwd.y = 0;
			fwd.Normalize();
		}
		rb.velocity = fwd * v + side * Mathf.Max(0, 1 - sideGrip * dt) + Vector3.up * vel.y;
	}
}
