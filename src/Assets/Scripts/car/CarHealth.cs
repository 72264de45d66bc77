/*
 * Tracks a car's health, starting from the setup's carBlood, and turns collisions and other damage
 * into health loss, kill credit and death. OnHit derives damage from the relative speed and the
 * other car's mass and passes it to OnDamage. OnDamage doubles damage from a powered-up rival,
 * credits the rival's damage stat, updates the UI bar and calls SetDie at zero. SetDie credits the
 * kill, shows a streak banner when the player scored it, and raises the car-die events; Reset
 * refills health.
 */
using UnityEngine;

public class CarHealth : MonoBehaviour {
	internal Ref uiRef;
	public float blood = 100;
	internal float fullBlood = 100;
	private Transform mTransform;
	private CarBase controller;
	
	public void Start () {
		mTransform = transform;
		controller = GetComponent<CarBase>();
		// Without a CarBase on the object, the component disables itself and leaves controller
		// null.
		if (controller == null) {
			this.enabled = false;
			return;
		}
		fullBlood = controller.carSetup.carBlood;
		blood = fullBlood;
	}
	
	public void OnHit (CarBase otherCar) {
		float velocitySub = (otherCar.mRigidbody.velocity - controller.mRigidbody.velocity).magnitude;
		// A closing speed of 20 from a car of mass 1500 deals 20 × 1500 / 100 = 300.
		float damage = velocitySub*otherCar.mRigidbody.mass/100;
		
		if (controller.isPlayerCar || otherCar.isPlayerCar) Singleton<AudioManager>.Instance.CarCollision();
		// With spikes active, the same damage is also dealt back to the other car.
		if (controller.carProps.isUsingSpike) {
			otherCar.carHealth.OnDamage(damage, controller);
		}
		OnDamage(damage, otherCar);
	}
	
	public void OnLight () {
		// Scaled by deltaTime, so calling this every frame removes 5% of full health per second.
		float damage = fullBlood * 0.05f * Time.deltaTime;
		OnDamage(damage, null);
	}
	
	public void OnDamage (float damage, CarBase rival) {
		if (controller.isDead) return;
		// rival is null for damage without a car source, such as OnLight.
		if (rival && rival.getPower) damage *= 2;
		blood -= damage;
		if (rival) {
			rival.carData.damage += (int)damage;
		}
		if (blood <= 0) {
			blood = 0;
			SetDie(rival);
		} else {
			// 玩家车观察
			if (rival && controller.isPlayerCar && blood/fullBlood > 0.2f) {
				// The popup shows tenths of full health (25 of 100 shows 2) and is skipped once
				// health is at or below 20%.
				GameManager.instance.gameWin.gameView.broken.ShowInstantDamage((int)((damage/fullBlood)*10));
			}
			if (controller.isPlayerCar) Singleton<CameraManager>.Instance.ShakeCamera(CamShakeIntensity.Weak);
        }
		if (uiRef) uiRef.SetProgress(Mathf.Clamp01(blood / fullBlood));
	}
	
	public void SetDie (CarBase rival) {
		// Guards against crediting a second kill for a car already dead.
		if (controller.isDead) return;
		if (rival) {
			// Incrementing crash runs the CarData setter that extends the rival's streak; the
			// banner follows the total crash count, and 6 or more shows the top one.
			rival.carData.crash++;
			if (rival.isPlayerCar) {
				// 暴击反映
				switch (rival.carData.crash) {
				case 1:
					GameManager.instance.gameWin.ShowUIState(GameStateEvent.Kill); 
                    break;
				case 2:
					GameManager.instance.gameWin.ShowUIState(GameStateEvent.DoubleKill); 
                    break;
				case 3:
					GameManager.instance.gameWin.ShowUIState(GameStateEvent.TriKill); 
                    break;
				case 4:
					GameManager.instance.gameWin.ShowUIState(GameStateEvent.PanKill); 
                    break;
				case 5:
					GameManager.instance.gameWin.ShowUIState(GameStateEvent.UltraKill); 
                    break;
				default:
					GameManager.instance.gameWin.ShowUIState(GameStateEvent.GodLike); 
                    break;
				}
			}
			
			// 如果在新手教学模式 而且玩家干死对手
			if (rival.isPlayerCar && TutorialManager.isInTut) Singleton<TutorialManager>.Instance.FinishedProp();
		}
		// The shared event data is filled before the event is sent so listeners read this car.
		CarDie_Data data = Singleton<EventManager>.Instance.eventData.dieData;
		data.deadCar = controller;
		data.hitCar = null;
		Singleton<EventManager>.Instance.SendEvent(GameEvent.Match_CarDie);
		blood = 0;
		if (controller.isPlayerCar) {
			Singleton<CameraManager>.Instance.ShakeCamera(CamShakeIntensity.Strong);
			Singleton<EventManager>.Instance.SendEvent(GameEvent.Match_PlayerCarDie);
		}
	}
	
	public void OnMissile () {
		
	}
	
	public void Reset () {
		blood = fullBlood;
		if (uiRef) uiRef.SetProgress(1);
	}
}
