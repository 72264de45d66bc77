// Stand-in for Unity's Component, Behaviour and MonoBehaviour: shortcuts to the GameObject, enabled, coroutines and Invoke.
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, on;

		internal virtual bool ShouldBeOn { get { return go.activeInHierarchy; } }
		internal virtual void Turn(bool on) { }

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public bool CompareTag(string tag) { return go.CompareTag(tag); }

		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public Collider collider { get { return go.collider; } }
		public Renderer renderer { get { return go.renderer; } }
		public ParticleSystem particleSystem { get { return go.particleSystem; } }
		public GUITexture guiTexture { get { return go.guiTexture; } }
		public GUIText guiText { get { return go.guiText; } }
		public Camera camera { get { return go.camera; } }
		public Animation animation { get { return go.animation; } }
		public AudioSource audio { get { return go.audio; } }
		public Light light { get { return go.light; } }

		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public Component GetComponent(string type) { return go.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public Component[] GetComponents(Type type) { return go.GetComponents(type); }
		public T[] GetComponents<T>() where T : Component { return go.GetComponents<T>(); }
		public Component GetComponentInChildren(Type type) { return go.GetComponentInChildren(type); }
		public T GetComponentInChildren<T>() where T : Component { return go.GetComponentInChildren<T>(); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return go.GetComponentsInChildren(type, includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component { return go.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }
		public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
		public void BroadcastMessage(string methodName) { go.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object parameter) { go.BroadcastMessage(methodName, parameter); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { go.BroadcastMessage(methodName, parameter, options); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { go.BroadcastMessage(methodName, options); }
	}

	public class Behaviour : Component
	{
		internal bool en = true;

		internal override bool ShouldBeOn { get { return en && go.activeInHierarchy; } }

		public bool enabled
		{
			get { return en; }
			set { if (en == value) return; en = value; Player.Refresh(this); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		internal override void Turn(bool on)
		{
			Player.Message(this, on ? "OnEnable" : "OnDisable");
			if (!on && !go.activeInHierarchy) StopAllCoroutines();
		}

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Player.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator e = Player.Call(this, methodName, value, value != null, false) as IEnumerator;
			if (e == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Player.StartCoroutine(this, e, methodName);
		}

		public void StopCoroutine(string methodName) { Player.coroutines.ForEach(c => { if (c.owner == this && c.name == methodName) c.done = true; }); }
		public void StopCoroutine(IEnumerator routine) { Player.coroutines.ForEach(c => { if (c.owner == this && c.routine == routine) c.done = true; }); }
		public void StopCoroutine(Coroutine routine) { if (routine != null && routine.owner == this) routine.done = true; }
		public void StopAllCoroutines() { Player.coroutines.ForEach(c => { if (c.owner == this) c.done = true; }); }

		public void Invoke(string methodName, float time) { Player.invokes.Add(new Player.Pending { owner = this, name = methodName, at = Player.time + time }); }
		public void CancelInvoke() { Player.invokes.ForEach(i => { if (i.owner == this) i.done = true; }); }
		public void CancelInvoke(string methodName) { Player.invokes.ForEach(i => { if (i.owner == this && i.name == methodName) i.done = true; }); }
		public bool IsInvoking() { return Player.invokes.Exists(i => i.owner == this && !i.done); }
		public bool IsInvoking(string methodName) { return Player.invokes.Exists(i => i.owner == this && i.name == methodName && !i.done); }
	}
}
