/*
 * Drives one car every frame. Update turns the raw steerInput and throttleInput into smoothed
 * steer, throttle and brake, runs boost and hands these values to the engine component. For the
 * living player car it also regenerates boost fuel and health. FixedUpdate then adds rigidbody
 * forces: it rights a slow, tipped car, pulls airborne cars down, pushes at low speed, brakes when
 * the throttle is released and bends the velocity toward the steer direction. StartCar/StopCar,
 * Die/Respawn, Reset and OnIce/StopIcing set the shared flags isEnableCar, isDead and isBoost that
 * gate this loop, while CarData keeps the per-car match statistics and score.
 */
using UnityEngine;
using System.Collections;

#region CarBase Class
public class CarBase : MonoBehaviour {
	internal TeamColor teamColor;
	internal bool isBoost;
	/// <summary>
	/// steerInput and throttleInput are raw inputs set from outside; steer, throttle and brake are
	/// derived from them in DoUpdate and copied into the engine by FeedEngine.
	/// </summary>
	internal float throttleInput, steerInput, brake, throttle, steer,  handbrake;
	internal float steerHelper = 1;
	internal float throttleSpeed = 0.5f;
	internal float throttleReleaseSpeed = 0.5f;
	internal float throttleSpeedOnVel = 5;
	internal float throttleReleaseSpeedOnVel = 0.1f;
	internal float steerSpeedOnVel = 0.1f;
	internal float steerReleaseSpeedOnVel;
	internal float steerSpeed = 1.2f;
	internal float steerReleaseSpeed = 0.6f;
	internal float steerCorrectionFactor = 4;
	protected bool smoothThrottle;
	protected bool smoothSteering;
	/// <summary>
	/// Yaw in degrees seen by the previous ChangeRig2 call, used to measure how far the car turned
	/// in one physics step; Reset sets it to 0.
	/// </summary>
	private float lastEulerAnglesY;
	/// <summary>
	/// True while the normal engine fire is shown; SetBoostFX compares it with isBoost so the
	/// effects and boost sound switch only once per transition.
	/// </summary>
	private bool isFireOn;
	internal bool isDead;
	internal bool isPlayerCar;
	
	internal RGKCar_Setup carSetup;
	internal RGKCar_Wheel[] carWheels;
	internal RGKCar_Engine carEngine;
	internal CarHealth carHealth;
	internal Transform mTransform;
	internal Rigidbody mRigidbody;
	internal CarProps carProps;
	internal bool getPower;
	internal bool lifeBless;
	internal bool weapnEffectTime;
	internal bool weapnCDTime;
	internal int npcIdx;
	/// <summary>
	/// Stays -1 until Die stores the frame number.
	/// </summary>
	internal int dieFrame = -1;
	internal bool isEnableCar;
	
	private float _boostNum;
	internal float boostNum {
		get {
			return _boostNum;
		}
		set {
			// Writes are ignored during replay. Values are capped at carSetup.maxFuel, and
			// unchanged values return early, so the player HUD gets a 0..1 fraction only on a real
			// change; with maxFuel 400, setting 500 stores 400 and reports 1.
			if (Singleton<Replay>.Instance.isReplay) return;
			float v = Mathf.Min(carSetup.maxFuel, value);
			if (v == _boostNum) return;
			_boostNum = v;
			if (isPlayerCar) GameManager.instance.gameWin.OnBoostValueChange(_boostNum / carSetup.maxFuel);
		}
	}
	
	internal CarData carData;
	public CarRecord currentRecord;
	public CarRecord lastRecord;
	
	void Awake () {
		mTransform = transform;
		mRigidbody = rigidbody;
		carSetup = GetComponent(typeof(RGKCar_Setup)) as RGKCar_Setup;
		carEngine = GetComponent(typeof(RGKCar_Engine)) as RGKCar_Engine;
		carWheels = carSetup.Wheels;
		carHealth = GetComponent<CarHealth>();
		carProps = GetComponent<CarProps>();
		steerHelper = carSetup.steerHelper;
		carData = new CarData();
	}
	
	internal void Init () {
		// The player's level bonus is added onto the setup's initFuel itself before it becomes the
		// starting boost, which the setter then caps at maxFuel.
		if (isPlayerCar) carSetup.initFuel += Singleton<CarManager>.Instance.playerLevelData.GetInitFuel();
		boostNum = carSetup.initFuel;
	}

    internal void TutInitFuel() {
        // The cap is raised first because the boostNum setter clamps to maxFuel.
        carSetup.maxFuel = 400;
        boostNum = 400;
    }
	
	protected void Update () {
		if (isEnableCar) {
			DoUpdate();
			// 玩家车
			if (isPlayerCar && !(isDead)) {
				// 回能量
				float recover = Singleton<CarManager>.Instance.playerLevelData.GetFuelRecover();
				// Rates are per second because they are multiplied by Time.deltaTime; ventID 6
				// adds 10 fuel per second.
				if (Singleton<GameDataManager>.Instance.playerData.ventID == 6) recover += 10;
				boostNum += Time.deltaTime * recover;
				// 回血
				if (carHealth.blood < carHealth.fullBlood) {
					float health = Singleton<CarManager>.Instance.playerLevelData.GetHpRecover();
                    // carIndex 5 adds 50 health per second.
                    health += carSetup.carIndex == 5 ? 50 : 0;
					carHealth.blood += Time.deltaTime * health;
					// Keeps regeneration from overshooting full health.
					if (carHealth.blood > carHealth.fullBlood) carHealth.blood = carHealth.fullBlood;
				}
			}
		}
	}
	
	public int GetMaxBoostBottles () {
		// Counts whole 100-unit bottles: maxFuel 400 gives 401/100 = 4, maxFuel 299 gives 300/100
		// = 3.
		return ((int)carSetup.maxFuel+1)/100;
	}
	
	protected void FixedUpdate () {
		// 冰冻
		if (carProps.isIcing) return;
		
		Vector3 velocity = mRigidbody.velocity;
		float speed = velocity.magnitude;
		// Airborne means fewer than three wheels touch the ground, per IsOnGround.
		if (!(IsOnGround())) {
			if (speed < 5) {
				// up.y below 0.7 means tilted past roughly 45 degrees; only a slow car that is
				// also barely rotating is treated as stuck and righted.
				if (mTransform.up.y < 0.7f) {
					if (mRigidbody.angularVelocity.sqrMagnitude < 0.25f) {
						// right.y tells which side the car lies on, and a roll impulse about its
						// forward axis turns it back; otherwise it is popped up 6 and rolled.
						if (mTransform.right.y > 0.7f) {
							mRigidbody.AddRelativeTorque(Vector3.forward*-5, ForceMode.VelocityChange);
						} else if (mTransform.right.y < -0.7f) {
							mRigidbody.AddRelativeTorque(Vector3.forward*5, ForceMode.VelocityChange);
						} else {
							mRigidbody.AddForce(Vector3.up*6, ForceMode.VelocityChange);
							mRigidbody.AddRelativeTorque(Vector3.forward*-4, ForceMode.VelocityChange);
						}
						// Returning skips the height pull for this step.
						return;
					}
				}
			}
			// Above height 3, an airborne car loses an extra 10 units per second of upward
			// velocity on top of gravity.
			if (mTransform.position.y > 3) {
				mRigidbody.AddForce(new Vector3(0, -10f*Time.deltaTime, 0), ForceMode.VelocityChange);
			}
		} else {
			// Low-speed push along the horizontal velocity, scaled by 1 - speed/10: speed 2 gives
			// 0.8 and the push fades to 0 at speed 10.
			if (throttle > 0 && speed < 10 && isMoveForward()) {
				velocity.y = 0;
				mRigidbody.AddForce(velocity*(1-(speed/10)));
			}
			// Coasting without boost removes 8% of horizontal velocity each physics step.
			if (throttle == 0 && !isBoost) {
				// 刹车
				velocity.y = 0;
				mRigidbody.AddForce(-velocity*0.08f, ForceMode.VelocityChange);
			}
			ChangeRig2();
		}
	}
	
	private bool isMoveForward () {
		return Vector3.Dot(mTransform.forward, mRigidbody.velocity) > 0;
	}
	
	protected virtual void DoUpdate () {
		if (isBoost) Boost();
		if (smoothSteering) {
			Vector3 fwd = mTransform.forward;
			float speed = mRigidbody.velocity.magnitude;
			float slipSteer = 0;
			// Below speed 1 the travel direction is unreliable, so slipSteer stays 0.
			if (speed > 1) {
				Vector3 moveDir = mRigidbody.velocity * (1 / speed);
				// Signed angle in radians between the travel direction and the nose, taken from
				// the y of their cross product; the clamp keeps Asin within its domain despite
				// rounding.
				float slipAngle = -Mathf.Asin(Mathf.Clamp(Vector3.Cross(moveDir, fwd).y, -1, 1));
				// Dividing by the front wheel's maximum steer angle puts the slip in steer units,
				// where ±1 is full lock: 15 degrees of slip with a 30 degree maximum gives 0.5.
				slipSteer = slipAngle / (carWheels[0].maxSteeringAngle * Mathf.Deg2Rad);
			}
			if (steerInput < steer) {
				// Moving toward zero uses the release timings and moving away uses the steer
				// timings; each is a time per unit of travel that grows with speed, so the rate is
				// its reciprocal. For example, 1.2 + 0.1 × speed 8 = 2.0 gives 0.5 per second.
				float steerRate = steer > 0 ? (1 / (steerReleaseSpeed + steerReleaseSpeedOnVel * speed)) : (1 / (steerSpeed + steerSpeedOnVel * speed));
				// While steer is still beyond the slip angle, the rate grows by
				// steerCorrectionFactor times the gap, so steer swings toward counter-steer
				// faster.
				if (steer > slipSteer) steerRate *= 1+((steer - slipSteer) * steerCorrectionFactor);
				steer -= steerRate*Time.deltaTime;
				// Clamp so the step never overshoots the input.
				if (steerInput > steer) steer = steerInput;
			} else if (steerInput > steer) {
				float steerRate = steer < 0 ? (1 / (steerReleaseSpeed + steerReleaseSpeedOnVel * speed)) : (1 / (steerSpeed + steerSpeedOnVel * speed));
				if (steer < slipSteer) steerRate *= 1+((slipSteer - steer) * steerCorrectionFactor);
				steer += steerRate*Time.deltaTime;
				if (steerInput < steer) steer = steerInput;
			}
		} else {
			steer = steerInput;
		}
		// Negative input becomes brake, and throttle keeps its previous value in that case.
		if (throttleInput < 0) brake = Mathf.Abs(throttleInput);
		if (throttleInput > 0) {
			throttle = throttleInput;
			brake = 0;
		}
		if (throttleInput == 0) {
			throttle = 0;
			brake = 0;
		}

		// Values reach the engine only here, at the end of each DoUpdate.
		FeedEngine();
		SetBoostFX();
	}
	
	/// <summary>
	/// isFireOn is the opposite of the boost effect state, so each branch runs only on a change and
	/// switches the fire visuals and boost sound once.
	/// </summary>
	private void SetBoostFX () {
		if (!(isBoost) && !(isFireOn)) {
			carSetup.SetEngineFire();
			isFireOn = true;
			Singleton<AudioManager>.Instance.StopBoost();
		}
		if (isBoost && isFireOn) {
			carSetup.SetupBoostFire();
			isFireOn = false;
			Singleton<AudioManager>.Instance.Boost();
		}
	}
	
	private void ChangeRig2 () {
		float value = 0;
       	// Below speed 2 (squared 4), the yaw target is 0.
       	if (mRigidbody.velocity.sqrMagnitude < 4)
        {
            value = 0;
        }
        else
        {
            // steer from -1 to 1 maps linearly to -3..3 rad/s of yaw times steerHelper; steer 0.5
            // gives 1.5 × steerHelper.
            value = Mathf.Lerp(-3, 3, (steer + 1) / 2) * steerHelper;
        }
        Vector3 angularVelocity = mRigidbody.angularVelocity;
        // Eases 20% of the way to the target each physics step instead of snapping.
        angularVelocity.y = Mathf.Lerp(angularVelocity.y, value, .2f); ;
        mRigidbody.angularVelocity = angularVelocity;

        float angle = mTransform.eulerAngles.y - lastEulerAnglesY;

        // Desired turn per step is ±6 degrees at full lock times steerHelper; rotating the
        // velocity by the shortfall makes travel follow the steer instead of sliding.
        float wantAngle = Mathf.Lerp(-6f, 6f, (steer + 1) / 2) * steerHelper;

        float rotateAngle = wantAngle - angle;
        Quaternion deltaRA = Quaternion.AngleAxis(rotateAngle, mTransform.up);

        Vector3 vel = mRigidbody.velocity;
        Vector3 nextVel = deltaRA * vel;

        // VelocityChange applies the difference directly as velocity, independent of mass.
        mRigidbody.AddForce(nextVel - vel, ForceMode.VelocityChange);

        // Stored so the next step can measure the turn made since this one.
        lastEulerAnglesY = mTransform.eulerAngles.y;
	}
	
	private void ChangeRig3 () {
		float rotateAngle = mTransform.eulerAngles.y - lastEulerAnglesY;
		float wantAngle = Mathf.Lerp(-3f, 3f, (steer + 1) / 2);
		float deltaAngle = wantAngle - rotateAngle;
		print(rotateAngle + " : " + deltaAngle);
		Quaternion deltaRA = Quaternion.AngleAxis(deltaAngle, Vector3.up);
        mRigidbody.velocity = deltaRA*mRigidbody.velocity;
        lastEulerAnglesY = mTransform.eulerAngles.y;
	}
	
	private void ChangeRig () {
		float steerAbs = Mathf.Abs(steer);
		if (steerAbs < 0.2f) return;
		float rotateAngle = Mathf.Abs(lastEulerAnglesY-mTransform.eulerAngles.y);
		if (rotateAngle < 5f) {
			float power = Mathf.Lerp(1, 0.8f, rotateAngle/5);
			float deltaAngle = (mTransform.eulerAngles.y-lastEulerAnglesY)*steerHelper*power;
			Quaternion deltaRA = Quaternion.AngleAxis(deltaAngle, Vector3.up);
	        mRigidbody.velocity = deltaRA*mRigidbody.velocity;
		}
        lastEulerAnglesY = mTransform.eulerAngles.y;
	}
	
	private void FeedEngine () {
		carEngine.throttle = throttle;
		carEngine.brake = brake;
		carEngine.steer = steer;
		carEngine.handbrake = handbrake;
	}
	
	// 状态改变时调用
	public void OnGameStateChange (GameState state) {
		switch (state) {
		case GameState.Playing:
			StartCar();
			break;
		case GameState.Stop:
			Singleton<AudioManager>.Instance.StopBoost();
			StopCar();
			break;
		}
	}
	
	// 开始比赛
	public void StartCar () {
		carEngine.CurrentGear = 2;
		// Wheels are enabled here and disabled in StopCar; isEnableCar gates the driving logic in
		// Update.
		for (int i = 0; i < carWheels.Length; i++) {
			carWheels[i].isEnableWheel = true;
		}
		isEnableCar = true;
		isBoost = false;
	}

	public void StopCar ()
	{
		if (isBoost)
		{
			// isBoost is cleared before SetBoostFX so it switches back to the engine fire and
			// stops the boost sound.
			isBoost = false;
			SetBoostFX();
		}
		carEngine.CurrentGear = 1;
		carEngine.Reset();
		for (int i = 0; i < carWheels.Length; i++)
		{
			carWheels[i].Reset();
			carWheels[i].isEnableWheel = false;
		}
		isEnableCar = false;
		// Raw inputs, derived values and the engine's copies are all zeroed so no stale input
		// drives the car after it is started again.
		throttle = steer = 0;
		steerInput = throttleInput = 0;
		carEngine.throttle = 0;
		carEngine.steer = 0;
		mRigidbody.angularVelocity = Vector3.zero;
	}
	
	// 车死掉
	public void Die () {
		carSetup.SetWheelsVisible(false);
		Singleton<UIManager>.Instance.info.carUIFlag.SetVisible(mTransform, false);
		isBoost = false;
		isDead = true;
		dieFrame = Time.frameCount;
		// Incrementing die goes through its setter, which also resets the CarData kill streak.
		carData.die++;
		mTransform.GetComponentInChildren<ChangeCarDieTexture>().CarDie();
	}
	
	public void HideCar () {
		Singleton<UIManager>.Instance.info.carUIFlag.SetVisible(mTransform, false);
		gameObject.SetActiveRecursively(false);
	}
	
	public void ShowCar () {
		Singleton<UIManager>.Instance.info.carUIFlag.SetVisible(mTransform, true);
		gameObject.SetActiveRecursively(true);
	}
	
	// 重生
	public void Respawn (Vector3 pos, Vector3 eulerAngle) {
		// Only a dead car respawns; on a live car this returns at once.
		if (!(isDead)) return;
		Singleton<AudioManager>.Instance.StopBoost();
		isDead = false;
		isBoost = false;
		throttle = 0;
		steer = 0;
		// Reset places the car at the given pose with zero velocity, resets engine and wheels, and
		// restores full health.
		Reset(pos, eulerAngle);
		carSetup.SetWheelsVisible(true);
		mTransform.GetComponentInChildren<ChangeCarDieTexture>().CarRespawn();
		carSetup.SetEngineFire();
		carSetup.SetCenterOfMass();
		// Matches the engine fire set just above so SetBoostFX stays in step.
		isFireOn = true;
		Singleton<UIManager>.Instance.info.carUIFlag.SetVisible(mTransform, true);
		if (isPlayerCar) Singleton<EventManager>.Instance.SendEvent(GameEvent.Match_PlayerCarRespawn);
	}
	
	// 自己车死爆炸
	public void Explosion (Vector3 position) {
		// The blast point is kept at least 2 above the car so the force lifts it.
		if (position.y < mTransform.position.y + 2) position.y = mTransform.position.y + 2;
		mRigidbody.velocity = Vector3.zero;
		// A grounded car is first raised by 1.
		if (IsOnGround()) mTransform.position += new Vector3(0, 1, 0);
		// Force 100 within radius 200 with an upward modifier of 5; VelocityChange ignores mass.
		mRigidbody.AddExplosionForce(100, position, 200, 5, ForceMode.VelocityChange);
	}
	
	public void SelfExplosion () {
		mRigidbody.AddExplosionForce(mRigidbody.mass*500, mTransform.position, 200);
		if (isPlayerCar) Singleton<AudioManager>.Instance.CarExplosion();
	}
	
	public void Boost () {
		// With 0.5 fuel or less, boosting stops and isBoost is cleared, which ends the boost state
		// for Update too.
		if (boostNum <= 0.5) 
        {
            isBoost = false;
            return;
        }
		if (TutorialManager.isInTut) Singleton<TutorialManager>.Instance.StartSpeedUp();
        throttle = 1;
		// Burns 25 fuel per second, so a full 400 lasts 16 seconds.
		AddBoost(-Time.deltaTime*25);
		Vector3 force = mTransform.forward*50;
		// Extra forward acceleration of 50 is added only below the engine's speed limit in km/h.
		if (carEngine.SpeedAsKM < carSetup.EngineData.LimitNoSpeedTo) {
			mRigidbody.AddForce(force, ForceMode.Acceleration);
		}
	}
	
	public void AddBoost (float add) {
		// Gains are doubled for the player when boostID is 0; spending is never doubled.
		if (add > 0 && isPlayerCar && Singleton<GameDataManager>.Instance.playerData.boostID==0) add *= 2;
		boostNum += add;
		// Clamped to 0..400 after the setter has already capped it at maxFuel.
		boostNum = Mathf.Clamp(boostNum, 0, 400);
	}
	
	public bool IsOnGround () {
		int length = carWheels.Length;
		int groundCount = 0;
		for (int i = 0; i < length; i++) {
			if (carWheels[i].onGround) groundCount++;
		}
		// Three or more wheels on the ground count as grounded.
		if (groundCount >= 3) return true;
		return false;
	}
	
	// 重置
	public virtual void Reset (Vector3 pos, Vector3 eulerAngle) {
		isBoost = false;
		throttle = steer = 0;
		// The next ChangeRig2 step measures its turn from yaw 0.
		lastEulerAnglesY = 0;
		mTransform.position = pos;
		mTransform.eulerAngles = eulerAngle;
		mRigidbody.velocity = Vector3.zero;
		mRigidbody.angularVelocity = Vector3.zero;
		carEngine.Reset();
		for (int i = 0; i < carWheels.Length; i++) {
			carWheels[i].Reset();
		}
		carHealth.Reset();
	}
	
	// 进球时相关操作
	public virtual void OnGoaled (Transform ball) {
		// Only in this game mode, and only when the player's camera was following the scored ball,
		// the camera moves to this team's nearest ball, or the target flag is hidden when none is
		// found.
		if (GameManager.instance.gameType == GameType.ShotBallsMatch) {
			bool needChangeLookTarget = false;
			if (isPlayerCar && Singleton<CameraManager>.Instance.lookTarget == ball) {
				needChangeLookTarget = true;
			}
			if (needChangeLookTarget) {
				Transform targetBall = Singleton<PitchManager>.Instance.FindNearestBall(mTransform, teamColor);
				if (targetBall) {
					Singleton<CameraManager>.Instance.ChangeLookTarget(targetBall);
				} else {
					Singleton<UIManager>.Instance.info.carUIFlag.HideTargetFlag();
				}
			}
		}
	}
	
	// 车转弯
	public void ChangeRotation (Quaternion q, float time) {
		StartCoroutine(CarRotation(q, time));
	}
	
	/// <summary>
	/// Lerps from the starting rotation over time seconds, then sets the target exactly; a time of
	/// 0 or less skips the loop and snaps at once.
	/// </summary>
	private IEnumerator CarRotation (Quaternion q, float time) {
		float t = 0;
		Quaternion st = mTransform.rotation;
		Quaternion target = q;
		while (t < time) {
			t += Time.deltaTime;
			mTransform.rotation = Quaternion.Lerp(st, target, t/time);
			yield return null;
		}
		mTransform.rotation = target;
	}
	
	public void OnHit (CarBase enemy) {
		// Dead or shielded cars ignore hits.
		if (isDead || carProps.isShield) return;
		carHealth.OnHit(enemy);
	}
	
	public void OnIce () {
		mRigidbody.velocity = Vector3.zero;
		mRigidbody.angularVelocity = Vector3.zero;
		carEngine.throttle = throttle = 0;
		carEngine.steer = steer = 0;
		// A disabled component gets no Update or FixedUpdate, so the car stays inert until
		// StopIcing re-enables it.
		this.enabled = false;
		carSetup.StopWheel();
	}
	
	public void StopIcing () {
		this.enabled = true;
	}
	
	public void OnWave (Vector3 pos) {
		// Scaling by mass makes the resulting acceleration the same for any car: radius 30 with an
		// upward modifier of 1.
		mRigidbody.AddExplosionForce(mRigidbody.mass*5000, pos, 30, 1);
	}
	
	public void EffectByMissile (Vector3 pos) {
		// Same mass scaling with a smaller radius of 15 and no upward modifier.
		mRigidbody.AddExplosionForce(mRigidbody.mass*1000, pos, 15);
	}
}
#endregion

#region CarData
/// <summary>
/// Per-car match statistics, serializable by Unity.
/// </summary>
[System.Serializable]
public class CarData {
	public int goal;
	public int firstTouch;

	// 撞死记录
	private int mCrash;
	public int crash {
		get {return mCrash;}
		// Every set of crash, not only an increment, extends the streak sucKill and raises maxKill
		// when it is beaten; setting die zeroes the streak.
		set {
			mCrash = value;
			sucKill++;
			if (sucKill > maxKill) maxKill = sucKill;
		}
	}
	// 死记录
	private int mDie;
	public int die {
		get {return mDie;}
		set {
			mDie = value;
			sucKill = 0;
		}
	}
	public int damage;
	public int maxKill;
	public int sucKill;
	public int useWeapons;
	
	public int GetScore () {
		// goal 2, crash 3 and damage 250 score 2000 + 1500 + 25 = 3525.
		return goal*1000+crash*500+damage/10;
	}
}
#endregion
