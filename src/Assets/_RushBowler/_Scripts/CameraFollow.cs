using UnityEngine;

// Base of the match camera's modes: CameraManager runs the current one's OnUpdate each LateUpdate (each mode places the camera from its own state, so two can be blended in a frame) and adds its shake where isEnableShaking.
public abstract class CameraFollow : MonoBehaviour
{
    public bool isEnableShaking = true;

    protected Transform mTransform;

    protected virtual void Awake()
    {
        mTransform = transform;
    }

    public abstract void OnUpdate();
}
