/*
 * Rules picker that refreshes the arena picker after each change, once the base class has updated
 * currentSelectedIdx.
 */
using UnityEngine;

public class SelectRulesButton : SelectButtons
{
    public SelectArenaButton arenaBts;

    public override void LeftButtonClick()
    {
        base.LeftButtonClick();
        arenaBts.OnSelectRulesBtChange();
    }

    public override void RightButtonClick()
    {
        base.RightButtonClick();
        arenaBts.OnSelectRulesBtChange();
    }
}
