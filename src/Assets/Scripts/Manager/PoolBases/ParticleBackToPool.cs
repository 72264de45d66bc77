/*
 * Each frame, once the particle system has no live particles, clears it and despawns this
 * transform back into the pool named by poolName.
 */
using UnityEngine;

public class ParticleBackToPool : MonoBehaviour
{
	private ParticleSystem ps;
	
	public string poolName = "Particle";
	
	void Start ()
	{
		ps = particleSystem;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(ps && !ps.IsAlive())
		{
			ps.Clear();
			
			PoolManager.Pools[poolName].Despawn(transform);
		}
	}
}
