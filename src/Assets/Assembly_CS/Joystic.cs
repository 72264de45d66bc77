/*
 * Tracks where the current UI touch lies in the joystick parent's space, updating on press and on
 * every drag. Awake caches the center and the reciprocal of halfRadius.
 */
using UnityEngine;

public class Joystic : MonoBehaviour
{
	private Transform m_transform;
	private Transform m_parent;
	private GameObject m_gameObject;
	private Vector2 _center;
	public float halfRadius = 60f;
	private float _OneOverHalfRadius;
	private UICamera.MouseOrTouch touch;
	private Vector2 touchPos;
	
	public Vector2 currentNPosition;
	
	void Awake()
	{
		m_transform = transform;
		m_gameObject = gameObject;
		m_parent = m_transform.parent;
		_center = new Vector2(m_transform.position.x,m_transform.position.y);
		_OneOverHalfRadius = 1f/this.halfRadius;
	}
	
	void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			SetPos();
		}
	}
	
	void SetPos()
	{
		touch = UICamera.currentTouch;
		// The screen position is widened to a Vector3 with z 0, and the z of the result is
		// dropped.
		touchPos = m_parent.InverseTransformPoint(touch.pos);
		print(touchPos);
	}
	
	void OnDrag(Vector2 delta)
	{
		SetPos();
	}
}
