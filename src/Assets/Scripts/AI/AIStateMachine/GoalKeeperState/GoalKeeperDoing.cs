/*
 * Names two goalkeeper modes: random movement or defending.
 */
using UnityEngine;

public enum GoalKeeperDoing
{
	RandomMove,
    Defence
}
