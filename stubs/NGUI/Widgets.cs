// Stand-in for NGUI 3.x widgets and panels (UIRect, UIWidget, UILabel, UISprite, UITexture, UIPanel, UIScrollView, SpringPanel): they keep what the game sets; nothing is drawn.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public GameObject cachedGameObject { get { return gameObject; } }
	public Transform cachedTransform { get { return transform; } }
	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
	public Color color = Color.white;
	public int depth;
	public int width = 100;
	public int height = 100;

	public override float alpha { get { return color.a; } set { color.a = value; } }
	public UIPanel panel { get { return NGUITools.FindInParents<UIPanel>(cachedGameObject); } }

	public void SetDimensions(int w, int h) { width = w; height = h; }
}

public class UILabel : UIWidget
{
	public string text = "";
	/// <summary>
	/// Returns text unchanged in this stub; NGUI gives the text after wrapping and overflow
	/// handling for the label's size.
	/// </summary>
	public string processedText { get { return text; } }
}

public class UISpriteData
{
	public string name;
	public int width, height;
}

public class UISprite : UIWidget
{
	public string spriteName;
	public float fillAmount = 1f;

	/// <summary>
	/// Built anew on every call from this widget's own sprite name and size, and never null; NGUI
	/// looks the sprite up in its atlas and gives null when there is none.
	/// </summary>
	public UISpriteData GetAtlasSprite() { return new UISpriteData { name = spriteName, width = width, height = height }; }
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIDrawCall
{
	public enum Clipping { None, TextureMask, SoftClip, ConstrainButDontClip }
}

public class UIPanel : UIRect
{
	public int depth;
	public float panelAlpha = 1f;
	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
	public Vector2 clipOffset;

	public override float alpha { get { return panelAlpha; } set { panelAlpha = Mathf.Clamp01(value); } }
}

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted }
	public Movement movement = Movement.Horizontal;

	public UIPanel panel { get { return GetComponent<UIPanel>(); } }
	public bool canMoveHorizontally { get { return movement != Movement.Vertical; } }
	public bool canMoveVertically { get { return movement != Movement.Horizontal; } }
}

public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
	public float strength = 10f;

	protected void Update()
	{
		UIPanel p = GetComponent<UIPanel>();
		Vector3 before = transform.localPosition;
		int ms = Mathf.RoundToInt(Mathf.Min(RealTime.deltaTime, 1f) * 1000f);
		Vector3 after = Vector3.Lerp(before, target, 1f - Mathf.Pow(1f - 0.001f * strength, ms));
		if ((after - target).sqrMagnitude < 0.01f) { after = target; enabled = false; }
		transform.localPosition = after;
		if (p != null) p.clipOffset = new Vector2(p.clipOffset.x - (after.x - before.x), p.clipOffset.y - (after.y - before.y));
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}
}
