/*
 * Arena picker whose choices depend on the rules picker: rules index 2 allows a single arena, and
 * any other rule allows three.
 */
using UnityEngine;

public class SelectArenaButton : SelectButtons
{
    public SelectRulesButton rulesBt;

    public void OnSelectRulesBtChange()
    {//1.2只有一个球场
        if (rulesBt.currentSelectedIdx == 2)
        {
            selectNum = 1;
            // Fixed to candidate 3, so contentCandidate needs at least four entries.
            currentSelectedIdx = 3;
        }
        else
        {
            selectNum = 3;
            // Wraps the kept index into range, so 3 becomes 0.
            currentSelectedIdx = currentSelectedIdx % selectNum;
        }
        SetContent();
    }

    public override void Start()
    {
        OnSelectRulesBtChange();
    }
}
