/*
 * ExitView holds the exit dialog's two panel groups and three buttons. ExitWin shows the dialog,
 * asks Platform for a small full-screen ad, and polls every 0.2 s whether that ad is visible.
 * While the ad is up, the upper and lower groups move apart; when it goes away, they move back
 * together. showingAD records the last state seen, so the layout changes only on a transition.
 * Hide removes the ad if it is showing and stops the polling. Yes quits the application and No
 * hides the dialog.
 */
using UnityEngine;
using System.Collections;

public class ExitView : WindowView
{

    public Transform upObj;
    public Transform lowerObj;
    public GameObject yesBt;
    public GameObject moreGameBt;
    public GameObject noBt;

}

public class ExitWin : WindowBase
{
    public bool showingAD;
    internal ExitView gameView;
    /// <summary>
    /// Cached so each poll reuses one yield instruction instead of allocating a new one.
    /// </summary>
    private WaitForSeconds wait02s = new WaitForSeconds(0.2f);
    public override void Show()
    {
        base.Show();
        Platform.ShowFullScreenExitSmall();
        showingAD = false;
        StartCoroutine(CheckUpdate_Seq());
    }

    public override void Hide()
    {
        base.Hide();
        if (Platform.IsFullScreenSmallShowing())
        {
            Platform.HideFullScreenSmall();
        }
        StopAllCoroutines();
    }

    IEnumerator CheckUpdate_Seq()
    {
        // Loops until StopAllCoroutines in Hide ends it.
        while (true)
        {
            CheckUpdate();
            yield return wait02s;
        }
    }

    protected override void Register()
    {
        base.Register();

        gameView = (ExitView)view;

        UIEventListener.Get(gameView.yesBt).onClick += YesBtOnClick;
        UIEventListener.Get(gameView.noBt).onClick += NoBtOnClick;
        UIEventListener.Get(gameView.moreGameBt).onClick += MoregameBtOnClick;
    }


    void CheckUpdate()
    {
        // Both checks run on every poll, so an ad that appears and disappears is handled over
        // successive polls in either direction.
        if (!showingAD && Platform.IsFullScreenSmallShowing())
        {
            showingAD = true;
            ShowWithAd();
        };
        if (showingAD && !Platform.IsFullScreenSmallShowing())
        {
            showingAD = false;
            ShowWithoutAd();
        }
    }


    void ShowWithAd()
    {
        gameView.upObj.localPosition = new Vector3(0, 205, 0);
        gameView.lowerObj.localPosition = new Vector3(0, -185, 0);
    }
    void ShowWithoutAd()
    {
        gameView.upObj.localPosition = new Vector3(0, 80, 0);
        gameView.lowerObj.localPosition = new Vector3(0, -50, 0);
    }

    public void YesBtOnClick(GameObject go)
    {
        Application.Quit();
    }

    public void NoBtOnClick(GameObject go)
    {
        Hide();
    }

    public void MoregameBtOnClick(GameObject go)
    {
    }

}
