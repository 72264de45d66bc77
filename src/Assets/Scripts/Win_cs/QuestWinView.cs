using UnityEngine;

// The quests' view: a row per daily quest and per weekly quest.
public class QuestWinView : WindowView
{
	public GameObject closeBt;
	public QuestItem[] dailyItems;
	public QuestItem[] weeklyItems;
}
