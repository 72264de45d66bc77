/*
 * Drives a replay camera that stays behind the ball on the side away from a goal point, whose z
 * (+95 or -95) is chosen from the goal event's team. The camera eases its aim toward a target and
 * keeps its position inside the box spanned by minObj and maxObj. Init must run before OnUpdate so
 * doorPos, target and the starting aim are set.
 */
using UnityEngine;

public class CameraReplay : CameraFollow
{
	Vector3 currentTargetPos;
	
	public Transform maxObj;
	public Transform minObj;
	internal Transform target;
	
	Vector3 cameraPos;
	Vector3 doorPos;
	public float moveSpeed = 3;
	
	#region Limit camera Position
	public Vector3 Clamp (Vector3 vec, Vector3 min, Vector3 max)
	{
		vec.x = Mathf.Clamp (vec.x, min.x, max.x);
		vec.y = Mathf.Clamp (vec.y, min.y, max.y);
		vec.z = Mathf.Clamp (vec.z, min.z, max.z);
		return vec;
	}
	
	void LimitPosition ()
	{
		mTransform.position = Clamp (mTransform.position, minObj.position, maxObj.position);
	}
	#endregion
	
	
	void OnDrawGizmos ()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(currentTargetPos, 1);
	}
	
	/*Init params*/
	public void Init (Transform t, Vector3 ballPos)
	{
		target = t;
		currentTargetPos = ballPos;
		TeamColor doorTeam = Singleton<EventManager>.Instance.eventData.goalData.door_team;
		if (doorTeam == TeamColor.Blue)
		{
			doorPos = new Vector3(0, 10, 95);
		}
		else
		{
			doorPos = new Vector3(0, 10, -95);
		}
		GetTargetPos(ballPos);
		mTransform.position = cameraPos;
		mTransform.LookAt(ballPos);
	}
	
	void GetTargetPos (Vector3 position)
	{
		Vector3 dir = position - doorPos;
		dir.y = 0;
		// The camera sits 10 units past the point on the horizontal line from the goal, at height
		// 10; ball (0,0,80) with goal (0,10,95) gives (0,10,70).
		cameraPos = position + dir.normalized * 10;
		cameraPos.y = 10;
	}
	
	public override void OnUpdate ()
	{
		if (target != null)
		{
			Vector3 targetPos = target.position;
			Vector3 toTarget = targetPos - currentTargetPos;
			// The aim closes a deltaTime*moveSpeed fraction of the remaining gap each frame, about
			// 5% at 60 fps with moveSpeed 3.
			currentTargetPos += toTarget * Time.deltaTime * moveSpeed;
			mTransform.LookAt(currentTargetPos);
			GetTargetPos(currentTargetPos);
			mTransform.position = Vector3.Lerp(mTransform.position, cameraPos, Time.deltaTime);
			// The clamp runs after easing, so the box limit wins over the lerp.
			LimitPosition ();
		}
	}
}
