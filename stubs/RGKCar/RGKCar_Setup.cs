// Stand-in for Racing Game Kit's RGKCar_Setup with this game's additions: the car's tuning, its stats from the CSV tables (the player's max N2O with its level's perk), its plain FX state and the crash hook that hands a car-to-car collision to CarBase.OnHit.
using System;
using UnityEngine;

public class RGKCar_Setup : MonoBehaviour {
	[Serializable]
	public class EngineDataClass {
		public float LimitSpeedTo = 100, LimitNoSpeedTo = 180;
	}
	[Serializable]
	public class WheelDataClass {
		public float MaxSteeringAngle = 35;
	}
	[Serializable]
	public class MiscFXClass {
		public float flagOffsetY = 3;
	}

	public RGKCar_Wheel[] Wheels;
	public EngineDataClass EngineData = new EngineDataClass();
	public WheelDataClass WheelData = new WheelDataClass();
	public MiscFXClass MiscFX = new MiscFXClass();
	public int carIndex;
	public CarSize carSize;
	public Transform carHeadPos;
	public Vector3 centerOfMass;
	public float steerHelper = 1, carBlood = 1000, maxFuel = 400, initFuel = 100;
	internal bool skidMarks, engineFire, boostFire, wheelsVisible = true;

	void Awake () {
		if (Wheels == null || Wheels.Length == 0) Wheels = GetComponentsInChildren<RGKCar_Wheel>();
		if (!carHeadPos) carHeadPos = transform;
	}

	// Sums the car's and its parts' rows as GarageWin.CalcCurrentV does: hp, speed, max_fuel, s_fuel.
	private void SetStats (int wheel, int vent, int decor) {
		CSVData d = CSVData.instance;
		CarItemData c = d.carItemData[carIndex];
		RocketData r = d.rocketData[vent - 1];
		TyreData t = d.tyreData[wheel - 1];
		int hp = c.hp + r.hp + t.hp, speed = c.speed + r.speed + t.speed;
		int fuel = c.max_fuel + r.max_fuel + t.max_fuel, startFuel = c.s_fuel + r.s_fuel + t.s_fuel;
		if (decor - 1 >= 0) {
			DecorData o = d.decorData[decor - 1];
			hp += o.hp;
			speed += o.speed;
			fuel += o.max_fuel;
			startFuel += o.s_fuel;
		}
		carBlood = Mathf.Min(hp, GarageWin.MAX_HP);
		EngineData.LimitSpeedTo = Mathf.Min(speed, GarageWin.MAX_V);
		maxFuel = Mathf.Min(fuel, GarageWin.MAX_N2O);
		initFuel = startFuel;
	}

	public void SetUpCar (int wheel, int vent, int decor, bool isPlayer) {
		SetStats(wheel, vent, decor);
		// the player's car gets its level's max N2O (the level's row as CarManager.InitPlayerCar reads it)
		if (isPlayer) maxFuel += CSVData.instance.GetPlayerLevelData(Singleton<GameDataManager>.Instance.playerData.playerLevel).GetMaxFuel();
		SetCenterOfMass();
		SetEngineFire();
	}

	public void SetUpShowingCar (int wheel, int vent, int decor, bool showEffect) {
		SetStats(wheel, vent, decor);
		RGKCar_Engine engine = GetComponent<RGKCar_Engine>();
		if (engine) engine.enabled = false;
		if (showEffect) SetEngineFire();
	}

	public void SetAIData (float blood, float speed) {
		carBlood = blood;
		EngineData.LimitSpeedTo = speed;
	}

	public void LoadSkidMarks () {
		skidMarks = true;
	}

	public void SetEngineFire () {
		engineFire = true;
		boostFire = false;
	}

	public void SetupBoostFire () {
		boostFire = true;
		engineFire = false;
	}

	public void SetWheelsVisible (bool visible) {
		wheelsVisible = visible;
		for (int i = 0; i < Wheels.Length; i++) {
			if (Wheels[i].gameObject != gameObject) Wheels[i].gameObject.SetActive(visible);
		}
	}

	public void SetCenterOfMass () {
		if (rigidbody) rigidbody.centerOfMass = centerOfMass;
	}

	// the kit's crash hook: a car that runs into another car takes the hit (CarBase.OnHit)
	void OnCollisionEnter (Collision c) {
		CarBase self = GetComponent<CarBase>(), other = c.gameObject.GetComponent<CarBase>();
		if (self && other) self.OnHit(other);
	}

	public void StopWheel () {
		for (int i = 0; i < Wheels.Length; i++) Wheels[i].Reset();
	}
}
