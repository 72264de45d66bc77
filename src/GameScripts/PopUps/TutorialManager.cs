/*
 * Drives a scripted tutorial as a state machine held in currentState, where each callback checks
 * or sets the state and advances the shared NPC dialog. The match tutorial runs from ShowTeam and
 * FinishedShowTeam through joystick, teammate, missile and boost steps until FinishedLevel. The
 * garage tour runs from ShowGarage through repeated FinishedShowDialog calls up to state 20, and
 * ShowTut covers four one-off tutorials. The static isInTut flag marks a tutorial in progress, and
 * WinAnim reads it to skip its opening tween.
 */
using UnityEngine;
using System.Collections;

public class TutorialManager : Singleton<TutorialManager> {
    /// <summary>
    /// Loaded once by ShowDialog and then reused. Other methods use it without a null check, so
    /// ShowDialog, ShowTut, FinishedShowTeam or ShowGarage must have run first.
    /// </summary>
    NPCDialog
        dialog;

    internal static bool isInTut = false;
    /// <summary>
    /// Step codes: 1 to 20 are the match and garage steps, 100 plus an index is a ShowTut tutorial,
    /// and 10001 and above are waiting or extra steps between them.
    /// </summary>
    int
        currentState;

    public void ShowDialog() {
        // The flag is set even when the dialog already exists, so a repeat call re-enters tutorial
        // mode without loading the UI twice.
        isInTut = true;
        if (dialog != null) {
            return;
        }
        GameObject go = Singleton<UIManager>.Instance.LoadUI("Tut/NPC_Dialog");
        dialog = go.GetComponent<NPCDialog>();
    }


    /// <summary>
    /// Only opens the team screen; the tutorial state machine starts later, in FinishedShowTeam.
    /// </summary>
    public void ShowTeam() {
        isInTut = true;
        Platform.FlurryLogEventMap("guide", "newbie", "1-choose team");
        GameObject go = Singleton<UIManager>.Instance.LoadUI("Tut/TeamInfo");
    }

    public void ShowTut(int idx) {
        ShowDialog();
        // Example: idx 2 gives state 102 and dialog 8; when that dialog finishes,
        // FinishedShowDialog sets hasTut[2] and clears isInTut.
        currentState = 100 + idx;
        dialog.ShowDialog(6 + idx);
    }

    /// <summary>
    /// Advances whichever step the finished dialog belongs to. States not listed, such as 2, 3, 7
    /// or 8, are left unchanged, because those steps end through the other callbacks.
    /// </summary>
    public void FinishedShowDialog() {
        switch (currentState) {
            case 1:
                dialog.ShowTips("Drag left button to move");
                GameManager.instance.gameWin.ShowJoystic(true);
                Singleton<CarManager>.Instance.playerController.StartCar();
                // State 10001 waits for FinishedMoveJoystic, which hides the tip and moves to
                // state 2.
                currentState = 10001;
                break;
            case 4:
                GameManager.instance.gameWin.ShowPropBt(true);
                dialog.ShowTips("Hold and launch the Missile");
                currentState = 5;
                break;
            case 6:
                Singleton<CarManager>.Instance.redTeamC[1].HideCar();
                GameManager.instance.gameWin.ShowJoystic(true);
                GameManager.instance.FinishedTut();
                Singleton<PitchManager>.Instance.pitchInfo.ChangeDoorToNormal(TeamColor.Red);
                currentState = 10002;
                break;
            // State 10005 is set by AfterCloseRate; the next finished dialog highlights button
            // 10006, and state 10006 then stays as it is.
            case 10005:
                dialog.HighLightBt(10006);
                currentState = 10006;
                break;
            case 10006:
                break;
            case 9:
                dialog.HighLightBt(1);
                currentState = 10;

                break;
            case 10:
                dialog.HighLightBt(2);
                currentState = 11;

                break;
            case 11:
                Platform.FlurryLogEventMap("guide", "newbie", "8- enter  garage");
                dialog.HighLightBt(3);
                currentState = 12;
                break;
            case 12:
                dialog.HighLightBt(4);
                currentState = 13;
                break;
            case 13:
                // This is the third tutorialState value, after 1 in FinishedShowTeam and 2 in
                // FinishedLevel.
                Singleton<GameDataManager>.Instance.playerData.tutorialState = 3;
                dialog.ShowDialog(5);
                currentState = 14;
                break;
            case 14:
                Platform.FlurryLogEventMap("guide", "newbie", "9 - buy");
                currentState = 15;
                dialog.HighLightBt(5);
                break;
            case 15:
                dialog.HighLightBt(6);
                currentState = 16;
                break;
            case 16:
                dialog.HighLightBt(7);
                currentState = 17;
                // Sets weaponID to -1 so that no weapon is equipped; WeaponItem.Init compares rows
                // against this value.
                Singleton<GameDataManager>.Instance.playerData.weaponID = -1;
                break;
            case 17:
                dialog.HighLightBt(8);
                currentState = 18;
                break;
            case 18:
                dialog.HighLightBt(10);
                // States 10017 and 10018 sit between 18 and 19 and highlight buttons 11 and 12
                // before button 9.
                currentState = 10017;
                break;
            case 10017:
                dialog.HighLightBt(11);
                currentState = 10018;
                break;
            case 10018:
                dialog.HighLightBt(12);
                currentState = 19;
                break;
            case 19:
                dialog.HighLightBt(9);
                currentState = 20;
                break;
            case 20:
                Platform.FlurryLogEventMap("guide", "newbie", "10- level 1");
                // Ends the garage tour; isInTut becomes false, but currentState stays at 20.
                isInTut = false;
                break;
            case 100:
                // Each 100-plus-idx case records that tutorial idx was seen, so hasTut needs at
                // least four entries.
                Singleton<GameDataManager>.Instance.playerData.hasTut[0] = true;
                Platform.FlurryLogEventMap("guide", "newbie", "11-  level3");
                isInTut = false;
                break;
            case 101:
                Singleton<GameDataManager>.Instance.playerData.hasTut[1] = true;
                Platform.FlurryLogEventMap("guide", "newbie", "12-  level5");
                isInTut = false;
                break;
            case 102:
                Singleton<GameDataManager>.Instance.playerData.hasTut[2] = true;
                Platform.FlurryLogEventMap("guide", "newbie", "13-  info");
                isInTut = false;
                break;
            case 103:
                Singleton<GameDataManager>.Instance.playerData.hasTut[3] = true;
                Platform.FlurryLogEventMap("guide", "newbie", "14-  luckywheel");
                isInTut = false;
                break;
        }
    }

    /// <summary>
    /// Acts only in the two waiting states 10001 and 10002; in any other state it does nothing.
    /// </summary>
    public void FinishedMoveJoystic() {
        if (currentState == 10001) {
            dialog.HideTips();
            currentState = 2;
        } else if (currentState == 10002) {
            // Pausing here holds play until StartSpeedUp, which acts only in state 7 and sets
            // timeScale back to 1.
            Time.timeScale = 0;
            Singleton<CarManager>.Instance.playerController.TutInitFuel();
            GameManager.instance.gameWin.ShowBoostBt(true);
            dialog.ShowTips("Hold right button to speed up");
            currentState = 7;
            dialog.HighLightBt(10004);
        }
    }

    public void FinishedShowTeam() {
        GameManager.instance.InitTut();
        Singleton<GameDataManager>.Instance.playerData.tutorialState = 1;
        GameManager.instance.gameWin.SetTut();
        ShowDialog();
        currentState = 1;
        dialog.ShowDialog(1);
        // Hides every red car and every blue car except index 0. blueTeamC is indexed up to red's
        // length, so it must be at least as long as redTeamC.
        for (int i = 0; i < Singleton<CarManager>.Instance.redTeamC.Length; i++) {
            Singleton<CarManager>.Instance.redTeamC[i].HideCar();
            if (i != 0) {
                Singleton<CarManager>.Instance.blueTeamC[i].HideCar();
            }
        }
        // Both goals are made solid for the tutorial; FinishedShowDialog case 6 later returns the
        // red one to normal.
        Singleton<PitchManager>.Instance.pitchInfo.ChangeDoorToSolid(TeamColor.Red);
        Singleton<PitchManager>.Instance.pitchInfo.ChangeDoorToSolid(TeamColor.Blue);
        Platform.FlurryLogEventMap("guide", "newbie", "3-enter game");
    }

    public void FinishedMove() {
        // Puts red car 1 at a fixed spot and resets the ball before the scripted AI move.
        Singleton<CarManager>.Instance.redTeam[1].transform.position = new Vector3(-30, 0.3f, 40);
        Singleton<CarManager>.Instance.redTeamC[1].ShowCar();
        Singleton<PitchManager>.Instance.SetBallPos();
        currentState = 3;
        Vector3 p1 = Singleton<CarManager>.Instance.playerController.mTransform.position;
        Vector3 p2 = new Vector3(0, 0, 15);
        // Turns the player car toward (0, 0, 15) and stops it while the AI car makes its move.
        Singleton<CarManager>.Instance.playerController.ChangeRotation(Quaternion.LookRotation(p2 - p1), 0.4f);
        Singleton<CarManager>.Instance.playerController.StopCar();
        // The cast requires redTeamC[1] to be an AICarController; anything else throws
        // InvalidCastException.
        AICarController aiC = (AICarController)Singleton<CarManager>.Instance.redTeamC[1];
        aiC.StartTutMove();
        Platform.FlurryLogEventMap("guide", "newbie", "4-tutorial move");

    }

    public void FinishedAIMove() {
        // State 4 makes the next finished dialog reveal the missile button.
        currentState = 4;
        GameManager.instance.gameWin.ShowJoystic(false);
        Vector3 p1 = Singleton<CarManager>.Instance.playerController.mTransform.position;
        Vector3 p2 = Singleton<CarManager>.Instance.redTeam[1].position;
        Singleton<CarManager>.Instance.playerController.ChangeRotation(Quaternion.LookRotation(p2 - p1), 0.3f);
        dialog.ShowDialog(2);
        dialog.HighLightBt(10003);
    }

    public void FinishedProp() {
        dialog.HideTips();
        dialog.ShowDialog(3);
        // State 6 makes the next finished dialog hide the teammate and restore the red goal, then
        // wait for another joystick move in state 10002.
        currentState = 6;
        Platform.FlurryLogEventMap("guide", "newbie", "5-tutorial weapon");
    }


    public void StartSpeedUp() {
        if (currentState == 7) {
            dialog.HideTips();
            dialog.FinishedClick(null);
            Time.timeScale = 1;
            currentState = 8;
            GameObject arrow = Instantiate(Resources.Load("Tut/arrow")) as GameObject;
            arrow.transform.position = new Vector3(0, 0, 90);
            GameManager.instance.gameWin.ShowShootRedGoalTip(true);
            Platform.FlurryLogEventMap("guide", "newbie", "6-tutorial rush");
        }
    }

    public void FinishedLevel() {
        GameManager.instance.gameWin.ShowShootRedGoalTip(false);
        Platform.FlurryLogEventMap("guide", "newbie", "7-game result");
        // Setting tutorialState to 2 also stops CheckIfGoaled from resetting the ball and car.
        Singleton<GameDataManager>.Instance.playerData.tutorialState = 2;
    }

    public void ShowGarage() {
        Debug.LogError(string.Empty);
        currentState = 9;
        ShowDialog();
        dialog.ShowDialog(4);
    }

    public void HitTheBall() {
        // Each hit starts its own check, so several hits within two seconds queue several resets.
        StartCoroutine(CheckIfGoaled());
    }

    IEnumerator CheckIfGoaled() {
        yield return Yielder.GetWaitForSeconds(2);
        // If FinishedLevel has not set tutorialState to 2 two seconds after a hit, the ball and
        // player car are put back for another try.
        if (Singleton<GameDataManager>.Instance.playerData.tutorialState != 2) {
            ResetState();
        }
    }

    void ResetState() {
        Singleton<PitchManager>.Instance.SetBallPos();
        Singleton<CarManager>.Instance.TutResetPlayerCar();
    }

    /// <summary>
    /// Starts the 10005 to 10006 highlight steps handled in FinishedShowDialog.
    /// </summary>
    public void AfterCloseRate() {
        dialog.HighLightBt(10005);
        currentState = 10005;
    }
}
