using UnityEngine;

//转弯时位置所在
public enum eAIRivalPosition
{
    //转弯时没有对手
    NoRival,
    //转弯时对方在右方
    Right,
    //转弯时对方在左方
    Left
}

//道路方向
public enum eAIRoadPosition
{
    UnKnown,
    //右曲
    Right,
    //左曲
    Left
}

//车手紧张程度
public enum eAIStress
{
    Normal,
    Relaxed,
    Awared,
    Stressed
}

//驾驶掌控力
public enum eAIProLevel
{
    Novice,
    Intermediate,
    Pro,
    Custom
}

//刷新模式
public enum eAISpawnMode
{
    /// <summary>
    /// Numbering starts at 1, so the default value 0 names no member.
    /// </summary>
    Random = 1,
    OneTimeEach
}

//刷新顺序
public enum eAISpawnOrder
{
    Random = 1,
    Order
}

//车手命名方式
public enum eAINamingMode
{
    /// <summary>
    /// This also starts at 1, so FromRacerRegister is 3.
    /// </summary>
    Random = 1,
    Order,
    FromRacerRegister
}

//车手驾驶风格
public enum eAIBehavior
{
    Normal, UnConfident, Aggresive
}

//平滑方式
public enum eSteerSmoothingMode
{
    Basic,
    FPSBased
}
