/*
 * Lists the seven actions available to a goalkeeper AI.
 */
using UnityEngine;

public enum GoalKeeperAction
{
	CurveKickBall,
	KickBall,
	SideKickBall,
	MoveToDoor, 
	HitEnemy,
	Wait,
    Ready,

}
