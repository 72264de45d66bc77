/*
 * Defines car enums for wheel placement, drive layout, UI preview car state and size.
 */
using UnityEngine;

public enum WheelLocationEnum
{
    Front,
    Rear,
    Trailer,
}

public enum DriveEnum
{
    FWD,
    RWD,
    AWD,
    Trailer
}

public enum UICarState{

    Wait, Rotation, RotateToTarget, Drag
}

public enum CarSize
{
    Big,
    Small
}
