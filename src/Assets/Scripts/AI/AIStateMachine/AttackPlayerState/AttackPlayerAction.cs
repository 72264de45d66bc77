/*
 * Lists the nine actions an attacking AI player can choose from.
 */
using UnityEngine;

public enum AttackPlayerAction
{
	KickBall,
	TryGoal, 
	SideKickBall,
	BackKickBall,
	HitEnemy,
	Wait,
    Defense,
    MoveToBall,
    Prepare
}
