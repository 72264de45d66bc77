using UnityEngine;

/// <summary>
/// CarRotation.cs
/// rotation car in the garage
/// </summary>
public class CarRotation : MonoBehaviour {
	// Degrees per second around the Y-axis
	public float rotationSpeed = 100f;
	// Degrees per second that the car moves during dragging
	public float dragRotationSpeed = 100f;
	// Degrees per second that the car moves during quick rotation
	public float quickRotationSpeed = 400f;
	// Current state of the car
	public UICarState carState = UICarState.Rotation;
	
	// Last state of the car (prior to dragging)
	public UICarState lastCarState = UICarState.Rotation;
	
	private Transform mTransform;
	private float finishedDragTime;
	private float targetAngleY;
	private float dampRotationSpeed;
	
	void Awake()
	{
		mTransform = transform;
		
	}
	
	public void MoveForwardRotation()
	{
		// Targets are local Y angles in degrees.
		RotationToTarget(350);
	}
	
	public void MoveBackRotation()
	{
		RotationToTarget(160);
	}
	
	public void StartRotation()
	{
		carState = UICarState.Rotation;
	}
	
	public void RotationToTarget(float y)
	{
		carState = UICarState.RotateToTarget;
		targetAngleY = y;
	}
	
	void Update()
	{
		switch (carState)
		{
		case UICarState.Wait:	break;
		
		case UICarState.Rotation:
			mTransform.Rotate(Vector3.up, Time.deltaTime * rotationSpeed, Space.World);
			break;
			
		case UICarState.RotateToTarget:
			
			// Smoothly rotate to the target angle and then wait
			float angleY = Mathf.SmoothDampAngle(mTransform.localEulerAngles.y, targetAngleY, ref dampRotationSpeed, 0.3f);
			mTransform.SetLocalEulerY(angleY);
			// Within half a degree, the rotation is treated as arrived and the car waits.
			if(Mathf.Abs(angleY - targetAngleY) < 0.5f)
			{
				carState = UICarState.Wait;
			}
			break;
			
			
		case UICarState.Drag:
			
			// Drag lasts until finishedDragTime. OnDrag pushes it 10 s ahead and OnDragEnd cuts it
			// to 0.1 s, so the saved state resumes shortly after release.
			if(finishedDragTime < Time.time)
			{
				carState = lastCarState;
			}
			break;
		}
		
	}
	
	void OnDrag(Vector2 delta)
	{
		finishedDragTime = Time.time + 10;
		carState = UICarState.Drag;
		
		// Dividing by DPI (at least 100) ties the turn to physical distance. At 200 dpi, a 100 px
		// drag turns 50 degrees.
		float extraRotationDrag = Mathf.Max(Screen.dpi, 100);
		if(NGUITools.GetActive(this))
		{
			mTransform.Rotate(Vector3.up, -delta.x / extraRotationDrag * dragRotationSpeed, Space.World);
		}
	}
		
	void OnDragStart()
	{
		// A repeated drag start keeps the state saved before the first one.
		if (carState == UICarState.Drag)
		{
			return;
		}
		if (carState == UICarState.RotateToTarget)
		{
			// An interrupted turn to a target does not resume; the car waits instead.
			lastCarState = UICarState.Wait;
		}
		else
		{
			lastCarState = carState;
			
		}	
		if (lastCarState != UICarState.Wait)
		{
			Singleton<UIScene>.Instance.ShowBoostFire(true);
		}
	}
	
	void OnDragEnd()
	{
		finishedDragTime = Time.time + 0.1f;
		if (lastCarState != UICarState.Wait)
		{
			Singleton<UIScene>.Instance.ShowBoostFire(false);
		}
	}

}
