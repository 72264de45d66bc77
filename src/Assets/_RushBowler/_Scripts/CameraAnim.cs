using System.Collections;
using UnityEngine;

// The intro fly-around before kick-off: the camera circles the pitch looking at its centre, then rests until CameraManager's follow mode takes over.
public class CameraAnim : MonoBehaviour
{
    public float radius = 100f;
    public float height = 35f;
    public float startAngle = 60f;
    public float endAngle = 180f;
    public float animTime = 4.4f;

    private Transform mTransform;

    void Awake()
    {
        mTransform = transform;
    }

    public void Init()
    {
        StopAllCoroutines();
        SetPose(0);
    }

    public void ShowAnim()
    {
        StopAllCoroutines();
        StartCoroutine(Fly());
    }

    IEnumerator Fly()
    {
        for (float t = 0; t < animTime; t += Time.deltaTime) {
            SetPose(t / animTime);
            yield return null;
        }
        SetPose(1);
    }

    void SetPose(float s)
    {
        float angle = Mathf.Lerp(startAngle, endAngle, s);
        Vector3 pos = Quaternion.Euler(0, angle, 0) * Vector3.forward * radius;
        pos.y = height;
        mTransform.position = pos;
        mTransform.LookAt(Vector3.zero);
    }
}
