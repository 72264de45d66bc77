/*
 * Restarts the particle system each time the object is enabled; once no particles are alive, it
 * stops the system and deactivates the whole object hierarchy.
 */
using UnityEngine;

public class ParticleAutoDisable : MonoBehaviour
{
	private ParticleSystem ps;
	private GameObject mGO;
	

	
	void Awake()
	{
		mGO = gameObject;
		ps = particleSystem;
	}
	
	void OnEnable()
	{
		ps.Play();
	}

	// Update is called once per frame
	void Update ()
	{
		if(ps && !ps.IsAlive())
		{
			ps.Stop();
			mGO.SetActiveRecursively(false);
		}
	}
}
