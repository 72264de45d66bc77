// The car's props: holds the prop picked up (the player's equipped weapon comes back after its CD), fires it through PropsSystem and the pools, and takes the props' hits.
using UnityEngine;
using System.Collections;

public class CarProps : MonoBehaviour
{
	/// <summary>
	/// Cooldown in seconds before the equipped weapon comes back; it is halved to 7.5 when the car
	/// has weapnCDTime.
	/// </summary>
	private const float WeaponCD = 15;
	private const float SpeedBallFuel = 50;
	private const float MissileDamage = 300;
	private const float MineDamage = 400;
	private const float ClawDamage = 100;
	private const float WaveDamage = 100;
	private const float ClawPullSpeed = 30;
	private const float EffectTimeRatio = 0.5f;
	// WeaponItem's order, indexed by PlayerData.weaponID
	private static readonly PropType[] weapons = new PropType[] { PropType.Missile, PropType.Shield, PropType.Wave, PropType.Spike, PropType.Ice, PropType.Mine, PropType.Claw, PropType.SeekMissile, PropType.SolidDoor, PropType.TimeStop };

	internal PropType currentProp = PropType.NULL;
	internal bool isIcing;
	internal bool isShield;
	internal bool isUsingSpike;

	private CarBase car;
	private PropType weapon = PropType.NULL;
	/// <summary>
	/// True when currentProp is the equipped weapon rather than a picked-up prop; only using the
	/// weapon starts its cooldown.
	/// </summary>
	private bool holdingWeapon;
	/// <summary>
	/// The Time.time at which the equipped weapon may be handed back.
	/// </summary>
	private float weaponReadyTime;
	/// <summary>
	/// These counters let effects overlap: each flag stays set until the last of its running
	/// effects ends.
	/// </summary>
	private int shieldCount, spikeCount, iceCount, stopCount;

	/// <summary>
	/// The component is looked up on first use, because OnGetProp and OnPropAttack can run before
	/// Start. Code that reads the car field directly depends on Car having been read earlier in the
	/// same call.
	/// </summary>
	private CarBase Car {
		get {
			if (car == null) car = GetComponent<CarBase>();
			return car;
		}
	}

	void Start () {
		if (Car == null || !car.isPlayerCar) return;
		int id = Singleton<GameDataManager>.Instance.playerData.weaponID;
		// A negative weaponID means no weapon is equipped, and weapon stays NULL.
		if (id < 0) return;
		weapon = weapons[id];
		GiveWeapon();
	}

	private void GiveWeapon () {
		currentProp = weapon;
		holdingWeapon = true;
		ShowProp(weapon, 1);
	}

	private void ShowProp (PropType type, int num) {
		if (Car.isPlayerCar) GameManager.instance.gameWin.SetPropType(type, num);
	}

	public void OnGetProp (PropType type) {
		if (Car.isPlayerCar) Singleton<AudioManager>.Instance.GetWeapon();
		if (type == PropType.SpeedBallSmall || type == PropType.SpeedBallBig) {
			// Speed balls add boost and leave the held prop alone: a big one gives 100 fuel and a
			// small one 50.
			car.AddBoost(type == PropType.SpeedBallBig ? SpeedBallFuel * 2 : SpeedBallFuel);
			return;
		}
		currentProp = type;
		// A picked-up prop replaces whatever is in hand, including the equipped weapon.
		holdingWeapon = false;
		ShowProp(type, 1);
	}

	public bool UseCurrentProp () {
		if (currentProp == PropType.NULL || Car.isDead || isIcing) return false;
		PropType type = currentProp;
		bool usedWeapon = holdingWeapon;
		// The slot is cleared before firing, so a later GiveWeapon or a new pickup can fill it.
		currentProp = PropType.NULL;
		holdingWeapon = false;
		Fire(type);
		car.carData.useWeapons++;
		Singleton<AudioManager>.Instance.PlayPropSfx(type);
		if (weapon == PropType.NULL) {
			ShowProp(PropType.NULL, 1);
			return true;
		}
		float cd = car.weapnCDTime ? WeaponCD * 0.5f : WeaponCD;
		// Only firing the weapon itself restarts the cooldown; firing a picked-up prop keeps the
		// earlier ready time.
		if (usedWeapon) {
			weaponReadyTime = Time.time + cd;
			StartCoroutine(WeaponCDSeq(cd));
		}
		// While the weapon is still cooling, the HUD shows it with a count of 0 and a timer.
		// Otherwise it is handed back at once, for example after a pickup is fired with no
		// cooldown running.
		if (Time.time < weaponReadyTime) {
			ShowProp(weapon, 0);
			GameManager.instance.gameWin.StartCD(weaponReadyTime, cd);
		} else {
			GiveWeapon();
		}
		return true;
	}

	private IEnumerator WeaponCDSeq (float cd) {
		yield return Yielder.GetWaitForSeconds(cd);
		// The weapon is returned only to an empty slot; if a pickup is held at that moment, the
		// weapon comes back when that pickup is fired.
		if (currentProp == PropType.NULL) GiveWeapon();
	}

	private void Fire (PropType type) {
		PropsSystem props = Singleton<PropsSystem>.Instance;
		Transform t = car.mTransform;
		// Projectiles start 4 units ahead of the car and 1 unit up.
		Vector3 front = t.position + t.forward * 4 + Vector3.up;
		float time = PropsSystem.GetPropTime(type, car.weapnEffectTime ? EffectTimeRatio : 0);
		switch (type) {
		case PropType.Shield:
		case PropType.Spike:
			StartCoroutine(GuardSeq(type, time));
			break;
		case PropType.Missile:
			Place(props.GetMissile(), front, t.rotation).GetComponent<SimpleMissile>().Init(gameObject);
			break;
		case PropType.SeekMissile:
			// nose up: it climbs before it seeks
			Place(props.GetSeekMissile(), front, t.rotation * Quaternion.Euler(-45, 0, 0)).GetComponent<SeekMissile>().Init(gameObject, Singleton<CarManager>.Instance.GetNearestEnemyCar(car));
			break;
		case PropType.Claw:
			Place(props.GetClaw(), front, t.rotation).GetComponent<Claw>().Init(gameObject);
			break;
		case PropType.Mine:
			// The mine is placed at the car itself and kept upright whatever the car's heading.
			Place(props.GetMine(), t.position + Vector3.up, Quaternion.Euler(0, 0, 0)).GetComponent<Mine>().Init(gameObject);
			break;
		case PropType.Ice:
		case PropType.Wave:
			Place(type == PropType.Ice ? props.GetIce() : props.GetWave(), t.position, t.rotation);
			// The range is squared because it is compared with sqrMagnitude.
			AttackRivals(type, PropsSystem.Prop_Area * PropsSystem.Prop_Area);
			break;
		case PropType.TimeStop:
			AttackRivals(type, float.MaxValue);
			if (car.isPlayerCar) StartCoroutine(TimeStopUI(time));
			break;
		case PropType.SolidDoor:
			StartCoroutine(SolidDoorSeq(time));
			break;
		}
	}

	private GameObject Place (GameObject go, Vector3 pos, Quaternion rot) {
		go.transform.position = pos;
		go.transform.rotation = rot;
		return go;
	}

	private void AttackRivals (PropType type, float sqrRange) {
		Vector3 pos = car.mTransform.position;
		CarBase[] rivals = Singleton<CarManager>.Instance.GetRivalCars(car.teamColor);
		for (int i = 0; i < rivals.Length; i++) {
			if (rivals[i] && !rivals[i].isDead && (rivals[i].mTransform.position - pos).sqrMagnitude < sqrRange) {
				rivals[i].carProps.OnPropAttack(type, gameObject);
			}
		}
		Transform ball = Singleton<PitchManager>.Instance.ballTrans;
		// The ball is only affected when it is active and strictly inside the range.
		if (type == PropType.TimeStop || !ball || !ball.gameObject.active || (ball.position - pos).sqrMagnitude >= sqrRange) return;
		if (type == PropType.Ice) {
			ball.GetComponent<Ball>().OnIce();
		} else {
			ball.GetComponent<Ball>().HitByExplosion(pos);
		}
	}

	public void OnPropAttack (PropType type, GameObject attacker) {
		// A shield blocks every prop attack, including ice and time stop.
		if (isShield || Car.isDead) return;
		CarBase rival = attacker ? attacker.GetComponent<CarBase>() : null;
		// The extra damage applies only when the attacker is the player's car.
		float bonus = rival && rival.isPlayerCar ? Singleton<CarManager>.Instance.playerLevelData.GetWaponDamage() : 0;
		float time = PropsSystem.GetPropTime(type, rival && rival.weapnEffectTime ? EffectTimeRatio : 0);
		switch (type) {
		case PropType.Missile:
		case PropType.SeekMissile:
			car.carHealth.OnDamage(MissileDamage + bonus, rival);
			break;
		case PropType.Mine:
			car.carHealth.OnDamage(MineDamage + bonus, rival);
			break;
		case PropType.Claw:
			Vector3 pull = attacker.transform.position - car.mTransform.position;
			pull.y = 0;
			// The car's velocity is replaced by a flat pull of 30 towards the attacker, whatever
			// its distance.
			car.mRigidbody.velocity = pull.normalized * ClawPullSpeed;
			car.carHealth.OnDamage(ClawDamage + bonus, rival);
			break;
		case PropType.Wave:
			car.OnWave(attacker.transform.position);
			car.carHealth.OnDamage(WaveDamage + bonus, rival);
			break;
		case PropType.Ice:
			StartCoroutine(IceSeq(time));
			break;
		case PropType.TimeStop:
			StartCoroutine(TimeStopSeq(time));
			break;
		}
	}

	// shield or spike, with its effect on the car for the prop's time
	private IEnumerator GuardSeq (PropType type, float time) {
		GameObject fx = type == PropType.Shield ? Singleton<PropsSystem>.Instance.GetShield() : Singleton<PropsSystem>.Instance.GetSpike();
		fx.transform.parent = transform;
		fx.transform.localPosition = Vector3.zero;
		SetGuard(type, 1);
		// If two guards overlap, the counter keeps the flag on until the later one ends.
		yield return Yielder.GetWaitForSeconds(time);
		SetGuard(type, -1);
		// The effect is returned to the pool only if it is still active.
		if (fx.active) Singleton<PropsSystem>.Instance.DestoryProp(fx);
	}

	private void SetGuard (PropType type, int add) {
		if (type == PropType.Shield) {
			shieldCount += add;
			isShield = shieldCount > 0;
		} else {
			spikeCount += add;
			isUsingSpike = spikeCount > 0;
		}
	}

	private IEnumerator IceSeq (float time) {
		iceCount++;
		isIcing = true;
		car.OnIce();
		if (car.isPlayerCar) GameManager.instance.gameWin.ShowIce(true);
		yield return Yielder.GetWaitForSeconds(time);
		// Only the last ice effect to end thaws the car.
		if (--iceCount > 0) yield break;
		isIcing = false;
		car.StopIcing();
		if (car.isPlayerCar) GameManager.instance.gameWin.ShowIce(false);
	}

	private IEnumerator TimeStopSeq (float time) {
		stopCount++;
		car.StopCar();
		if (car.isPlayerCar) StartCoroutine(TimeStopUI(time));
		yield return Yielder.GetWaitForSeconds(time);
		// The car is restarted only if the match is still in the Playing state.
		if (--stopCount == 0 && GameManager.instance.gameState == GameState.Playing) car.StartCar();
	}

	private IEnumerator TimeStopUI (float time) {
		GameWin win = GameManager.instance.gameWin;
		float end = Time.time + time;
		win.ShowTimeStop(true);
		while (Time.time < end) {
			// The countdown rounds up, so 2.3 s left shows as 3.
			win.ShowStopTime((int)(end - Time.time) + 1);
			yield return null;
		}
		win.ShowTimeStop(false);
	}

	private IEnumerator SolidDoorSeq (float time) {
		PitchInfo pitch = Singleton<PitchManager>.Instance.pitchInfo;
		pitch.ChangeDoorToSolid(car.teamColor);
		yield return Yielder.GetWaitForSeconds(time);
		// pitch 4 keeps its doors solid all the match (GameManager.Start)
		if (GlobalData.PitchIdx != 4) pitch.ChangeDoorToNormal(car.teamColor);
	}
}
