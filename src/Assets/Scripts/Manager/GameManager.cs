/*
 * Runs one match scene. GameManager is a scene singleton that builds the pitch and session, plays
 * the intro and countdown, then sets the Playing state and sends Game_Start. Each frame it ticks
 * the clock and ends the half or the match when time runs out. Goals trigger a brief slow motion
 * followed by a replay. PitchManager spawns the pitch and the balls for the game type and reacts
 * to EventManager events for start, restart, half time and goals. In the shot-balls mode it also
 * hands out ball targets to the cars.
 */
using UnityEngine;
using System.Collections;
using System;

public class GameManager : MonoBehaviour {
	
	public GameType gameType;
	public CameraManager carCamera;
	public LineRenderer lineRender;
	internal GameSession gameSession;
	internal int boostIdx;
	public AnimationCurve goalTimeCurve;
	internal GameWin gameWin;
	public GameState gameState = GameState.Stop;
	public bool AIDebug = true;
	
	public static GameManager instance = null;
	
	/// <summary>
	/// A second GameManager destroys itself and returns before touching any global state, so
	/// listeners and audio are set up only once.
	/// </summary>
	void Awake(){
		if(instance == null){
			Debug.Log("Awake GameManager!");
			instance = this;
		}else{
			Debug.Log("there is a GameManager!");
			Destroy(gameObject);
			return;
		}
		// On low quality, three-car teams are cut to two before any cars are loaded.
		if(QualityManager.CurrentQuality == Quality.Low){
			if(GlobalData.BlueTeamMember == 3){
				GlobalData.BlueTeamMember = 2;
			}
			if(GlobalData.RedTeamMember == 3){
				GlobalData.RedTeamMember = 2;
			}
		}
		gameType = GlobalData.gameType;
		if(AIDebug){
			lineRender.gameObject.active = true;
		}
		// Only the p1 and NormalMatch modes react to goals with slow motion and a replay. The
		// shot-balls goal is handled by PitchManager.
		if(gameType == GameType.p1 || gameType == GameType.NormalMatch){
			Singleton<EventManager>.Instance.RegisterListener(GameEvent.Game_Goal,Goal);
		}
		Singleton<AudioManager>.Instance.InitGameAudio();
		if(gameType == GameType.Deathmatch){
			Singleton<AudioManager>.Instance.PlayBGM(2);
		}else{
			Singleton<AudioManager>.Instance.PlayBGM(1);
		}
		FlurryLog();
	}
	
	void FlurryLog(){
		PlayerData data = Singleton<GameDataManager>.Instance.playerData;
		if(GlobalData.gameMode == GameMode.Story){
			// The level is logged one-based. When it exceeds the highest level recorded so far, it
			// is also logged as a first play and the record is updated in memory.
			int level = GlobalData.level + 1;
			Platform.FlurryLogEventMap("Story Mode","level_start",level.ToString());
			if(level > data.lastFirstPlayLevel){
				data.lastFirstPlayLevel = level;
				Platform.FlurryLogEventMap("Story Mode","level_firstPlay",level.ToString());
			}
		}
		Platform.FlurryLogEventMap("other","weapon_use",(data.weaponID + 1).ToString());
		Platform.FlurryLogEventMap("other","boost_use",(data.boostID + 1).ToString());
	}
	
	/// <summary>
	/// Deathmatch and p1 run a single 120-second period. Every other type uses 90 seconds and
	/// halves, as IsHalfMatch reports.
	/// </summary>
	public float GetMatchTime(){
		if(GlobalData.gameType == GameType.Deathmatch || GlobalData.gameType == GameType.p1){
			return 120f;
		}
		return 90f;
	}
	
	public bool IsHalfMatch(){
		if(GlobalData.gameType == GameType.Deathmatch || GlobalData.gameType == GameType.p1){
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// The tutorial path leaves gameState at Stop, and FinishedTut later starts play. The normal
	/// path waits one frame after the black fade before setting up the camera. It then runs about
	/// 9.1 seconds of scaled waits (0.7, 0.6, 3, 0.8, then four 1-second countdown steps) before
	/// Playing is set.
	/// </summary>
	IEnumerator Start(){
		Singleton<PitchManager>.Instance.Init(gameType);
		GameObject sessionObj = new GameObject("GameSession");
		gameSession = sessionObj.AddComponent<GameSession>();
		gameSession.InitTime(GetMatchTime(),IsHalfMatch());
		if(TutorialManager.isInTut){
			Platform.HideFakeLoading();
			Platform.ShowFullScreenSmall();
			Singleton<PitchManager>.Instance.SetTutPos();
			Singleton<TutorialManager>.Instance.ShowTeam();
		}else{
			CameraFade fade = Singleton<UIManager>.Instance.info.cameraFade;
			fade.ShowBlack();
			yield return null;
			Singleton<CameraManager>.Instance.Init();
			gameWin = (GameWin)Singleton<UIManager>.Instance.ShowWin(WindowName.GameWin);
			gameWin.ShowGameUI(false);
			gameWin.InitGameWin(GetMatchTime(),IsHalfMatch());
			Singleton<CarManager>.Instance.LoadCars(gameType);
			fade.FadeToLight(1f);
			yield return Yielder.GetWaitForSeconds(0.7f);
			Singleton<CameraManager>.Instance.ShowAnimation();
			if(GlobalData.PitchIdx == 3){
				Singleton<PitchManager>.Instance.pitchInfo.ShowLift();
			}else if(GlobalData.PitchIdx == 4){
				// On pitch 4 the red door turns solid at once, and the coroutine sets red again at
				// 0.9 s and blue 1.2 s after that.
				StartCoroutine(Singleton<PitchManager>.Instance.ShowDoorClose());
				Singleton<PitchManager>.Instance.pitchInfo.ChangeDoorToSolid(TeamColor.Red);
			}
			yield return Yielder.GetWaitForSeconds(0.6f);
			gameWin.ShowStartAnim();
			yield return Yielder.GetWaitForSeconds(3f);
			fade.FadeBlackThenLight(1.5f);
			yield return Yielder.GetWaitForSeconds(0.8f);
			gameWin.EndStartAnim();
			InitCamera();
			yield return Yielder.GetWaitForSeconds(1f);
			gameWin.ShowUIState(GameStateEvent.Three);
			Singleton<AudioManager>.Instance.PlayCountDown();
			yield return Yielder.GetWaitForSeconds(1f);
			gameWin.ShowUIState(GameStateEvent.Two);
			Singleton<AudioManager>.Instance.PlayCountDown();
			yield return Yielder.GetWaitForSeconds(1f);
			gameWin.ShowUIState(GameStateEvent.One);
			Singleton<AudioManager>.Instance.PlayCountDown();
			yield return Yielder.GetWaitForSeconds(1f);
			gameWin.ShowUIState(GameStateEvent.Go);
			Singleton<AudioManager>.Instance.GameStart_Go();
			// The state is set before Game_Start is sent, so listeners and Update see a running
			// match. The replay is set up only after that.
			gameState = GameState.Playing;
			Singleton<EventManager>.Instance.SendEvent(GameEvent.Game_Start);
			Singleton<Replay>.Instance.Init(gameType);
			if(gameType == GameType.Deathmatch){
				Singleton<PitchManager>.Instance.pitchInfo.StartMoveLight();
			}
		}
	}
	
	public void FinishedTut(){
		gameState = GameState.Playing;
		Singleton<EventManager>.Instance.SendEvent(GameEvent.Game_Start);
	}
	
	public void InitTut(){
		gameWin = (GameWin)Singleton<UIManager>.Instance.ShowWin(WindowName.GameWin);
		Singleton<CarManager>.Instance.LoadCars(gameType);
		InitCamera();
	}
	
	void InitCamera(){
		CarBase player = Singleton<CarManager>.Instance.playerController;
		Transform target = null;
		// Deathmatch follows the nearest enemy car, and ShotBallsMatch passes a null target
		// because no single ball is followed.
		if(gameType == GameType.Deathmatch){
			target = Singleton<CarManager>.Instance.GetNearestEnemyCar(player);
		}else if(gameType != GameType.ShotBallsMatch){
			target = Singleton<PitchManager>.Instance.ballTrans;
		}
		Singleton<CameraManager>.Instance.Init(player,target);
	}
	
	void Update(){
		if(gameState != GameState.Playing){
			return;
		}
		// UpdateTime returns false once the clock runs out. Without halves, or in the second half,
		// that ends the match. Otherwise it starts half time, which sets Stop so this method idles
		// until CoStart2HalfTime resumes play.
		bool timeLeft = gameSession.UpdateTime(Time.deltaTime);
		gameWin.ShowLeftTime(gameSession.gameTimeLeft);
		if(!timeLeft){
			if(!gameSession.isHalf || gameSession.currentHalf == 2){
				GameOver();
			}else{
				HalfTime();
			}
		}
		if(gameType == GameType.Deathmatch){
			float lightDist = Singleton<PitchManager>.Instance.GetLightDist();
			Singleton<CarManager>.Instance.CheckCarPos(lightDist);
		}
	}
	
	/// <summary>
	/// Switching to Stop halts the clock in Update before the half-time window and event go out.
	/// </summary>
	public void HalfTime(){
		gameState = GameState.Stop;
		Singleton<UIManager>.Instance.ChangeToNextWin(WindowName.HalfTimeWin);
		Singleton<EventManager>.Instance.SendEvent(GameEvent.Game_HalfTime);
	}
	
	public void EndHalfTime(){
		gameWin.StartSecondHalf();
		Singleton<CarManager>.Instance.GameRestart();
		gameSession.StartSecondHalf();
		StartCoroutine(CoStart2HalfTime());
	}
	
	IEnumerator CoStart2HalfTime(){
		yield return Yielder.GetWaitForSeconds(1f);
		gameWin.ShowUIState(GameStateEvent.Three);
		Singleton<AudioManager>.Instance.PlayCountDown();
		yield return Yielder.GetWaitForSeconds(1f);
		gameWin.ShowUIState(GameStateEvent.Two);
		Singleton<AudioManager>.Instance.PlayCountDown();
		yield return Yielder.GetWaitForSeconds(1f);
		gameWin.ShowUIState(GameStateEvent.One);
		Singleton<AudioManager>.Instance.PlayCountDown();
		yield return Yielder.GetWaitForSeconds(1f);
		gameWin.ShowUIState(GameStateEvent.Go);
		Singleton<AudioManager>.Instance.GameStart_Go();
		Singleton<EventManager>.Instance.SendEvent(GameEvent.Game_StartSecondHalf);
		gameState = GameState.Playing;
	}
	
	public void GameOver(){
		// The frame wait and the second Stop check mean that when two calls land in the same
		// frame, only the first sequence sends Game_Over and opens the result window.
		if(gameState == GameState.Stop){
			return;
		}
		StartCoroutine(GameOverSeq());
	}
	
	IEnumerator GameOverSeq(){
		Singleton<AudioManager>.Instance.GameOver();
		yield return null;
		if(gameState == GameState.Stop){
			yield break;
		}
		gameState = GameState.Stop;
		Singleton<EventManager>.Instance.SendEvent(GameEvent.Game_Over);
		gameWin.GameOver();
		yield return Yielder.GetWaitForSeconds(2f);
		Singleton<UIManager>.Instance.ChangeToNextWin(WindowName.ResultWin);
	}
	
	public void Goal(){
		if(TutorialManager.isInTut){
			return;
		}
		StartCoroutine(GoalSeq());
	}
	
	public IEnumerator GoalSeq(){
		// Goals scored during a replay are ignored. The 0.2-second wait lets the end of the match
		// win if it lands at the same moment.
		if(Singleton<Replay>.Instance.isReplay){
			yield break;
		}
		yield return Yielder.GetWaitForSeconds(0.2f);
		if(gameState == GameState.Stop){
			yield break;
		}
		float totalTime = 0.15f;
		float startTime = Time.time;
		float endTime = startTime + totalTime;
		// The physics step is scaled along with timeScale so the slow motion stays smooth.
		// Time.time is itself scaled, so the 0.15 seconds are game time and last longer in real
		// time. Both values are restored afterwards.
		float normalFixedTime = Time.fixedDeltaTime;
		while(Time.time < endTime){
			Time.timeScale = goalTimeCurve.Evaluate((Time.time - startTime) / totalTime);
			Time.fixedDeltaTime = normalFixedTime * Time.timeScale;
			yield return null;
		}
		Time.timeScale = 1f;
		Time.fixedDeltaTime = normalFixedTime;
		yield return Yielder.GetWaitForSeconds(1.3f);
		Singleton<Replay>.Instance.StartReplay();
	}
	
	public void Reload(){
		Application.LoadLevel(Application.loadedLevel);
	}
	
	public void Restart(){
		Singleton<EventManager>.Instance.SendEvent(GameEvent.Game_Restart);
	}
}

public class PitchManager : Singleton<PitchManager> {
	
	/// <summary>
	/// Count of balls spawned in the shot-balls mode.
	/// </summary>
	public static int Ball_Num = 9;
	
	internal Transform ballTrans;
	
	internal PitchInfo pitchInfo;
	
	internal BallTargetState[] ballStates;
	int activeBallsNum;
		
	void Awake () {
		// The FindObjectOfType result is only a fallback; Init replaces it with the spawned pitch.
		pitchInfo =  (PitchInfo)FindObjectOfType(typeof(PitchInfo));
		
		Singleton<EventManager>.Instance.RegisterListener(GameEvent.Game_Restart,GameRestart);
		Singleton<EventManager>.Instance.RegisterListener(GameEvent.Game_StartSecondHalf,StartSecondHalf);
		Singleton<EventManager>.Instance.RegisterListener(GameEvent.Game_Start,StartGame);
		Singleton<EventManager>.Instance.RegisterListener(GameEvent.Game_HalfTime,HalfTime);
	}
	
	public void GameRestart(){
		if(ballTrans){
			ballTrans.GetComponent<Ball>().GameRestart();
		}
	}
	
	public void HalfTime(){
		switch (GlobalData.gameType) {
		case GameType.NormalMatch:
			break;
		case GameType.ShotBallsMatch:
			ResetShootModeBall();
			break;
		}
	}
	
	public void StartSecondHalf(){
		switch (GlobalData.gameType) {
		case GameType.NormalMatch:
			GameRestart();
			break;
		case GameType.ShotBallsMatch:
			break;
		}
	}
	
	public void StartGame(){
		if(ballTrans){
			ballTrans.GetComponent<Ball>().StartGame();
		}
	}
	
	public IEnumerator ShowDoorClose(){
		yield return Yielder.GetWaitForSeconds(0.9f);
		pitchInfo.ChangeDoorToSolid(TeamColor.Red);
		yield return Yielder.GetWaitForSeconds(1.2f);
		pitchInfo.ChangeDoorToSolid(TeamColor.Blue);
	}
	
	public void Init(GameType type){
		UnityEngine.Object pitch;
		// Pitches 1 and 3 share one prefab, and the others use the second one.
		if(GlobalData.PitchIdx == 1 || GlobalData.PitchIdx == 3){
			pitch = Instantiate(Resources.Load("Pitch01"));
		}else{
			pitch = Instantiate(Resources.Load("Pitch02"));
		}
		pitchInfo = ((GameObject)pitch).GetComponent<PitchInfo>();
		switch (type) {
			case GameType.NormalMatch:
				GameObject ball2 = Instantiate (Resources.Load ("Ball")) as GameObject;
				ballTrans = ball2.transform;
				break;
			case GameType.ShotBallsMatch:
				Singleton<EventManager>.Instance.RegisterListener(GameEvent.Game_Goal,ShotBalls_Goal);
				// The nine balls sit in a row at x = -40 + i * 10, from -40 to 40. Index 4 is the
				// one at x 0, and ballTrans points to it.
				ballStates = new BallTargetState[Ball_Num];
				activeBallsNum = Ball_Num;
				for (int i = 0; i < Ball_Num; ++i) {
					GameObject ball = Instantiate (Resources.Load ("Ball")) as GameObject;
					ballStates[i] = new BallTargetState ();
					ballStates[i].ballTransform = ball.transform;
					ballStates[i].ballTransform.position = new Vector3 (-40 + i * 10, 3, 0f);
				}
			Singleton<PitchManager>.Instance.ballTrans = ballStates[4].ballTransform;
				break;
		case GameType.p1:
			GameObject ball1 = Instantiate (Resources.Load ("Ball")) as GameObject;
			ballTrans = ball1.transform;
			break;
		}
		// Deathmatch spawns no ball and is the only mode that keeps the pitch light.
		if(type != GameType.Deathmatch){
			pitchInfo.HideLight();
		}
	}
	
	public void SetTutPos(){
		// The tutorial ball is hidden at (0,3,5) until SetBallPos reactivates it at (0,3,80) with
		// its motion cleared.
		GameObject o = Instantiate(Resources.Load("DiBiao")) as GameObject;
		o.transform.position = Vector3.zero;
		ballTrans.gameObject.SetActiveRecursively(false);
		ballTrans.position = new Vector3(0,3,5);
	}
	
	public void SetBallPos(){
		ballTrans.gameObject.SetActiveRecursively(true);
		ballTrans.position = new Vector3(0,3,80);
		ballTrans.rigidbody.velocity = Vector3.zero;
		ballTrans.rigidbody.angularVelocity = Vector3.zero;
	}
	
	public void ResetShootModeBall(){
		for (int i = 0; i < Ball_Num; ++i) {
			// Only balls still active go back to their starting slots, so scored balls stay out.
			if(ballStates[i].ballTransform.gameObject.active){
				ballStates[i].ballTransform.position = new Vector3 (-40 + i * 10, 3, 0f);
				Rigidbody rb = ballStates[i].ballTransform.rigidbody;
				rb.velocity = Vector3.zero;
				rb.angularVelocity = Vector3.zero;
			}
		}

	}
	
	public float GetLightDist(){
		// The light's x scale times 93.5 gives the distance, for example 0.5 gives 46.75.
		// GameManager passes this to CarManager every Deathmatch frame.
		return pitchInfo.lightTrans.localScale.x * 93.5f;
	}
	
	public BetterList<Transform> GetActiveBall(){
		BetterList<Transform> list = new BetterList<Transform>();
		GameType t = GameManager.instance.gameType;
		// Deathmatch has no case and returns an empty list.
		switch (t) {
			case GameType.NormalMatch:
			case GameType.p1:
				list.Add(ballTrans);
				break;
			case GameType.ShotBallsMatch:	
				for (int i = 0; i < ballStates.Length; ++i) {
					if(ballStates[i].ballTransform.gameObject.active){
						list.Add(ballStates[i].ballTransform);
					}
				}
				break;
		}
		return list;
	}
	
	public void ShotBalls_Goal(){
		Transform ball = Singleton<EventManager>.Instance.eventData.goalData.ball;
		Singleton<CarManager>.Instance.ShootBall_OnGoaled(ball);
		// Each shot-balls goal removes one ball, and the match ends once all nine are scored.
		activeBallsNum --;
		if(activeBallsNum == 0){
			GameManager.instance.GameOver();
		}
	}
	
	public Transform FindNearestBall(Transform carTrans, TeamColor color){
		float dist = 1000000f;
		int idx = -1;
		Vector3 carPos = carTrans.position;
		Transform ret = null;
		// Skips balls that the caller's team has already claimed and claims the nearest remaining
		// one for that car. When every active ball is claimed, it returns the last active ball
		// scanned without claiming it. With no active ball, it returns null.
		for (int i = 0; i < Ball_Num; ++i) {
			if(ballStates[i].ballTransform.gameObject.active){
				ret = ballStates[i].ballTransform;
				if(color == TeamColor.Blue && ballStates[i].isBlueTarget){
					continue;
				}
				if(color == TeamColor.Red && ballStates[i].isRedTarget){
					continue;
				}
				float d = (carPos - ballStates[i].ballTransform.position).sqrMagnitude;
				if(d < dist){
					idx = i;
					dist = d;
				}
			}
		}
		
		
		if(idx == -1){
			return ret;
		}else{
			ballStates[idx].SetTarget(color,carTrans);
			return ballStates[idx].ballTransform;
		}
		
		
		
	}
	
	[Serializable]
	public class BallTargetState{
		public Transform ballTransform;
		public bool isRedTarget;
		public bool isBlueTarget;
		public Transform redTeamCar; 
		public Transform blueTeamCar;
		
		public void SetTarget(TeamColor color,Transform t){
			if(color == TeamColor.Red){
				isRedTarget = true;
				redTeamCar = t;
			}else{
				isBlueTarget = true;
				blueTeamCar = t;
			}
		}
	}
}
