using UnityEngine;

public class ParticleAutoDestroy : MonoBehaviour
{
	private ParticleSystem ps;
	
	// Use this for initialization
	void Start ()
	{
		ps = particleSystem;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Destroys the whole object once every particle has finished.
		if(ps && !ps.IsAlive())
		{
			
			GameObject.Destroy(gameObject);
		}
	}
}
