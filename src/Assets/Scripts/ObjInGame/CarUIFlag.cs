/*
 * Hands out flag markers from a fixed array, one per UseFlag call, and controls a single target
 * arrow. Flags are later matched by the transform they track to toggle their visibility.
 */
using UnityEngine;

public class CarUIFlag : MonoBehaviour
{
	public Ref[] carFlags;
	private int idx = 0;
	
	public TargetArrow targetArrow;
	
	
	public void UseTargetFlag(Transform t,float offeset = 5f)
	{
		targetArrow.Show(t,offeset);
	}
	
	public void HideTargetFlag()
	{
		targetArrow.SetVisible(false);
	}
	
	public Ref UseFlag(Transform t,TeamColor color,float offset)
	{
		
		// Each call takes the next flag in order and nothing here resets idx, so at most
		// carFlags.Length calls can be made.
		carFlags[idx].Show(t,color,offset);
		idx++;
		return carFlags[idx - 1];
	}
	
	public void SetVisible(Transform target,bool visible)
	{
		for(int i = 0; i < carFlags.Length; i++)
		{
			if(carFlags[i].target == target)
			{
				carFlags[i].SetVisible(visible);
			}
		}
	}
}
