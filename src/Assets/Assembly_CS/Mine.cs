/*
 * Pooled mine that Init throws in an arc to a spot 8 units ahead along the camera's flattened
 * forward. It explodes when a non-owner rigidbody enters it: live enemy cars take a mine attack,
 * and the ball is knocked by the blast. Init caches components, so it must run before Move or a
 * trigger.
 */
using System;
using UnityEngine;
using System.Collections;

public class Mine : MonoBehaviour
{
	internal GameObject owner;
	
	private CarBase ownerCar;
	private Transform mTransform;
	private Rigidbody mRigidbody;

	public GameObject mineBg;
	
	public void Init (GameObject go)
	{
		mTransform = transform;
		mRigidbody = rigidbody;
		
		owner = go;
		ownerCar = go.GetComponent<CarBase> ();
		Vector3 camForward = Camera.main.transform.forward;
		camForward.y = 0;
		camForward.Normalize();
		Vector3 target = mTransform.position + camForward * 8;
		target.y = 0.5f;
		StartCoroutine (Move (target));
	}
	
	public IEnumerator Move (Vector3 targetPos)
	{
		// The background stays hidden while the mine is in flight.
		mineBg.active = false;
		Vector3 dir = targetPos - mTransform.position;
		dir.y = 0;
		float dist = dir.magnitude;
		dir /= dist;
		float g = 200;
		float t = 0.3f;
		// The upward launch speed is g*t/2 = 30. T = 2/60 + 0.3 ≈ 0.333, so the horizontal speed
		// is dist/T, e.g. 24 for dist 8.
		float T = 2 / (g * t) + t;
		Vector3 speed = dist / T * dir;
		speed.y = g * t * 0.5f;
		float st = Time.time;
		// Translate moves in the mine's local axes; the loop ends once it falls to y 0.1 or below.
		while (mTransform.position.y > 0.1f)
		{
			mTransform.Translate (speed * Time.deltaTime);
			speed.y -= Time.deltaTime * g;
			yield return null;
		}
		mineBg.active = true;
	}
	
	void OnTriggerEnter (Collider c)
	{
		if (!gameObject.active)
		{
			return;
		}
		if(c.attachedRigidbody == null)
		{
			return;
		}
		GameObject target = c.attachedRigidbody.gameObject;
		
		if (target != owner)
		{
			if (target.CompareTag ("Car"))
			{
				CarBase targetCar = target.GetComponent<CarBase> ();
				// Teammates and dead cars leave the mine armed.
				if (targetCar.teamColor == ownerCar.teamColor || targetCar.isDead)
				{
					return;
				}
				target.GetComponent<CarProps>().OnPropAttack(PropType.Mine, owner);
			}
			else if (target.CompareTag("Ball"))
			{
				target.GetComponent<Ball>().HitByExplosion(transform.position);
			}
			LifeEnd();
		}
	}
	
	void LifeEnd ()
	{
		Singleton<CarManager>.Instance.MissileExplosion(mTransform.position);
		PoolManager.Pools["Particle"].Spawn("baoza", transform.position);
		Singleton<PropsSystem>.Instance.DestoryProp(gameObject);
	}
}
