using UnityEngine;

// A car's flag: hovers over its car in the team's colour, its bar showing the car's HP. Hidden until CarUIFlag hands it to a car.
public class Ref : MonoBehaviour
{
	public UISprite flagSprite;
	public UISprite hpSprite;

	internal Transform target;
	private float offsetY;
	private Transform mTransform;

	void Awake()
	{
		mTransform = transform;
		if (target == null) {
			SetVisible(false);
		}
	}

	public void Show(Transform t, TeamColor color, float offset)
	{
		target = t;
		offsetY = offset;
		flagSprite.color = color == TeamColor.Blue ? new Color(0.2f, 0.5f, 1f, 1f) : Color.red;
		SetProgress(1);
		SetVisible(true);
		LateUpdate();
	}

	public void SetVisible(bool visible)
	{
		gameObject.SetActiveRecursively(visible);
	}

	public void SetProgress(float hp)
	{
		hpSprite.fillAmount = hp;
	}

	void LateUpdate()
	{
		if (target == null) {
			return;
		}
		mTransform.position = target.position + Vector3.up * offsetY;
		mTransform.rotation = Camera.main.transform.rotation;
	}
}
