/*
 * Start sends a player with tutorialState 0 straight into the first level's match. Otherwise it
 * sets up the showroom, opens nextWin and resets nextWin to the main menu, so each request is used
 * only once. Each Change method sets one preview ID and rebuilds. ShowCar destroys and reloads the
 * whole car model, reapplies the current boost-fire choice and hides the weapon models, while
 * ShowWeapon hides the car and shows one weapon model. ShowMainWin drops any preview by reloading
 * the player's saved parts.
 */
using UnityEngine;

// The garage showroom of the UI scene: the car (or weapon) on show with the parts being previewed, and the window shown when the scene starts.
public class UIScene : Singleton<UIScene>
{
	public static WindowName nextWin = WindowName.MainWin;//UI场景启动时显示的窗口

	public CarRotation carRotation;//展示台
	public GameObject[] weapons;//武器展示模型, 按weaponID
	public ParticleSystem buyCarEffect;

	//正在预览的部件ID: car/fire/weapon 从0开始, wheel/vent/or 从1开始(or为-1时无装饰)
	internal int currentCarID;
	internal int currentWheelID = 1;
	internal int currentVentID = 1;
	internal int currentOrID = -1;
	internal int currentFireID;
	internal int currentWeaponID;

	private Transform showingCar;
	private bool isBoostFire;

	void Start()
	{
		if (Singleton<GameDataManager>.Instance.playerData.tutorialState == 0)
		{
			TutorialManager.isInTut = true;
			GlobalData.level = 0;
			StoryModeInfoWin.SetLevelGloablData(CSVData.instance.levelData[0]);
			Loading.LoadToGame();
			return;
		}
		Singleton<AudioManager>.Instance.InitUIAudio();
		Singleton<AudioManager>.Instance.PlayBGM(0);
		LoadPlayerCar();
		carRotation.StartRotation();
		Singleton<UIManager>.Instance.ShowWin(nextWin);
		nextWin = WindowName.MainWin;
	}

	public void LoadPlayerCar()
	{
		PlayerData pd = Singleton<GameDataManager>.Instance.playerData;
		currentCarID = pd.carID;
		currentWheelID = pd.wheelID;
		currentVentID = pd.ventID;
		currentOrID = pd.orID;
		currentFireID = pd.fireID;
		// A negative saved weapon ID is shown as weapon 0.
		currentWeaponID = Mathf.Max(pd.weaponID, 0);
		ShowCar();
	}

	public void ChangeCar(int id)
	{
		currentCarID = id;
		ShowCar();
	}

	public void ChangeWheel(int id)
	{
		currentWheelID = id;
		ShowCar();
	}

	public void ChangeVent(int id)
	{
		currentVentID = id;
		ShowCar();
	}

	public void ChangeOrnament(int id)
	{
		currentOrID = id;
		ShowCar();
	}

	public void ChangeFireID(int id)
	{
		currentFireID = id;
		ShowCar();
	}

	public void ChangeWeapID(int id)
	{
		currentWeaponID = id;
		ShowWeapon();
	}

	public void ShowCar()
	{
		if (showingCar)
		{
			Destroy(showingCar.gameObject);
		}
		showingCar = CarManager.LoadShowingCar(currentCarID, currentWheelID, currentVentID, currentOrID);
		showingCar.parent = carRotation.transform;
		showingCar.localPosition = Vector3.zero;
		showingCar.localEulerAngles = Vector3.zero;
		ShowBoostFire(isBoostFire);
		// -1 matches no index, so every weapon model is hidden.
		ShowWeaponModel(-1);
	}

	public void ShowWeapon()
	{
		if (showingCar)
		{
			// The car is only deactivated here, not destroyed; the next ShowCar destroys it and
			// loads a new one.
			showingCar.gameObject.SetActiveRecursively(false);
		}
		ShowWeaponModel(currentWeaponID);
	}

	void ShowWeaponModel(int idx)
	{
		for (int i = 0; i < weapons.Length; i++)
		{
			weapons[i].SetActiveRecursively(i == idx);
		}
	}

	public void ShowBoostFire(bool isShow)
	{
		isBoostFire = isShow;
		// This needs a car already on show. ShowCar calls it after each load, so the fire choice
		// survives a rebuild.
		RGKCar_Setup setup = showingCar.GetComponent<RGKCar_Setup>();
		if (isShow)
		{
			setup.SetupBoostFire();
		}
		else
		{
			setup.SetEngineFire();
		}
	}

	public void PlayBuyCarEffect()
	{
		buyCarEffect.Play();
	}

	public void ShowMainWin()
	{
		LoadPlayerCar();
		ShowBoostFire(false);
		carRotation.StartRotation();
		Singleton<UIManager>.Instance.ShowWin(WindowName.MainWin);
	}
}
