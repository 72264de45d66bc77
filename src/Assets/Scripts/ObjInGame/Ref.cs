using UnityEngine;

// A car's flag: hovers over its car like a TargetArrow, in the team's colour, facing the camera, its bar showing the car's HP. Hidden until CarUIFlag hands it to a car.
public class Ref : TargetArrow
{
	public UISprite flagSprite;
	public UISprite hpSprite;

	public void Show(Transform t, TeamColor color, float offset)
	{
		flagSprite.color = color == TeamColor.Blue ? new Color(0.2f, 0.5f, 1f, 1f) : Color.red;
		SetProgress(1);
		Show(t, offset);
	}

	public void SetProgress(float hp)
	{
		hpSprite.fillAmount = hp;
	}

	protected override void LateUpdate()
	{
		base.LateUpdate();
		if (target != null) {
			mTransform.rotation = Camera.main.transform.rotation;
		}
	}
}
