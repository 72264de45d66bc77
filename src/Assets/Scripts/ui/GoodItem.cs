/*
 * Store item button that shows its amount as "+N" when a label is set and passes goodID to
 * Platform.buyGood when clicked.
 */
using UnityEngine;

public class GoodItem : MonoBehaviour {
	public int goodID;
	public UILabel goodNumLabel;
	public GameObject bt;
	public int goodNum = 10;
	
	public void Awake () {
		if (goodNumLabel != null) {
			goodNumLabel.text = "+"+goodNum;
		}
		UIEventListener.Get (bt).onClick += OnClick;
	}

	public void OnClick(GameObject go) {
		Platform.buyGood (goodID);
	}
}
