/*
 * Turns presses and drags on a UI joystick area into camera input: one finger gives a rotation
 * delta, two fingers a pinch (scale) delta. OnPress moves a small finger-count state machine
 * through TouchIncrease/TouchDecrease, and OnDrag measures movement for the current state. Update
 * sends both deltas every frame as an MSG_PlayerJoinStick and clears them. Reset clears all state
 * when the component is disabled or a scene loads.
 */
using UnityEngine;

public class UIJoyStickTouch : MonoBehaviour
{
	/// <summary>
	/// WAIT_FOR_SECOND_TOUCH is entered when one of two fingers lifts; drags are ignored there
	/// until another press or release.
	/// </summary>
	private enum TouchState
	{
		NONE,
		ROTATE_CAMERA,
        SCALE_CAMERA,
        WAIT_FOR_SECOND_TOUCH,
	}

	public UISprite spriteJoyStick;
	
	public bool currPressed = false;
	
	private TouchState touchState = TouchState.NONE;
	
    // 使用二组坐标...
    private Vector2[] touchPosition = new Vector2[2];
    
    /// <summary>
    /// Rotation delta in screen pixels for this frame; Update sends and clears it.
    /// </summary>
    private Vector2 offset;
    
    /// <summary>
    /// Last two-finger distance, the baseline for the next pinch delta.
    /// </summary>
    private float twoTouchDistance;
    
    private float distanceDelta;
    
    void Awake()
	{
		if(spriteJoyStick != null){
			spriteJoyStick.alpha = 0.65f;
		}		
	}
	
	private void OnEnable()
	{
		Messenger.AddListener("Key_OnSceneLoaded", OnSceneLoaded);
		offset = Vector2.zero;
	}
	
	private void OnDisable()
    {
		Reset ();
        Messenger.RemoveListener("Key_OnSceneLoaded", OnSceneLoaded);
    }
	
	void OnSceneLoaded()
	{
		Reset ();
	}
	
	/// <summary>
	/// The state is updated first, so the highlight below reflects the finger count after this
	/// press or release.
	/// </summary>
	void OnPress(bool isPressed)
	{
		if(isPressed)
        {
            TouchIncrease();
        }
        else
        {
            TouchDecrease();
        }
        
        if(touchState != TouchState.NONE)
        {
            currPressed = true;
			if(spriteJoyStick != null){
				spriteJoyStick.alpha = 1f;
			}
        }
        else
        {
            currPressed = false;
			if(spriteJoyStick != null){
				spriteJoyStick.alpha = 0.65f;
			}
        }
	}
    
    void RotateCameraDrag()
    {
        Vector2 pos = UICamera.currentTouch.pos;
        offset = pos - touchPosition[0];
        
        // 低通滤波
        if(offset.magnitude < 5f)
        {
        	// Moves under 5 pixels, e.g. (100,100) to (103,102) with length about 3.6, count as
        	// zero; touchPosition[0] still advances, so such small steps are dropped, not summed.
        	offset = Vector2.zero;
        }
        
        touchPosition[0] = pos;
    }
    
    void ScaleCameraDrag()
    {
        // Pinch is measured only with exactly two active touches.
        if(UICamera.activeTouches.Count != 2)
        {
            return;
        }
        
        float currDis = (UICamera.activeTouches[1].pos - UICamera.activeTouches[0].pos).magnitude;
        // E.g. fingers moving from 200 to 220 pixels apart give a delta of 20.
        distanceDelta = currDis - twoTouchDistance;
        twoTouchDistance = currDis;
    }
	
	void OnDrag(Vector2 delta)
    {
        if(!currPressed)
        {
            return;
        }
        
        if(touchState == TouchState.ROTATE_CAMERA)
        {
            RotateCameraDrag();
        }
        else if(touchState == TouchState.SCALE_CAMERA)
        {
            ScaleCameraDrag();
        }
	}
	
    void Update()
    {
        MSG_PlayerJoinStick msg = new MSG_PlayerJoinStick();

        msg.axis1 = offset;
        // The pinch delta is scaled down: 20 pixels becomes 2.
        msg.axis2 = distanceDelta*0.1f;

        GameMessage<MSG_PlayerJoinStick>.Call(msg);

        // Cleared so that a frame with no drag sends zero rather than repeating the last delta.
        offset = Vector2.zero;
        distanceDelta = 0;
    }
    
    void TouchIncrease()
    {
        switch (touchState)
        {
            case TouchState.NONE:
                touchState = TouchState.ROTATE_CAMERA;
                touchPosition[0] = UICamera.currentTouch.pos;
                touchPosition[1] = Vector2.zero;
                break;
            case TouchState.ROTATE_CAMERA:
                touchState = TouchState.SCALE_CAMERA;
                touchPosition[1] = UICamera.currentTouch.pos;
                // Initial distance, so the first pinch drag yields only the change since the
                // second finger landed.
                twoTouchDistance = (touchPosition[1]-touchPosition[0]).magnitude;
                break;
            // A third finger is ignored.
            case TouchState.SCALE_CAMERA:
				break;
            case TouchState.WAIT_FOR_SECOND_TOUCH:
                touchState = TouchState.SCALE_CAMERA;
                touchPosition[1] = UICamera.currentTouch.pos;
                twoTouchDistance = (touchPosition[1]-touchPosition[0]).magnitude;
                break;
            default:
                break;
        }
    }
    
    void TouchDecrease()
    {
        switch (touchState)
        {
            case TouchState.NONE:
                break;
            case TouchState.ROTATE_CAMERA:
                touchPosition[0] = Vector2.zero;
                touchState = TouchState.NONE;
                break;
            case TouchState.SCALE_CAMERA:
                touchState = TouchState.WAIT_FOR_SECOND_TOUCH;
                touchPosition[0] = UICamera.currentTouch.pos;
                // Keeps the position of a finger that is still down, not the one lifting; if none
                // differs, the lifted touch's position stays.
                for (int i = 0; i < UICamera.activeTouches.Count; ++i)
                {
                    if (UICamera.activeTouches[i] != UICamera.currentTouch)
                    {
                        touchPosition[0] = UICamera.activeTouches[i].pos;
                        break;
                    }
                }
                touchPosition[1] = Vector2.zero;
                break;
            case TouchState.WAIT_FOR_SECOND_TOUCH:
                touchState = TouchState.NONE;
                touchPosition[0] = Vector2.zero;
                break;
            default:
                break;
        }
    }
    
	void Reset()
    {
        touchState = TouchState.NONE;
        touchPosition[0] = Vector2.zero;
        touchPosition[1] = Vector2.zero;
        offset = Vector2.zero;
        twoTouchDistance = 0;
        distanceDelta = 0;
    }
}
