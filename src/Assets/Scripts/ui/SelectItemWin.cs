/*
 * Lists six boost items under the first item's parent. On the first Show, the prefab row is reused
 * as slot 0 and five clones are built below it. Every Show, and every ChildChange call, then
 * re-initialises all six rows by index.
 */
using UnityEngine;

public class SelectItemView : WindowView
{
	public GameObject closeBt;
	
	public Transform firstItem;
	
	internal BoostItem[] boostItems;
}

public class SelectItemWin : WindowBase
{
	internal SelectItemView gameView;
	
	protected override void Register ()
	{
		base.Register ();
		
		gameView = (SelectItemView)(this.view);
		
		UIEventListener.Get (gameView.closeBt).onClick += OnClose;
	}
	
	public override void Show ()
	{
		base.Show ();
		
		Transform parent = gameView.firstItem.parent;
		
		// The rows are cached on the view, so cloning happens only once per view.
		if (gameView.boostItems == null) {
			gameView.boostItems = new BoostItem[6];
			gameView.boostItems[0] = gameView.firstItem.GetComponent<BoostItem>();
			
			for (int i = 1; i < 6; i++) {
				Transform item = GameObject.Instantiate (gameView.firstItem) as Transform;
				item.parent = parent;
				// Each clone sits 88 units below the previous one, so row 5 is at y = -440.
				item.localPosition = new Vector3 (0,
				                                  - 88 * i,
				                                  0);
				// The scale is reset after reparenting so clones match the template size.
				item.localScale = Vector3.one;
				
				gameView.boostItems[i] = item.GetComponent<BoostItem>();
			}
		}
		UpdateChild ();
	}
	
	void UpdateChild ()
	{
		for (int i =0 ; i < 6 ; i++ ) {
			gameView.boostItems[i].Init (i);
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
