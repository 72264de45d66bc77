/*
 * Plays a window's opening tween each time it is enabled, except during a tutorial, when the
 * window appears at full scale at once.
 */
using UnityEngine;

public class WinAnim : MonoBehaviour {
    public WinAnim() {
    }
    UITweener
        winTweener;

    private void Awake() {
        winTweener = GetComponent<UITweener>();
    }

    public void OnEnable() {
        if (TutorialManager.isInTut) {
            transform.localScale = Vector3.one;
            return;
        }
        winTweener.ResetToBeginning();
        winTweener.PlayForward();
    }

    public void OnFinished() {
        transform.localScale = Vector3.one;
    }
}
