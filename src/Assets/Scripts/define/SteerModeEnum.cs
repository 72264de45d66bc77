using UnityEngine;

public enum MoveDirection
{
	/// <summary>
	/// Car is 0, so an unset MoveDirection reads as Car.
	/// </summary>
	Car,//车的方向
	Camera//像机的方向
}
