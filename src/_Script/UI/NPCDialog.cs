/*
 * Runs the tutorial's speech dialog and its button-highlight steps, and both report back to
 * TutorialManager when they finish. ShowDialog picks a segment of the dialog array through
 * dialogMap. _ShowDialog draws the current line and the speaker's portrait. Each click on
 * bgCollider calls NextDialog until the segment ends. HighLightBt picks a target button in another
 * window, moves it into showPanel beside the pointing hand and waits for a click, after which
 * FinishedClick puts the target and showPanel back. target and showPanel's parent carry the state
 * from HighLightBt to FinishedClick, so a highlight is expected to finish before another starts.
 */
using UnityEngine;

public class NPCDialog : MonoBehaviour
{
    public UILabel dialogContent;
    public UITexture[] npcs;
    public GameObject content;
    public GameObject bgCollider;
    public Transform showPanel;
    public UISprite hand;
    public UISprite showBg;
    public UISprite tipBg;
    public UILabel tipLabel;
    /// <summary>
    /// One entry per tutorial utterance, shown in order; ShowDialog plays a contiguous run of them.
    /// </summary>
    private string[] dialog = new string[]{
        "Hey, brave stranger!",
        "We're both your teammates and Welcome to death with us! Ha ha ha",
        "Less of your nonsense... Just teach him the basic operations so we probably won't die so fast.",
        "(Whisper)I don't like him, but he's right. DRAG THE BUTTON AND MOVE YOUR CAR to that area first.",
        "Hold on, the opponent car is coming. It's a good chance to kill him. TAP WEAPON BUTTON to shoot him with rocket-bomb.",
        "Nice! I know you can do it!  RUSH to the ball and hit it to the goal!",
        "Good job bro! It's a good start!",
        "Yeah, maybe we can die later. Let's go to the garage and try something different.",
        "We should get something a symbol for our team. Here is all the money for both of us,we can afford the cheapest.",
        "Now,everything is ready. We are going to do it.",
        "I'm scard and I'm going to cry...",
        "Knock it off. The black god Martin will catch you.",
        "Ha ha ha,I will catch him first! Good luck to us!",
        "This is your level. You can upgrade level by finish match. The higher your level the stronger you will be.",
        "Yeah, the stronger you will be!",
        "Welcome to the vegas!",
        "This is a magic machine, you can win everything include cars,tires,propellers,decoration,weapons and other thing rare. ",
        "It cost 1 coin a times!",
        "This is another competition rules. There are 9 balls in the ground, the team with more goals wins.",
        "Wow,I love this game! I will score all 9 balls!",
        "This is another competition rules.",
        "It's NO BALL in the match, all you have to do is LIVE TO THE LAST or KILL ALL YOUR OPPONENTS.",
        "The blue power grid will foce you to ballte in smaller field.",
        "I don't know which idiot set the rules, but I hate him!"
    };
    /// <summary>
    /// Speaker for each entry of dialog, index for index: 1 shows npcs[0] and any other value shows
    /// npcs[1]. It must stay as long as dialog.
    /// </summary>
    private int[] npcIndex = new int[]{
        1, 1, 2, 1, 2,
        1, 1, 2, 2, 2,
        1, 2, 1, 2, 1,
        1, 1, 1, 2, 1,
        2, 2, 2, 1
    };
    private int[] dialogMap = new int[]{
        0, 4, 5, 6,
        9, 13, 15, 18,
        20
    };

    private int dialogIdx;
    /// <summary>
    /// Index into dialog of the line now on screen; NextDialog advances it.
    /// </summary>
    private int currentIdx;
    /// <summary>
    /// Exclusive end of the running segment; reaching it closes the dialog.
    /// </summary>
    private int dialogEndIdx;
	void Awake () {
        // Every click on the background advances the dialog, so the collider acts as the continue
        // button.
        UIEventListener.Get(bgCollider).onClick += NextDialog;
	}
	
    /// <summary>
    /// Expects idx from 1 to dialogMap.Length; 0 or anything larger indexes outside dialogMap. For
    /// example, idx 4 sets currentIdx to 6 and the end to 9, so three lines play.
    /// </summary>
    public void ShowDialog(int idx)
    {
        currentIdx = dialogMap[idx - 1];
        // The last segment has no following start entry, so it runs to the end of dialog.
        if (idx == dialogMap.Length)
        {
            dialogEndIdx = dialog.Length;
        }
        else
        {
            dialogEndIdx = dialogMap[idx];
        }
        _ShowDialog();
    }
    private Transform target;
    private int currentShowIdx;

    /// <summary>
    /// Draws only what currentIdx points at and does not check dialogEndIdx; NextDialog checks it
    /// before calling here.
    /// </summary>
    private void _ShowDialog()
    {
        // Turns on the whole dialog hierarchy only when it is hidden, so later lines in the same
        // segment just replace the text.
        if (!dialogContent.gameObject.active)
        {
            content.SetActiveRecursively(true);
        }
        dialogContent.text = dialog[currentIdx];
        // Restarts the typing effect so each new line types out from its beginning.
        dialogContent.GetComponent<TypewriterEffect>().Reset();
        // Exactly one portrait stays enabled, matching the speaker of this line.
        if (npcIndex[currentIdx] == 1)
        {
            npcs[0].enabled = true;
            npcs[1].enabled = false;
        }
        else
        {
            npcs[0].enabled = false;
            npcs[1].enabled = true;
        }
    }
    public void HideDialog()
    {
        content.SetActiveRecursively(false);
    }

    /// <summary>
    /// Bound to bgCollider clicks; the GameObject argument is not used.
    /// </summary>
    public void NextDialog(GameObject go)
    {
        currentIdx++;
        // An equality test is enough because currentIdx climbs by one from the segment start and
        // meets dialogEndIdx exactly at the end.
        if (currentIdx == dialogEndIdx)
        {
            HideDialog();
            // TutorialManager is told only after the dialog is hidden, once per segment.
            Singleton<TutorialManager>.Instance.FinishedShowDialog();
        }
        else
        {
            _ShowDialog();
        }
    }

    /// <summary>
    /// The tip box is separate from the dialog text and stays up until HideTips.
    /// </summary>
    public void ShowTips(string content)
    {
        tipBg.enabled = tipLabel.enabled = true;
        tipLabel.text = content;
    }

    public void HideTips()
    {
        tipBg.enabled = tipLabel.enabled = false;
    }
    /// <summary>
    /// Highlights one button for tutorial step idx. Steps 1 to 12 are in the main, garage,
    /// story-mode and weapon windows, and 10003 to 10006 are in the match and result windows. Each
    /// case fetches the window through UIManager and casts its view to the type it expects.
    /// </summary>
    public void HighLightBt(int idx)
    {
        currentShowIdx = idx;
        //show
        Vector3 offDis = Vector3.zero;
        // The hand is placed at the target's position shifted by these offsets, and some cases
        // change them. For example, step 2 lowers Y to -80, steps 4 and 9 raise it to -55, and
        // steps 10005 and 10006 raise it to -50.
        float handOffsetX = 30;
        float handOffsetY = -60;
        switch (idx)
        {
            case 1:
                MainWinView main =(MainWinView)(Singleton<UIManager>.Instance.GetWindowByName(WindowName.MainWin).view);
                target = main.garageBt.transform;
                break;
            case 2:
                handOffsetY -= 20;
                GarageView garage2 = (GarageView)(Singleton<UIManager>.Instance.GetWindowByName(WindowName.GarageWin).view);
                target = garage2.smallBt[3].transform;
                break;
            case 3:
                GarageView garage3 = (GarageView)(Singleton<UIManager>.Instance.GetWindowByName(WindowName.GarageWin).view);
                target = garage3.content[3].GetComponent<ShopItemsCollect>().carItems[0].transform;
                break;
            case 4:
                GarageView garage4 = (GarageView)Singleton<UIManager>.Instance.GetWindowByName(WindowName.GarageWin).view;
                target = garage4.buyBt.transform;
                handOffsetY += 5;
                break;
            case 5:
                // Step 5 also stores tutorial progress 3 in player data; step 8 stores 4.
                Singleton<GameDataManager>.Instance.playerData.tutorialState = 3;
                GarageView garage5= (GarageView)Singleton<UIManager>.Instance.GetWindowByName(WindowName.GarageWin).view;
                target = garage5.matchBt.transform;
                break;
            case 6:
                MainWinView main6 = (MainWinView)Singleton<UIManager>.Instance.GetWindowByName(WindowName.MainWin).view;
                target = main6.storyMode.transform;
                break;
            case 7:
                StoryModeChapterView storyChapter = (StoryModeChapterView)Singleton<UIManager>.Instance.GetWindowByName(WindowName.StoryModeChapterWin).view;
                target = storyChapter.chapterItems[0].transform;
                break;
            case 8:
                StoryModeLevelView storyLevel = (StoryModeLevelView)Singleton<UIManager>.Instance.GetWindowByName(WindowName.StoryModeLevelWin).view;
                target = storyLevel.levelItems[1].transform;
                Singleton<GameDataManager>.Instance.playerData.tutorialState = 4;
                break;
            case 9:
                StoryModeInfoView storyBattle = (StoryModeInfoView)Singleton<UIManager>.Instance.GetWindowByName(WindowName.StoryModeInfoWin).view;
                target = storyBattle.nextBt.transform;
                handOffsetY += 5;
                break;
            case 10:
                StoryModeInfoView storyWeapon = (StoryModeInfoView)Singleton<UIManager>.Instance.GetWindowByName(WindowName.StoryModeInfoWin).view;
                target = storyWeapon.selectWeapon.transform;
                break;
            case 11:
                SelectWeaponView selectWeapon  = (SelectWeaponView)Singleton<UIManager>.Instance.GetWindowByName(WindowName.SelectWeapon).view;
                target = selectWeapon.weaponItems[0].ownBt.transform;
                break;
            case 12:
                SelectWeaponView closeWeapon = (SelectWeaponView)Singleton<UIManager>.Instance.GetWindowByName(WindowName.SelectWeapon).view;
                target = closeWeapon.closeBt.transform;
                hand.transform.parent.localScale = Vector3.one;
                break;
            case 10003:
                GameWinView game3 = (GameWinView)Singleton<UIManager>.Instance.GetWindowByName(WindowName.GameWin).view;
                target = game3.propBt.transform;
                break;
            case 10004:
                GameWinView game4 = (GameWinView)Singleton<UIManager>.Instance.GetWindowByName(WindowName.GameWin).view;
                target = game4.boostBt.transform;
                break;
            case 10005:
                ResultWinView resultWin = (ResultWinView)Singleton<UIManager>.Instance.GetWindowByName(WindowName.ResultWin).view;
                target = resultWin.nextBt.transform;
                handOffsetY += 10;
                break;
            case 10006:
                LevelResultView levelResult = (LevelResultView)Singleton<UIManager>.Instance.GetWindowByName(WindowName.LevelResultWin).view;
                target = levelResult.nextBt.transform;
                handOffsetY += 10;
                break;
        }

        //show hand&lightUp bg
        showPanel.parent = target.transform.parent;
        // Now that showPanel shares the target's original parent, the target moves inside
        // showPanel. FinishedClick later uses showPanel.parent to know where to return it.
        target.parent = showPanel;
        // Read after reparenting, so the position is in showPanel's local space.
        Vector3 pos = target.transform.localPosition;
        pos.y += handOffsetY;
        pos.x += handOffsetX;
        hand.transform.localPosition = pos;
        // Tells the widgets on the target and its children that their parent changed, so they
        // follow the new hierarchy.
        target.GetComponent<UIWidget>().BroadcastMessage("ParentHasChanged", SendMessageOptions.DontRequireReceiver);

        hand.enabled = showBg.enabled = true;
        // Step 10004 does not hook FinishedClick, so clicking that target neither ends the
        // highlight nor notifies TutorialManager from here.
        if (idx != 10004)
        {
            UIEventListener.Get(target.gameObject).onClick += FinishedClick;
        }
    }

    /// <summary>
    /// Undoes HighLightBt in reverse order. The target first returns to showPanel's parent, which
    /// is its original parent, and only then does showPanel return under this object. Doing these
    /// two steps the other way round would lose the original parent.
    /// </summary>
    public void FinishedClick(GameObject go)
    {
        Transform parentTrans = showPanel.parent;
        target.parent = parentTrans;
        target.GetComponent<UIWidget>().BroadcastMessage("ParentHasChanged", SendMessageOptions.DontRequireReceiver);

        showPanel.parent = transform;
        showPanel.localScale = Vector3.one;
        // Unsubscribes so that a later click on the same button does not run this again.
        UIEventListener.Get(target.gameObject).onClick -= FinishedClick;
        hand.enabled = showBg.enabled = false;
        showPanel.gameObject.SetActiveRecursively(true);
        // Notifies TutorialManager, just as NextDialog does at the end of a segment.
        Singleton<TutorialManager>.Instance.FinishedShowDialog();
    }
}
