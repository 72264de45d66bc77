/*
 * Creates the cars for both teams at the start of a match and then drives them through the match's
 * game events. LoadCars sets the AI stats and the red member rows, loads each car prefab at its
 * respawn point, and attaches a player or AI controller. It fills the parallel arrays, where index
 * i in a Transform array and in a CarBase array is the same car. Listeners registered in Awake
 * then start, stop, reset and explode those cars. CarDieSeq handles death, scoring and the delayed
 * respawn. LoadCars must run before any event handler or query, since they all read the team
 * arrays or playerController.
 */
using System.Collections;
using UnityEngine;

public class CarManager : Singleton<CarManager>
{
	#region public member
	/// <summary>
	/// Set only by InitPlayerCar. OnBoost, ClickPropBt, the line bar setup, ShowPropCircle and
	/// TutResetPlayerCar all read it, so they need LoadCars to have run.
	/// </summary>
	internal CarBase playerController;
	/// <summary>
	/// Slot i holds the same car as redTeamC[i]. InitAICar adds the controller to redTeam[i]'s own
	/// GameObject.
	/// </summary>
	internal Transform[] redTeam;
	internal Transform[] blueTeam;

	/// <summary>
	/// Controllers parallel to redTeam and blueTeam. Blue slot 0 is always the
	/// JoysticCarController; every other slot is an AICarController.
	/// </summary>
	internal CarBase[] redTeamC;
	internal CarBase[] blueTeamC;

	/// <summary>
	/// Rows into teamMemberData for the red cars, filled by SetNpcIdx. The size is fixed at 3, so a
	/// RedTeamMember above 3 would index past it.
	/// </summary>
	internal int[] redPlayerIdx = new int[3];
	internal int opTeamIdx;
	private int playerIdx;

	private GameObject lineBar;//for tutorial
	private GameObject propCircle;

	#endregion public member

	#region for christmas
	/// <summary>
	/// Each flag is set once in CarDieSeq when every car of that team is dead at the same moment.
	/// Nothing in this class clears it.
	/// </summary>
	internal bool blueAce;
	internal bool redAce;
	#endregion for christmas

	private string[] redName = new string[] { "Red01", "Red02", "Red03" };
	private Vector3 redEuler = new Vector3(0, 180, 0);
	/// <summary>
	/// Slot 0 is unused because the player fills it. Slots 1 and 2 are offset by myTeamIdx * 2 in
	/// LoadCars; for example, myTeamIdx 2 reads rows 34 and 35.
	/// </summary>
	internal int[] bluePlayerIdx = new int[] { -1, 30, 31 };
	private string[] blueName = new string[] { "Blue01_Player", "Blue02", "Blue03" };
	private Vector3 blueEuler = new Vector3(0, 0, 0);

	internal int redTeamIdx;
	internal PlayerLevelData playerLevelData;

	/// <summary>
	/// Filled by LoadAIData and given to each red car through SetAIData. Blue AI cars copy the
	/// player's values instead.
	/// </summary>
	internal int aiSpeed;
	internal int aiBlood;

	/// <summary>
	/// Story mode reads speed and health from the current level's row. Other modes use fixed pairs
	/// per difficulty. A difficulty outside the four cases leaves the earlier values in place.
	/// </summary>
	private void LoadAIData() {
		if (GlobalData.gameMode == GameMode.Story) {
			LevelData d = CSVData.instance.levelData[GlobalData.level];
			aiSpeed = d.levelspeed;
			aiBlood = d.levelhp;
		} else {
			switch (GlobalData.AIDifficult) {
			case AIType.Easy:
				aiBlood = 500;
				aiSpeed = 60;
				break;
			case AIType.Mid:
				aiBlood = 1000;
				aiSpeed = 80;
				break;
			case AIType.Hard:
				aiBlood = 1800;
				aiSpeed = 95;
				break;
			case AIType.Hell:
				aiBlood = 2400;
				aiSpeed = 110;
				break;
			}
		}
	}

	/// <summary>
	/// Game_Goal is not registered here; LoadCars adds it only for p1 and NormalMatch. Registering
	/// the same handler twice only logs an error in EventManager.
	/// </summary>
	void Awake() {
		Singleton<EventManager>.Instance.RegisterListener(GameEvent.Game_Start, StartCar);
		Singleton<EventManager>.Instance.RegisterListener(GameEvent.Game_Restart, GameRestart);
		Singleton<EventManager>.Instance.RegisterListener(GameEvent.Game_HalfTime, StopCar);
		Singleton<EventManager>.Instance.RegisterListener(GameEvent.Game_StartSecondHalf, StartSecondHalf);
		Singleton<EventManager>.Instance.RegisterListener(GameEvent.Game_Over, StopCar);
		Singleton<EventManager>.Instance.RegisterListener(GameEvent.UI_BT_Boost, OnBoost);

		Singleton<EventManager>.Instance.RegisterListener(GameEvent.Match_CarDie, CarDie);
	}

	/// <summary>
	/// Gets the op team. Only story, death mode and champions match
	/// </summary>
	private void GetOpTeam() {
		// Uses the same cup-stage choice as GetChampionTeam, but stores the result in redTeamIdx.
		// Other modes take the chapter of the current level.
		PlayerData pd = Singleton<GameDataManager>.Instance.playerData;
		if (GlobalData.gameMode == GameMode.Champion) {
			int state = 0;
			MatchInfo[] cup = null;
			if (GlobalData.gameType == GameType.NormalMatch) {
				state = pd.cup1State;
				cup = pd.normalMatchCup;
			} else {
				state = pd.cup2State;
				cup = pd.deathCup;
			}

			// A cup state of 0–2 reads match 0, 3–5 reads match 4, and 6 or more reads match 6.
			// For example, state 4 gives cup[4].teamIdx2.
			if (state < 3) {
				//8强
				redTeamIdx = cup[0].teamIdx2;
			} else if (state < 6) {
				//半决赛只与最强的一只队伍进行比赛
				redTeamIdx = cup[4].teamIdx2;
			} else {
				redTeamIdx = cup[6].teamIdx2;
			}
		} else {
			redTeamIdx = GlobalData.GetChapterFromLevel();
		}
	}

	/// <summary>
	/// Sets the npc idx.(random , champion and story mode)
	/// </summary>
	void SetNpcIdx() {
		// Range with int arguments excludes the upper bound, so the team is 0–9. Each team owns
		// three consecutive rows: team 4 gives 12, 13 and 14.
		if (GlobalData.gameMode == GameMode.QuickPlay) {
			opTeamIdx = UnityEngine.Random.Range(0, 10);
			redPlayerIdx[0] = opTeamIdx * 3;
			redPlayerIdx[1] = opTeamIdx * 3 + 1;
			redPlayerIdx[2] = opTeamIdx * 3 + 2;
		} else if (GlobalData.gameMode == GameMode.Champion) {
			opTeamIdx = GetChampionTeam();
			redPlayerIdx[0] = opTeamIdx * 3;
			redPlayerIdx[1] = opTeamIdx * 3 + 1;
			redPlayerIdx[2] = opTeamIdx * 3 + 2;
		} else {
			// The level table's npc columns count from 1, so 1 is subtracted to get teamMemberData
			// rows.
			LevelData l = CSVData.instance.levelData[GlobalData.level];
			opTeamIdx = GlobalData.GetChapterFromLevel();
			redPlayerIdx[0] = l.npc1 - 1;
			redPlayerIdx[1] = l.npc2 - 1;
			redPlayerIdx[2] = l.npc3 - 1;
		}
	}

	/// <summary>
	/// Returns the opponent team for the current cup stage. It reads the normal cup for NormalMatch
	/// and the death cup for any other game type.
	/// </summary>
	public int GetChampionTeam() {
		PlayerData pd = Singleton<GameDataManager>.Instance.playerData;
		int state = 0;
		MatchInfo[] cup = null;
		if (GlobalData.gameType == GameType.NormalMatch) {
			state = pd.cup1State;
			cup = pd.normalMatchCup;
		} else {
			state = pd.cup2State;
			cup = pd.deathCup;
		}
		int team = 0;
		if (state < 3) {
			//8强
			team = cup[0].teamIdx2;
		} else if (state < 6) {
			//半决赛只与最强的一只队伍进行比赛
			team = cup[4].teamIdx2;
		} else {
			team = cup[6].teamIdx2;
		}
		return team;
	}

	/// <summary>
	/// The order here matters. LoadAIData and SetNpcIdx must run before the red loop that reads
	/// them. The player car (blue 0) is built first so its teammates can copy its health and speed.
	/// InitPlayerCar sets playerController before the line bar reads it.
	/// </summary>
	public void LoadCars(GameType gameType) {
		LoadAIData();
		SetNpcIdx();
		if (gameType == GameType.p1 || gameType == GameType.NormalMatch) {
			Singleton<EventManager>.Instance.RegisterListener(GameEvent.Game_Goal, Goal);
		}

		PitchInfo pitchInfo = Singleton<PitchManager>.Instance.pitchInfo;
		int blueCarCount = GlobalData.BlueTeamMember;
		int redCarCount = GlobalData.RedTeamMember;
		blueTeam = new Transform[blueCarCount];
		redTeam = new Transform[redCarCount];
		blueTeamC = new CarBase[blueCarCount];
		redTeamC = new CarBase[redCarCount];

		TeamMemberData[] teamMemberData = CSVData.instance.teamMemberData;
		PlayerData playerData = Singleton<GameDataManager>.Instance.playerData;

		//loading blue team (player)
		for (int i = 0; i < blueCarCount; i++) {
			TeamMemberData bd = null;
			Vector3 pos = pitchInfo.GetRespawnPos(TeamColor.Blue, i);
			int carIdx = 0;
			string name = string.Empty;
			if (i == 0) {
				carIdx = Singleton<GameDataManager>.Instance.playerData.carID;
				name = UINameDefine.GetMyName(playerData.myTeamIdx);
			} else {
				bd = teamMemberData[bluePlayerIdx[i] + Singleton<GameDataManager>.Instance.playerData.myTeamIdx * 2];
				// equip_car counts from 1. LoadCarAsset adds 1 back when it builds the resource
				// name.
				carIdx = bd.equip_car - 1;
				name = bd.name;
			}
			// LoadCarAsset returns null when the prefab is missing. The GetComponent calls below
			// would then fail.
			blueTeam[i] = LoadCarAsset(carIdx, name, pos, blueEuler);

			if (i == 0) {
				RGKCar_Setup s = blueTeam[0].GetComponent<RGKCar_Setup>();
				s.SetUpCar(playerData.wheelID, playerData.ventID, playerData.orID, true);
				s.LoadSkidMarks();
				blueTeamC[0] = InitPlayerCar(blueTeam[0]);

			} else {
				RGKCar_Setup s = blueTeam[i].GetComponent<RGKCar_Setup>();
				// Blue AI teammates take the player's decor id rather than their own.
				s.SetUpCar(bd.equip_tyre, bd.equip_rocket, playerData.orID, false);
				blueTeamC[i] = InitAICar(blueTeam[i], TeamColor.Blue);
				// Teammates copy the player's final health (after any blood boost) and speed
				// limit. This is why slot 0 must be set up first.
				s.SetAIData(blueTeamC[0].carSetup.carBlood, blueTeamC[0].carSetup.EngineData.LimitSpeedTo);
			}

			// On low quality no flag is attached, so uiRef is left unassigned.
			if (QualityManager.CurrentQuality != Quality.Low) {
				blueTeamC[i].carHealth.uiRef = Singleton<UIManager>.Instance.info.carUIFlag.UseFlag(blueTeam[i]
					, TeamColor.Blue, blueTeamC[i].carSetup.MiscFX.flagOffsetY);
			}
			blueTeamC[i].Init();
			blueTeamC[i].npcIdx = i;
		}

		//loading red team
		for (int i = 0; i < redCarCount; i++) {
			// redPlayerIdx rows are used directly, so a red member count above 3 overruns that
			// array.
			TeamMemberData bd = teamMemberData[redPlayerIdx[i]];
			Vector3 pos = pitchInfo.GetRespawnPos(TeamColor.Red, i);
			int carIdx = bd.equip_car - 1;
			redTeam[i] = LoadCarAsset(carIdx, bd.name, pos, redEuler);

			//classical match
			if (GlobalData.gameMode == GameMode.Story && carIdx >= 6) {
				int chapterIdx = GlobalData.GetChapterFromLevel();
				ChapterData chapter = CSVData.instance.chapterData[chapterIdx];
				redTeam[i].GetComponentInChildren<SetCarColor>().SetColor(chapter.color_r, chapter.color_g, chapter.color_b);
			}

			RGKCar_Setup s = redTeam[i].GetComponent<RGKCar_Setup>();
			s.SetUpCar(bd.equip_tyre, bd.equip_rocket, bd.equip_decor, false);
			redTeamC[i] = InitAICar(redTeam[i], TeamColor.Red);
			s.SetAIData(aiBlood, aiSpeed);

			if (QualityManager.CurrentQuality != Quality.Low) {
				redTeamC[i].carHealth.uiRef = Singleton<UIManager>.Instance.info.carUIFlag.UseFlag(redTeam[i]
					, TeamColor.Red, redTeamC[i].carSetup.MiscFX.flagOffsetY);
			}
			redTeamC[i].Init();
			redTeamC[i].npcIdx = i;
		}
		// The casts are valid because only blue slot 0 is not an AICarController, and both blue
		// loops start at 1. In NormalMatch, slot 2 of each team keeps goal and the rest attack. p1
		// leaves the controllers' defaults.
		switch (gameType) {
		case GameType.NormalMatch:
			for (int i = 1; i < blueCarCount; i++) {
				AICarController ai = (AICarController)blueTeamC[i];
				ai.aiType = GlobalData.AIDifficult;
				if (i == 2) {
					ai.aiStatus = AIStatus.GoalKeeper;
				} else {
					ai.aiStatus = AIStatus.Attack;
				}

			}
			for (int i = 0; i < redCarCount; i++) {
				AICarController ai = (AICarController)redTeamC[i];
				ai.aiType = GlobalData.AIDifficult;
				if (i == 2) {
					ai.aiStatus = AIStatus.GoalKeeper;
				} else {
					ai.aiStatus = AIStatus.Attack;
				}
			}
			break;
		case GameType.p1:
			break;
		case GameType.ShotBallsMatch:
		case GameType.Deathmatch:
			for (int i = 1; i < blueCarCount; i++) {
				AICarController ai = (AICarController)blueTeamC[i];
				ai.aiType = GlobalData.AIDifficult;
				ai.aiStatus = AIStatus.Attack;
			}
			for (int i = 0; i < redCarCount; i++) {
				AICarController ai = (AICarController)redTeamC[i];
				ai.aiType = GlobalData.AIDifficult;
				ai.aiStatus = AIStatus.Attack;
			}
			break;
		}

		// The line bar is created only once and survives later LoadCars calls. A new prop circle
		// is created on every call.
		if (lineBar == null) {
			lineBar = Instantiate(Resources.Load("PropEffect/PropLine")) as GameObject;
			lineBar.GetComponent<PropLine>().Init(playerController.carSetup.carHeadPos);
			lineBar.SetActiveRecursively(false);
		}
		propCircle = Instantiate(Resources.Load("PropEffect/PropCircle")) as GameObject;
		propCircle.SetActiveRecursively(false);
	}

	/// <summary>
	/// Compares horizontal distance from the world origin using squares. For example, with maxL 50
	/// the limit is 2500; a car at (30, 5, 45) has y zeroed, giving 900 + 2025 = 2925, so it is
	/// flagged. For the player, the on-screen damage effect follows the same test and is stopped
	/// when the player is dead.
	/// </summary>
	public void CheckCarPos(float maxL) {
		float sqrL = maxL * maxL;
		Vector3 pos;
		for (int i = 0; i < GlobalData.RedTeamMember; i++) {
			if (redTeamC[i].isDead) continue;
			pos = redTeam[i].position;
			pos.y = 0;
			if (pos.sqrMagnitude > sqrL) {
				redTeamC[i].carHealth.OnLight();
			}
		}

		for (int i = 0; i < GlobalData.BlueTeamMember; i++) {
			if (blueTeamC[i].isDead) {
				if (i == 0) {
					GameManager.instance.gameWin.gameView.broken.StopShowBleeding();
				}
				continue;
			}
			pos = blueTeam[i].position;
			pos.y = 0;
			if (pos.sqrMagnitude > sqrL) {
				blueTeamC[i].carHealth.OnLight();
				if (i == 0) {
					GameManager.instance.gameWin.gameView.broken.ShowConstantDamage();
				}
			} else {
				if (i == 0) {
					GameManager.instance.gameWin.gameView.broken.StopShowBleeding();
				}
			}

		}
	}


	#region Add Component

	/// <summary>
	/// Also loads playerLevelData, which CarDieSeq later uses for the player's revive time.
	/// </summary>
	CarBase InitPlayerCar(Transform playerCarTrans) {
		GameObject playerCar = playerCarTrans.gameObject;
		//load player level data
		playerLevelData = CSVData.instance.GetPlayerLevelData(Singleton<GameDataManager>.Instance.playerData.playerLevel);

		JoysticCarController controller = playerCar.AddComponent<JoysticCarController>();
		playerController = controller;
		controller.joystic = ((GameWin)Singleton<UIManager>.Instance.GetWindowByName(WindowName.GameWin)).joystic;

		playerController.teamColor = TeamColor.Blue;
		playerController.isPlayerCar = true;

		// Blood boost doubles health but caps it at 5000. For example, 2000 becomes 4000 and 3000
		// becomes 5000.
		switch (Singleton<GameDataManager>.Instance.playerData.boostID) {
		case 1://blood boost		
			//blood boost: max value is 5000
			playerController.carSetup.carBlood = Mathf.Min(playerController.carSetup.carBlood * 2, 5000);
			break;
		case 2://power boost
			playerController.getPower = true;
			break;
		case 3://life bless
			playerController.lifeBless = true;
			break;
		case 4://period boost
			playerController.weapnEffectTime = true;
			break;
		case 5://cd boost
			playerController.weapnCDTime = true;
			break;
		}
		return playerController;
	}

	CarBase InitAICar(Transform trans, TeamColor color) {
		GameObject aiCar = trans.gameObject;
		AICarController controller = aiCar.AddComponent<AICarController>();
		controller.teamColor = color;
		return controller;
	}

	/// <summary>
	/// idx counts from 0: idx 2 loads "Cars/Car03". Because "0" is a fixed prefix, idx 9 would load
	/// "Cars/Car010".
	/// </summary>
	public static Transform LoadCarAsset(int idx, string name, Vector3 pos, Vector3 eulerAngles) {
		Object obj = Resources.Load(string.Concat("Cars/Car0", (idx + 1).ToString()));
		if (obj == null) {
			Debug.LogError("Load Car Error!" + idx);
			return null;
		}
		GameObject instance = Instantiate(obj) as GameObject;
		Transform go_tran = instance.transform;
		instance.name = name;
		go_tran.position = pos;
		go_tran.eulerAngles = eulerAngles;
		return go_tran;
	}

	/// <summary>
	/// Builds a display car at the origin with no rotation, under the name "UICar", for use outside
	/// a match.
	/// </summary>
	public static Transform LoadShowingCar(int carIdx, int wheelID, int ventID, int orID, bool showEffect = true) {
		Transform car = LoadCarAsset(carIdx, "UICar", Vector3.zero, Vector3.zero);
		car.GetComponent<RGKCar_Setup>().SetUpShowingCar(wheelID, ventID, orID, showEffect);
		return car;
	}

	#endregion Add Component

	#region State Control
	/// <summary>
	/// The Unity object truth test skips slots whose car was destroyed or never set.
	/// </summary>
	public void StartCar() {
		for (int i = 0; i < redTeamC.Length; i++) {
			if (redTeamC[i]) {
				redTeamC[i].OnGameStateChange(GameState.Playing);
			}
		}
		for (int i = 0; i < blueTeamC.Length; i++) {
			if (blueTeamC[i]) {
				blueTeamC[i].OnGameStateChange(GameState.Playing);
			}
		}
	}

	/// <summary>
	/// In a deathmatch, stopping also clears the player's damage overlay, which CheckCarPos may
	/// have left on.
	/// </summary>
	public void StopCar() {
		for (int i = 0; i < redTeamC.Length; i++) {
			if (redTeamC[i]) {
				redTeamC[i].OnGameStateChange(GameState.Stop);
			}
		}
		for (int i = 0; i < blueTeamC.Length; i++) {
			if (blueTeamC[i]) {
				blueTeamC[i].OnGameStateChange(GameState.Stop);
			}
		}

		if (GameManager.instance.gameType == GameType.Deathmatch) {
			GameManager.instance.gameWin.gameView.broken.StopShowBleeding();
		}
	}

	public void StartSecondHalf() {
		StartCar();
	}

	/// <summary>
	/// Respawn points are reset first so each slot gets its starting position. Live cars are reset
	/// in place, and dead ones are respawned there. The loop runs over three slots, with a bounds
	/// check per team.
	/// </summary>
	public void GameRestart() {
		PitchInfo pitchInfo = Singleton<PitchManager>.Instance.pitchInfo;
		pitchInfo.ResetInitPos();
		for (int i = 0; i < 3; i++) {
			Vector3 pos;
			if (i < blueTeamC.Length) {
				pos = pitchInfo.GetRespawnPos(TeamColor.Blue, i);
				if (!blueTeamC[i].isDead)
					blueTeamC[i].Reset(pos, blueEuler);
				else
					blueTeamC[i].Respawn(pos, blueEuler);
			}
			if (i < redTeamC.Length) {
				pos = pitchInfo.GetRespawnPos(TeamColor.Red, i);
				if (!redTeamC[i].isDead)
					redTeamC[i].Reset(pos, redEuler);
				else
					redTeamC[i].Respawn(pos, redEuler);
			}
		}

	}

	/// <summary>
	/// Every car on the team whose goal was scored on is blown back from the ball's position.
	/// </summary>
	public void Goal() {
		Goal_Data goalData = Singleton<EventManager>.Instance.eventData.goalData;
		if (goalData.door_team == TeamColor.Blue) {
			for (int i = 0; i < blueTeamC.Length; i++) {
				if (blueTeamC[i]) {
					blueTeamC[i].Explosion(goalData.ballPos);
				}
			}
		} else {
			for (int i = 0; i < redTeamC.Length; i++) {
				if (redTeamC[i]) {
					redTeamC[i].Explosion(goalData.ballPos);
				}
			}
		}
	}

	public void MissileExplosion(Vector3 pos) {
		for (int i = 0; i < blueTeamC.Length; i++) {
			if (blueTeamC[i]) {
				blueTeamC[i].EffectByMissile(pos);
			}
		}
		for (int i = 0; i < redTeamC.Length; i++) {
			if (redTeamC[i]) {
				redTeamC[i].EffectByMissile(pos);
			}
		}
	}

	public void CarDie() {
		StartCoroutine(CarDieSeq());
	}

	/// <summary>
	/// The dead car is read before the first yield. The coroutine therefore keeps its own car even
	/// if a later death replaces dieData.
	/// </summary>
	IEnumerator CarDieSeq() {
		CarBase deadCar = Singleton<EventManager>.Instance.eventData.dieData.deadCar;
		deadCar.Die();
		CarExplosion(deadCar);
		// The explosion always plays. Ace flags, scoring and respawn are skipped outside play and
		// during the tutorial.
		if (GameManager.instance.gameState != GameState.Playing) yield break;
		if (TutorialManager.isInTut) yield break; // skip for tutorial
		//aces for christmas 
		if (!redAce && deadCar.teamColor == TeamColor.Red && isAllDead(TeamColor.Red)) {
			redAce = true;
		}
		if (!blueAce && deadCar.teamColor == TeamColor.Blue && isAllDead(TeamColor.Blue)) {
			blueAce = true;
		}

		// A deathmatch has no respawn. The camera moves to the nearest enemy of the player when
		// the car it was following died, and the match ends once either team is fully dead.
		if (GameManager.instance.gameType == GameType.Deathmatch) {
			GameManager.instance.gameSession.AddScores(deadCar.teamColor);
			if (Singleton<CameraManager>.Instance.lookTarget == deadCar.mTransform) {//player car dead
				Transform lookTarget = GetNearestEnemyCar(playerController);
				if (lookTarget) {
					Singleton<CameraManager>.Instance.ChangeLookTarget(lookTarget);
				}
			}
			if (isAllDead(TeamColor.Red) || isAllDead(TeamColor.Blue)) {
				GameManager.instance.GameOver();
			}
		} else {
			// Only the player's wait is changed. Starting from 10, life bless and decor 8 each
			// remove 5, and then the level's revive time is added, with a floor of 1. For example,
			// both perks plus a revive time of -2 give -2, clamped to 1.
			float waitTime = 10;
			if (deadCar.isPlayerCar) {
				if (deadCar.lifeBless) {
					waitTime -= 5;
				}

				if (Singleton<GameDataManager>.Instance.playerData.orID == 8) {//snake car
					waitTime -= 5;
				}

				//reduce revive time
				waitTime += playerLevelData.GetReviveTime();
				if (waitTime < 1) {
					waitTime = 1;
				}
				GameManager.instance.gameWin.ShowCarDie(waitTime);
			}

			yield return Yielder.GetWaitForSeconds(waitTime);
			// The car may have been brought back during the wait (for example by GameRestart), so
			// a second respawn is skipped.
			if(!deadCar.isDead) yield break;
			if (deadCar.isPlayerCar) {
				GameManager.instance.gameWin.EndCarDie();
			}
			PitchInfo pitchInfo = Singleton<PitchManager>.Instance.pitchInfo;
			// Respawns at a random point for the car's team, facing its team's starting direction.
			deadCar.Respawn(pitchInfo.GetRandomPos(deadCar.teamColor), deadCar.teamColor == TeamColor.Blue ? blueEuler : redEuler);
		}
	}

	/// <summary>
	/// Mirrors the button's current pressed state into the player's boost flag.
	/// </summary>
	public void OnBoost() {
		playerController.isBoost = Singleton<EventManager>.Instance.eventData.IsBoostBtPressed;
	}

	/// <summary>
	/// Spawns a pooled explosion effect that follows the car.
	/// </summary>
	void CarExplosion(CarBase car) {
		Transform expl = PoolManager.Pools["Particle"].Spawn("baoza");
		expl.GetComponent<FollowTarget>().target = car.mTransform;
		car.SelfExplosion();
	}

	#endregion State Control

	#region Debug
	/// <summary>
	/// Cycles the player's car id through 0–7 and reloads the current scene.
	/// </summary>
	public void ChangeCar() {
		Singleton<GameDataManager>.Instance.playerData.carID = (Singleton<GameDataManager>.Instance.playerData.carID + 1) % 8;
		Application.LoadLevel(Application.loadedLevel);
	}
	#endregion Debug

	/// <summary>
	/// Compares squared 3D distance with 16, so a live car within 4 units of pos counts; height is
	/// included.
	/// </summary>
	public bool IsCarNearPos(Vector3 pos) {
		for (int i = 0; i < Mathf.Max(redTeam.Length, blueTeam.Length); i++) {
			if (i < redTeam.Length && redTeamC[i] && !redTeamC[i].isDead) {
				if ((redTeam[i].position - pos).sqrMagnitude < 16) {
					return true;
				}
			}
			if (i < blueTeam.Length && blueTeamC[i] && !blueTeamC[i].isDead) {
				if ((blueTeam[i].position - pos).sqrMagnitude < 16) {
					return true;
				}
			}
		}
		return false;
	}

	public bool ClickPropBt() {
		return playerController.carProps.UseCurrentProp();
	}

	/// <summary>
	/// Any color other than Blue returns the blue controllers.
	/// </summary>
	public CarBase[] GetRivalCars(TeamColor myColor) {
		return myColor == TeamColor.Blue ? redTeamC : blueTeamC;
	}

	public void SetCarsVisible(bool isVisble) {
		int v = redTeam.Length;
		for (int i = 0; i < v; i++) {
			redTeam[i].gameObject.SetActiveRecursively(isVisble);
		}
		v = blueTeam.Length;
		for (int i = 0; i < v; i++) {
			blueTeam[i].gameObject.SetActiveRecursively(isVisble);
		}
	}

	/// <summary>
	/// Red 0 - 2;Blue 10 - 12
	/// </summary>
	/// <param name="id"></param>
	/// <returns></returns>
	public Transform GetCar(int id) {
		if (id >= 10) return blueTeam[id - 10];
		return redTeam[id];
	}

	public void ShowLineBar(bool isShow) {
		if (!isShow) {
			if (lineBar && lineBar.active) {
				lineBar.SetActiveRecursively(false);
			}
			return;
		}
		if (lineBar) {
			lineBar.SetActiveRecursively(true);
		}
	}
	/// <summary>
	/// Init runs on every show, so the circle re-targets the player car and takes the new size each
	/// time.
	/// </summary>
	public void ShowPropCircle(bool isSmall, bool isShow) {
		if (!isShow) {
			if (propCircle && propCircle.active) {
				propCircle.SetActiveRecursively(false);
			}
			return;
		}
		if (propCircle) {
			propCircle.SetActiveRecursively(true);
		}
		propCircle.GetComponent<PropCircle>().Init(playerController.mTransform, isSmall);
	}

	/// <summary>
	/// Gets the nearest enemy car.
	/// </summary>
	/// <returns>The nearest car.</returns>
	/// <param name="car">Car.</param>
	public Transform GetNearestEnemyCar(CarBase car) {
		CarBase[] enemys = GetRivalCars(car.teamColor);
		Vector3 pos = car.mTransform.position;
		Vector3 target;
		float dis;
		float minDis = 200 * 200;
		Transform tCar = null;
		for (int i = 0; i < enemys.Length; i++) {
			if (enemys[i] == null || enemys[i].isDead) continue;
			target = enemys[i].mTransform.position;
			dis = (target - pos).sqrMagnitude;
			if (dis < minDis) {
				tCar = enemys[i].mTransform;
				minDis = dis;
			}
		}
		return tCar;
	}

	/// <summary>
	/// An empty team counts as all dead.
	/// </summary>
	public bool isAllDead(TeamColor color) {
		if (color == TeamColor.Red) {
			for (int i = 0; i < redTeamC.Length; i++) {
				if (!redTeamC[i].isDead) {
					return false;
				}
			}
		} else {
			for (int i = 0; i < blueTeamC.Length; i++) {
				if (!blueTeamC[i].isDead) {
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// A dot product above 0.99 between the unit forward vector and the unit direction means the
	/// rival lies within about 8.1 degrees of straight ahead, at any distance.
	/// </summary>
	public bool IsCarInFront(CarBase car) {
		CarBase[] cars = GetRivalCars(car.teamColor);
		Vector3 pos = car.mTransform.position;
		Vector3 forward = car.mTransform.forward;
		for (int i = 0; i < cars.Length; i++) {
			if (cars[i] && !cars[i].isDead) {
				Vector3 target = cars[i].mTransform.position;
				Vector3 dir = (target - pos).normalized;
				float dot = Vector3.Dot(forward, dir);
				if (dot > 0.99) {
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Squares maxDist so the comparison needs no square root. For example, maxDist 10 matches any
	/// live rival under 100 in squared distance.
	/// </summary>
	public bool IsCarNear(CarBase car, float maxDist) {
		CarBase[] cars = GetRivalCars(car.teamColor);
		Vector3 pos = car.mTransform.position;
		Vector3 forward = car.mTransform.forward;
		for (int i = 0; i < cars.Length; i++) {
			if (cars[i] && !cars[i].isDead) {
				Vector3 target = cars[i].mTransform.position;
				float dist = (target - pos).sqrMagnitude;
				if (dist < maxDist * maxDist) {
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Puts the player car at the origin, 0.3 above the ground, with no rotation.
	/// </summary>
	public void TutResetPlayerCar() {
		playerController.Reset(new Vector3(0, 0.3f, 0), Vector3.zero);
	}

	/// <summary>
	/// Passes the scored ball to every car of both teams.
	/// </summary>
	public void ShootBall_OnGoaled(Transform ball) {
		for (int i = 0; i < blueTeamC.Length; i++) {
			if (blueTeamC[i]) {
				blueTeamC[i].OnGoaled(ball);
			}
		}
		for (int i = 0; i < redTeamC.Length; i++) {
			if (redTeamC[i]) {
				redTeamC[i].OnGoaled(ball);
			}
		}
	}
}
