using System.Collections;
using UnityEngine;

// A black full-screen widget over the match (on the object of its UIWidget, which stays active): fades the view out and in.
public class CameraFade : MonoBehaviour
{
    private UIWidget cover;

    void Awake()
    {
        cover = GetComponent<UIWidget>();
    }

    public void ShowBlack()
    {
        StopAllCoroutines();
        SetAlpha(1);
    }

    public void FadeToLight(float time)
    {
        StopAllCoroutines();
        StartCoroutine(Fade(1, 0, time));
    }

    public void FadeBlackThenLight(float time)
    {
        StopAllCoroutines();
        StartCoroutine(BlackThenLight(time));
    }

    IEnumerator BlackThenLight(float time)
    {
        yield return StartCoroutine(Fade(cover.enabled ? cover.alpha : 0, 1, time / 2));
        yield return StartCoroutine(Fade(1, 0, time / 2));
    }

    IEnumerator Fade(float from, float to, float time)
    {
        for (float t = 0; t < time; t += Time.deltaTime) {
            SetAlpha(Mathf.Lerp(from, to, t / time));
            yield return null;
        }
        SetAlpha(to);
    }

    void SetAlpha(float a)
    {
        cover.alpha = a;
        cover.enabled = a > 0;
    }
}
