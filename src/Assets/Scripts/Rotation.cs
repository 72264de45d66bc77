/*
 * Spins the object about rotationPivot at rotateSpeed degrees per second unless stop is set.
 * Renderer visibility turns the component on and off, and disabling it clears stop.
 */
using UnityEngine;

public class Rotation : MonoBehaviour
{
	public Vector3 rotationPivot = Vector3.up;
	public float rotateSpeed = 60f; //旋转速度 
	
	public bool stop =false ;
	
	private Transform mTransform;
	
	void Awake()
	{
		mTransform = transform;
	}
	
	void OnDisable()
	{
		stop = false;
	}
	
	void OnBecameInvisible() 
	{
		enabled = false;
	}
	
	void OnBecameVisible() 
	{
		enabled = true;
	}
	
	
	
	void Update() 
	{
		if(stop)
		{
			return;	
		}
		
		mTransform.Rotate(rotationPivot, Time.deltaTime * rotateSpeed);//绕rotationPivot轴旋转，Time.deltaTime * rotateSpeed是根据时间比例的变动量
	}
	
}
