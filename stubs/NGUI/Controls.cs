// Stand-in for NGUI 3.x input pieces (UICamera, UIEventListener, UISlider, UIToggle, UIButton, UIButtonColor, UIButtonScale): NGUI's event messages become the game's delegates; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 delta;
	}

	public static MouseOrTouch currentTouch = new MouseOrTouch();
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);
	public delegate void ObjectDelegate(GameObject go, GameObject draggedObject);

	public object parameter;
	public VoidDelegate onSubmit, onClick, onDoubleClick;
	public BoolDelegate onHover, onPress, onSelect;
	public VectorDelegate onDrag;
	public ObjectDelegate onDrop;

	void OnSubmit() { if (enabled && onSubmit != null) onSubmit(gameObject); }
	void OnClick() { if (enabled && onClick != null) onClick(gameObject); }
	void OnDoubleClick() { if (enabled && onDoubleClick != null) onDoubleClick(gameObject); }
	void OnHover(bool isOver) { if (enabled && onHover != null) onHover(gameObject, isOver); }
	void OnPress(bool isPressed) { if (enabled && onPress != null) onPress(gameObject, isPressed); }
	void OnSelect(bool selected) { if (enabled && onSelect != null) onSelect(gameObject, selected); }
	void OnDrag(Vector2 delta) { if (enabled && onDrag != null) onDrag(gameObject, delta); }
	void OnDrop(GameObject go) { if (enabled && onDrop != null) onDrop(gameObject, go); }

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}

public class UISlider : MonoBehaviour
{
	public static UISlider current;
	public float sliderValue = 1f;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	public float value
	{
		get { return sliderValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (sliderValue == v) return;
			sliderValue = v;
			if (current != null) return;
			current = this;
			EventDelegate.Execute(onChange);
			current = null;
		}
	}
}

public class UIToggle : MonoBehaviour
{
	public static UIToggle current;
	public int group;
	public bool startsActive;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool mIsActive = true;
	bool mStarted;

	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		// Once started, turning a grouped toggle off is ignored. NGUI also allows it when
		// optionCanBeNone is set, a field this stub lacks.
		set { if (!mStarted) startsActive = value; else if (group == 0 || value) Set(value); }
	}

	protected void Start()
	{
		mStarted = true;
		mIsActive = !startsActive;
		Set(startsActive);
	}

	void OnClick() { if (enabled) value = !value; }

	void Set(bool state)
	{
		if (mIsActive == state) return;
		if (state && group != 0)
			foreach (UIToggle t in FindObjectsOfType(typeof(UIToggle)))
				if (t != this && t.group == group && t.mStarted) t.Set(false);
		mIsActive = state;
		UIToggle prev = current;
		current = this;
		EventDelegate.Execute(onChange);
		current = prev;
	}
}

public class UIButtonColor : MonoBehaviour
{
	public GameObject tweenTarget;
}

public class UIButton : UIButtonColor
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick() { if (enabled) EventDelegate.Execute(onClick); }
}

/// <summary>
/// NGUI's UIButtonScale tweens this target's scale on hover and press, but this stub only holds the
/// field; UIButtonColor likewise never tints its target here.
/// </summary>
public class UIButtonScale : MonoBehaviour
{
	public Transform tweenTarget;
}
