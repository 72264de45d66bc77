/*
 * Popup that shows one or two reward icons with names, replays its tween on each show and hides
 * when the background is clicked.
 */
using UnityEngine;

public class Reward : MonoBehaviour
{
    public UISprite[] thingSprite;
    public UILabel[] thingNameLabel;
    public Transform[] items;
    public GameObject bgBt;
    public UITweener tw;
    // Use this for initialization
    public void Start ()
    {
        // Starts hidden until one of the Show methods is called.
        this.gameObject.SetActiveRecursively(false);
        UIEventListener.Get(bgBt).onClick += Next;
	}

    private void Next(GameObject go)
    {
        this.gameObject.SetActiveRecursively(false);
    }

    public void ShowReward(bool isThing, string spriteName, string content)
    {
        // Activating recursively also turns items[1] back on, so it is hidden again right after
        // for the single-reward layout.
        this.gameObject.SetActiveRecursively(true);
        tw.ResetToBeginning();
        tw.PlayForward();
        items[1].gameObject.SetActiveRecursively(false);
        items[0].localPosition = Vector3.zero;
        // For non-item rewards, the two currency names are swapped for their icon sprite names;
        // any other name passes through unchanged.
        if (!isThing)
        {
            if (spriteName == "luoshi")
            {
                spriteName = "jinbi01";
            }
            else if (spriteName == "zhuanshi")
            {
                spriteName = "zhuanshi01";
            }
        }
        thingSprite[0].spriteName = spriteName;
        thingNameLabel[0].text = content;
        GameTools.SpriteFitHeight(thingSprite[0], 100);
    }


    public void ShowTwoReward(string spriteName1,string content1,string spriteName2,string content2)
    {
        // Recursive activation brings back items[1] if ShowReward hid it earlier.
        this.gameObject.SetActiveRecursively(true);
        tw.ResetToBeginning();
        tw.PlayForward();
        // Places the two items 100 units either side of center, whereas ShowReward puts a single
        // item at zero.
        items[0].localPosition = new Vector3(-100,0,0);
        items[1].localPosition = new Vector3(100,0,0);
        thingSprite[0].spriteName = spriteName1;
        thingNameLabel[0].text = content1;
        thingSprite[1].spriteName = spriteName2;
        thingNameLabel[1].text = content2;
        GameTools.SpriteFitHeight(thingSprite[0], 100);
        GameTools.SpriteFitHeight(thingSprite[1], 100);
    }
}
