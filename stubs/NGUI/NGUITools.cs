// Stand-in for NGUI 3.x helpers (NGUITools, NGUIText.ParseSymbol, RealTime, EventDelegate, BetterList).
using System;
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent) { return Attach(parent, new GameObject()); }

	public static GameObject AddChild(GameObject parent, GameObject prefab) { return Attach(parent, UnityEngine.Object.Instantiate(prefab) as GameObject); }

	static GameObject Attach(GameObject parent, GameObject go)
	{
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	public static T FindInParents<T>(GameObject go) where T : Component { return go == null ? null : FindInParents<T>(go.transform); }

	public static T FindInParents<T>(Transform trans) where T : Component
	{
		for (Transform t = trans; t != null; t = t.parent)
		{
			T comp = t.gameObject.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	public static bool GetActive(Behaviour mb) { return mb != null && mb.enabled && mb.gameObject.activeInHierarchy; }

	public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }

	public static void SetActive(GameObject go, bool state) { if (go != null) go.SetActive(state); }
}

public static class NGUIText
{
	static readonly string[] tags = { "[-]", "[b]", "[i]", "[u]", "[s]", "[c]", "[/b]", "[/i]", "[/u]", "[/s]", "[/c]", "[sub]", "[sup]", "[/sub]", "[/sup]" };

	public static bool ParseSymbol(string text, ref int index)
	{
		if (text == null || index >= text.Length || text[index] != '[') return false;
		foreach (string tag in tags)
			if (string.CompareOrdinal(text, index, tag, 0, tag.Length) == 0) { index += tag.Length; return true; }
		for (int n = 6; n <= 8; n += 2)
			if (index + n + 1 < text.Length && text[index + n + 1] == ']' && IsHex(text, index + 1, n)) { index += n + 2; return true; }
		return false;
	}

	static bool IsHex(string text, int start, int count)
	{
		for (int i = start; i < start + count; i++) if (!Uri.IsHexDigit(text[i])) return false;
		return true;
	}
}

public static class RealTime
{
	public static float time { get { return Time.realtimeSinceStartup; } }
	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	Callback mCallback;
	public bool oneShot;
	public MonoBehaviour target; // one set in a prefab: the method of that name on the target's object
	public string methodName;

	public EventDelegate() { }
	public EventDelegate(Callback call) { mCallback = call; }

	public bool Execute()
	{
		// When no callback is set, this stub sends methodName as a message to every script on the
		// target's object, whereas NGUI calls the named method on the target component alone.
		if (mCallback != null) mCallback();
		else if (target != null) target.SendMessage(methodName);
		else return false;
		return true;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del != null) del.Execute();
			if (i < list.Count && list[i] == del && del != null && del.oneShot) list.RemoveAt(i);
			else i++;
		}
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		foreach (EventDelegate d in list) if (d != null && d.mCallback == callback) return d;
		EventDelegate ed = new EventDelegate(callback) { oneShot = oneShot };
		list.Add(ed);
		return ed;
	}

	public static void Add(List<EventDelegate> list, EventDelegate ed) { if (!list.Contains(ed)) list.Add(ed); }

	public static void Set(List<EventDelegate> list, Callback callback)
	{
		list.Clear();
		list.Add(new EventDelegate(callback));
	}

	public static bool Remove(List<EventDelegate> list, Callback callback) { return list.RemoveAll(d => d != null && d.mCallback == callback) > 0; }
}

public class BetterList<T>
{
	public T[] buffer;
	public int size;

	public T this[int i] { get { return buffer[i]; } set { buffer[i] = value; } }

	public IEnumerator<T> GetEnumerator()
	{
		for (int i = 0; i < size; i++) yield return buffer[i];
	}

	public void Add(T item)
	{
		if (buffer == null || size == buffer.Length) Array.Resize(ref buffer, buffer == null ? 32 : buffer.Length * 2);
		buffer[size++] = item;
	}

	public bool Remove(T item)
	{
		int i = buffer == null ? -1 : Array.IndexOf(buffer, item, 0, size);
		if (i < 0) return false;
		size--;
		Array.Copy(buffer, i + 1, buffer, i, size - i);
		buffer[size] = default(T);
		return true;
	}

	public void Clear() { size = 0; }

	public T[] ToArray()
	{
		T[] a = new T[size];
		if (size > 0) Array.Copy(buffer, a, size);
		return a;
	}
}
