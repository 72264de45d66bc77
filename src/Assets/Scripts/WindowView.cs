/*
 * Wraps a window's view root, activating or deactivating its whole hierarchy on Show and Hide and
 * exposing the depth of its UIPanels.
 */
using UnityEngine;

public class WindowView : MonoBehaviour
{
	public virtual  int depth{
		get{
			// The getter reads only a panel on this object and returns 100 if there is none.
			UIPanel p = GetComponent<UIPanel>();
			if(p)
			{
				return p.depth;	
			}
			
			Debug.LogError("Can't find panel!");
			return 100;
		}
		set
		{
			
			UIPanel[] all = GetComponentsInChildren<UIPanel>();
			
			if(all.Length == 0)
			{
				Debug.LogError("Can't find panel!");
				return;
			}
			// The first panel found is set to value and every other panel shifts by the same
			// amount, keeping their gaps, e.g. depths 5, 7 and 9 set to 10 become 10, 12 and 14.
			int change = value - all[0].depth;
			all[0].depth = value;
			for(int i = 1; i< all.Length; i++)
			{
				all[i].depth += change;
			}
		}
	}
	
	public virtual void Show()
	{
		gameObject.SetActiveRecursively(true);
	}
	
	public virtual void Hide()
	{
		gameObject.SetActiveRecursively(false);
	}
}
