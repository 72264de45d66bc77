using System;
using UnityEngine;

// The match clock with its halves (InitTime takes the whole match time), and the scores: a goal in a team's door, or one of its cars dying in a deathmatch, scores for the other team; goals in a replay do not count.
public class GameSession : MonoBehaviour
{
	public event Action<float> OnGameTimeChange;
	public event Action<TeamColor, int> OnScoresChange;

	internal float gameTimeLeft;
	internal bool isHalf;
	internal int currentHalf = 1;
	internal int blueScores;
	internal int redScores;

	private float matchTime;

	void Awake()
	{
		Singleton<EventManager>.Instance.RegisterListener(GameEvent.Game_Goal, Goal);
	}

	public void InitTime(float time, bool isHalf)
	{
		matchTime = time;
		this.isHalf = isHalf;
		currentHalf = 1;
		SetTimeLeft(time);
	}

	public bool UpdateTime(float dt)
	{
		float end = isHalf && currentHalf == 1 ? matchTime / 2 : 0;
		SetTimeLeft(Mathf.Max(gameTimeLeft - dt, end));
		return gameTimeLeft > end;
	}

	public void StartSecondHalf()
	{
		currentHalf = 2;
		SetTimeLeft(matchTime / 2);
	}

	void Goal()
	{
		if (Singleton<Replay>.Instance.isReplay) {
			return;
		}
		AddScores(Singleton<EventManager>.Instance.eventData.goalData.door_team);
		if (TutorialManager.isInTut) {
			Singleton<TutorialManager>.Instance.FinishedLevel();
			GameManager.instance.GameOver();
		}
	}

	public void AddScores(TeamColor concededTeam)
	{
		TeamColor scorer = concededTeam == TeamColor.Red ? TeamColor.Blue : TeamColor.Red;
		int scores = scorer == TeamColor.Blue ? ++blueScores : ++redScores;
		if (OnScoresChange != null) {
			OnScoresChange(scorer, scores);
		}
	}

	void SetTimeLeft(float t)
	{
		gameTimeLeft = t;
		if (OnGameTimeChange != null) {
			OnGameTimeChange(t);
		}
	}
}
