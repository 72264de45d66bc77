// Stand-in for Unity's UnityEngine.Input: keys and touches the host sets, valid for the next frame only.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static Touch[] currentTouches = new Touch[0];

		public static void SetKeyDown(KeyCode k) { keysDown.Add(k); }
		public static void SetTouches(params Touch[] t) { currentTouches = t ?? new Touch[0]; }
		internal static void EndFrame() { keysDown.Clear(); currentTouches = new Touch[0]; }
		internal static void Clear() { EndFrame(); }

		public static bool GetKeyDown(KeyCode k) { return keysDown.Contains(k); }
		/// <summary>
		/// GetKey answers as GetKeyDown does here: a key counts only in the frame it was set, while
		/// Unity's GetKey stays true as long as the key is held.
		/// </summary>
		public static bool GetKey(KeyCode k) { return keysDown.Contains(k); }

		public static int touchCount { get { return currentTouches.Length; } }
		public static Touch[] touches { get { return (Touch[])currentTouches.Clone(); } }
		public static Touch GetTouch(int i) { return currentTouches[i]; }

		// As on a phone, the first touch also plays the mouse's part.
		public static Vector3 mousePosition { get { return currentTouches.Length > 0 ? (Vector3)currentTouches[0].position : Vector3.zero; } }
		public static bool GetMouseButton(int b) { return b == 0 && currentTouches.Length > 0 && currentTouches[0].phase != TouchPhase.Ended && currentTouches[0].phase != TouchPhase.Canceled; }
		public static bool GetMouseButtonDown(int b) { return b == 0 && currentTouches.Length > 0 && currentTouches[0].phase == TouchPhase.Began; }
		public static bool GetMouseButtonUp(int b) { return b == 0 && currentTouches.Length > 0 && (currentTouches[0].phase == TouchPhase.Ended || currentTouches[0].phase == TouchPhase.Canceled); }
	}
}
