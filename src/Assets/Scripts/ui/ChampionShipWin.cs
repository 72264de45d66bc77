/*
 * Runs an eight-team knockout cup with best-of-three matches, stored as seven MatchInfo entries: 0
 * to 3 for the first round (the player is always in entry 0), 4 and 5 for the semi-finals and 6
 * for the final. The per-cup state counts games played: 0 to 2 first round, 3 to 5 semi-final, 6
 * to 8 final, 9 finished, and -1 means a new bracket must be drawn. FinishedMatch is static and
 * records each game the player finishes, simulating the other matches of that round. Show draws
 * the bracket, works out whether the player is out or has won, and grants the rank reward once per
 * run.
 */
using UnityEngine;

/// <summary>
/// Slot indices in teams and scoresLable follow the bracket: 0 to 7 for the four first-round
/// matches (two slots per match), 8 to 11 for the semi-finals and 12 and 13 for the final.
/// </summary>
public class ChampionShipView : WindowView {
	public CupTeam[] teams;
	public UISprite[] lineSprites;
	public UILabel[] scoresLable;
	public UILabel title;
	public GameObject backBt, nextBt, resetBt;
	public ChampionReward reward;
	public ChampionReset reset;
	
	public void HideIdx(int idx) {
		teams[idx].Hide();
		scoresLable[idx].enabled = false;
	}

	/// <summary>
	/// Hides the reward and reset panels and re-enables slots 8 to 13, so a slot hidden on an
	/// earlier Show does not stay hidden.
	/// </summary>
	public override void Show ()
	{
		base.Show ();
		reward.gameObject.SetActiveRecursively(false);
		reset.gameObject.SetActiveRecursively(false);
		for (int i = 8; i < 14; i++) {
			lineSprites[i % 2].enabled = true;
			scoresLable[i].enabled = true;
			teams[i].name.enabled = true;
			teams[i].logo.enabled = true;
		}
	}
}

public class ChampionShipWin : WindowBase {
	internal ChampionShipView gameView;
	string[] titleName = new string[] {
		"CHAMPIONSHIP CUP",
		"BATTLE ROYALE CUP"
	};
	/// <summary>
	/// Static so that FinishedMatch, which has no window instance, knows which cup's data to
	/// update.
	/// </summary>
	public static int type = 0; // 0 for normal, 1 for death match
	private bool isFinished = false;
	/// <summary>
	/// Final placing: 1 for the winner, 2 runner-up, 3 lost the semi-final, 4 lost the first round.
	/// </summary>
	private int rank = -1;
	
	public override void Show ()
	{
		base.Show ();
		var playerData = GameDataManager.Instance.playerData;
		gameView.title.text = titleName[type];
		MatchInfo[] matchInfo = null;
		int state;
		if (type == 0) {
			state = playerData.cup1State;
			matchInfo = playerData.normalMatchCup;
		} else {
			state = playerData.cup2State;
			matchInfo = playerData.deathCup;
		}
		// Draws a fresh bracket and stores state 0 back into the player data for this cup.
		if (state == -1) {
			// reset the match info
			ResetMatchInfo(matchInfo);
			state = 0;
			if (type == 0) {
				playerData.cup1State = 0;
			} else {
				playerData.cup2State = 0;
			}
		}
		
		for (int i=0;i<4;i++) {
			gameView.teams[i*2].ShowTeam(matchInfo[i].teamIdx1);
			gameView.teams[i*2+1].ShowTeam(matchInfo[i].teamIdx2);
			gameView.scoresLable[i*2].text = matchInfo[i].score1.ToString();
			gameView.scoresLable[i*2+1].text = matchInfo[i].score2.ToString();
		}
		
		// Before state 3 only the first round exists, so the semi-final and final slots and both
		// connecting lines are hidden.
		if (state < 3) {
			for (int i=8;i<14;i++) {
				gameView.HideIdx(i);
			}
			gameView.lineSprites[0].enabled = gameView.lineSprites[1].enabled = false;
		} else {
			for (int i=4;i<6;i++) {
				gameView.teams[i*2].ShowTeam(matchInfo[i].teamIdx1);
				gameView.teams[i*2+1].ShowTeam(matchInfo[i].teamIdx2);
				gameView.scoresLable[i*2].text = matchInfo[i].score1.ToString();
				gameView.scoresLable[i*2+1].text = matchInfo[i].score2.ToString();
			}
			if (state < 6) {
				for (int i=12;i<14;i++) {
					gameView.HideIdx(i);
				}
				if (matchInfo[0].score1 < matchInfo[0].score2) {
					gameView.lineSprites[0].enabled = false;
				}
				gameView.lineSprites[1].enabled = false;
			} else {
				if (matchInfo[4].score1 < matchInfo[4].score2) {
					gameView.lineSprites[1].enabled = false;
				}
				gameView.teams[12].ShowTeam(matchInfo[6].teamIdx1);
				gameView.teams[13].ShowTeam(matchInfo[6].teamIdx2);
				gameView.scoresLable[12].text = matchInfo[6].score1.ToString();
				gameView.scoresLable[13].text = matchInfo[6].score2.ToString();
			}
		}
		
		
		// The checks run in round order and the first match decides the rank. For example, losing
		// the first round 0-2 moves state to 3 with entry 0 at score2 == 2, giving rank 4. Winning
		// the final 2-1 moves state to 9 with entry 6 at score1 == 2, giving rank 1.
		isFinished = false;
		if (state <= 3 && matchInfo[0].score2 == 2) {
			rank = 4;
			isFinished = true;
		} else if (state <= 6 && matchInfo[4].score2 == 2) {
			rank = 3;
			isFinished = true;
		} else if (state <= 9 && matchInfo[6].score2 == 2) {
			rank = 2;
			isFinished = true;
		} else if (state <= 9 && matchInfo[6].score1 == 2) {
			rank = 1;
			isFinished = true;
		}
		
		if (isFinished) {
			gameView.nextBt.SetActiveRecursively(false);
		} else {
			if (!gameView.nextBt.active) {
				gameView.nextBt.SetActiveRecursively(true);
			}
		}
		
		// The per-cup flag stops the reward from being granted again on later Shows until
		// ResetData clears it.
		bool hasGetReward = (type == 0 ? playerData.hasGetReward1 : playerData.hasGetReward2);
		if (isFinished && !hasGetReward) {
			int exp = 0;
			int coin = 0;
			// Rank 4 matches no case, so it shows the reward panel with 0 exp and 0 coins. Only
			// rank 1 also reports quest 11 or 12 and adds one to the cup count.
			switch (rank) {
				case 1:
					exp = 10;
					coin = 2000;
					GameDataManager.Instance.CheckQuest(type == 0 ? 11:12 , 1);

				if (type == 0) {
					GameDataManager.Instance.playerData.cup1++;
				} else {
					GameDataManager.Instance.playerData.cup2++;
				}
					break;
				case 2:
					exp = 8;
					coin = 1000;
					break;
				case 3:
					exp = 5;
					coin = 500;
					break;
			}
			GameDataManager.Instance.AddExp(exp);
			GameDataManager.Instance.CoinNum += coin;
			gameView.reward.ShowRankReward(rank, exp, coin);
			if (type == 0) {
				playerData.hasGetReward1 = true;
			} else {
				playerData.hasGetReward2 = true;
			}
		}
	}

	protected override void Register ()
	{
		gameView = (ChampionShipView)view;
		UIEventListener.Get(gameView.backBt).onClick += Back;
		UIEventListener.Get(gameView.nextBt).onClick += Next;
		UIEventListener.Get(gameView.resetBt).onClick += Reset;
	}

	public override void OnEscape ()
	{
		UIManager.Instance.ChangeToNextWin (WindowName.LeagueMenuWin);
	}

	/// <summary>
	/// Draws the first round from ten team indices. A partial Fisher–Yates shuffle puts seven of
	/// them in random order: one becomes the player's opponent in entry 0 and two fill each of
	/// entries 1 to 3. Later entries only get their scores zeroed, because their teams are filled
	/// in as rounds finish.
	/// </summary>
	public void ResetMatchInfo(MatchInfo[] matchInfo) {
		// random a seed
		int[] seed = new int[10];
		for (int i=0;i<10;i++) {
			seed[i] = i;
		}
		for (int i=0;i<9;i++) {
			int a = seed[i];
			// Random.Range with ints excludes the upper bound, so rd runs from i to 9.
			int rd = Random.Range(i, 10);
			seed[i] = seed[rd];
			seed[rd] = a;
		}
		int sIdx = 0;
		for (int i = 0; i < 4; ++i) {
			matchInfo[i].score1 = matchInfo[i].score2 = 0;
			if (i == 0) {
				matchInfo[0].teamIdx1 = -1;  // the player
				matchInfo[0].teamIdx2 = seed[sIdx++];
			} else {
				matchInfo[i].teamIdx1 = seed[sIdx++];
				matchInfo[i].teamIdx2 = seed[sIdx++];
			}
		}
		for (int i = 4; i < 7; ++i) {
			matchInfo[i].score1 = matchInfo[i].score2 = 0;
		}
	}

	// some game is finished
	// isWin is true if the player won this game
	public static void FinishedMatch(bool isWin) {
		var playerData = GameDataManager.Instance.playerData;
		int state;
		MatchInfo[] matchInfo = null;
		if (type == 0) {
			state = playerData.cup1State;
			matchInfo = playerData.normalMatchCup;
		} else {
			state = playerData.cup2State;
			matchInfo = playerData.deathCup;
		}
		bool isRoundOver = false;
		if (state < 3) {
			if (isWin) {
				if ((++matchInfo[0].score1) == 2) {
					isRoundOver = true;
				}
			} else {
				if ((++matchInfo[0].score2) == 2) {
					isRoundOver = true;
				}
			}
			if (isRoundOver) {
				FakeResult_8to4_full(matchInfo);
				state = 3;
			} else {
				FakeResult_8to4_1(matchInfo);
				state++;
			}
		} else if (state < 6) {
			if (isWin) {
				if ((++matchInfo[4].score1) == 2) {
					isRoundOver = true;
				}
			} else {
				if ((++matchInfo[4].score2) == 2) {
					isRoundOver = true;
				}
			}
			if (isRoundOver) {
				TeamUp2(matchInfo);
				state = 6;
			} else {
				TeamResult2(matchInfo);
				state++;
			}
		} else {
			if (isWin) {
				if ((++matchInfo[6].score1) == 2) {
					isRoundOver = true;
				}
			} else {
				if ((++matchInfo[6].score2) == 2) {
					isRoundOver = true;
				}
			}
			// The final has no other match to simulate.
			if (isRoundOver) {
				state = 9;
			} else {
				state++;
			}
		}
		if (type == 0) {
			playerData.cup1State = state;
		} else {
			playerData.cup2State = state;
		}
	}

	/// <summary>
	/// Matches already decided are skipped; each other one gets a point for a random side.
	/// </summary>
	private static void FakeResult_8to4_1(MatchInfo[] info) {
		for (int i = 1; i < 4; ++i) {
			if (info[i].score1 == 2 || info[i].score2 == 2) {
				continue;
			}
			int rd = Random.Range(0, 2);
			if (rd == 0) {
				info[i].score1++;
			} else {
				info[i].score2++;
			}
		}
	}

	/// <summary>
	/// Undecided matches are set to 2 for a random side, and the loser keeps its score. The winners
	/// of entries 0 and 1 then go to entry 4, and those of entries 2 and 3 to entry 5. The winner
	/// is side 1 when score1 == 2, otherwise side 2.
	/// </summary>
	private static void FakeResult_8to4_full(MatchInfo[] info) {
		for (int i = 1; i < 4; ++i) {
			if (info[i].score1 == 2 || info[i].score2 == 2) {
				continue;
			}
			int rd = Random.Range(0, 2);
			if (rd == 0) {
				info[i].score1 = 2;
			} else {
				info[i].score2 = 2;
			}
		}
		if (info[0].score1 == 2) {
			info[4].teamIdx1 = info[0].teamIdx1;
		} else {
			info[4].teamIdx1 = info[0].teamIdx2;
		}
		if (info[1].score1 == 2) {
			info[4].teamIdx2 = info[1].teamIdx1;
		} else {
			info[4].teamIdx2 = info[1].teamIdx2;
		}
		if (info[2].score1 == 2) {
			info[5].teamIdx1 = info[2].teamIdx1;
		} else {
			info[5].teamIdx1 = info[2].teamIdx2;
		}
		if (info[3].score1 == 2) {
			info[5].teamIdx2 = info[3].teamIdx1;
		} else {
			info[5].teamIdx2 = info[3].teamIdx2;
		}
	}

	/// <summary>
	/// Only entry 5, the other semi-final, needs simulating here.
	/// </summary>
	private static void TeamResult2(MatchInfo[] info) {
		for (int i = 5; i < 6; ++i) {
			if (info[i].score1 == 2 || info[i].score2 == 2) {
				continue;
			}
			int rd = Random.Range(0, 2);
			if (rd == 0) {
				info[i].score1++;
			} else {
				info[i].score2++;
			}
		}
	}

	/// <summary>
	/// Settles entry 5 and moves both semi-final winners into final entry 6.
	/// </summary>
	private static void TeamUp2(MatchInfo[] info) {
		for (int i = 5; i < 6; ++i) {
			if (info[i].score1 == 2 || info[i].score2 == 2) {
				continue;
			}
			int rd = Random.Range(0, 2);
			if (rd == 0) {
				info[i].score1 = 2;
			} else {
				info[i].score2 = 2;
			}
		}
		if (info[4].score1 == 2) {
			info[6].teamIdx1 = info[4].teamIdx1;
		} else {
			info[6].teamIdx1 = info[4].teamIdx2;
		}
		if (info[5].score1 == 2) {
			info[6].teamIdx2 = info[5].teamIdx1;
		} else {
			info[6].teamIdx2 = info[5].teamIdx2;
		}
	}

	/// <summary>
	/// CALLBACK
	/// </summary>
	private void Back(GameObject go) {
		UIManager.Instance.ChangeToNextWin (WindowName.LeagueMenuWin);
	}

	/// <summary>
	/// Sets up the globals for the match: Random.Range(1, 3) picks pitch 1 or 2 for the normal cup,
	/// and the death cup always uses pitch 4. AI difficulty rises with the round, and both sides
	/// get three members.
	/// </summary>
	private void Next(GameObject go) {
		GlobalData.gameMode = GameMode.Champion;
		if (type == 0) {
			GlobalData.gameType = GameType.NormalMatch;
		} else {
			GlobalData.gameType = GameType.Deathmatch;
		}	
		if (type == 0) {
			GlobalData.PitchIdx = Random.Range(1, 3);
		} else {
			GlobalData.PitchIdx = 4;
		}
		
		var playerData = GameDataManager.Instance.playerData;
		int state;
		if (type == 0) {
			state = playerData.cup1State;
		} else {
			state = playerData.cup2State;
		}
		if (state < 3) {
			GlobalData.AIDifficult = AIType.Mid;
		} else if (state < 6) {
			GlobalData.AIDifficult = AIType.Hard;
		} else {
			GlobalData.AIDifficult = AIType.Hell;
		}

		GlobalData.BlueTeamMember = 3;
		GlobalData.RedTeamMember = 3;
		UIManager.Instance.ChangeToNextWin (WindowName.ChampionShipInfoWin);
	}

	/// <summary>
	/// Only shows the reset panel; the cup data is cleared by ResetData.
	/// </summary>
	private void Reset(GameObject go) {
		gameView.reset.gameObject.SetActiveRecursively(true);
	}
	/// <summary>
	/// Marks the current cup for a redraw and clears its reward flag. The Show that follows then
	/// draws a fresh bracket at state 0.
	/// </summary>
	public void ResetData(){
		if (type == 0) {
			GameDataManager.Instance.playerData.cup1State = -1;
			GameDataManager.Instance.playerData.hasGetReward1 = false;
		} else {
			GameDataManager.Instance.playerData.cup2State = -1;
			GameDataManager.Instance.playerData.hasGetReward2 = false;
		}
		Show ();
	}
}
