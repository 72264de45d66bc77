/*
 * Straight-flying pooled missile: FixedUpdate moves it forward, while Update ends it after
 * lifeTime seconds. A hit on an enemy car or the ball triggers an explosion and despawn.
 * Subclasses can change the path by overriding Move, and Init must run after each spawn.
 */
using UnityEngine;

public class SimpleMissile : MonoBehaviour
{
	internal GameObject owner;
	public float speed = 50;
	public float lifeTime = 3;
	
	protected Transform myTransform;
	private CarBase ownerCar;
	protected Rigidbody mRigidbody;
	private float spawnTime;
	
	void Awake ()
	{
		myTransform = transform;
	}
	
	public virtual void Init (GameObject o)
	{
		owner = o;
		ownerCar = o.GetComponent<CarBase>();
		spawnTime = Time.time;
		mRigidbody = rigidbody;
	}
	
	void Update ()
	{
		if (Time.time > spawnTime + lifeTime)
		{
			LifeEnd ();
			return;
		}
	}

	void FixedUpdate ()
	{
		// Clearing velocity each physics step leaves Move as the only motion.
		mRigidbody.velocity = Vector3.zero;
		Move ();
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
					// Teammates are passed through without ending the missile.
					return;
				}
				other.GetComponent<CarProps>().OnPropAttack(PropType.Missile, owner);
			}
			else if (other.CompareTag("Ball"))
			{
				other.GetComponent<Ball>().HitByExplosion(myTransform.position);
			}
			LifeEnd();
		}
	}
	
	protected virtual void Move ()
	{
		myTransform.Translate(Vector3.forward * speed * Time.deltaTime);
	}
	
	private void LifeEnd ()
	{
		Singleton<CarManager>.Instance.MissileExplosion(myTransform.position);
		PoolManager.Pools["Particle"].Spawn("baoza", myTransform.position);
		Singleton<PropsSystem>.Instance.DestoryProp(gameObject);
	}
}
