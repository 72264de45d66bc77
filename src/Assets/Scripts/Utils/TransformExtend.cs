/*
 * Extension helpers that set or offset one or two axes of a transform's world or local position,
 * or set or offset one Euler angle. Each reads the current vector, edits the chosen parts and
 * writes the whole vector back. This copy step is needed because position and angle values come
 * back as struct copies, so editing their fields in place would not change the transform. The
 * world rotation helpers rebuild the rotation with Quaternion.Euler.
 */
using UnityEngine;


//---------功能函数仓库：移植性高方便调用--------
public static class TransformExtend
{
	/** @brief 修改物体的x坐标
	 *  @param t 位移控制量对象
	 *  @param x 到达位置的x坐标
	*/
	public static void SetTransformPosX(this Transform t, float x)
	{
		Vector3 pos = t.position;
		pos.x = x;
		t.position = pos;
	}
	
	/** @brief 修改物体的x相对位置
	 *  @param t 位移控制量对象
	 *  @param x 到达相对位置的x坐标
	*/
	public static void SetLocalPositionX(this Transform t, float x)
	{
		Vector3 pos = t.localPosition;
		pos.x = x;
		t.localPosition = pos;
	}
	
	public static void SetLocalPositionY(this Transform t, float y)
	{
		Vector3 pos = t.localPosition;
		pos.y = y;
		t.localPosition = pos;
	}
	
	public static void SetLocalPositionZ(this Transform t, float z)
	{
		Vector3 pos = t.localPosition;
		pos.z = z;
		t.localPosition = pos;
	}
	
	/// <summary>
	/// Offsets local y, e.g. local y 2 with dy -0.5 ends at 1.5.
	/// </summary>
	public static void AddLocalPosY(this Transform t, float dy)
	{
		Vector3 pos = t.localPosition;
		pos.y += dy;
		t.localPosition = pos;
	}
	
	public static void SetTransformPosY(this Transform t, float y)
	{
		Vector3 pos = t.position;
		pos.y = y;
		t.position = pos;
	}
	
	public static void SetTransformPosZ(this Transform t, float z)
	{
		Vector3 pos = t.position;
		pos.z = z;
		t.position = pos;
	}
	
	public static void SetTransformPosXY(this Transform t, float x, float y)
	{
		Vector3 pos = t.position;
		pos.x = x;
		pos.y = y;
		t.position = pos;
	}
	
	public static void AddTransformPosX(this Transform t, float dx)
	{
		Vector3 pos = t.position;
		pos.x += dx;
		t.position = pos;
	}
	
	public static void AddTransformPosZ(this Transform t, float dz)
	{
		Vector3 pos = t.position;
		pos.z += dz;
		t.position = pos;
	}
	
	/// <summary>
	/// Here x and y are offsets added to the world position, unlike SetTransformPosXY; z is kept.
	/// </summary>
	public static void AddTransformPosXY(this Transform t, float x, float y)
	{
		Vector3 pos = t.position;
		pos.x += x;
		pos.y += y;
		t.position = pos;
	}
	
	public static void SetTransformEulerY(this Transform t, float y)
	{
		// eulerAngles reads back in 0 to 360 form, so the other axes may be re-expressed, e.g. -30
		// as 330, with the same rotation.
		Vector3 euler = t.rotation.eulerAngles;
		euler.y = y;
		t.rotation = Quaternion.Euler(euler);
	}
	
	public static void SetTransformEulerZ(this Transform t, float z)
	{
		Vector3 euler = t.rotation.eulerAngles;
		euler.z = z;
		t.rotation = Quaternion.Euler(euler);
	}
	
	public static void AddTransformEulerY(this Transform t, float dy)
	{
		// Wrapping is left to Quaternion.Euler, e.g. y 350 plus 20 gives 370, the same as 10.
		Vector3 euler = t.rotation.eulerAngles;
		euler.y += dy;
		t.rotation = Quaternion.Euler(euler);
	}
	
	public static void SetLocalEulerZ(this Transform t, float z)
	{
		// The local versions write localEulerAngles directly rather than building a quaternion.
		Vector3 euler = t.localEulerAngles;
		euler.z = z;
		t.localEulerAngles = euler;
	}
	
	public static void SetLocalEulerY(this Transform t, float y)
	{
		Vector3 euler = t.localEulerAngles;
		euler.y = y;
		t.localEulerAngles = euler;
	}
	
}
