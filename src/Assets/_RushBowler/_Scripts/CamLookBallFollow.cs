/*
 * Init must come after followTarget (and lookTarget, if any) are set, because it measures the
 * starting heading from them and picks distance and height by car size. Each OnUpdate eases the
 * heading toward the wanted direction, then places the camera that far behind the car and raised
 * by height.
 */
using UnityEngine;

// Ball camera: behind the player's car on the line from what it looks at (the ball, or an enemy car), looking at that.
public class CamLookBallFollow : CameraFollow
{
    internal Transform followTarget;
    internal Transform lookTarget;

    public float bigDistance = 12f, bigHeight = 5f;
    public float smallDistance = 9f, smallHeight = 4f;
    public float rotationDamping = 0.3f;

    private float distance, height;
    private float angle, angleVelocity;

    public void Init(CarSize size)
    {
        distance = size == CarSize.Big ? bigDistance : smallDistance;
        height = size == CarSize.Big ? bigHeight : smallHeight;
        angle = WantedAngle();
        angleVelocity = 0;
    }

    float WantedAngle()
    {
        Vector3 dir = lookTarget ? lookTarget.position - followTarget.position : followTarget.forward;
        dir.y = 0;
        // When the two are nearly on top of each other (under 0.1 units apart on the ground
        // plane), the current heading is kept instead of snapping to a near-zero direction.
        if (dir.sqrMagnitude < 0.01f) {
            return angle;
        }
        return Quaternion.LookRotation(dir).eulerAngles.y;
    }

    public override void OnUpdate()
    {
        if (followTarget == null) {
            return;
        }
        angle = Mathf.SmoothDampAngle(angle, WantedAngle(), ref angleVelocity, rotationDamping);
        Vector3 pos = followTarget.position - Quaternion.Euler(0, angle, 0) * Vector3.forward * distance;
        pos.y = followTarget.position.y + height;
        mTransform.position = pos;
        mTransform.LookAt(lookTarget ? lookTarget : followTarget);
    }
}
