/*
 * Declares enums for match type, game mode, play state and team color, plus a parameterless
 * listener delegate.
 */
using UnityEngine;

public enum GameType
{
    NormalMatch,
    p1,
    ShotBallsMatch,
    Deathmatch
}


public enum GameMode
{
	QuickPlay,
	Story,
	Champion
}


public enum GameState
{
    Playing,
    Stop
}

public enum TeamColor
{
    Red,
    Blue
}

public delegate void OnFullSCreenExitClosedListener();
