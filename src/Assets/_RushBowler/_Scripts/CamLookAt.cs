using UnityEngine;

// Still camera: stays where it was when set, turning to look at its target (e.g. the ball once the player's car died).
public class CamLookAt : CameraFollow
{
    private Transform target;
    private Vector3 position;
    private Quaternion rotation;

    public void Init(Transform t)
    {
        target = t;
        position = mTransform.position;
        rotation = mTransform.rotation;
    }

    public override void OnUpdate()
    {
        mTransform.position = position;
        if (target) {
            mTransform.LookAt(target);
        } else {
            mTransform.rotation = rotation;
        }
    }
}
