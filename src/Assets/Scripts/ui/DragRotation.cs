using UnityEngine;

/// <summary>
/// Attaching this script to an object will make it rotate when dragged with the mouse.
/// </summary>

public class DragRotation : MonoBehaviour
{
	/// <summary>
	/// Whether rotation is allowed only horizontally (around Vector3.up).
	/// </summary>

	public bool OnlyY = true;

	/// <summary>
	/// How fast the object spins when dragged.
	/// </summary>

	public float rotationSpeed = 100f;

	Transform mTransform;
	
	void Awake()
	{
		mTransform = transform;
	}

	void OnDrag (Vector2 delta)
	{
		// Drag is divided by the screen DPI, at least 100, so the same physical drag turns the
		// same amount. E.g. 200 px at 200 dpi with speed 100 turns 100 degrees.
		float scale = Mathf.Max (Screen.dpi, 100f);
		if (NGUITools.GetActive(this)){
			mTransform.Rotate(Vector3.up, -delta.x / scale * rotationSpeed, Space.World);
			if (!OnlyY){
				mTransform.Rotate(Vector3.left, -delta.y / scale * rotationSpeed, Space.World);
			}
		}
	}
}
