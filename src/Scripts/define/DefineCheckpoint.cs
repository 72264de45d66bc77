/*
 * Defines checkpoint kinds and speed-trap modes, each numbered from 1, so Sector is 2.
 */
using UnityEngine;

//检查点类型
public enum eCheckpointItemType
{
    Checkpoint = 1,
    Sector,
    SpeedTrap
}

//speedtrap mode
public enum eSpeedTrapMode
{
    HighestTotalSpeed = 1,
    HighestSpeed
}
