using UnityEngine;

public enum PropType
{
    /// <summary>
    /// NULL is 0 and is the default, so the named props are numbered from 1.
    /// </summary>
    NULL, 
    SpeedBallSmall,//大小球
    SpeedBallBig,//大小球x2
    Shield,//护盾
    Missile,//导弹
    Ice,//冰冻
    Wave,//震荡弹
    Spike,//刺
    Claw,//爪
    SeekMissile,//追踪弹
    Mine,//地雷
    SolidDoor,//大门护盾
    TimeStop//时间暂停
}

//道具攻击范围类型
public enum PropAttackType
{
    Front, //前方一车
    FrontALL,//前方全车
    Player,//自己
    AroundCars,// 周围车辆
}
