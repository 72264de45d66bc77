/*
 * Pooled claw projectile that flies straight forward for lifeTime seconds after Init. On touching
 * anything but its owner, it grabs an enemy car or the ball, then returns to the pool with a burst
 * effect. Init must run after each spawn to reset the owner and the spawn clock.
 */
using UnityEngine;

public class Claw:MonoBehaviour
{
	internal GameObject owner;
	public float speed = 50;
	public float lifeTime = 5;
	
	private CarBase ownerCar;
	private Transform mTransform;
	private Transform target;
	private float spawnTime;

	void Awake()
	{
		mTransform = transform;
	}
	
	public virtual void Init (GameObject o)
	{
		owner = o;
		ownerCar = o.GetComponent<CarBase>();
		spawnTime = Time.time;
	}
	
	void Update()
	{
		// Velocity is cleared each frame so only the Translate below moves the claw.
		rigidbody.velocity = Vector3.zero;
		if (Time.time > spawnTime + lifeTime)
		{
			LifeEnd ();
			return;
		}
		mTransform.Translate(Vector3.forward * speed * Time.deltaTime);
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
				if (other.GetComponent<CarBase>().teamColor != ownerCar.teamColor)
				{
					other.GetComponent<CarProps>().OnPropAttack(PropType.Claw, owner);
				}
			}
			else if (other.CompareTag("Ball"))
			{
				other.GetComponent<Ball>().OnClaw(owner);
			}
			// Any non-owner contact, including a teammate, ends the claw.
			LifeEnd();
		}
	}
	
	void LifeEnd ()
	{
		Singleton<PropsSystem>.Instance.DestoryProp(gameObject);
		PoolManager.Pools["Particle"].Spawn("baoza", mTransform.position);
	}
}
