/*
 * Init needs target to be set first, and seeds the heading and height from it so the camera starts
 * in place. OnUpdate eases the heading toward the car's yaw over about rotationDamping seconds and
 * the height with a Lerp scaled by frame time. It then places the camera distance behind the car
 * along that heading.
 */
using UnityEngine;

// Chase camera: behind and above the player's car, its heading and height smoothed.
public class CamSmoothFollow : CameraFollow
{
    internal Transform target;

    public float bigDistance = 14f, bigHeight = 6f;
    public float smallDistance = 11f, smallHeight = 4.5f;
    public float rotationDamping = 0.3f;
    public float heightDamping = 2f;

    private float distance, height;
    private float angle, angleVelocity, currentHeight;

    public void Init(CarSize size)
    {
        distance = size == CarSize.Big ? bigDistance : smallDistance;
        height = size == CarSize.Big ? bigHeight : smallHeight;
        angle = target.eulerAngles.y;
        angleVelocity = 0;
        currentHeight = target.position.y + height;
    }

    public override void OnUpdate()
    {
        if (target == null) {
            return;
        }
        angle = Mathf.SmoothDampAngle(angle, target.eulerAngles.y, ref angleVelocity, rotationDamping);
        // With heightDamping 2 at 60 fps, this closes about 3% of the remaining gap each frame.
        currentHeight = Mathf.Lerp(currentHeight, target.position.y + height, heightDamping * Time.deltaTime);
        Vector3 pos = target.position - Quaternion.Euler(0, angle, 0) * Vector3.forward * distance;
        pos.y = currentHeight;
        mTransform.position = pos;
        mTransform.LookAt(target);
    }
}
