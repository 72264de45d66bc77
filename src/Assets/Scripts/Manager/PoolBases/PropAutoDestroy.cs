using UnityEngine;

public class PropAutoDestroy : MonoBehaviour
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
		if(ps && !ps.IsAlive())
		{
			// Clear(true) also empties child particle systems before the prop is handed to
			// PropsSystem.
			ps.Clear(true);
			Singleton<PropsSystem>.Instance.DestoryProp(this.gameObject);
		}
	}
}
