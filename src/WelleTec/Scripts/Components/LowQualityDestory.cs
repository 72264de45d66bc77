/*
 * Destroys its object on wake when the current quality is at or below minQuality.
 */
using UnityEngine;

public class LowQualityDestory : MonoBehaviour
{
	public Quality minQuality = Quality.Low;
	
	void Awake()
	{
		if(QualityManager.CurrentQuality <= minQuality)
		{
			GameObject.Destroy(gameObject);
		}
	}
}
