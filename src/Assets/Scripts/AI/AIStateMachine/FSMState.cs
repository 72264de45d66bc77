// Base of the AI states that FSMSystem runs: a state drives one AICarController by choosing among its actions.
using UnityEngine;

public abstract class FSMState
{
	protected AICarController ai;

	protected FSMState (AICarController ai) {
		this.ai = ai;
		switch (ai.aiType) {
		case AIType.Easy:
			ai.decisionTime = 0.8f;
			break;
		case AIType.Mid:
			ai.decisionTime = 0.6f;
			break;
		case AIType.Hard:
			ai.decisionTime = 0.4f;
			break;
		case AIType.Hell:
			ai.decisionTime = 0.25f;
			break;
		}
	}

	// one AI step; returns the state to run next (itself to stay)
	public abstract FSMState Update ();

	protected void FullSpeed () {
		ai.targetSpeed = ai.carSetup.EngineData.LimitSpeedTo;
	}

	protected bool IsBallActive () {
		return ai.ballTrans && ai.ballTrans.gameObject.active;
	}

	protected bool IsBallInMyHalf () {
		return ai.ballPos2D.y * ai.myDoorPos.y > 0;
	}

	// hard AIs ram an enemy car that comes close
	protected bool IsEnemyToHit (float dist) {
		return (ai.aiType == AIType.Hard || ai.aiType == AIType.Hell) && Singleton<CarManager>.Instance.IsCarNear(ai, dist);
	}

	protected void HitEnemy () {
		Transform enemy = Singleton<CarManager>.Instance.GetNearestEnemyCar(ai);
		if (enemy) {
			ai.MoveToPos(enemy.position);
		} else {
			ai.targetSpeed = 0;
		}
	}
}
