/*
 * Dispatches parameterless callbacks by GameEvent. Each event maps to a list of listeners, and
 * SendEvent runs them in registration order. Payloads are not passed as arguments: senders fill
 * the shared eventData, and listeners read it when called.
 */
using System.Collections.Generic;
using UnityEngine;

public class EventManager : Singleton<EventManager>
{
	#region public member
	public delegate void EventDelegate();

	internal GlobalEventData eventData;
	private Dictionary<int, List<EventDelegate>> dict = new Dictionary<int, List<EventDelegate>>();
	#endregion public member

	void Awake() {
		// Lists are created up front for every value below EventCount. RegisterListener still adds
		// a list for any other value.
		for (int i = 0, c = (int)GameEvent.EventCount; i < c; i++) {
			dict[i] = new List<EventDelegate>(4);
		}
		eventData = new GlobalEventData();
	}

	/// <summary>
	/// A duplicate, meaning the same method on the same target, is rejected with an error and not
	/// added.
	/// </summary>
	public void RegisterListener(GameEvent e, EventDelegate doing) {
		List<EventDelegate> list;
		if (!dict.TryGetValue((int)e, out list)) {
			dict[(int)e] = list = new List<EventDelegate>();
		}
		if (list.Contains(doing)) {
			Debug.LogError("Already registered!");
			return;
		}
		list.Add(doing);
	}

	/// <summary>
	/// Only the first matching entry is removed; an unknown event or delegate is ignored.
	/// </summary>
	public void UnregisterListener(GameEvent e, EventDelegate doing) {
		List<EventDelegate> list;
		if (dict.TryGetValue((int)e, out list)) {
			for (int i = 0, c = list.Count; i < c; i++) {
				if (list[i] == doing) {
					list.RemoveAt(i);
					return;
				}
			}
		}
	}

	public void SendEvent(GameEvent e) {
		List<EventDelegate> list;
		if (dict.TryGetValue((int)e, out list)) {
			// Iterating over a copy lets listeners register or unregister during dispatch without
			// breaking the loop.
			foreach (EventDelegate doing in list.ToArray()) {
				doing.Invoke();
			}
		}
	}
}
