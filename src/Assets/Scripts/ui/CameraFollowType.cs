/*
 * Lists four camera follow behaviours, including a replay mode.
 */
using UnityEngine;

public enum CameraFollowType
{
	LookBall,
	SmoothFollow,
	Look,
	Replay
}
