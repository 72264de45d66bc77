/*
 * Edits the player's music, sound and notification settings and shows a credits panel. Show copies
 * the stored settings into the toggles. Each toggle click flips the stored value, pushes it back
 * into the toggle, and forwards it to the audio manager or to Platform. isShowingCredits tracks
 * the credits panel so Escape closes one layer at a time.
 */
using UnityEngine;

public class SettingView : WindowView
{
	public GameObject closeBt;
	
	public UIToggle music;
	public UIToggle sfx;
	
	public UIToggle notification;
	
	public GameObject creditsBt;
	public GameObject creditsGo;
	public GameObject creditsClose;
}

public class SettingWin : WindowBase
{
	internal SettingView gameView;
	
	/// <summary>
	/// True while the credits panel is open. OnEscape reads it to decide between closing the
	/// credits and hiding the window.
	/// </summary>
	bool isShowingCredits = false;
	
	protected override void Register ()
	{
		base.Register ();
		
		gameView = (SettingView)(this.view);
		
		UIEventListener.Get (gameView.closeBt).onClick += OnClose;
		UIEventListener.Get (gameView.music.gameObject).onClick += Music;
		UIEventListener.Get (gameView.sfx.gameObject).onClick += Sfx;
		UIEventListener.Get (gameView.notification.gameObject).onClick += Notification;
		
		
		UIEventListener.Get (gameView.creditsBt).onClick += ShowCredits;
		UIEventListener.Get (gameView.creditsClose).onClick += CloseCredits;
	}
	
	public override void Show ()
	{
		base.Show ();
		
		PlayerGameSetting playerGameSetting = Singleton<GameDataManager>.Instance.gameSetting;
		
		gameView.music.value = playerGameSetting.isMusicOn;
		gameView.sfx.value = playerGameSetting.isSoundOn;
		gameView.notification.value = playerGameSetting.isNotificationOn;
		
		// The credits panel always starts closed when the window opens.
		gameView.creditsGo.SetActiveRecursively (false);
	}
	
	public override void OnEscape ()
	{
		base.OnEscape ();
		
		// With the credits open, Escape closes only the credits and leaves the window showing.
		if (isShowingCredits) {
			CloseCredits (null);
		} else {
			Hide ();
		}
		
		
	}
	
	void ShowCredits (GameObject go)
	{
		gameView.creditsGo.SetActiveRecursively (true);
		
		isShowingCredits = true;
	}
	
	void CloseCredits (GameObject go)
	{
		gameView.creditsGo.SetActiveRecursively (false);
		
		isShowingCredits = false;
	}
	
	void OnClose (GameObject go)
	{
		Hide ();
	}
	
	public void Music (GameObject go)
	{
		PlayerGameSetting playerGameSetting = Singleton<GameDataManager>.Instance.gameSetting;
		
		// The stored setting is the source of truth: it is flipped, then written back to the
		// toggle, so the toggle always mirrors the saved value.
		playerGameSetting.isMusicOn = !playerGameSetting.isMusicOn;
		gameView.music.value = playerGameSetting.isMusicOn;
		
		// Audio is updated only when an AudioManager instance is present; the stored setting still
		// changes either way.
		if (Singleton<AudioManager>.Instance) {
			Singleton<AudioManager>.Instance.SetMusic (playerGameSetting.isMusicOn);
		}
	}
	
	public void Sfx (GameObject go)
	{
		PlayerGameSetting playerGameSetting = Singleton<GameDataManager>.Instance.gameSetting;
		
		playerGameSetting.isSoundOn = !playerGameSetting.isSoundOn;
		gameView.sfx.value = playerGameSetting.isSoundOn;
		
		if (Singleton<AudioManager>.Instance) {
			Singleton<AudioManager>.Instance.isSoundOn = playerGameSetting.isSoundOn;
		}
	}
	
	public void Notification (GameObject go)
	{
		PlayerGameSetting playerGameSetting = Singleton<GameDataManager>.Instance.gameSetting;
		
		playerGameSetting.isNotificationOn = !playerGameSetting.isNotificationOn;
		gameView.notification.value = playerGameSetting.isNotificationOn;
		
		// The new notification state is passed to Platform each time it flips.
		Platform.SetNotificationStatus (playerGameSetting.isNotificationOn);
	}
}
