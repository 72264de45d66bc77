using UnityEngine;

// The limited-time sale's view: one of its packs, its price and the time left.
public class SaleView : WindowView
{
	public GameObject closeBt;
	public GameObject buyBt;
	public GameObject[] items;//每个促销包的内容
	public CountDownLabel countDown;
	public GameObject leftTimeObj;
	public UILabel salePriceLabel;
	
	public void ShowItem(int idx)
	{
		for (int i = 0; i < items.Length; i++)
		{
			items[i].SetActiveRecursively(i == idx);
		}
	}
}
