/*
 * Keeps a registry of windows by name, tracks the current window and routes Escape to it. Full
 * windows replace each other through ShowWin or the ChangeWin coroutine. Pop-up windows stack
 * above the current one at a higher depth and hand control back through PopWinBack. Windows must
 * be registered with AddWindow before they can be looked up by name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIManager : Singleton<UIManager>
{
	private Dictionary<WindowName, WindowBase> windowMap = new Dictionary<WindowName, WindowBase>();
	internal UIInfo info;
	internal WindowBase currentWin = null;
	
	void Awake()
	{
		// The scene's UIInfo is found once at Awake.
		info = (UIInfo)FindObjectOfType(typeof(UIInfo));
	}
	
	public void AddWindow (WindowName winName, WindowBase winBase)
	{
		if (winBase == null)
		{
			Debug.LogError ("[UIManager::AddWindow()] winBase is null! " + winName);
			return;
		}
		// Duplicate names are logged, and the first registration is kept.
		if (windowMap.ContainsKey (winName))
		{
			Debug.LogError ("[UIManager::AddWindow()] ContainsKey! " + winName);
			return;
		}
		
		windowMap.Add (winName, winBase);
	}
	
	public WindowBase GetWindowByName (WindowName winName)
	{
		WindowBase winBase;
		windowMap.TryGetValue (winName, out winBase);
		if (winBase == null)
		{
			Debug.LogError ("[UIManager::GetWindowByName()] " + winName);
			return null;
		}
		return winBase;
	}
	
	public void DeleteWin (WindowName winName)
	{
		if (windowMap.ContainsKey (winName))
		{
			windowMap.Remove (winName);
		}
		else
		{
			Debug.LogError ("[UIManager::DeleteWin()]  " + winName);
		}
	}
	
	public void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape))
		{
			// Escape does nothing while a tutorial runs.
			if (TutorialManager.isInTut)
			{
				return;
			}
			if (currentWin)
			{
				currentWin.OnEscape ();
			}
		}
	}
	
	public WindowBase ShowWin (WindowName winName)
	{
		WindowBase nextWin = GetWindowByName (winName);
		ShowWin (nextWin);
		return nextWin;
	}
	
	public void ShowWin (WindowBase win)
	{
		// A window already showing is left as it is and does not become current.
		if (win.isShowing)
		{
			return;
		}
		else
		{
			currentWin = win;
			win.Show ();
		}
	}
	
	public void ShowPopWin (WindowBase win, bool isSingle = true)
	{
		if (win.isShowing)
		{
			return;
		}
		
		// With isSingle, no pop-up opens while the current window has a caller window.
		if (isSingle && currentWin.callerWin)
		{
			return;
		}
		if (currentWin.isShowFeatureView)
		{
			Platform.HideFeatureView ();
		}

		int depth = currentWin.view.depth;
		win.Show (currentWin);
		currentWin = win;
		// The pop-up is drawn 10 above the window it covers, e.g. depth 20 becomes 30.
		currentWin.view.depth = depth + 10;
		
	}
	
	public void ShowPopWin (WindowName win, bool isSingle = true)
	{
		if (currentWin.winName == win)
		{
			return;
		}
		ShowPopWin (GetWindowByName (win), isSingle);
	}
	
	public void PopWinBack (WindowBase win)
	{
		WindowBase current = currentWin;
		currentWin = win;
		win.ChildWinBack (current);
	}
	
	public void ChangeToNextWin (WindowBase nextWin)
	{
		StartCoroutine (ChangeWin (nextWin));
	}
	
	public void ChangeToNextWin (WindowName nextWin)
	{
		ChangeToNextWin (GetWindowByName (nextWin));
	}
	
	private IEnumerator ChangeWin (WindowBase nextWin)
	{
		currentWin.Hide ();
		// Waits for the hide to finish before the next window shows.
		while (currentWin.isShowing)
		{
			yield return null;
		}
		currentWin = nextWin;
		nextWin.Show ();
	}
	
	public GameObject LoadUI (string path)
	{
		GameObject ui = Resources.Load (path) as GameObject;
		// The loaded prefab is instantiated as a child of this manager's object.
		return NGUITools.AddChild (gameObject, ui);
	}
}
