/*
 * Show and the static IsQuestFinished both call UpdateQuests first, so a new day or week rerolls
 * the quests before they are read. For each slot, the player data keeps a row index into the daily
 * or weekly table and a progress count, and GetQuest turns that row into {type, value, reward}. A
 * slot's state comes from comparing its count with the goal value: below, equal or above.
 */
using UnityEngine;

// The daily and weekly quests: drawn anew each day and each week from the quest tables, counted by GameDataManager.CheckQuest, and paid once in screws when claimed (a claimed quest's count is set one past its goal).
public class QuestWin : WindowBase
{
	internal QuestWinView gameView;
	
	protected override void Register()
	{
		base.Register();
		gameView = (QuestWinView)view;
		UIEventListener.Get(gameView.closeBt).onClick += OnClose;
		for (int i = 0; i < gameView.dailyItems.Length; i++)
		{
			UIEventListener.Get(gameView.dailyItems[i].getBt).onClick += Claim;
		}
		for (int i = 0; i < gameView.weeklyItems.Length; i++)
		{
			UIEventListener.Get(gameView.weeklyItems[i].getBt).onClick += Claim;
		}
	}
	
	public override void Show()
	{
		base.Show();
		UpdateQuests();
		PlayerData pd = Singleton<GameDataManager>.Instance.playerData;
		for (int i = 0; i < gameView.dailyItems.Length; i++)
		{
			ShowQuest(gameView.dailyItems[i], GetQuest(false, pd.dailyQuestType[i]), pd.dailyQuestNum[i]);
		}
		for (int i = 0; i < gameView.weeklyItems.Length; i++)
		{
			ShowQuest(gameView.weeklyItems[i], GetQuest(true, pd.weeklyQuestType[i]), pd.weeklyQuestNum[i]);
		}
	}
	
	public override void OnEscape()
	{
		Hide();
	}
	
	void OnClose(GameObject go)
	{
		Hide();
	}
	
	public static bool IsQuestFinished()
	{
		UpdateQuests();
		PlayerData pd = Singleton<GameDataManager>.Instance.playerData;
		for (int i = 0; i < pd.dailyQuestType.Length; i++)
		{
			// A slot counts as ready only when its count is exactly at the goal; claimed slots sit
			// above it.
			if (pd.dailyQuestNum[i] == GetQuest(false, pd.dailyQuestType[i])[1])
			{
				return true;
			}
		}
		for (int i = 0; i < pd.weeklyQuestType.Length; i++)
		{
			if (pd.weeklyQuestNum[i] == GetQuest(true, pd.weeklyQuestType[i])[1])
			{
				return true;
			}
		}
		return false;
	}
	
	//{type, value, reward}
	static int[] GetQuest(bool weekly, int idx)
	{
		if (weekly)
		{
			QuestWeeklyData w = CSVData.instance.questWeeklyData[idx];
			return new int[] { w.type, w.value, w.reward };
		}
		QuestDailyData d = CSVData.instance.questDailyData[idx];
		return new int[] { d.type, d.value, d.reward };
	}
	
	static void ShowQuest(QuestItem item, int[] quest, int num)
	{
		// Quest types are 1-based, so type 1 reads row 0 of the type table, and that row's text
		// receives the goal as {0}.
		string content = string.Format(CSVData.instance.questTypeData[quest[0] - 1].quest, quest[1]);
		int state = num < quest[1] ? 0 : (num == quest[1] ? 1 : 2);//0:进行中 1:可领取 2:已领取
		// Shown progress is capped at the goal, so a claimed slot with a count of 6 and a goal of
		// 5 reads 5/5.
		item.ShowContent(content, state, quest[2], Mathf.Min(num, quest[1]) + "/" + quest[1]);
	}
	
	//每天/每周换一批任务
	static void UpdateQuests()
	{
		PlayerData pd = Singleton<GameDataManager>.Instance.playerData;
		System.DateTime today = System.DateTime.Now.Date;
		string day = today.ToString("yyyy-MM-dd");
		if (pd.dailyQuestTime != day)
		{
			pd.dailyQuestTime = day;
			NewQuests(pd.dailyQuestType, pd.dailyQuestNum, CSVData.instance.questDailyData.Length);
		}
		// Weeks start on Monday. DayOfWeek gives Sunday as 0, so (d + 6) % 7 is the number of days
		// since Monday; a Sunday gives 6 and steps back to the Monday before.
		string week = today.AddDays(-(((int)today.DayOfWeek + 6) % 7)).ToString("yyyy-MM-dd");
		if (pd.weeklyQuestTime != week)
		{
			pd.weeklyQuestTime = week;
			NewQuests(pd.weeklyQuestType, pd.weeklyQuestNum, CSVData.instance.questWeeklyData.Length);
		}
	}
	
	static void NewQuests(int[] types, int[] nums, int count)
	{
		for (int i = 0; i < types.Length; i++)
		{
			int t;
			do
			{
				t = Random.Range(0, count);
			} while (count >= types.Length && System.Array.IndexOf(types, t, 0, i) >= 0);
			types[i] = t;
			nums[i] = 0;
		}
	}
	
	void Claim(GameObject go)
	{
		PlayerData pd = Singleton<GameDataManager>.Instance.playerData;
		for (int i = 0; i < gameView.dailyItems.Length; i++)
		{
			// dailyTaskFinished grows only when Pay actually pays, that is, when the slot is
			// exactly at its goal.
			if (gameView.dailyItems[i].getBt == go && Pay(pd.dailyQuestNum, i, GetQuest(false, pd.dailyQuestType[i])))
			{
				pd.dailyTaskFinished++;
			}
		}
		for (int i = 0; i < gameView.weeklyItems.Length; i++)
		{
			if (gameView.weeklyItems[i].getBt == go)
			{
				Pay(pd.weeklyQuestNum, i, GetQuest(true, pd.weeklyQuestType[i]));
			}
		}
		// The window is redrawn so the claimed slot shows its new state.
		Show();
	}
	
	bool Pay(int[] nums, int i, int[] quest)
	{
		if (nums[i] != quest[1])
		{
			return false;
		}
		nums[i]++;
		Singleton<GameDataManager>.Instance.CoinNum += quest[2];
		Singleton<AudioManager>.Instance.GetScrew();
		return true;
	}
}
