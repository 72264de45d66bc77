/*
 * Drives one camera transform through interchangeable follow behaviours found on the same object.
 * SetCamera picks the active behaviour, and LateUpdate runs it each frame before adding two
 * effects on top: a timed blend from the previous behaviour and a decaying rotational shake.
 * Init(CarBase, Transform) must supply the car and the look target before the chase modes are
 * selected. curFollowType and lastFollowType work together so that replay, death and respawn can
 * switch modes and later return to the last chase mode, which is LookBall or SmoothFollow.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Controller for different camera types
/// </summary>
public class CameraManager : Singleton<CameraManager>
{
    private CamSmoothFollow smoothFollow;
    private CamLookBallFollow lookBall;
    private CamLookAt camLook;
    private CameraFollow cameraFollow;
    /// <summary>
    /// The behaviour that was active before ChangeCameraType; LateUpdate runs it during the blend
    /// so the old view can fade out.
    /// </summary>
    private CameraFollow lastCameraFollow;
    private CameraReplay cameraReplay;
    private CameraAnim cameraAnim;

    internal Transform lookTarget;
    internal Transform playerCarTransform;

    private bool isShaking = false;
    private Vector3 shakeOffset;
    private Vector3 cameraPos;
    private Quaternion shakeQ;

    public CameraFollowType curFollowType;
    /// <summary>
    /// The last chase mode (LookBall or SmoothFollow) that was active; ResetCamera and
    /// StopReplayCamera return to it.
    /// </summary>
    private CameraFollowType lastFollowType;

    private Transform mTransform;

    private CarSize carSize;

    private bool isSmoothChange = false;
    private float endSmooth = 0;
    private float smoothTime = 0.5f;
    private Vector3 lastPos;
    private Quaternion lastRotation;

    private Vector3 speedPos;
    private Vector3 speedRotation;

    void Awake()
    {
        mTransform = transform;

        //cache CameraFollow scripts on the same object
        smoothFollow = GetComponent<CamSmoothFollow>();
        lookBall = GetComponent<CamLookBallFollow>();
        camLook = GetComponent<CamLookAt>();
        cameraReplay = GetComponent<CameraReplay>();
        cameraAnim = GetComponent<CameraAnim>();

        // On death the camera switches to the fixed look view after a delay; on respawn it goes
        // back to lastFollowType through ResetCamera.
        EventManager.Instance.RegisterListener(GameEvent.Match_PlayerCarDie, PlayerCarDie);
        EventManager.Instance.RegisterListener(GameEvent.Match_PlayerCarRespawn, ResetCamera);
    }

    void LateUpdate()
    {
        if (cameraFollow)
        {
            cameraFollow.OnUpdate();
        }
        if (isSmoothChange)
        {
            if (Time.time > endSmooth)
            {
                isSmoothChange = false;
            }
            else
            {
                // s grows from 0 to 1 over the blend; with smoothTime 0.5 and 0.3 s left, s = 1 -
                // 0.3/0.5 = 0.4.
                float s = 1f - (endSmooth - Time.time) / smoothTime;
                // The pose written by the new behaviour above is kept, and then the previous
                // behaviour runs. The transform is lerped from the pose that leaves toward the
                // kept pose by s, so the old view fades into the new one.
                Quaternion newRotation = mTransform.rotation;
                Vector3 newPosition = mTransform.position;
                lastCameraFollow.OnUpdate();
                mTransform.rotation = Quaternion.Lerp(mTransform.rotation, newRotation, s);
                mTransform.position = Vector3.Lerp(mTransform.position, newPosition, s);
            }
        }
        // The shake is multiplied on after every behaviour has written the rotation, so it offsets
        // the final view instead of being overwritten.
        if(isShaking && cameraFollow.isEnableShaking)
        {
            mTransform.rotation *= shakeQ;
        }
    }

    public void Init()
    {
        cameraAnim.Init();
    }

    public void ShowAnimation()
    {
        cameraAnim.ShowAnim();
    }

    public void Init(CarBase car, Transform pTrans)
    {
        lookTarget = pTrans;
        playerCarTransform = car.mTransform;
        carSize = car.carSetup.carSize;
        SetCamera(curFollowType);
    }

    /// <summary>
    /// Toggles only between LookBall and SmoothFollow, then starts a blend that lasts smoothTime
    /// seconds from the behaviour that was active before.
    /// </summary>
    public void ChangeCameraType()
    {
        lastCameraFollow = cameraFollow;
        switch (curFollowType)
        {
            case CameraFollowType.LookBall:
                SetCamera(CameraFollowType.SmoothFollow);
                break;
            case CameraFollowType.SmoothFollow:
                SetCamera(CameraFollowType.LookBall);
                break;
        }
        isSmoothChange = true;
        endSmooth = Time.time + smoothTime;
        lastPos = mTransform.position;
        lastRotation = mTransform.rotation;
    }

    public void ResetCamera()
    {
        SetCamera(lastFollowType);
    }

    public void SetReplayCamera(Vector3 ballPos)
    {
        // cameraFollow is assigned here because SetCamera has no Replay case. SetCamera still
        // records the previous chase mode and marks the type as Replay, which blocks further
        // SetCamera calls.
        cameraReplay.Init(lookTarget, ballPos);
        cameraFollow = cameraReplay;
        SetCamera(CameraFollowType.Replay);
    }

    public void StopReplayCamera()
    {
        // curFollowType must leave Replay first, because SetCamera returns at once while it is
        // Replay.
        curFollowType = lastFollowType;
        SetCamera(curFollowType);
    }

    public void SetCamera(CameraFollowType type)
    {
        if (curFollowType == CameraFollowType.Replay) return;
        switch (type)
        {
            case CameraFollowType.LookBall:
                lookBall.followTarget = playerCarTransform;
                lookBall.lookTarget = lookTarget;
                lookBall.Init(carSize);
                cameraFollow = lookBall;
                break;
            case CameraFollowType.SmoothFollow:
                smoothFollow.target = playerCarTransform;
                smoothFollow.Init(carSize);
                cameraFollow = smoothFollow;
                break;
            case CameraFollowType.Look:
                camLook.Init(lookTarget);
                cameraFollow = camLook;
                break;
        }
        // Only chase modes are remembered, so after the Look view or a replay the camera returns
        // to the last LookBall or SmoothFollow mode.
        switch (curFollowType)
        {
            case CameraFollowType.LookBall:
            case CameraFollowType.SmoothFollow:
                lastFollowType = curFollowType;
                break;
        }
        curFollowType = type;
    }

    public void ShakeCamera(CamShakeIntensity intensity = CamShakeIntensity.Weak)
    {
        if (!cameraFollow.isEnableShaking)
        {
            return;
        }

        if (isShaking)
        {
            // Stopping by name works only for a coroutine that was started by name, so both calls
            // use the string form; a new shake restarts the timer.
            StopCoroutine("ShakingCamera");
        }
        
        StartCoroutine("ShakingCamera", intensity);
    }


    private IEnumerator ShakingCamera(CamShakeIntensity intensity)
    {
        isShaking = true;

        float t = 0;

        // The duration also scales the amplitude; any other intensity leaves t at 0, so the loop
        // never runs.
        if (intensity == CamShakeIntensity.Strong)
        {
            t = 0.5f;
        }
        else if (intensity == CamShakeIntensity.Weak)
        {
            t = 0.2f;
        }

        float stength = 4f;

        while (t > 0)
        {
            // The angles shrink linearly with the time left. At t = 0.5 the peak x, y and z
            // offsets are 6, 10 and 8 degrees, and they reach zero as t runs out.
            float x = Mathf.Sin(t * 1.5f * 13) * 3 * t * stength;
            float y = Mathf.Sin(t * 1.5f * 20 + 3.1426f) * 5 * t * stength;
            float z = Mathf.Sin(t * 1.5f * 23) * 4 * t * stength;

            shakeQ = Quaternion.Euler(x, y, z);

            t -= Time.deltaTime;
            yield return null;
        }
        isShaking = false;
    }

    public void ChangeLookTarget(Transform pTrans)
    {
        lookTarget = pTrans;
        // Other modes pick up the new target from lookTarget the next time SetCamera configures
        // them.
        if (curFollowType == CameraFollowType.LookBall)
        {
            lookBall.lookTarget = lookTarget;
            UIManager.Instance.info.carUIFlag.UseTargetFlag(pTrans, 5);
        }
    }

    public void PlayerCarDie()
    {
        StartCoroutine(PlayerCarDieSeq());
    }

    private IEnumerator PlayerCarDieSeq()
    {
        // The two-second wait holds the current view on the crash before switching to Look;
        // SetCamera then stores the chase mode so respawn can return to it.
        yield return Yielder.GetWaitForSeconds(2f);
        SetCamera(CameraFollowType.Look);
    }
}
