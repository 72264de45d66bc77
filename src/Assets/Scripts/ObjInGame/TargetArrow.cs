using UnityEngine;

// The arrow over what the ball camera looks at (an enemy car, a ball): hovers above it, pointing down at it.
public class TargetArrow : MonoBehaviour
{
	internal Transform target;
	private float offsetY;
	protected Transform mTransform;

	void Awake()
	{
		mTransform = transform;
		if (target == null) {
			SetVisible(false);
		}
	}

	public void Show(Transform t, float offset)
	{
		target = t;
		offsetY = offset;
		SetVisible(true);
		LateUpdate();
	}

	public void SetVisible(bool visible)
	{
		gameObject.SetActiveRecursively(visible);
	}

	protected virtual void LateUpdate()
	{
		if (target == null) {
			return;
		}
		mTransform.position = target.position + Vector3.up * offsetY;
	}
}
