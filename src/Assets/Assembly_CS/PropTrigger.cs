/*
 * Offers a randomly chosen prop at a spot. Each enable rolls a type and parents its pooled box
 * here. The first car to drive in gets that type, while the box returns to the pool and the spot
 * hides.
 */
using UnityEngine;


public class PropTrigger : MonoBehaviour
{
	private PropType type;
	private Transform propBox;
	
	public void OnEnable ()
	{
		type = Singleton<PropsSystem>.Instance.GenRandomProp ();
		propBox = Singleton<PropsSystem>.Instance.GetPropBox (type);
		propBox.parent = transform;
		propBox.localPosition = Vector3.zero;
	}
	
	public void OnTriggerEnter (Collider other)
	{
		if (!gameObject.active)
		{
			return;
		}
		Rigidbody rBody = other.attachedRigidbody;
		if (rBody)
		{
			// Rigidbodies without a CarBase are ignored.
			CarBase mCar = rBody.GetComponent<CarBase> ();
			if (mCar)
			{
				if (mCar.isPlayerCar)
				{
					PoolManager.Pools["Particle"].Spawn("WeaponEffect", transform.position);
				}
				Singleton<PropsSystem>.Instance.DestoryPropBox(propBox);
				transform.GetComponentInParent<PropPos>().OnGetProp();
				mCar.carProps.OnGetProp (type);
			}
		}
	}
}
