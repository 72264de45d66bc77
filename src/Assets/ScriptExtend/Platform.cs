/*
 * Bridges the game to its Android host activity. In non-debug builds Init looks up the current
 * activity through UnityPlayer, and nearly every static method calls a method on it by name,
 * returning a fixed fallback when no activity is held, which is always the case in debug builds.
 * One component, kept across scene loads, receives purchase and full-screen-ad-closed callbacks
 * and passes them to registered listeners. A purchase is credited by finding its SKU in three
 * parallel tables. A daily bonus counter is kept in PlayerPrefs and compared against server time
 * in whole-day steps.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Diagnostics;
using System.Collections.Generic;

public class Platform : MonoBehaviour
{
	/// <summary>
	/// Multicast delegate built by RegisterOnPurchaseListener; it stays null until the first
	/// listener is added, which is why OnPurchaseSuccess checks it before invoking.
	/// </summary>
	private OnPurcasePackageSuccess onPurcasePackageSuccess;
	private OnFullSCreenExitClosedListener onFullSCreenExitClosed;
	
	/// <summary>
	/// Singleton slot, set by Awake or the Instance getter and cleared in OnApplicationQuit.
	/// </summary>
	private static Platform _instance;

	/// <summary>
	/// Shared by all static bridge methods; while currentActivity is null every Java call is
	/// skipped and the fallback result is returned.
	/// </summary>
	public static AndroidJavaClass jc = null;
    public static AndroidJavaObject currentActivity = null;
	
	
	/// <summary>
	/// Adding the same delegate twice makes it fire twice; each unregister call removes one
	/// occurrence.
	/// </summary>
	public void RegisterOnPurchaseListener(OnPurcasePackageSuccess listener) 
	{
				onPurcasePackageSuccess += listener;
		}

	public void UnRegisterOnPurchaseListener(OnPurcasePackageSuccess listener) 
	{
				onPurcasePackageSuccess -= listener;
		}

	public void RegisterFullScreenExitClosedListener(OnFullSCreenExitClosedListener action)
	{
		onFullSCreenExitClosed += action;
	}

	public void UnRegisterFullScreenExitClosedListener(OnFullSCreenExitClosedListener action)
	{
		onFullSCreenExitClosed -= action;
	}

	/// <summary>
	/// Credits a completed purchase: notifies listeners, logs the charge, then finds the SKU's
	/// index in coinSkus. Indices 0–5 add coinCount[i] coins, 6–11 add gems, and 12–13 add no
	/// currency; any index whose adsFree[i] is true also turns on ad-free. Example: "gold_499" is
	/// index 7, so GemNum grows by 130 and ad-free is set. An unknown SKU credits nothing, but the
	/// data is still saved.
	/// </summary>
	public void OnPurchaseSuccess (string skuId) {

		UnityEngine.Debug.Log ("on purchase success: "+ skuId);
	    // A null SKU returns before listeners, logging and saving.
	    if(skuId == null)
	    {
            return;
        }
		if (onPurcasePackageSuccess != null) {
						onPurcasePackageSuccess (skuId);
				}

        FlurryLogEventMap("charge", "id", skuId);
        //coin
		for(int i=0;i<coinSkus.Length;i++){
			if(skuId.Equals(coinSkus[i])){
				// These index bounds depend on the order of coinSkus; coinCount has only 12
				// entries, so it is read only for indices up to 11.
				if(i<=5){
					Singleton<GameDataManager>.Instance.CoinNum += coinCount[i];
				}else if(i<=11){
					Singleton<GameDataManager>.Instance.GemNum += coinCount[i];
				}
				if(adsFree[i]){
					SetAdsFree();
				}
				// The SKUs are distinct, so the first match ends the search.
				break;
			}
		}
        Singleton<GameDataManager>.Instance.Save();
	}

	/// <summary>
	/// Raises the exit-closed event for listeners added by RegisterFullScreenExitClosedListener;
	/// does nothing when none are registered.
	/// </summary>
	public void HideFullScreenSmallFromAndroid(){
		UnityEngine.Debug.Log("hide fullScreen small");
		if (onFullSCreenExitClosed != null) {
						onFullSCreenExitClosed ();
				}
		}

    /// <summary>
    /// Product IDs in a fixed order that coinCount, adsFree and the index ranges in
    /// OnPurchaseSuccess all rely on; CreateBilling also sends the whole list to Java. Adding or
    /// reordering entries means updating all of them.
    /// </summary>
    public static string[] coinSkus={
        "coin_199",
        "coin_499",
        "coin_999",
        "coin_1999",
        "coin_4999",
        "coin_9999",
        "gold_199",
        "gold_499",
        "gold_999",
        "gold_1999",
        "gold_4999",
        "gold_9999",
        "sale_499",
        "sale_1999"
    };
    /// <summary>
    /// Currency amount per SKU index: the first six are coins and the next six are gems; the two
    /// sale SKUs have no entry.
    /// </summary>
    public static int[] coinCount={
        5000,
        13000,
        30000,
        65000,
        170000,
        350000,
        50,
        130,
        300,
        650,
        1700,
        3500
    };

    /// <summary>
    /// Ad-free flag per SKU index, with the same length and order as coinSkus.
    /// </summary>
    public static bool[] adsFree={
        false,
        true,
        true,
        true,
        true,
        true,
        false,
        true,
        true,
        true,
        true,
        true,
        true,
        true
    };
	
	#region static part

	/// <summary>
	/// Resolves the singleton lazily: it first looks for an existing Platform in the scene,
	/// otherwise it creates a persistent GameObject. AddComponent runs Awake at once, so Init, the
	/// bonus load and billing setup finish before the getter returns.
	/// </summary>
	public static Platform Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = (Platform) FindObjectOfType(typeof(Platform));
				if ( _instance == null )
				{
					_instance = new GameObject("Platform").AddComponent<Platform>();
					DontDestroyOnLoad(_instance.gameObject);
				}
			}	
			return _instance;
		}
	}

	/// <summary>
	/// -1 means no bonus has ever been claimed; InitDailyBonus loads it from PlayerPrefs.
	/// </summary>
	private static int bonusCount = 0;
    /// <summary>
    /// Server time of the last claim, stored as a string.
    /// </summary>
    private static string bonusTime = "0";
    /// <summary>
    /// Divisor that turns server times into whole-day numbers.
    /// </summary>
    private const long XDAY = 86400;

	/// <summary>
	/// Keeps only the first Platform: a later duplicate destroys its GameObject and returns before
	/// initialisation. Init must run before CreateBilling, because billing needs currentActivity.
	/// </summary>
	void Awake() {

		if (_instance == null)
			_instance = this;
		else if (_instance != this) {
			UnityEngine.Debug.LogWarning("There is already an instance created (" + _instance.name + "). Destroying new one.");
			Destroy(this.gameObject);
			return;
		}

		UnityEngine.Debug.Log ("Platform Awake========");
        Init();
        InitDailyBonus();
        CreateBilling();
	}

	public void Test()
	{
		UnityEngine.Debug.Log ("platform shit!");
	}
	

    void Init()
	{
		UnityEngine.Debug.Log ("**************Platform Unity Init:" + UnityEngine.Debug.isDebugBuild);

		// Debug builds never reach Java, so every bridge method falls back to its default result.
		if (UnityEngine.Debug.isDebugBuild) {
			currentActivity = null;
			return;
		}
		else if(currentActivity == null)
		{
            // Looked up only once; later Init calls keep the existing activity.
            jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
		}
		UnityEngine.Debug.Log ("**************Platform Unity InitX:" + currentActivity);

	}

	public void CreateBilling()
	{
		UnityEngine.Debug.Log ("Platform creteBilling");
		if (currentActivity != null) {
            // All SKUs reach Java as one '#'-separated string, e.g. "coin_199#coin_499#…".
            currentActivity.Call("internalCreateBilling", string.Join("#", coinSkus));

		}
	}

	public static void Billing(string skuid)
	{
        UnityEngine.Debug.Log ("Platform Billing >_< id:["+skuid+"]");
		if (currentActivity != null) {
						currentActivity.Call ("internalBilling", skuid);
		}

	}

    /// <summary>
    /// Buys by position in coinSkus; an index outside 0–13 throws IndexOutOfRangeException.
    /// </summary>
    public static void buyGood(int goodIdx)
    {
        if (currentActivity != null)
        {
            currentActivity.Call("internalBilling", coinSkus[goodIdx]);
        }
    }

	/// <summary>
	/// Returns without calling Java when IsAdsFree reports true.
	/// </summary>
	public static void ShowFeatureView()
	{

	    if(IsAdsFree())
	    {
            return;
        }

		if (currentActivity != null) {
						currentActivity.Call ("internalShowFeatureView");
				}
	}

	public static void HideFeatureView()
	{
		
		if (currentActivity != null) {
			currentActivity.Call ("internalHideFeatureView");
		}
		
	}

    public static bool IsFullScreenSmallReady()
    {
       UnityEngine.Debug.Log("Platform IsFullScreenSmallReady >_<");
        if (currentActivity != null)
        {
            return currentActivity.Call<bool>("internalIsFulScreenSmallReady");
        }
        return false;
    }

    public static bool IsFullScreenSmallShowing()
    { UnityEngine.Debug.Log ("Platform IsFullScreenSmallShowing >_<");
        if (currentActivity != null)
        {
            return currentActivity.Call<bool>("internalIsFullScreenSmallShowing");
		}
        return false;
    }

	/// <summary>
	/// The ad-show analytics event is logged only after the ad-free check passes, before the Java
	/// call.
	/// </summary>
	public static void ShowFullScreenExitSmall()
	{ 
	    if(IsAdsFree())
	    {
            return;
        }
        FlurryLogEventMap("View", "Ads_Show", "1");
        UnityEngine.Debug.Log ("Platform ShowFullScreenExitSmall >_<");
		if (currentActivity != null) {
			currentActivity.Call ("internalShowFullScreenExitSmall");
		}
	}


    public static void ShowFullScreenSmall()
    {
        if (IsAdsFree())
        {
            return;
        }
        FlurryLogEventMap("View", "Ads_Show", "1");
        UnityEngine.Debug.Log ("Platform ShowFullScreenSmall >_<");
        if (currentActivity != null)
        {
			currentActivity.Call("internalShowFullScreenSmall");
		}
	}

	public static void HideFullScreenSmall()
	{ 
		UnityEngine.Debug.Log ("Platform HideFullScreenSmall >_<");
        if (currentActivity != null)
        {
            currentActivity.Call("internalHideFullScreenSmall");
		}
	}

    public static bool IsAdsFree()
    {        return true;
    }

        public static void SetAdsFree(){
                Singleton<GameDataManager>.Instance.gameSetting.isAdFree = true;
        }

    /// <summary>
    /// -1 signals that no Android activity is available, the same as in GetServerTime.
    /// </summary>
    public static long GetTimeLeft()
    {
        if (currentActivity != null)
        {
            return currentActivity.Call<long>("internalGetTimeLeft");
        }
        return -1;
    }

    public static void HideFakeLoading()
    {
        UnityEngine.Debug.Log("Platform HideFaceLoading >_<"+currentActivity);
        if (currentActivity != null)
        {
            currentActivity.Call("internalHideFakeLoading");
        }
    }

    public static long GetServerTime()
    {
        UnityEngine.Debug.Log("Platform GetServerTime >_<");
        if (currentActivity != null)
        {
            return currentActivity.Call<long>("internalGetServerTime");
        }
        return -1;
    }
	
	public static void ShowMoreGames()
	{
	}
	
	public static void Rating()
	{
        UnityEngine.Debug.Log("Platform Rating >_<");
        // Ensures the singleton component exists before calling Java.
        MakeSureInstance();

		if (currentActivity != null) {
			currentActivity.Call("internalRating");
		}

	}


	/// <summary>
	/// Reading Instance creates the component if needed; Test only logs.
	/// </summary>
	private static void MakeSureInstance()
	{
		if (_instance != null)
			return;

		Instance.Test ();
	}

	/// <summary>
	/// Without an activity the network is assumed reachable.
	/// </summary>
	public static bool CheckNetworkAccess () {

        UnityEngine.Debug.Log("platform CheckNetworkAccess");
        if (currentActivity != null)
        {
            return currentActivity.Call<bool>("CheckNetworkAccess");
		}
		return true;
	}

	//flurry log event
	public static void FlurryLogEvent(string eventName) 
	{
		if (currentActivity != null) {
						currentActivity.Call ("flurryLogEvent", eventName);
				}

	}

	public static void FlurryLogEventMap(string title, string name, string value) 
	{
		if (currentActivity != null) {
						currentActivity.Call ("flurryLogEventMap", title, name, value);
				}
	}

    /// <summary>
    /// Called from Awake; the defaults mean never claimed (-1) and time "0".
    /// </summary>
    private static void  InitDailyBonus()
    {
        bonusCount = PlayerPrefs.GetInt("BonusCount", -1);
        bonusTime = PlayerPrefs.GetString("BonusTime", "0");
    }

    public static int GetBonusAlreadyGot()
    {
        return bonusCount;
    }


    /// <summary>
    /// Returns which bonus can be claimed now. It is -1 when server time is unavailable or no day
    /// boundary has passed since the last claim, 0 before any claim, and otherwise bonusCount + 1.
    /// Days are the difference of whole-day numbers, so the times 86399 and 86401 count as one day
    /// apart although they differ by only 2, while 1 and 86399 count as zero days apart.
    /// </summary>
    public static int GetBonusCount()
    {
        long timeNow = GetServerTime();
        if (timeNow == -1)
        {
            return -1;
        }

        long oldTime = 0;
        // A stored time that cannot be parsed is treated as now, which gives zero days.
        if (!long.TryParse(bonusTime, out oldTime))
        {
            oldTime = timeNow;
        }

        long days = timeNow/XDAY - oldTime/XDAY;

		UnityEngine.Debug.Log ("days: "+oldTime+"  "+timeNow+"  "+days+"   "+bonusCount);
		if (bonusCount == -1)
		{
		    return 0;
		}
		else 
		{
            if(days < 1)
            {
                return -1;
		    }
            return bonusCount + 1;
        }
    }

    /// <summary>
    /// Records a claim using the same day arithmetic as GetBonusCount. The first claim sets the
    /// count to 0; later claims increment it only when at least one day boundary has passed, and
    /// otherwise nothing is stored. The analytics event is sent in every case where server time is
    /// available, with a 1-based count.
    /// </summary>
    public static void SetBonusCount()
    {
        long timeNow = GetServerTime();
        if (timeNow == -1)
        {
            return;
        }

        long oldTime = 0;
        if (!long.TryParse(bonusTime, out oldTime))
        {
            oldTime = timeNow;
        }

        long days = timeNow/XDAY - oldTime/XDAY;

		UnityEngine.Debug.Log ("days: "+oldTime+"  "+timeNow+"  "+days);
        if (bonusCount == -1)
        {
            bonusCount = 0;
            bonusTime = timeNow.ToString();
            PlayerPrefs.SetInt("BonusCount", bonusCount);
            PlayerPrefs.SetString("BonusTime", bonusTime);
        }
        else if (days > 0)
        {
            bonusCount += 1;
            bonusTime = timeNow.ToString();
            PlayerPrefs.SetInt("BonusCount", bonusCount);
            PlayerPrefs.SetString("BonusTime", bonusTime);
        }
        Platform.FlurryLogEventMap("View", "daily_bonus", (bonusCount + 1).ToString());
    }


    public static string GetPhoneModel()
    {
        if (currentActivity != null)
        {
            return currentActivity.Call<string>("getModel");
        }
        return string.Empty;
    }
	
	
	
	//share with another app
	public static void ShareImage (string imagePath, string text, int extraData) 
	{
		if (currentActivity != null) {
						currentActivity.Call("shareImage", imagePath, text, extraData);
				}
	}

	public static void ToastLong(string toastString)
	{
		if (currentActivity != null) {
						currentActivity.Call ("showToastLong", toastString);
				}
	}

	public static void ToastShort(string toastString)
	{
		if (currentActivity != null) {
						currentActivity.Call 	("showToastShort", toastString);
				}
	}

	/// <summary>
	/// Coroutine that must be started with StartCoroutine. It runs onStart and waits for the end of
	/// the frame, so the screen is fully rendered before ReadPixels. It then writes a PNG to
	/// persistentDataPath, named by the current file time, and passes that path to onFinish.
	/// </summary>
	public IEnumerator TakeScreenshot(Action onStart, Action<string> onFinish)
	{
	    if(onStart != null)
	    {
            onStart();
        }
        yield return new WaitForEndOfFrame();

		Platform.ToastLong ("Wait a moment, we are taking a photo..");
		
		// create a texture to pass to encoding
		int width = Screen.width;
		int height = Screen.height;
		Texture2D tex = new Texture2D(width, height, TextureFormat.ARGB32, false);
		
		// read screen contents into the texture
		tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		tex.Apply();
        byte[] screenshot = tex.EncodeToPNG();
        // The texture is needed only for encoding, so it is freed once the PNG bytes exist.
        Destroy(tex);

        string imagePath = Application.persistentDataPath + "/" + DateTime.Now.ToFileTime() + ".png";

        System.IO.File.WriteAllBytes(imagePath, screenshot);

        if (onFinish != null)
        {
		    onFinish(imagePath);
		}
	}

    public static long GetPhoneMemory()
    {
        UnityEngine.Debug.Log("Platform GetPhoneMemory >_<");
        if (currentActivity != null)
        {
            return currentActivity.Call<long>("getPhoneMemory");
		}
        return 400;
    }

    public static int GetAPILevel()
    {
        UnityEngine.Debug.Log("Platform GetAPILevel >_<");
        if (currentActivity != null)
        {
            return currentActivity.Call<int>("getAPILevel");
		}
        return 20;
    }

    public static void SetNotificationStatus(bool isNotificationOn)
    {
        UnityEngine.Debug.Log("Platform SetNotification >_<"+currentActivity);
        if (currentActivity != null)
        {
			currentActivity.Call("setNotificationStatus", isNotificationOn);
		}
    }

    public static bool IsNotificationOn()
    {
        UnityEngine.Debug.Log("Platform IsNotificationOn >_<"+currentActivity);
        if (currentActivity != null)
        {
			return currentActivity.Call<bool>("isNotificationOn");
		}
        return true;
    }

    public static void SetNotificationAlarm()
    {
        UnityEngine.Debug.Log("Platform SetNotificationAlarm >_<"+currentActivity);
        if (currentActivity != null)
        {
			currentActivity.Call("setNotificationAlarm");
		}
    }

	#endregion

	#region mono part

	/// <summary>
	/// Clears the singleton so a later Instance access does not return the destroyed component.
	/// </summary>
	public void OnApplicationQuit () {
		Destroy(gameObject);
		_instance = null;
	}

	#endregion
}
