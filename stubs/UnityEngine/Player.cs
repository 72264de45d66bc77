// Stand-in for the Unity player's loop (host-facing, not Unity's API): one world, frames, life cycle, messages, coroutines, scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Player
	{
		public static List<string[]> Scenes = new List<string[]>();
		public static float FrameTime = 0.02f;
		public static bool QuitRequested;
		public static List<string> Errors = new List<string>();

		internal class Pending { public MonoBehaviour owner; public string name; public double at; public bool done; }
		class Msg { public MethodInfo m; public Type arg; }

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Rigidbody> bodies = new List<Rigidbody>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Pending> invokes = new List<Pending>();
		internal static List<KeyValuePair<Object, double>> pendingDestroy = new List<KeyValuePair<Object, double>>();
		internal static int pendingLevel = -1, loadDelay, frame;
		internal static AsyncOperation loadOp;
		internal static double time, fixedTime, realTime, levelTime;
		internal static float dt;
		internal static bool inFixed;
		static readonly object None = new object();
		static readonly Dictionary<(Type, string, bool), Msg> methods = new Dictionary<(Type, string, bool), Msg>();

		public static IEnumerable<GameObject> Objects() { return objects.Where(g => !g.destroyed).ToArray(); }

		public static void Reset(string persistentDataPath)
		{
			foreach (GameObject g in objects)
			{
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
			}
			objects.Clear(); behaviours.Clear(); bodies.Clear(); coroutines.Clear(); invokes.Clear(); pendingDestroy.Clear();
			pendingLevel = -1; loadDelay = 0; loadOp = null; frame = 0; dt = 0; inFixed = false;
			time = fixedTime = realTime = levelTime = 0;
			Time.timeScale = 1; Time.fixedDeltaTime = 0.02f;
			Application.persistentDataPath = persistentDataPath;
			Application.loadedLevel = 0;
			PlayerPrefs.Load();
			Input.EndFrame();
			QuitRequested = false;
			Errors.Clear();
		}

		public static void Run(float seconds)
		{
			for (int n = (int)Math.Ceiling(seconds / FrameTime - 1e-4); n > 0; n--) Step();
		}

		public static void Step()
		{
			frame++;
			dt = FrameTime * Time.timeScale;
			time += dt;
			realTime += FrameTime;
			while (fixedTime + Time.fixedDeltaTime <= time + 1e-6)
			{
				fixedTime += Time.fixedDeltaTime;
				inFixed = true;
				Phase("FixedUpdate");
				int n = bodies.Count;
				for (int i = 0; i < n; i++)
					if (!bodies[i].destroyed && bodies[i].go.activeInHierarchy) bodies[i].Step(Time.fixedDeltaTime);
				inFixed = false;
			}
			// The loop has no rendering stage: unlike Unity's player, it makes no OnGUI or
			// OnRenderObject calls after LateUpdate.
			Phase("Update");
			foreach (Pending p in invokes.ToArray())
				if (!p.done && time + 1e-5 >= p.at) { p.done = true; if (p.owner) Call(p.owner, p.name, null, false, true); }
			RunCoroutines(false);
			Phase("LateUpdate");
			RunCoroutines(true);
			while (pendingDestroy.Exists(p => p.Value <= time + 1e-5))
			{
				List<KeyValuePair<Object, double>> list = pendingDestroy;
				pendingDestroy = list.Where(p => p.Value > time + 1e-5).ToList();
				foreach (KeyValuePair<Object, double> p in list) if (p.Value <= time + 1e-5) DestroyNow(p.Key);
			}
			if (pendingLevel >= 0)
			{
				if (loadDelay > 0) { loadDelay--; if (loadOp != null) loadOp.prog = 0.9f; }
				else
				{
					int level = pendingLevel;
					AsyncOperation op = loadOp;
					pendingLevel = -1; loadOp = null;
					LoadNow(level);
					if (op != null) { op.prog = 1; op.done = true; }
				}
			}
			Input.EndFrame();
			behaviours.RemoveAll(b => b.destroyed);
			bodies.RemoveAll(b => b.destroyed);
			coroutines.RemoveAll(c => c.done);
			invokes.RemoveAll(p => p.done);
		}

		static void Phase(string message)
		{
			int n = behaviours.Count;
			for (int i = 0; i < n; i++)
			{
				MonoBehaviour b = behaviours[i];
				if (b.on && !b.started && !b.destroyed) { b.started = true; Message(b, "Start"); }
			}
			for (int i = 0; i < n; i++)
			{
				MonoBehaviour b = behaviours[i];
				if (b.on && b.started && !b.destroyed) Message(b, message);
			}
		}

		static void LoadNow(int level)
		{
			for (int pass = 0; pass < 3; pass++) // roots that an OnDestroy makes during the teardown go too
				foreach (GameObject g in objects.Where(x => x.transform.parent == null && !x.keep).ToArray()) DestroyNow(g);
			Application.loadedLevel = level;
			levelTime = time;
			List<GameObject> made = new List<GameObject>();
			foreach (string path in level < Scenes.Count ? Scenes[level] : new string[0])
			{
				GameObject prefab = Resources.Load(path) as GameObject;
				if (prefab == null) { Debug.LogError("Scene " + level + ": no prefab " + path); continue; }
				GameObject g = Object.Clone(prefab, null, new Dictionary<object, object>());
				g.name = prefab.name;
				made.Add(g);
			}
			foreach (GameObject g in made) Refresh(g);
			SendAll("OnLevelWasLoaded", level);
		}

		internal static void SendAll(string message, object arg)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.on) Call(b, message, arg, arg != null, true);
		}

		internal static void Register(Component c)
		{
			if (c is MonoBehaviour) behaviours.Add((MonoBehaviour)c);
			else if (c is Rigidbody) bodies.Add((Rigidbody)c);
		}

		internal static List<GameObject> Subtree(GameObject g)
		{
			List<GameObject> list = new List<GameObject>();
			Collect(g.transform, list);
			return list;
		}

		static void Collect(Transform t, List<GameObject> list)
		{
			list.Add(t.go);
			foreach (Transform k in t.kids) Collect(k, list);
		}

		// Brings the components of the tree to the state its activation asks for: Awake on first activation, then OnEnable/OnDisable.
		internal static void Refresh(GameObject root)
		{
			foreach (GameObject g in Subtree(root))
				foreach (Component c in g.components.ToArray()) Refresh(c);
		}

		internal static void Refresh(Component c)
		{
			if (c.destroyed || c.go.prefab) return;
			if (!c.awoken && c.go.activeInHierarchy)
			{
				c.awoken = true;
				if (c is MonoBehaviour) Message((MonoBehaviour)c, "Awake");
			}
			if (c.destroyed) return;
			bool on = c.awoken && c.ShouldBeOn;
			if (on != c.on) { c.on = on; c.Turn(on); }
		}

		internal static void DestroyNow(Object o)
		{
			if (!o) return;
			GameObject g = o as GameObject;
			Component comp = o as Component;
			if (g != null)
			{
				List<GameObject> tree = Subtree(g);
				foreach (Component c in tree.SelectMany(x => x.components).ToArray())
					if (c.on) { c.on = false; c.Turn(false); }
				foreach (Component c in tree.SelectMany(x => x.components).ToArray())
					if (c.awoken && c is MonoBehaviour) Message((MonoBehaviour)c, "OnDestroy");
				if (g.transform.p != null) { g.transform.p.kids.Remove(g.transform); g.transform.p = null; }
				foreach (GameObject x in tree)
				{
					x.destroyed = true;
					objects.Remove(x);
					foreach (Component c in x.components) c.destroyed = true;
				}
			}
			else if (comp != null)
			{
				if (comp is Transform) return;
				if (comp.on) { comp.on = false; comp.Turn(false); }
				if (comp.awoken && comp is MonoBehaviour) Message((MonoBehaviour)comp, "OnDestroy");
				comp.go.components.Remove(comp);
				comp.destroyed = true;
			}
			else o.destroyed = true;
		}

		static Msg Find(Type type, string name, bool withArg)
		{
			(Type, string, bool) key = (type, name, withArg);
			Msg msg;
			if (methods.TryGetValue(key, out msg)) return msg;
			MethodInfo zero = null, one = null;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int n = m.GetParameters().Length;
					if (n == 0 && zero == null) zero = m;
					if (n == 1 && one == null) one = m;
				}
			MethodInfo found = withArg ? one ?? zero : zero ?? one;
			msg = found == null ? null : new Msg { m = found, arg = found == one ? one.GetParameters()[0].ParameterType : null };
			return methods[key] = msg;
		}

		internal static void Message(MonoBehaviour b, string name) { Call(b, name, null, false, true); }

		// Calls a message method by name, as Unity does: private ones too; exceptions are logged and the player goes on.
		internal static object Call(MonoBehaviour b, string name, object arg, bool hasArg, bool startRoutine)
		{
			Msg msg = Find(b.GetType(), name, hasArg);
			if (msg == null) return None;
			object[] args = null;
			if (msg.arg != null)
			{
				if (!hasArg || (arg == null ? msg.arg.IsValueType : !msg.arg.IsInstanceOfType(arg)))
				{
					Debug.LogError("Failed to call function " + name + " of class " + b.GetType().Name + ": wrong or missing parameter");
					return null;
				}
				args = new[] { arg };
			}
			try
			{
				object r = msg.m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
				if (startRoutine && r is IEnumerator) return StartCoroutine(b, (IEnumerator)r, null);
				return r;
			}
			catch (Exception e) { Report(e); return null; }
		}

		internal static void Report(Exception e)
		{
			string s = e.GetType().FullName + ": " + e.Message + "\n" + string.Join("\n", (e.StackTrace ?? "").Split('\n').TakeWhile(l => !l.Contains("System.Reflection.")));
			Errors.Add(s);
			Console.Error.WriteLine(s);
		}

		internal static void Send(GameObject g, string name, object arg, bool hasArg, SendMessageOptions options, bool broadcast)
		{
			bool got = false;
			foreach (GameObject x in broadcast ? Subtree(g) : new List<GameObject> { g })
			{
				if (!x.activeInHierarchy) continue;
				foreach (Component c in x.components.ToArray())
					if (c is MonoBehaviour && !c.destroyed && Call((MonoBehaviour)c, name, arg, hasArg, true) != None) got = true;
			}
			if (!got && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine, string name)
		{
			if (!b.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = b, routine = routine, name = name };
			Advance(c);
			if (!c.done) coroutines.Add(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			object y;
			try
			{
				if (!c.routine.MoveNext()) { c.done = true; return; }
				y = c.routine.Current;
			}
			catch (Exception e) { Report(e); c.done = true; return; }
			if (y is IEnumerator) y = StartCoroutine(c.owner, (IEnumerator)y, null);
			c.wait = y;
			c.frame = frame;
			if (y is WaitForSeconds) c.resumeAt = time + ((WaitForSeconds)y).seconds;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (!c.owner || !c.owner.go.activeInHierarchy) { c.done = true; continue; }
				object w = c.wait;
				// Any yielded value other than the ones tested here, WaitForFixedUpdate included,
				// resumes on the next frame's Update pass, while Unity resumes WaitForFixedUpdate
				// after a fixed step.
				bool ready = w is WaitForEndOfFrame ? endOfFrame
					: !endOfFrame && c.frame < frame && (w is WaitForSeconds ? time + 1e-5 >= c.resumeAt
					: w is Coroutine ? ((Coroutine)w).done : w is AsyncOperation ? ((AsyncOperation)w).done : true);
				if (ready) Advance(c);
			}
		}
	}
}
