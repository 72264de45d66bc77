/*
 * Loads every design table once in Awake into public arrays and exposes itself through the static
 * instance field. Other scripts can therefore read the tables once this object has awakened. Each
 * array holds whatever the matching LoadData returns, and levelData can be null when its file
 * yields no rows.
 */
using UnityEngine;

/// <summary>
/// 计数数据管理，配置策划数据
/// </summary>
public class CSVData : MonoBehaviour {

    #region 配置信息文件
    /// <summary>
    /// Set in Awake, so the last CSVData to wake replaces any earlier one.
    /// </summary>
    public static CSVData instance;

    [HideInInspector]
    public LevelData[] levelData;//比赛等级
    [HideInInspector]
    public LevelMissionData[] levelMissionData;//比赛总类
    [HideInInspector]
    public ChapterData[] chapterData;//剧情
    [HideInInspector]
    public AchievementData[] achievementData;//成就
    [HideInInspector]
    public AchievementTypeData[] achievementTypeData;//成就总类
    [HideInInspector]
    public QuestTypeData[] questTypeData;//任务
    [HideInInspector]
    public QuestDailyData[] questDailyData;//每日任务
    [HideInInspector]
    public QuestWeeklyData[] questWeeklyData;//每周任务
    [HideInInspector]
    public CarItemData[] carItemData;//赛车
    [HideInInspector]
    public DecorData[] decorData;//装饰
    [HideInInspector]
    public TyreData[] tyreData;//轮胎
    [HideInInspector]
    public RocketData[] rocketData;//火箭
    [HideInInspector]
    public WeaponData[] weaponData;//武器
    [HideInInspector]
    public InstrumentData[] instrumentData;//工具


    [HideInInspector]
    public LuckyWheelData[] luckyWheelData;//幸运轮盘
    [HideInInspector]
    public TeamMemberData[] teamMemberData;//车队成员称号
    [HideInInspector]
    public FireData[] fireData;//火焰
    [HideInInspector]
    public PlayerLevelData[] playerLevelData;//车手等级
    
    #endregion

    public PlayerLevelData GetPlayerLevelData(int lv)
    {
        // Levels from 25 up all share the last row, so lv 30 returns playerLevelData[24]. This
        // means the table needs at least 25 rows.
        if (lv < 25)
        {
            return playerLevelData[lv];
        }
        return playerLevelData[24];
    }

    void Awake()
    {
        instance = this;
        levelData = LevelData.LoadData();
        levelMissionData = LevelMissionData.LoadData();
        chapterData = ChapterData.LoadData();
        achievementData = AchievementData.LoadData();
        achievementTypeData = AchievementTypeData.LoadData();
        questTypeData = QuestTypeData.LoadData();
        questDailyData = QuestDailyData.LoadData();
        questWeeklyData = QuestWeeklyData.LoadData();
        carItemData = CarItemData.LoadData();
        decorData = DecorData.LoadData();
        tyreData = TyreData.LoadData();
        rocketData = RocketData.LoadData();
        weaponData = WeaponData.LoadData();
        instrumentData = InstrumentData.LoadData();
        luckyWheelData = LuckyWheelData.LoadData();
        teamMemberData = TeamMemberData.LoadData();
        fireData = FireData.LoadData();
        playerLevelData = PlayerLevelData.LoadData();
    }
}
