using UnityEngine;

// The last goal: the ball, where it went in and whose door it was.
public class Goal_Data
{
	public Transform ball;
	public Vector3 ballPos;
	public TeamColor door_team;
}
