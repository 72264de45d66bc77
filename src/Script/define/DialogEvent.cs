/*
 * Enumerates match moments, from countdown and kill streaks to goals, and IDs for AI states.
 */
using UnityEngine;

public enum GameStateEvent
{
    One,
    Two,
    Three,
    FirstTouch,
    Kill,
    DoubleKill,
    TriKill,
    PanKill,
    UltraKill,
    GodLike,
    Ace,
    Goal,
    Go
}

public enum StateID
{
    NullStateID,
    GoalKeeperBasic,
    AttackPlayer,
}
