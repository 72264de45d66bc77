/*
 * On-screen touch joystick. The first finger to touch the knob texture is tracked, and its offset
 * from the knob's starting centre is divided by boundSize and clamped to the unit circle to give
 * position. The knob's pixel inset follows that position. Lifting the finger, or having no touches
 * at all, resets the knob and sets position to zero.
 */
using UnityEngine;

public class JoystickController : MonoBehaviour
{
	public GUITexture BG;
	public float normalAlpha = 0.4f;
	public float activeAlpha = 0.6f;
	/// <summary>
	/// Radius in pixels for full deflection; Start multiplies it and innerSize by
	/// GlobalDefine.MinScale.
	/// </summary>
	public float boundSize = 67.5f;
	public float innerSize = 18f;
	public Vector2 position = Vector2.zero;
	
	

	private GUITexture	_guiTexture;
	/// <summary>
	/// -1 while no finger controls the stick.
	/// </summary>
	private int			_lastFingerId = -1;
	private Rect		_defaultPixelInsert;
	private Rect		_bounding;
	private Vector2		_guiCenter;

	private GameSession  session;

	void Awake()
	{
		_guiTexture = guiTexture;

	}

	void Start() {
		_defaultPixelInsert = _guiTexture.pixelInset;
		_bounding = _guiTexture.GetScreenRect();
		// Centre taken once from the texture's starting screen rect; later knob moves do not
		// change it.
		_guiCenter = _bounding.center;
		boundSize *= GlobalDefine.MinScale;
		innerSize *= GlobalDefine.MinScale;
		SetAlpha (normalAlpha);
	}
	
	void Update()
	{
		int touchCount = Input.touchCount;
		if (touchCount == 0)
        {
			ResetJoystick();
			return;
		}
        for (int fi = 0; fi < touchCount; fi++)
        {
            Touch touch = Input.touches[fi];
            if (_lastFingerId == -1 && _guiTexture.HitTest(touch.position))
            {
				_lastFingerId = touch.fingerId;
			}
            if (_lastFingerId == touch.fingerId)
            {
                if (touch.phase == TouchPhase.Stationary)
                {
                    // A stationary tracked finger leaves Update at once, so touches after it in
                    // this frame are not examined.
                    return;
				} 
                else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    ResetJoystick();
				} 
                else
                {
                    // Example with a scaled boundSize of 67.5: a touch 135 px right of centre
                    // gives x = 2 and magnitude 2, which is clamped to (1, 0).
                    position.x = (touch.position.x - _guiCenter.x) / boundSize;
                    position.y = (touch.position.y - _guiCenter.y) / boundSize;
                    
					float mag = position.magnitude;
					if (mag > 1f)
                        position = position / mag;
					
					Rect texPInsert = _guiTexture.pixelInset;
					// Maps position from −1..1 to an inset of 0..2·boundSize, centring the knob
					// graphic and shifting it by innerSize.
					texPInsert.x          = (position.x + 1) * boundSize - _defaultPixelInsert.width / 2 + innerSize;
					texPInsert.y          = (position.y + 1) * boundSize - _defaultPixelInsert.height / 2 + innerSize;
					_guiTexture.pixelInset = texPInsert;
				}
			}
		}
	}

	void SetAlpha(float a)
	{
		ComponentExtend.SetTextureColorA (_guiTexture, a);
		ComponentExtend.SetTextureColorA (BG, a);
	}

	internal void ResetJoystick()
	{
		_guiTexture.pixelInset = _defaultPixelInsert;
		_lastFingerId = -1;
		// Vector3.zero converts to Vector2 implicitly.
		position = Vector3.zero;
		
		SetAlpha (normalAlpha);
	}

	public void SetVisible(bool vis)
	{
		BG.gameObject.active = vis;
		_guiTexture.gameObject.active = vis;
	}
}
