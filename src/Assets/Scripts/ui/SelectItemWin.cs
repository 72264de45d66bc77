using UnityEngine;

public class SelectItemView : WindowView
{
	public GameObject closeBt;
	
	public Transform firstItem;
	
	internal BoostItem[] weaponItems;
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
		
		if (gameView.weaponItems == null) {
			gameView.weaponItems = new BoostItem[6];
			gameView.weaponItems[0] = gameView.firstItem.GetComponent<BoostItem>();
			
			for (int i = 1; i < 6; i++) {
				Transform temp = GameObject.Instantiate (gameView.firstItem) as Transform;
				temp.parent = parent;
				temp.localPosition = new Vector3 (0,
				                                  - 88 * i,
				                                  0);
				temp.localScale = Vector3.one;
				
				gameView.weaponItems[i] = temp.GetComponent<BoostItem>();
			}
		}
		UpdateChild ();
	}
	
	void UpdateChild ()
	{
		for (int i =0 ; i < 6 ; i++ ) {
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
