/*
 * Declares four AI levels, from Easy to Hell, and two AI roles.
 */
using UnityEngine;

public enum AIType
{
	Easy,
	Mid,
	Hard,
	Hell
}

public enum AIStatus
{
	Attack,
	GoalKeeper,
}
