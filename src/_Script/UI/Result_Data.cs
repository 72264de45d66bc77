/*
 * Writes one player's match stats into the result row's labels; SetMvp only turns the MVP badge
 * on, and nothing here turns it off.
 */
using UnityEngine;

public class Result_Data : MonoBehaviour
{
    public UILabel nameTxt;
    public UILabel scoresTxt;
    public UILabel goalTxt;
    public UILabel killTxt;
    public UILabel damageTxt;
    public UISprite mvpSprite;

    public void SetData(string name, int score, int goal, int kill , int damage)
    {
        nameTxt.text = name;
        scoresTxt.text = score.ToString();
        goalTxt.text = goal.ToString();
        killTxt.text = kill.ToString();
        damageTxt.text = damage.ToString();
    }

    public void SetMvp()
    {
        mvpSprite.enabled = true;
    }
}
