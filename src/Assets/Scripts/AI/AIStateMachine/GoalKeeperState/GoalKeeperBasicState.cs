// The goalkeeper: keeps its door, standing between the ball and the door, and clears the ball when it comes close; with the ball far away it idles about the door.
using UnityEngine;

public class GoalKeeperBasicState : FSMState
{
	private const float ClearDist = 25;
	private const float DoorAreaDepth = 12;
	private const float EnemyDist = 15;

	private GoalKeeperDoing doing = GoalKeeperDoing.Defence;
	private GoalKeeperAction action = GoalKeeperAction.MoveToDoor;

	public GoalKeeperBasicState (AICarController ai) : base(ai) {
	}

	public override FSMState Update () {
		if (ai.IsTimeToDecision()) Decide();
		Act();
		return this;
	}

	private bool IsAtDoor () {
		return Mathf.Abs(ai.carPos2D.y - ai.myDoorPos.y) < DoorAreaDepth && Mathf.Abs(ai.carPos2D.x) < 18;
	}

	private void Decide () {
		bool ballComing = ai.ballVec2D.y * ai.myDoorPos.y > 0 && ai.ballSpeed > 5;
		doing = IsBallActive() && (IsBallInMyHalf() || ballComing) ? GoalKeeperDoing.Defence : GoalKeeperDoing.RandomMove;
		GoalKeeperAction next;
		if (doing == GoalKeeperDoing.Defence) {
			if (ai.GetBallDoorMDist() < ClearDist) {
				// goal-side of the ball (IsCarBetweenDoorBall is true up-field of it, towards the target door): clear it; else come round from the side not to push it in
				if (!ai.IsCarBetweenDoorBall()) {
					next = ai.carBallDist < 10 ? GoalKeeperAction.KickBall : GoalKeeperAction.CurveKickBall;
				} else {
					next = GoalKeeperAction.SideKickBall;
				}
			} else {
				next = IsAtDoor() ? GoalKeeperAction.Ready : GoalKeeperAction.MoveToDoor;
			}
		} else if (!IsAtDoor()) {
			next = GoalKeeperAction.MoveToDoor;
		} else if (IsEnemyToHit(EnemyDist)) {
			next = GoalKeeperAction.HitEnemy;
		} else {
			next = GoalKeeperAction.Wait;
		}
		if (next == action) return;
		if (next == GoalKeeperAction.Wait) {
			// a random spot just in front of the door
			ai.pos = ai.myDoorPos + new Vector2(Random.Range(-12.0f, 12.0f), -Mathf.Sign(ai.myDoorPos.y) * Random.Range(3.0f, 8.0f));
		}
		action = next;
		ai.changeStateFrame = Time.frameCount;
	}

	private void Act () {
		switch (action) {
		case GoalKeeperAction.CurveKickBall:
			ai.CurveKickBall();
			break;
		case GoalKeeperAction.KickBall:
			ai.DierectKickBall();
			break;
		case GoalKeeperAction.SideKickBall:
			ai.SideKickBall();
			break;
		case GoalKeeperAction.MoveToDoor:
			if (ai.GoalKeeperMoveToDoor()) action = GoalKeeperAction.Ready;
			break;
		case GoalKeeperAction.Ready:
			ai.Ready();
			break;
		case GoalKeeperAction.HitEnemy:
			HitEnemy();
			break;
		case GoalKeeperAction.Wait:
			ai.targetPos = ai.pos;
			ai.targetSpeed = (ai.pos - ai.carPos2D).sqrMagnitude < 4 ? 0 : 15;
			break;
		}
	}
}
