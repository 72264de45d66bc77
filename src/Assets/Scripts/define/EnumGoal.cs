/*
 * Enumerates goal outcomes; NONE is -1, so BEING_SCORED is 0 and BEING_SAVED is 1.
 */
using UnityEngine;

public enum GoalState
{
	NONE = -1,
	BEING_SCORED,
	BEING_SAVED,
}
