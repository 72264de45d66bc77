using UnityEngine;

/// <summary>
/// These are explicit values with gaps, so a member's number is not its position; Circuit is 10,
/// not 1.
/// </summary>
public enum RaceTypeEnum
{
    Sprint = 0,
    Circuit = 10,       //环形
    TimeAttack = 30,    //计时
    LapKnockout = 40,   //限时出局
    Speedtrap = 60,     //区间速度
}
