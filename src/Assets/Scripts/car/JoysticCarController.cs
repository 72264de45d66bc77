// The player's car controller, the input twin of AICarController: steers and throttles from the on-screen joystick (boost comes from CarManager.OnBoost).
using UnityEngine;

public class JoysticCarController : CarBase
{
	private const float DeadZone = 0.1f;
	private const float TutMarkRadius = 5;

	internal JoystickController joystic;
	public MoveDirection moveDirection = MoveDirection.Camera;

	private bool tutArrived;

	protected override void DoUpdate () {
		if (Singleton<Replay>.Instance.isReplay) return;
		Vector2 input = joystic ? joystic.position : Vector2.zero;
		float mag = input.magnitude;
		if (mag < DeadZone) {
			steerInput = throttleInput = 0;
		} else {
			Camera cam = Camera.main;
			if (moveDirection == MoveDirection.Car || cam == null) {
				steerInput = Mathf.Clamp(input.x, -1, 1);
				throttleInput = Mathf.Clamp(input.y, -1, 1);
			} else {
				SteerTo(cam.transform, input);
				throttleInput = Mathf.Clamp01(mag);
			}
			if (TutorialManager.isInTut) CheckTut();
		}
		base.DoUpdate();
	}

	// the joystick's direction is a direction on the ground as the camera sees it
	private void SteerTo (Transform cam, Vector2 input) {
		Vector3 f = cam.forward;
		f.y = 0;
		f.Normalize();
		Vector3 r = cam.right;
		r.y = 0;
		r.Normalize();
		Vector3 want3D = r * input.x + f * input.y;
		Vector2 want = new Vector2(want3D.x, want3D.z);
		Vector3 fwd3D = mTransform.forward;
		Vector2 fwd = new Vector2(fwd3D.x, fwd3D.z);
		float angle = Vector2.Angle(fwd, want);
		float sign = fwd.x * want.y - fwd.y * want.x >= 0 ? -1 : 1;
		// straight behind: keep turning the way it turns
		if (angle > 160 && steerInput != 0) sign = Mathf.Sign(steerInput);
		steerInput = sign * Mathf.Clamp01(angle / carSetup.WheelData.MaxSteeringAngle);
	}

	// tutorial: the joystick was moved, and the car reached the ground mark (DiBiao) at the centre
	private void CheckTut () {
		Singleton<TutorialManager>.Instance.FinishedMoveJoystic();
		Vector3 pos = mTransform.position;
		pos.y = 0;
		if (!tutArrived && pos.sqrMagnitude < TutMarkRadius * TutMarkRadius) {
			tutArrived = true;
			Singleton<TutorialManager>.Instance.FinishedMove();
		}
	}
}
