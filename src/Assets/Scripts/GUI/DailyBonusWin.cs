/// <summary>
/// Daily bonus win.
/// </summary>
using UnityEngine;


/// <summary>
/// DailyBonusWin shows a seven-slot daily reward strip and moves the claim button under today's
/// slot. Show reads the bonus state from Platform and lays out the slots. Claim grants the current
/// slot, opens the reward window and calls Show again so the strip redraws.
/// </summary>
public class DailyBonusWin : WindowBase
{
    internal DailyBonusView gameView;

    /// <summary>
    /// Index into dailyItems of the slot that can be claimed now. Show sets it as day % 7 and Claim
    /// reads it, so Claim depends on the most recent Show.
    /// </summary>
    private int currentDay;

    protected override void Register()
    {
        base.Register();
        gameView = (DailyBonusView)view;

        UIEventListener.Get(gameView.closeBt).onClick += OnClose;
        UIEventListener.Get(gameView.claimBt).onClick += Claim;
    }


    public override void Show()
    {
        base.Show();
        int day = Platform.GetBonusCount();
        // A negative count means nothing can be claimed now. The strip is drawn from the
        // already-got count plus one, and the claim button is hidden. For example, 2 days got
        // gives day 3, which marks items 0–2 as got.
        if (day < 0)
        {
            int daysGot = Platform.GetBonusAlreadyGot();
            SetContent(daysGot + 1, false);
            gameView.claimBt.SetActiveRecursively(false);
        }
        else
        {
            SetContent(day, true);
            gameView.claimBt.SetActiveRecursively(true);

            currentDay = day % 7;
            // Example: day 9 gives currentDay 2, so the button sits at x = 190, under the third
            // item, which SetContent also places at 95 * 2.
            gameView.claimBt.transform.localPosition = new Vector3(95 * currentDay, -135, 0);
        }
    }

    private void SetContent(int day, bool canGet)
    {
        // Items are spaced 95 units apart, and the first day % 7 items are marked got. The last
        // argument to SetState is true only while day is below 7.
        int daysGot = day % 7;
        for (int i = 0, len = gameView.dailyItems.Length; i < len; i++)
        {
            bool got = i < daysGot;
            gameView.dailyItems[i].transform.localPosition = new Vector3(95 * i, 0, 0);
            gameView.dailyItems[i].SetState(i + 1, got, day < 7);
        }
    }

    private void OnClose(GameObject go)
    {
        Hide();
    }

    private void Claim(GameObject go)
    {
        Singleton<AudioManager>.Instance.Reward();
        DailyItem currentItem = gameView.dailyItems[currentDay];
        currentItem.Claim();
        string coinType = "yingbi";
        string iconName = string.Empty;
        // The icon comes from the first sprite when it is the only one or is enabled; otherwise it
        // comes from the second.
        if (currentItem.uiSprite.Length == 1 || currentItem.uiSprite[0].enabled)
        {
            iconName = currentItem.uiSprite[0].spriteName;
        }
        else
        {
            iconName = currentItem.uiSprite[1].spriteName;
        }
        // These two sprite names are swapped for the names the reward window uses; any other name
        // passes through unchanged.
        if (iconName == "luoshi")
        {
            iconName = "jinbi01";
        }
        else if (iconName == "zhuanshi")
        {
            iconName = "zhuanshi01";
        }

        gameView.GetRewardWin().ShowTwoReward(coinType, currentItem.itemNum[0].text, iconName, currentItem.itemNum[1].text);
        Platform.SetBonusCount();
        // Show runs again after the platform count is updated, so the strip and the button reflect
        // the new state.
        Show();
    }
}
