/*
 * Pickup whose prop type is set in the inspector; a car entering receives it, and the parent prop
 * spot hides for its cooldown.
 */
using UnityEngine;


public class SpeedSphereTrigger : MonoBehaviour
{
	public PropType type;
	
	
	public void OnTriggerEnter (Collider other)
	{
		if (!gameObject.active)
		{
			return;
		}
		// This effect spawns on every entry, car or not; the player's car gets a second one below.
		PoolManager.Pools["Particle"].Spawn("FuelEffect", transform.position);
		Rigidbody rBody = other.attachedRigidbody;
		if (rBody)
		{
			CarBase mCar = rBody.GetComponent<CarBase> ();
			if (mCar)
			{
				if (mCar.isPlayerCar)
				{
					PoolManager.Pools["Particle"].Spawn("FuelEffect", transform.position);
				}
				transform.GetComponentInParent<PropPos>().OnGetProp();
				mCar.carProps.OnGetProp (type);
			}
		}
	}
}
