/*
 * GarageView holds the garage shop screen's serialized references and a few display helpers.
 * SetBPValue writes the BP label with its difference from the current value. ShowItemInfo shows
 * and fills the info panel. ShowBuy sets the price and activates one unitGO entry. SetSlider draws
 * each stat as three overlapping sliders comparing the current value with a candidate.
 */
using UnityEngine;

public class GarageView : WindowView
{

    public GameObject matchBt;

    public GameObject[] smallBt;

    public GameObject[] bigBt;

    public GameObject[] content;

    public ShopItemsCollect[] itemsCollects;
    public UILabel buyNumTxt;

    public GameObject[] unitGO;
    public GameObject buyBt;
    public GameObject ownBt;
    public GameObject equipBt;

    public UILabel itemInfoLabel;
    public UISlider[] slider_yellow;
    public UISlider[] slider_red;
    public UISlider[] slider_blue;
    public UILabel bpLabel;
    public void SetBPValue(int score, int curBP)
    {
        // Example: score 120 with curBP 100 shows "120(-20)", and score 90 with curBP 100 shows
        // "90(+10)".
        if(curBP == score)
        {
            bpLabel.text = score.ToString();
        }
        else if(score > curBP)
        {
            bpLabel.text = score + "(-" + (score - curBP) +")";
        }
        else
        {
            bpLabel.text = score + "(+" + (curBP - score) + ")";
        }
    }

    public void ShowItemInfo(string info)
    {
        ShowItemInfo(true);
        itemInfoLabel.text = info;
    }

    public void ShowItemInfo(bool vis)
    {
        if(itemInfoLabel.gameObject.active == vis)
        {
            return;
        }
        // The label's parent is toggled, so the whole info panel shows or hides, not only the
        // text.
        itemInfoLabel.transform.parent.gameObject.SetActiveRecursively(vis);
    }

    public void ShowBuy(int type, int num)
    {
        buyNumTxt.text = num.ToString();
        // Only the unitGO entry at index type is activated; a type outside the array leaves all of
        // them hidden.
        for(int i = 0, len = unitGO.Length; i < len; i++)
        {
            if(i == type)
            {
                unitGO[i].SetActiveRecursively(true);
            }
            else
            {
                unitGO[i].SetActiveRecursively(false);
            }
        }
    }

    public void SetSlider(int idx, float cur, float d)
    {
        // For a gain, yellow shows cur, blue shows cur + d and red is zeroed. For a loss, yellow
        // shows cur + d, red shows cur and blue is zeroed. Example: cur 0.6 and d -0.2 give yellow
        // 0.4 and red 0.6.
        if (d >= 0)
        {
            slider_yellow[idx].value = cur;
            slider_blue[idx].value = cur + d;
            slider_red[idx].value = 0;
        }
        else if (d < 0)
        {
            slider_yellow[idx].value = cur + d;
            slider_blue[idx].value = 0;
            slider_red[idx].value = cur;
        }

    }
}
