/*
 * Defines one serializable row class per design table. Each class has a static LoadData that reads
 * its CSV file through CSVReader.GetObects and casts the result to an array of that class. Most
 * loaders return the array as read. LevelData instead checks for at least one row and returns null
 * otherwise, and PlayerLevelData turns its per-level increments into running totals. CSVData calls
 * each of these loaders once in Awake.
 */
using UnityEngine;
using System;


[Serializable]
public class LevelData
{
    public int type = 1;
    public int ai = 1;
    public int mission2;
    public int v2;
    public int mission3;
    public int v3;
    public int pitch;
    public int npc1;
    public int npc2;
    public int npc3;
    public int levelspeed;
    public int levelhp;

    /// <summary>
    /// Logs an error and returns null when no rows load, so callers must handle a missing level
    /// table.
    /// </summary>
    public static LevelData[] LoadData()
    {
        LevelData[] d = (LevelData[])CSVReader.GetObects(typeof(LevelData), "Assets/csv/level.csv");
        if (CheckData(d))
        {
            Debug.Log("Read LevelData Over!  Count : " + d.Length);
            return d;
        }
        else
        {
            Debug.LogError("Read LevelData  Error!");
            return null;
        }
    }

    /// <summary>
    /// Only the row count is checked; field values are not validated.
    /// </summary>
    public static bool CheckData(LevelData[] datas)
    {

        if (datas.Length < 1)
        {
            Debug.LogError("LevelData 少于1行");
            return false;
        }
        
        return true;
    }
}

[Serializable]
public class LevelMissionData
{
    public string mission;

    public static LevelMissionData[] LoadData()
    {
        // No row check is made here; the array is returned exactly as read, and the other loaders
        // below work the same way except PlayerLevelData.
        return (LevelMissionData[])CSVReader.GetObects(typeof(LevelMissionData), "Assets/csv/level-class.csv");
    }
}

[Serializable]
public class ChapterData
{
    public string title;
    public string content;
    public int gold;
    public int coin;
    public float color_r;
    public float color_g;
    public float color_b;
    public static ChapterData[] LoadData()
    {
        return (ChapterData[])CSVReader.GetObects(typeof(ChapterData), "Assets/csv/chapter.csv");
    }
}
[Serializable]
public class AchievementData
{
    public int v1;
    public int v2;
    public int v3;
    public int r1;
    public int r2;
    public int r3;
    public int unit;
    public static AchievementData[] LoadData()
    {
        return (AchievementData[])CSVReader.GetObects(typeof(AchievementData), "Assets/csv/achievement.csv");
    }
}
[Serializable]
public class AchievementTypeData
{
    public int category;
    public string title;
    public string type;

    public static AchievementTypeData[] LoadData()
    {
        return (AchievementTypeData[])CSVReader.GetObects(typeof(AchievementTypeData), "Assets/csv/achievement-class.csv");
    }
}

[Serializable]
public class QuestTypeData
{
    public string quest;

    public static QuestTypeData[] LoadData()
    {
        return (QuestTypeData[])CSVReader.GetObects(typeof(QuestTypeData), "Assets/csv/quest-class.csv");
    }
}
[Serializable]
public class QuestDailyData
{
    public int type;
    public int value;
    public int reward;
    public static QuestDailyData[] LoadData()
    {
        return (QuestDailyData[])CSVReader.GetObects(typeof(QuestDailyData), "Assets/csv/quest-daily.csv");
    }
}

[Serializable]
public class QuestWeeklyData
{
    public int type;
    public int value;
    public int reward;
    public static QuestWeeklyData[] LoadData()
    {
        return (QuestWeeklyData[])CSVReader.GetObects(typeof(QuestWeeklyData), "Assets/csv/quest-weekly.csv");
    }
}
/// <summary>
/// The car, decor, rocket and tyre tables share the same fields and differ only in the file they
/// read.
/// </summary>
[Serializable]
public class CarItemData
{
    public string name;
    public int hp;
    public int speed;
    public int max_fuel;
    public int s_fuel;
    public int bp;
    public int cost;
    public int unit;
    public string special;

    public static CarItemData[] LoadData()
    {
        return (CarItemData[])CSVReader.GetObects(typeof(CarItemData), "Assets/csv/equip_car.csv");
    }
}
[Serializable]
public class DecorData
{
    public string name;
    public int hp;
    public int speed;
    public int max_fuel;
    public int s_fuel;
    public int bp;
    public int cost;
    public int unit;
    public string special;

    public static DecorData[] LoadData()
    {
        return (DecorData[])CSVReader.GetObects(typeof(DecorData), "Assets/csv/equip_decor.csv");
    }
}
[Serializable]
public class RocketData
{
    public string name;
    public int hp;
    public int speed;
    public int max_fuel;
    public int s_fuel;
    public int bp;
    public int cost;
    public int unit;
    public string special;

    public static RocketData[] LoadData()
    {
        return (RocketData[])CSVReader.GetObects(typeof(RocketData), "Assets/csv/equip_rocket.csv");
    }
}
[Serializable]
public class TyreData
{
    public string name;
    public int hp;
    public int speed;
    public int max_fuel;
    public int s_fuel;
    public int bp;
    public int cost;
    public int unit;
    public string special;

    public static TyreData[] LoadData()
    {
        return (TyreData[])CSVReader.GetObects(typeof(TyreData), "Assets/csv/equip_tyre.csv");
    }
}
[Serializable]
public class InstrumentData
{
    public string name;
    public string describe;
    public int cost;
    public int unit;

    public static InstrumentData[] LoadData()
    {
        return (InstrumentData[])CSVReader.GetObects(typeof(InstrumentData), "Assets/csv/instrument.csv");
    }
}
[Serializable]
public class WeaponData
{
    public string name;
    public string describe;
    public int cost;
    public int unit;

    public static WeaponData[] LoadData()
    {
        return (WeaponData[])CSVReader.GetObects(typeof(WeaponData), "Assets/csv/weapon.csv");
    }
}

[Serializable]
public class LuckyWheelData
{
    public string type;
    public int sequence;
    public int min_amount;
    public int max_amount;
    public float weight;
    public int light;

    public static LuckyWheelData[] LoadData()
    {
        LuckyWheelData[] readData = (LuckyWheelData[])CSVReader.GetObects(typeof(LuckyWheelData), "Assets/csv/luckywheel.csv");
        return readData;
    }
}
[Serializable]
public class TeamMemberData
{
    public string name;
    public int equip_car;
    public int equip_tyre;
    public int equip_rocket;
    public int equip_decor;

    public static TeamMemberData[] LoadData()
    {
        return (TeamMemberData[])CSVReader.GetObects(typeof(TeamMemberData), "Assets/csv/teammember.csv");
    }
}
[Serializable]
public class FireData
{
    public string name;
    public int bp;
    public int cost;
    public int unit;

    public static FireData[] LoadData()
    {
        return (FireData[])CSVReader.GetObects(typeof(FireData), "Assets/csv/equip_color.csv");
    }
}


[Serializable]
public class PlayerLevelData
{
    public int next_exp;
    /// <summary>
    /// Which of the eight typeValue slots this level's v adds to, counted from 1.
    /// </summary>
    public int tpye;
    public int bp;
    /// <summary>
    /// The amount this level adds to its stat slot.
    /// </summary>
    public float v;
    public string content;


    /// <summary>
    /// Each stat's total up to and including this level. LoadData overwrites these values with
    /// running totals.
    /// </summary>
    public float[] typeValue = new float[8];
    public static PlayerLevelData[] LoadData()
    {
        PlayerLevelData[] readData = (PlayerLevelData[])CSVReader.GetObects(typeof(PlayerLevelData), "Assets/csv/playerlevel.csv");
        int maxBp = 0;
        // An empty table skips the loop and returns an empty array.
        for (int i = 0; i < readData.Length; i++)
        {
            // Each row starts from a copy of the previous row's totals. The values are copied, so
            // the rows do not share one array.
            if (i != 0) 
            {
                Array.Copy(readData[i - 1].typeValue, readData[i].typeValue, readData[i].typeValue.Length);
            }
            int type = readData[i].tpye;
            // tpye must be between 1 and 8 or the index fails. For example, row 0 with tpye 1 and
            // v 5 gives [5,0,...]. Row 1 with tpye 3 and v 1.5 copies that and gives
            // [5,0,1.5,...].
            readData[i].typeValue[type-1] += readData[i].v;
            // bp becomes a running total: per-row values of 2, 3 and 4 become 2, 5 and 9.
            maxBp += readData[i].bp;
            readData[i].bp = maxBp;
        }
        return readData;
    }

    /// <summary>
    /// Each getter reads one cumulative slot. Slot 0 holds the sum of v over every row up to this
    /// level whose tpye is 1.
    /// </summary>
    public float GetInitFuel()
    {
        return typeValue[0];
    }

    public float GetHpRecover()
    {
        return typeValue[1];
    }

    public float GetReviveTime()
    {
        return typeValue[2];
    }

    public float GetMaxFuel()
    {
        return typeValue[3];
    }

    public float GetWaponDamage()
    {
        return typeValue[4];
    }

    public float GetWeaponTime()
    {
        return typeValue[5];
    }

    public float GetFuelRecover()
    {
        return typeValue[6];
    }

    public float GetCoinGet()
    {
        return typeValue[7];
    }
}
