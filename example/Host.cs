using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

// The host: does what the Unity player does for this game (scenes, frames, NGUI's touches and clicks,
// the physics engine's callbacks) and prints the screen: the windows showing and their visible labels.
public class Host
{
	// Root prefabs of each scene in the game's build order: 0 UI, 1 Loading, 2 Game.
	public static readonly string[][] SceneRoots =
	{
		new[] { "Scenes/Platform", "Scenes/CSVData", "Scenes/AudioManager", "Scenes/UI/UIRoot", "Scenes/UI/UIScene" },
		new[] { "Scenes/Platform", "Scenes/Loading/UIRoot" },
		new[] { "Scenes/Platform", "Scenes/CSVData", "Scenes/AudioManager", "Scenes/Game/SpawnPools", "Scenes/Game/GameManager", "Scenes/Game/MainCamera", "Scenes/Game/UIRoot" },
	};

	Vector2? finger;
	bool fingerDown;

	public bool Quit { get { return Player.QuitRequested; } }

	public static Host Start(string dataPath = null)
	{
		Directory.SetCurrentDirectory(FindSrc());
		if (string.IsNullOrEmpty(dataPath))
			dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CarSoccer");
		Directory.CreateDirectory(dataPath);
		Player.Reset(dataPath);
		Player.Scenes.Clear();
		Player.Scenes.AddRange(SceneRoots);
		Application.LoadLevel(0);
		Host host = new Host();
		host.Wait(1f);
		return host;
	}

	static string FindSrc()
	{
		foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
			for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
				if (Directory.Exists(Path.Combine(d.FullName, "src", "Assets")))
					return Path.Combine(d.FullName, "src");
		throw new DirectoryNotFoundException("src/Assets not found above " + Directory.GetCurrentDirectory());
	}

	// Runs one typed command, then the frames after it, and returns the screen.
	public string Do(string command)
	{
		string[] a = command.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		string error = null;
		switch (a[0])
		{
		case "click":
		case "press":
		case "release":
		case "drag":
			GameObject go = Find(a[1]);
			if (go == null) { error = "no clickable object " + a[1]; break; }
			UICamera.currentTouch = new UICamera.MouseOrTouch();
			UICamera.currentTouch.pos = new Vector2(UnityEngine.Screen.width / 2, UnityEngine.Screen.height / 2);
			if (a[0] == "click" || a[0] == "press") go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			if (a[0] == "drag")
			{
				Vector2 delta = new Vector2(float.Parse(a[2]), float.Parse(a[3]));
				UICamera.currentTouch.delta = delta;
				UICamera.currentTouch.pos += delta;
				go.SendMessage("OnDragStart", SendMessageOptions.DontRequireReceiver);
				go.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
				go.SendMessage("OnDragEnd", SendMessageOptions.DontRequireReceiver);
			}
			if (a[0] == "click" || a[0] == "release") go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			if (a[0] == "click") go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			Wait(0.1f);
			break;
		case "touch":
			if (a[1] == "up") { fingerDown = false; }
			else { finger = new Vector2(float.Parse(a[1]), float.Parse(a[2])); fingerDown = true; }
			Wait(0.1f);
			break;
		case "key":
			if (a[1] == "escape") Input.SetKeyDown(KeyCode.Escape);
			Wait(0.1f);
			break;
		case "wait":
			Wait(float.Parse(a[1]));
			break;
		case "trigger":
		case "collide":
			GameObject self = FindAny(a[1]), other = FindAny(a[2]);
			if (self == null || other == null) { error = "no object " + (self == null ? a[1] : a[2]); break; }
			if (a[0] == "trigger")
				self.SendMessage("OnTriggerEnter", other.GetComponentInChildren<Collider>(), SendMessageOptions.DontRequireReceiver);
			else
			{
				Vector3 at = other.transform.position;
				self.SendMessage("OnCollisionEnter", new Collision(other, at), SendMessageOptions.DontRequireReceiver);
				other.SendMessage("OnCollisionEnter", new Collision(self, at), SendMessageOptions.DontRequireReceiver);
			}
			Wait(0.1f);
			break;
		default:
			error = "unknown command " + a[0];
			break;
		}
		return error == null ? Screen() : error + "\n" + Screen();
	}

	// Runs the frames of that many seconds, holding the finger on the screen as set by `touch`; a quit ends its frame.
	public void Wait(float seconds)
	{
		for (float t = 0; t < seconds; t += Player.FrameTime)
		{
			if (finger.HasValue)
			{
				Touch touch = new Touch();
				touch.fingerId = 0;
				touch.position = finger.Value;
				touch.phase = fingerDown ? TouchPhase.Moved : TouchPhase.Ended;
				Input.SetTouches(touch);
				if (!fingerDown) finger = null;
			}
			Player.Step();
			if (Player.QuitRequested)
				break;
		}
	}

	// The app left and then closed, as on a phone: the pause, then the quit that destroys the world at the end of its frame.
	public void Close()
	{
		foreach (GameObject go in Player.Objects())
			go.SendMessage("OnApplicationPause", true, SendMessageOptions.DontRequireReceiver);
		Application.Quit();
		Wait(Player.FrameTime);
	}

	static string PathOf(Transform t)
	{
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}

	static bool Named(GameObject go, string name)
	{
		string path = PathOf(go.transform).Replace("(Clone)", "");
		return go.name.Replace("(Clone)", "") == name || path.EndsWith("/" + name);
	}

	static int PanelDepth(GameObject go)
	{
		UIPanel p = NGUITools.FindInParents<UIPanel>(go);
		return p != null ? p.depth : int.MinValue;
	}

	static bool Shows(UIWidget w)
	{
		return w.enabled && w.alpha > 0.001f;
	}

	static bool Visible(GameObject go)
	{
		UIWidget w = go.GetComponent<UIWidget>();
		return w == null || Shows(w);
	}

	// A dialog's background: a collider as large as the screen takes the taps aimed at lower panels.
	static bool Covers(GameObject go)
	{
		BoxCollider c = go.GetComponent<BoxCollider>();
		return c != null && c.enabled && c.size.x >= UnityEngine.Screen.width && c.size.y >= UnityEngine.Screen.height && Visible(go);
	}

	// The active object of that name that NGUI's camera would hit: the topmost panel first, its collider and widget
	// enabled, inside the topmost window showing (a window on top covers those below it), and on no panel lower than
	// a screen-covering collider.
	public GameObject Find(string name)
	{
		WindowView top = Player.Objects().Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<WindowView>())
			.OrderByDescending(v => PanelDepth(v.gameObject)).FirstOrDefault();
		int cover = Player.Objects().Where(go => go.activeInHierarchy && Covers(go)).Select(PanelDepth).DefaultIfEmpty(int.MinValue).Max();
		return Player.Objects()
			.Where(go => go.activeInHierarchy && Named(go, name) && PanelDepth(go) >= cover)
			.Where(go => { Collider c = go.GetComponent<Collider>(); return c == null || c.enabled; })
			.Where(Visible)
			.Where(go => { WindowView v = NGUITools.FindInParents<WindowView>(go); return v == null || v == top; })
			.OrderByDescending(PanelDepth).FirstOrDefault();
	}

	public GameObject FindAny(string name)
	{
		return Player.Objects().Where(go => go.activeInHierarchy && Named(go, name)).FirstOrDefault();
	}

	// The windows showing, topmost last, each with the text of its visible labels.
	public string Screen()
	{
		StringBuilder sb = new StringBuilder();
		var groups = Player.Objects().Where(go => go.activeInHierarchy)
			.SelectMany(go => go.GetComponents<UILabel>())
			.Where(l => Shows(l) && !string.IsNullOrEmpty(l.text))
			.GroupBy(l => { WindowView v = NGUITools.FindInParents<WindowView>(l.gameObject); return v != null ? v.gameObject : l.transform.root.gameObject; })
			.OrderBy(g => PanelDepth(g.Key));
		foreach (WindowView v in Player.Objects().Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<WindowView>())
			.Where(v => !groups.Any(g => g.Key == v.gameObject)))
			sb.AppendLine("[" + v.name.Replace("(Clone)", "") + "]");
		foreach (var g in groups)
		{
			sb.AppendLine("[" + g.Key.name.Replace("(Clone)", "") + "]");
			foreach (UILabel l in g)
				sb.AppendLine("  " + l.name + ": " + l.text.Replace("\n", " / "));
		}
		return sb.ToString().TrimEnd();
	}
}
