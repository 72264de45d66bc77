// Stand-in for Unity's Application (scenes, quit, data path), Time (the player's clock) and PlayerPrefs (a file in persistentDataPath).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static string persistentDataPath { get; internal set; }
		public static bool isLoadingLevel { get { return Player.pendingLevel >= 0; } }
		public static bool isEditor { get { return false; } }
		/// <summary>
		/// Fixed in this stub, whereas Unity reports the platform the player is actually running
		/// on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		public static void LoadLevel(int index) { Player.pendingLevel = index; Player.loadDelay = 0; Player.loadOp = null; }

		public static AsyncOperation LoadLevelAsync(int index)
		{
			Player.pendingLevel = index;
			Player.loadDelay = 1;
			return Player.loadOp = new AsyncOperation();
		}

		public static void Quit()
		{
			Player.QuitRequested = true;
			Player.SendAll("OnApplicationQuit", null);
			foreach (GameObject g in Player.Objects()) if (g.transform.parent == null) Object.Destroy(g);
		}
	}

	public static class Time
	{
		public static float time { get { return (float)(Player.inFixed ? Player.fixedTime : Player.time); } }
		public static float fixedTime { get { return (float)Player.fixedTime; } }
		public static float deltaTime { get { return Player.inFixed ? fixedDeltaTime : Player.dt; } }
		/// <summary>
		/// Not smoothed in this stub; Unity averages deltaTime over recent frames.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float unscaledDeltaTime { get { return Player.FrameTime; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get { return Player.frame; } }
		public static float realtimeSinceStartup { get { return (float)Player.realTime; } }
		public static float timeSinceLevelLoad { get { return (float)(Player.time - Player.levelTime); } }
	}

	public static class PlayerPrefs
	{
		class Prefs { public Dictionary<string, int> ints = new Dictionary<string, int>(); public Dictionary<string, float> floats = new Dictionary<string, float>(); public Dictionary<string, string> strings = new Dictionary<string, string>(); }
		static Prefs prefs = new Prefs();

		static string FilePath { get { return Path.Combine(Application.persistentDataPath ?? ".", "PlayerPrefs.json"); } }

		internal static void Load()
		{
			prefs = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Prefs>(File.ReadAllText(FilePath)) : new Prefs();
		}

		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			File.WriteAllText(FilePath, JsonConvert.SerializeObject(prefs));
		}

		static T Get<T>(Dictionary<string, T> d, string key, T defaultValue) { T v; return d.TryGetValue(key, out v) ? v : defaultValue; }

		static void Set<T>(Dictionary<string, T> d, string key, T value)
		{
			DeleteKey(key, false);
			d[key] = value;
			// Each Set writes the whole file at once in this stub, and a key drops any value it
			// held under another type; Unity keeps changes in memory until Save or quit.
			Save();
		}

		public static int GetInt(string key, int defaultValue = 0) { return Get(prefs.ints, key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0f) { return Get(prefs.floats, key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(prefs.strings, key, defaultValue); }
		public static void SetInt(string key, int value) { Set(prefs.ints, key, value); }
		public static void SetFloat(string key, float value) { Set(prefs.floats, key, value); }
		public static void SetString(string key, string value) { Set(prefs.strings, key, value); }
		public static bool HasKey(string key) { return prefs.ints.ContainsKey(key) || prefs.floats.ContainsKey(key) || prefs.strings.ContainsKey(key); }
		public static void DeleteKey(string key) { DeleteKey(key, true); }
		public static void DeleteAll() { prefs = new Prefs(); Save(); }

		static void DeleteKey(string key, bool save)
		{
			prefs.ints.Remove(key);
			prefs.floats.Remove(key);
			prefs.strings.Remove(key);
			if (save) Save();
		}
	}
}
