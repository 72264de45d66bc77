/*
 * Shows one quest row in one of three states chosen by type. Each state leaves exactly one of the
 * reward count, claim button and done marker active.
 */
using UnityEngine;

public class QuestItem : MonoBehaviour
{
    public UILabel contentLabel;
    public GameObject doneObj;
    public GameObject getBt;
    public GameObject rewardObj;
    public UILabel  rewardNum;
    public UILabel getNum;
    public UILabel progressLabel;

    internal int num;

    /// <summary>
    /// type 0 shows value as the pending reward, 1 shows it on the claim button, and any other
    /// value marks the quest done. The row activates itself first if it is hidden.
    /// </summary>
    public void ShowContent(string content, int type, int value = 0 , string progressTxt  = "")
    {
        if (!this.gameObject.active)
        {
            this.gameObject.SetActiveRecursively(true);
        }
        progressLabel.text = progressTxt;
        contentLabel.text = content;
        if(type == 0)//进行中
        {
            contentLabel.color = new Color(137 / 255.0f, 123 / 255.0f, 94 / 255.0f, 1);// 897b5e
            rewardNum.text = "x" + value.ToString();
            rewardObj.SetActiveRecursively(true);
            doneObj.SetActiveRecursively(false);
            getBt.SetActiveRecursively(false);
        }
        else if(type == 1)//可领取
        {
            contentLabel.color = new Color(40 / 255.0f, 139 / 255.0f, 237 / 255.0f, 1);//288bed
            // num is only written here, so it holds the amount from the last claimable state
            // shown.
            num = value;
            getNum.text = "x" + value.ToString();
            rewardObj.SetActiveRecursively(false);
            doneObj.SetActiveRecursively(false);
            getBt.SetActiveRecursively(true);
        }
        else
        {
            contentLabel.color = new Color(137 / 255.0f, 123 / 255.0f, 94 / 255.0f, 1);// 897b5e
            rewardObj.SetActiveRecursively(false);
            doneObj.SetActiveRecursively(true);
            getBt.SetActiveRecursively(false);
        }
    }

}
