/*
 * Central store for props: it rolls which prop a pickup offers from per-pitch probability tables
 * and maps prop types to pooled boxes and button sprite names. It also spawns and despawns prop
 * objects from the Props pool and computes effect durations. The tables and name arrays are
 * indexed by a type's offset from PropType.Shield, so all of them follow the same ten-entry order.
 */
using System;
using UnityEngine;

public class PropsSystem : Singleton<PropsSystem>
{
	public const float Prop_Area = 30;
	public float shieldTime = 10;
	public const string PoolName = "Props";
	
	/// <summary>
	/// Each table holds ten weights in PropType order from Shield and sums to 1; the last type
	/// always has weight 0.
	/// </summary>
	private float[] probability_normal1 = new float[]{ 0.1f, 0.25f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.05f, 0};
	private float[] probability_normal2 = new float[]{ 0.1f, 0.2f, 0.1f, 0.15f, 0.1f, 0.1f, 0.1f, 0.1f, 0.05f, 0};
	private float[] probability_sp1 = new float[]{ 0.05f, 0.2f, 0.1f, 0.15f, 0.05f, 0.15f, 0.1f, 0.15f, 0.05f, 0};
	private float[] probability_sp2 = new float[]{ 0.2f, 0.3f, 0.0f, 0.15f, 0.00f, 0.2f, 0.15f, 0.00f, 0.00f, 0};
	private string[] propsSpriteName = new string[]{ "hudun_anniu", "huojian_anniu", "bingdong_anniu", "chongjibo_anniu", "dingci_anniu",  "gouzhua_anniu", "genzhonghuojian_anniu", "dilei_anniu", "tiemen_anniu", "shijian_anniu"};
	
	/// <summary>
	/// Props the time (in second).
	/// </summary>
	/// <returns>The time.</returns>
	/// <param name="addRatio"> The ratio of additional prop time </param>
	public static float GetPropTime (PropType type, float addRatio)
	{
		// Shield, Ice, Spike, SolidDoor and TimeStop get a 5 s base; other types start at 0.
		float time = 0;
		switch (type)
		{
		case PropType.Shield:
		case PropType.Ice:
		case PropType.Spike:
		case PropType.SolidDoor:
        case PropType.TimeStop:
			time = 5;
			break;
		}
		time += Singleton<CarManager>.Instance.playerLevelData.GetWeaponTime();
		// Example: Shield with weapon time 2 and addRatio 0.5 gives 7 + 3.5 = 10.5 s.
		return time + time * addRatio;
	}
	
	public string GetSpriteName (PropType type)
	{
		return propsSpriteName[(int)type - (int)PropType.Shield];
	}
	
	public void DestoryProp (GameObject go)
	{
		PoolManager.Pools[PoolName].Despawn(go.transform);
	}
	
	public GameObject GetShield ()
	{
		return PoolManager.Pools[PoolName].Spawn("Shield").gameObject;
	}
	
	public GameObject GetMissile ()
	{
		return PoolManager.Pools[PoolName].Spawn("Missile").gameObject;
	}
	
	public GameObject GetSpike ()
	{
		return PoolManager.Pools[PoolName].Spawn("Spike").gameObject;
	}
	
	public GameObject GetIce ()
	{
		return PoolManager.Pools[PoolName].Spawn("Ice").gameObject;
	}

	public GameObject GetWave ()
	{
		return PoolManager.Pools[PoolName].Spawn("Wave").gameObject;
	}

	public GameObject GetMine ()
	{
		return PoolManager.Pools[PoolName].Spawn("Mine").gameObject;
	}

	public GameObject GetSeekMissile ()
	{
		return PoolManager.Pools[PoolName].Spawn("SeekMissile").gameObject;
	}

	public GameObject GetClaw ()
	{
		return PoolManager.Pools[PoolName].Spawn("Claw").gameObject;
	}
	
	public PropType GenRandomProp ()
	{
		float[] probability = null;
		
		// GlobalData.PitchIdx must be 1 to 4; any other value leaves probability null.
		int pitchIdx = GlobalData.PitchIdx;
		switch (pitchIdx)
		{
			case 1:
				probability = probability_normal1;
				break;
			case 2:
				probability = probability_normal2;
				break;
			case 3:
				probability = probability_sp1;
				break;
			case 4:
				probability = probability_sp2;
				break;
				
		}
		
		float rand = UnityEngine.Random.value;
		int propIdx = 0;
		float sum = 0;
		
		// Walks the cumulative weights until they reach the roll. With the first table and a roll
		// of 0.3, the sums are 0.1 then 0.35, so index 1 is picked. If rounding keeps every sum
		// below the roll, index 0 is used.
		for (int i = 0; i < 10; i++)
		{
			sum += probability[i];
			if (sum >= rand)
			{
				propIdx = i;
				break;
			}
		}
		return (PropType)(propIdx + (int)PropType.Shield);
	}
	
	public Transform GetPropBox (PropType type)
	{
		string[] names = new string[]{"Prop_Shield", "Prop_Missile", "Prop_Ice", "Prop_Wave", "Prop_Spike", "Prop_Claw", "Prop_SeekMissile", "Prop_Mine", "Prop_SolidDoor", "Prop_TimeStop"};
		int idx = (int)type - (int)PropType.Shield;
		return PoolManager.Pools["PropBox"].Spawn(names[idx]);
	}
	
	public void DestoryPropBox(Transform t)
	{
		PoolManager.Pools["PropBox"].Despawn(t);
	}
}
