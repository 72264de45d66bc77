// The attackers: go for the ball and kick it towards the other door; the supporting one waits up the pitch or falls back to defend.
using UnityEngine;

public class AttackPlayerState : FSMState
{
	private const float ShootDist = 40;
	private const float SideLine = 30;
	private const float SupportDist = 25;
	private const float EnemyDist = 10;

	private AttackPlayerAction action = AttackPlayerAction.KickBall;

	public AttackPlayerState (AICarController ai) : base(ai) {
	}

	public override FSMState Update () {
		if (ai.IsTimeToDecision()) Decide();
		Act();
		return this;
	}

	private void Decide () {
		AttackPlayerAction next;
		// in shot-balls mode every car has its own ball: all go for it
		bool support = !ai.aggressive && GameManager.instance.gameType != GameType.ShotBallsMatch;
		if (!IsBallActive()) {
			next = AttackPlayerAction.Wait;
		} else if (support && ai.carBallDist > SupportDist) {
			next = IsBallInMyHalf() ? AttackPlayerAction.Defense : AttackPlayerAction.Prepare;
		} else if (ai.carBallDist > 50 && IsEnemyToHit(EnemyDist)) {
			next = AttackPlayerAction.HitEnemy;
		} else if (!ai.IsCarBetweenDoorBall()) {
			// behind the ball (IsCarBetweenDoorBall is true up-field of it, towards the target door): push it, follow it, or shoot
			if (ai.IsBallMoveToDoor() && ai.ballSpeed > 15) {
				next = AttackPlayerAction.MoveToBall;
			} else if ((ai.targetDoorPos - ai.ballPos2D).magnitude < ShootDist) {
				next = AttackPlayerAction.TryGoal;
			} else {
				next = AttackPlayerAction.KickBall;
			}
		} else {
			// on the wrong side of the ball: come round it
			next = Mathf.Abs(ai.ballPos2D.x) > SideLine ? AttackPlayerAction.SideKickBall : AttackPlayerAction.BackKickBall;
		}
		if (next == action) return;
		action = next;
		ai.changeStateFrame = Time.frameCount;
	}

	private void Act () {
		switch (action) {
		case AttackPlayerAction.KickBall:
			if (ai.aiType == AIType.Easy || ai.aiType == AIType.Mid) {
				ai.DierectKickBall();
			} else {
				ai.CurveKickBall();
			}
			break;
		case AttackPlayerAction.TryGoal:
			ai.TryGoal();
			FullSpeed();
			break;
		case AttackPlayerAction.SideKickBall:
			if (ai.carBallDist > 10) {
				ai.AttackHitFromSide();
				FullSpeed();
			} else {
				ai.SideKickBall();
			}
			break;
		case AttackPlayerAction.BackKickBall:
			ai.BackKickBall();
			FullSpeed();
			break;
		case AttackPlayerAction.HitEnemy:
			HitEnemy();
			break;
		case AttackPlayerAction.Wait:
			ai.targetPos = ai.carPos2D + ai.carForward2D;
			ai.targetSpeed = 0;
			break;
		case AttackPlayerAction.Defense:
			ai.Defense();
			ai.targetSpeed = Mathf.Max((ai.targetPos - ai.carPos2D).magnitude * 1.5f, 20);
			break;
		case AttackPlayerAction.MoveToBall:
			ai.MoveToBall();
			FullSpeed();
			break;
		case AttackPlayerAction.Prepare:
			ai.PrepareToAttack();
			break;
		}
	}
}
