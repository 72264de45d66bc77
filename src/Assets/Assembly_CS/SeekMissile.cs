/*
 * Homing missile launched by Init. It first flies forward until it climbs to height max(8,
 * start+3), then steers toward the target each frame at 1.5 times speed. It stops when it hits
 * something or once one second has passed since spawn, counting the climb. With no target after
 * the climb, it explodes at once. Every end goes through LifeEnd, which stops the coroutine before
 * returning the object to the pool.
 */
using UnityEngine;
using System.Collections;

public class SeekMissile : MonoBehaviour
{
	const float lifeTime = 1;
	internal GameObject owner;
	public GameObject explosionPrefab;
	
	private CarBase ownerCar;
	private Transform mTransform;
	private Transform target;
	private float spawnTime;
	public float speed = 50;
	public float seekPrecision = 2;
	
	void Awake()
	{
		mTransform = transform;
	}
	
	public virtual void Init (GameObject o, Transform pTarget)
	{
		owner = o;
		ownerCar = o.GetComponent<CarBase>();
		target = pTarget;
		spawnTime = Time.time;
		StartCoroutine (MoveSeq ());
	}
	
	IEnumerator MoveSeq ()
	{
		float maxHigh = Mathf.Max (8, (mTransform.position.y + 3));
		while (mTransform.position.y < maxHigh)
		{
			mTransform.Translate (Vector3.forward * speed * Time.deltaTime);
			yield return null;
		}
		if (target == null)
		{
			LifeEnd ();
			yield break;
		}
		float t = 0;
		while (true)
		{
			if (Time.time > spawnTime + lifeTime)
			{
				LifeEnd ();
				yield break;
			}
			Vector3 targetPos = target.position;
			// The missile aims 0.2 above the target's pivot.
			targetPos.y += 0.2f;
			Vector3 targetDir = targetPos - mTransform.position;
			Quaternion targetQ = Quaternion.LookRotation(targetDir);
			t += Time.deltaTime * seekPrecision;
			// t grows by deltaTime*seekPrecision, so with precision 2 the turn becomes a full snap
			// to the target after 0.5 s.
			mTransform.rotation = Quaternion.Lerp(mTransform.rotation, targetQ, t);
			mTransform.Translate(Vector3.forward * speed * Time.deltaTime * 1.5f);
			yield return null;
		}
	}
	
	void OnCollisionEnter (Collision collision)
	{
		if (!gameObject.active)
		{
			return;
		}
		GameObject other = collision.gameObject;
		if (other != owner)
		{
			if (other.CompareTag("Car"))
			{
				if (other.GetComponent<CarBase>().teamColor == ownerCar.teamColor)
				{
					// Hitting a teammate leaves the missile flying.
					return;
				}
				other.GetComponent<CarProps>().OnPropAttack(PropType.Missile, owner);
			}
			else if (other.CompareTag("Ball"))
			{
				other.GetComponent<Ball>().HitByExplosion(mTransform.position);
			}
			LifeEnd();
		}
	}
	
	void LifeEnd ()
	{
		// Stopping coroutines first keeps MoveSeq from running on the despawned object.
		StopAllCoroutines ();
		Singleton<CarManager>.Instance.MissileExplosion(mTransform.position);
		PoolManager.Pools["Particle"].Spawn("baoza", mTransform.position);
		Singleton<PropsSystem>.Instance.DestoryProp(gameObject);
	}
}
