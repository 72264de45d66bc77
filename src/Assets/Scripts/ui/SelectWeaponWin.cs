/*
 * Lists ten weapon items under the first item's parent. On the first Show, the prefab row becomes
 * slot 0 and nine clones are stacked below it. Every Show, and every ChildChange call,
 * re-initialises all ten rows with their index.
 */
using UnityEngine;

public class SelectWeaponView : WindowView
{
	public GameObject closeBt;
	
	public Transform firstItem;
	
	internal WeaponItem[] weaponItems;
}

public class SelectWeaponWin : WindowBase
{
	internal SelectWeaponView gameView;
	
	protected override void Register ()
	{
		base.Register ();
		
		gameView = (SelectWeaponView)(this.view);
		
		UIEventListener.Get (gameView.closeBt).onClick += OnClose;
	}
	
	public override void Show ()
	{
		base.Show ();
		
		Transform parent = gameView.firstItem.parent;
		
		// The rows are cached on the view, so cloning runs only on the first Show.
		if (gameView.weaponItems == null) {
			gameView.weaponItems = new WeaponItem[10];
			gameView.weaponItems[0] = gameView.firstItem.GetComponent<WeaponItem>();
			
			for (int i = 1; i < 10; i++) {
				Transform item = GameObject.Instantiate (gameView.firstItem) as Transform;
				item.parent = parent;
				// The rows are spaced 88 units apart downward, so the last row (i = 9) sits at y =
				// -792.
				item.localPosition = new Vector3 (0,
				                                  - 88 * i,
				                                  0);
				// The scale is reset to one after reparenting so clones keep the template size.
				item.localScale = Vector3.one;
				
				gameView.weaponItems[i] = item.GetComponent<WeaponItem>();
			}
		}
		UpdateChild ();
	}
	
	void UpdateChild ()
	{
		for (int i =0 ; i < 10 ; i++ ) {
			gameView.weaponItems[i].Init (i);
		}
	}
	
	public void ChildChange ()
	{
		UpdateChild ();
	}
	
	void OnClose (GameObject go)
	{
		Hide ();
	}
	
}
