/*
 * GameWin runs the in-match HUD through GameWinView. Register wires the button handlers and
 * subscribes to the session's time and score events. Gameplay code calls the public methods to
 * switch between the start animation, main HUD, replay and death overlay, and to show props,
 * cooldowns and boost. currentProp decides which aim indicator the prop button shows. lastBoostNum
 * keeps the boost value so it can be redrawn whenever the main HUD returns. leftTime_int and
 * lastShowStopTime cache the last values shown, so the view is touched only when they change.
 * Register must run before Show, since gameView is assigned there.
 */
using UnityEngine;

public class GameWin : WindowBase
{

    internal GameWinView gameView;

    PropType currentProp;
    float lastBoostNum;
    /// <summary>
    /// Starts at -1 so the first whole-second value that is not -1 differs from it and gets drawn.
    /// </summary>
    int leftTime_int = -1;
    int lastShowStopTime = -1;

    public JoystickController joystic
    {
        get
        {
            // Returns null until Register has assigned gameView.
            return gameView != null ? gameView.joystic : null;
        }
    }


    public override void Awake()
    {
        base.Awake();
    }

    public override void Show()
    {
        base.Show();
        SetPlayWin();
        gameView.replayView.SetActiveRecursively(false);

        gameView.animShow.SetActiveRecursively(false);

        gameView.dieGo.SetActiveRecursively(false);
    }

    public void InitGameWin(float t, bool halfMatch)
    {
        // The first-half label is only enabled here when halfMatch is set; this method never
        // disables it.
        ShowLeftTime(t);
        if (halfMatch)
        {
            gameView.firstHalfLabel.enabled = true;
        }
    }

    public void StartSecondHalf()
    {
        // Only the text changes; the label stays enabled from InitGameWin.
        gameView.firstHalfLabel.text = "Second Half";
    }

    public void ShowGameUI(bool vis)
    {
        gameView.mainView.SetActiveRecursively(vis);
    }


    public void EndStartAnim()
    {
        ShowGameUI(true);

        gameView.animShow.SetActiveRecursively(false);
        SetPlayWin();
    }

    public void ShowStartAnim()
    {

        string[] pitchName = new string[4] { "Weststeel Factory", "Highland Arena", "Weststeel Factory-SP", "Highland Arena-SP" };
        // PitchIdx is treated as 1-based: 1 gives the first name and 4 the last. Values outside
        // 1–4 index outside the array.
        int pitch = GlobalData.PitchIdx - 1;

        gameView.animLabel.text = pitchName[pitch];

        gameView.animShow.SetActiveRecursively(true);
        gameView.animItemTweener.PlayForward();
    }

    void SetPlayWin()
    {
        gameView.SetBoostValue(lastBoostNum);
    }

    // Delegate
    protected override void Register()
    {
        // The view is cast first because every handler below uses gameView. The prop button gets
        // onPress, which shows the aim indicator while it is held, and onClick, which fires the
        // prop. The session's time and score events drive the clock and scoreboard.
        gameView = (GameWinView)view;
        UIEventListener.Get(gameView.changeCamBt).onClick += ChangeCamera;
        UIEventListener.Get(gameView.boostBt).onPress += Boost;
        UIEventListener.Get(gameView.propBt).onClick += UseProp;
        UIEventListener.Get(gameView.propBt).onPress += TryUseProp;
        UIEventListener.Get(gameView.pauseBt).onClick += Pause;

        UIEventListener.Get(gameView.replayBg).onClick += StopReplay;
        GameSession session = GameManager.instance.gameSession;
        session.OnGameTimeChange += ShowLeftTime;
        session.OnScoresChange += SetScore;
    }


    public void StopReplay(GameObject go)
    {
        Singleton<Replay>.Instance.StopReplay();
    }

    public void ShowReplayView()
    {
        // The main HUD and death overlay are hidden before the replay view is shown.
        // StopReplayView restores the main HUD and boost display but not the death overlay.
        if (gameView.mainView.active)
        {
            gameView.mainView.SetActiveRecursively(false);
        }
        if (gameView.dieGo.active)
        {
            gameView.dieGo.SetActiveRecursively(false);
        }
        gameView.replayView.SetActiveRecursively(true);
    }

    public void StopReplayView()
    {
        gameView.mainView.SetActiveRecursively(true);
        SetPlayWin();
        gameView.replayView.SetActiveRecursively(false);

    }


    /// <summary>
    /// pressed is true on press and false on release, so the indicator shows only while the button
    /// is held. Missile and Claw use the line bar, Ice and Wave the circle with false, and Mine the
    /// circle with true.
    /// </summary>
    void TryUseProp(GameObject go, bool pressed)
    {
        if (currentProp == PropType.NULL)
        {
            return;
        }
        if (currentProp == PropType.Missile || currentProp == PropType.Claw)
        {
            Singleton<CarManager>.Instance.ShowLineBar(pressed);
        }
        else if (currentProp == PropType.Ice || currentProp == PropType.Wave)
        {
            Singleton<CarManager>.Instance.ShowPropCircle(false, pressed);
        }
        else if (currentProp == PropType.Mine)
        {
            Singleton<CarManager>.Instance.ShowPropCircle(true, pressed);
        }
    }

    void UseProp(GameObject go)
    {
        if (currentProp == PropType.NULL)
        {
            return;
        }
        bool useResult = Singleton<CarManager>.Instance.ClickPropBt();
    }
    void ChangeCamera(GameObject go)
    {
        Singleton<CameraManager>.Instance.ChangeCameraType();
    }

    void Boost(GameObject go, bool isPressed)
    {
        // The pressed state is written to the shared eventData before the event is sent, so
        // listeners can read it.
        Singleton<EventManager>.Instance.eventData.IsBoostBtPressed = isPressed;
        Singleton<EventManager>.Instance.SendEvent(GameEvent.UI_BT_Boost);

    }

    void Pause(GameObject go)
    {
        Singleton<UIManager>.Instance.ChangeToNextWin(WindowName.PauseWin);
        // A time scale of 0 freezes time-scaled gameplay while the pause window is open; nothing
        // in this class sets it back.
        Time.timeScale = 0;
    }

    public override void OnEscape()
    {
        // Escape does nothing during the tutorial or while the main HUD is hidden (start
        // animation, replay, death overlay); otherwise it pauses.
        if (TutorialManager.isInTut)
        {
            return;
        }

        if (!gameView.mainView.active)
        {
            return;
        }
        Pause(null);
    }


    public void ShowLeftTime(float leftTime)
    {
        // Truncation means 59.7 and 59.1 both show 59, so the label updates once per whole second.
        int left = (int)leftTime;
        if (left != leftTime_int)
        {
            gameView.ShowLeftTime(left);
            leftTime_int = left;
        }
    }

    public void SetScore(TeamColor color, int score)
    {
        // Any color other than Blue is drawn on the red side.
        if (color == TeamColor.Blue)
        {
            gameView.ShowBlueNum(score);
        }
        else
        {
            gameView.ShowRedNum(score);
        }
    }

    public void OnBoostValueChange(float playerBoostNum)
    {
        // Stored even while the HUD is hidden, so SetPlayWin can redraw it later.
        lastBoostNum = playerBoostNum;
        if (!gameView.mainView.active)
        {
            return;
        }

        gameView.SetBoostValue(lastBoostNum);
    }

    public void SetPropType(PropType type, int num = 1)
    {
        // The previous prop's indicator is hidden first, in case the button was held when the prop
        // changed.
        if (currentProp == PropType.Missile || currentProp == PropType.Claw)
        {
            Singleton<CarManager>.Instance.ShowLineBar(false);
        }
        else if (currentProp == PropType.Ice || currentProp == PropType.Wave)
        {
            Singleton<CarManager>.Instance.ShowPropCircle(false, false);
        }
        else if (currentProp == PropType.Mine)
        {
            Singleton<CarManager>.Instance.ShowPropCircle(true, false);
        }
        currentProp = type;
        gameView.SetPropIcon(type);
        // With the default num of 1, the cooldown overlay is cleared and the prop animation
        // starts. With 0, the cooldown state is left as it was.
        if (num > 0)
        {
            DisableCD();
        }
    }

    public void StartCD(float endTime, float timeCD)
    {
        // StartCD and DisableCD mirror each other: cooldown shows the board and stops the
        // animation, and ready reverses both and hides the fill.
        gameView.normalPropBoard.enabled = true;
        gameView.propSpriteAnimation.StopShow();
        gameView.StartPropCD(timeCD, endTime);
    }

    public void DisableCD()
    {
        gameView.normalPropBoard.enabled = false;
        gameView.propSpriteAnimation.StartShow();
        gameView.propCD.enabled = false;
    }

    public void ShowIce(bool isVisible)
    {
        gameView.iceTexture.enabled = isVisible;
    }

    public void ShowTimeStop(bool isVisible)
    {
        gameView.timeStopTexture.enabled = isVisible;
    }

    public void SetTut()
    {
        gameView.SetTut(false);
    }

    public void ShowJoystic(bool vis)
    {
        gameView.joystic.SetVisible(vis);
    }
    public void ShowPropBt(bool vis)
    {
        gameView.propBt.SetActiveRecursively(vis);
    }
    public void ShowBoostBt(bool vis)
    {
        gameView.boostBt.SetActiveRecursively(vis);
    }

    public void ShowUIState(GameStateEvent e)
    {
        gameView.ShowUIState(e);
    }

    public void GameOver()
    {
        gameView.GameOver();
    }

    public void ShowStopTime(int t)
    {
        // Skipping repeats matters because each update restarts the label's tweens in the view.
        if (lastShowStopTime == t)
        {
            return;
        }

        lastShowStopTime = t;
        gameView.ShowStopTime(t);
    }

    public void ShowShootRedGoalTip(bool vis)
    {
        gameView.shootRedGoalTips.enabled = vis;
    }

    public void ShowCarDie(float t)
    {
        gameView.dieGo.SetActiveRecursively(true);
        gameView.mainView.SetActiveRecursively(false);
        // The revive countdown receives this window's GameObject and the duration t.
        gameView.reviveCountDown.StartShow(gameObject, t);
    }

    public void EndCarDie()
    {
        // EndCarDie does nothing if the overlay is already hidden, for example after
        // ShowReplayView hid it, so it will not bring back the main HUD during a replay.
        if (!gameView.dieGo.active)
        {
            return;
        }

        gameView.dieGo.SetActiveRecursively(false);
        gameView.mainView.SetActiveRecursively(true);
    }
}
