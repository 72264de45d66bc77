/*
 * Displays a boost bottle filled to a 0 to 1 fraction, activating it on demand and showing the
 * full effect above 0.99; Hide deactivates it.
 */
using UnityEngine;

/// <summary>
/// BoostBottle.cs
/// boost inside different bottle
/// </summary>
public class BoostBottle : MonoBehaviour {
	public GameObject fullEffectObj;
	public UISprite boostSprite;
	
	public void Show(float value)
	{
		if (!gameObject.active)
		{
			gameObject.SetActiveRecursively(true);
		}
		
		boostSprite.fillAmount = value;
		if (value > 0.99f)
		{
			fullEffectObj.active = true;
		}
		else
		{
			fullEffectObj.active = false;
		}
	}
	
	public void Hide()
	{
		if (gameObject.active)
		{
			gameObject.SetActiveRecursively(false);
		}
	}
}
