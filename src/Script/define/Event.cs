using UnityEngine;

/// <summary>
/// 游戏事件类型，游戏中大的阶段类型切换
/// </summary>
public enum GameEvent
{
    Game_Start,//添加开始事件，解耦相关
    Game_Over,
    Game_Goal,
    Game_Restart,
	Game_HalfTime,
	Game_StartSecondHalf,


	Match_CarDie,//有车死亡
	Match_PlayerCarDie,//玩家车子死亡
    Match_CarRespawn,
    Match_PlayerCarRespawn,
	Match_BoostValueChange,
	Match_GetProp,


    UI_BT_Boost,//console 上的boot值变化

    /// <summary>
    /// EventCount is 13, the number of events above it, so it must stay last.
    /// </summary>
    EventCount
}
