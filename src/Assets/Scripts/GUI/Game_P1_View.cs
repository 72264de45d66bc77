/*
 * GameWinView is the in-match HUD's set of serialized references, plus the logic that formats
 * them. The clock is built as m:ss with a reused StringBuilder, and each team's score is drawn as
 * one or two digit sprites from name tables. The prop cooldown is a radial fill driven by a named
 * coroutine, and the boost gauge swaps its logo at the empty and full ends. State banners are
 * shown by restarting their tweens. Its only state is the cooldown timing and the cached builder;
 * GameWin calls into it.
 */
using UnityEngine;
using System.Collections;

using System.Text;

public class GameWinView : WindowView {


    public GameObject gamePlayView;
    public GameObject boostBt;
    public GameObject changeCamBt;
    public GameObject pauseBt;
    public GameObject changeBt;

    public GameObject propBt;
    public JoystickController joystic;

    public UISprite[] redNumSprites;

    public UISprite[] blueNumSprites;
    /// <summary>
    /// Each table is indexed by digit, so entry 7 is the sprite for 7.
    /// </summary>
    string[] redNumSpriteName = new string[10] { "R0", "R1", "R2", "R3", "R4", "R5", "R6", "R7", "R8", "R9" };
    string[] blueNumSpriteName = new string[10] { "B0", "B1", "B2", "B3", "B4", "B5", "B6", "B7", "B8", "B9" };

    public UILabel time;

    /// <summary>
    /// Reused for every clock update and cleared by setting Length to 0, avoiding a new builder per
    /// call.
    /// </summary>
    StringBuilder sb = new StringBuilder(16);

    public UISprite propIcon;

    public UITexture iceTexture;
    public UISprite timeStopTexture;
    public UISprite propCD;
    public GameObject mainView;

    # region replay
    public GameObject replayView;
    public GameObject replayBg;


    #endregion
    public UISprite uiStateSprite;
    public UISprite uiStateSprite2;
    /// <summary>
    /// Indexed by (int)GameStateEvent in ShowUIState, so the enum's values must follow this order
    /// of 13 names.
    /// </summary>
    string[] uiStateSpriteName = new string[13] { "1", "2", "3", "FIRST TOUCH01", "KILL01", "DOUBLE KILL01", "TRIPLE KILL01", "PANTTA KILL01", "ULTRA KILL01", "GODLIKE01", "ACE01", "GOAL01", "go" };
    public UISprite gameOverSprite;

    public ShowBroken broken;

    public SpriteAnimation propSpriteAnimation;

    public UISprite normalPropBoard;

    public UILabel timeStopLabel;

    public UISprite shootRedGoalTips;


    public GameObject animShow;
    public UILabel animLabel;
    public UITweener animItemTweener;

    public GameObject dieGo;
    public UILabel dieCountDown;
    public ReviveCountDown reviveCountDown;
    public UISprite boostFill;
    public UISprite boostFull;
    public UISprite boostLogo;
    public TweenAlpha gameOverTw;

    public UILabel firstHalfLabel;

    public void ShowLeftTime(int time_s)
    {
        sb.Length = 0;
        // Example: 125 seconds gives 2 and 05, displayed as "2:05".
        sb.Append(time_s / 60);
        sb.Append(":");
        sb.Append((time_s % 60).ToString("00"));
        time.text = sb.ToString();
    }


    public void ShowRedNum(int num)
    {
        // Scores are capped at 99. For 47, sprite 0 gets the ones digit R7, and sprite 1 is
        // enabled with the tens digit R4.
        if (num > 99)
        {
            num = 99;
        }

        bool isTwoNum = num > 9;
        if (isTwoNum)
        {
            int bitTwo = num / 10;
            int bitOne = num % 10;
            redNumSprites[0].spriteName = redNumSpriteName[bitOne];
            redNumSprites[1].enabled = true;
            redNumSprites[1].spriteName = redNumSpriteName[bitTwo];
        }
        else
        {
            redNumSprites[0].spriteName = redNumSpriteName[num];
        }
    }

    public override void Show()
    {
        base.Show();
        // Unity stops coroutines when a GameObject is deactivated, so a cooldown still marked by
        // an enabled propCD is restarted here.
        if (propCD.enabled)
        {
            StartCoroutine("CoCD");
        }
    }
    float cdTime, endTime;
    public void StartPropCD(float cdTime, float endTime)
    {
        // The coroutine is started by name so it can be stopped by name. It is stopped only when
        // propCD is enabled, meaning a cooldown was running.
        if (propCD.enabled)
        {
            StopCoroutine("CoCD");
        }

        this.cdTime = cdTime;
        this.endTime = endTime;
        StartCoroutine("CoCD");

    }


    IEnumerator CoCD()
    {
        propCD.enabled = true;
        while (Time.time < endTime)
        {
            // The fill is the remaining time divided by the full cooldown. For example, cdTime 5
            // with 2 s left gives 0.4. The loop ends at endTime but leaves propCD enabled;
            // EndPropCD or GameWin.DisableCD hides it.
            propCD.fillAmount = Mathf.Clamp01((endTime - Time.time) / cdTime);
            yield return null;
        }
    }

    public void EndPropCD()
    {
        propCD.enabled = false;
    }

    public void ShowBlueNum(int num)
    {
        if (num > 99)
        {
            num = 99;
        }

        bool isTwoNum = num > 9;
        if (isTwoNum)
        {
            int bitTwo = num / 10;
            int bitOne = num % 10;
            blueNumSprites[0].spriteName = blueNumSpriteName[bitOne];
            blueNumSprites[1].enabled = true;
            blueNumSprites[1].spriteName = blueNumSpriteName[bitTwo];
        }
        else
        {
            blueNumSprites[0].spriteName = blueNumSpriteName[num];
        }
    }

    public void SetBoostValue(float v)
    {
        // Below 0.01 the logo switches to the second sprite. It switches back only when the
        // previous fill, read before being overwritten below, was under 0.05.
        if (v < 0.01f)
        {
            boostLogo.spriteName = "jiashu_anniu2";
        }
        else if (boostFill.fillAmount < 0.05f)
        {
            boostLogo.spriteName = "jiashu_anniu";
        }

        boostFill.fillAmount = v;
        if (v > 0.99f)
        {
            boostFull.enabled = true;
        }
        else
        {
            boostFull.enabled = false;
        }
    }


    public void SetPropIcon(PropType type)
    {
        if(type == PropType.NULL)
        {
            propIcon.enabled = false;
            return;
        }

        propIcon.enabled = true;
        propIcon.spriteName = Singleton<PropsSystem>.Instance.GetSpriteName(type);
    }

    public void SetTut(bool visible)
    {
        joystic.SetVisible(visible);
        boostBt.SetActiveRecursively(visible);
        propBt.SetActiveRecursively(visible);
        pauseBt.SetActiveRecursively(visible);
        changeCamBt.SetActiveRecursively(visible);
    }

    public void ShowCountDown(int num)
    {
        uiStateSprite.spriteName = num.ToString();
    }

    public void ShowUIState(GameStateEvent e)
    {
        UISprite sprite = null;
        // Events up to Three use the first sprite and later ones the second. Every tween on that
        // sprite is reset and replayed, so a repeated event animates again.
        if (e <= GameStateEvent.Three)
        {
            sprite = uiStateSprite;
        }
        else
        {
            sprite = uiStateSprite2;
        }
        sprite.spriteName = uiStateSpriteName[(int)e];
        GameTools.AdjustSprite(sprite, 800);



        UITweener[] tws = sprite.GetComponents<UITweener>();
        for (int i = 0; i < tws.Length; i++)
        {
            tws[i].ResetToBeginning();
            tws[i].PlayForward();
        }
    }

    public void GameOver()
    {
        // Unlike the other banners, these tweens are played forward without a reset.
        UITweener[] tws = gameOverSprite.GetComponents<UITweener>();
        for (int i = 0; i < tws.Length; i++)
        {
            tws[i].PlayForward();
        }

        gameOverTw.PlayForward();
    }

    public void ShowStopTime(int timeLeft)
    {
        timeStopLabel.text = timeLeft.ToString();
        UITweener[] tws = timeStopLabel.GetComponents<UITweener>();
        for (int i = 0; i < tws.Length; i++)
        {
            tws[i].ResetToBeginning();
            tws[i].PlayForward();
        }
    }
}
