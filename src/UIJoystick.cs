/*
 * Turns touch drags into a movement direction for the local player and handles the jump, fly and
 * ride buttons. OnPress moves the joystick to the touch point, and OnDrag updates a normalized
 * direction and the thumb. Update sends that direction every frame as a MSG_PlayerJoinStick
 * message. Releasing, or a scene load or re-enable while still pressed, returns the joystick to
 * its origin, dims it and zeroes the direction.
 */
using UnityEngine;

public class UIJoystick : MonoBehaviour {
	private Vector2 mStartPos = Vector2.zero; // 开始方位   
	private Vector2 mOffset = Vector2.zero; // 当前方位 
	private PlayerInputPC _mPcInput;
    public GameObject mJoystickObj;
    public UISprite mJoystickSpr;
	public UIJoyStickTouch mCameraTouch;
	public UISprite mJoystickBackground;
    /// <summary>
    /// Rest position of the joystick, read in Awake; every release returns to it.
    /// </summary>
    private Vector3 mOriginOffset = Vector3.zero;

    // 摇杆暂停
	public static bool gStopJoystick = false;

    public void ResetJoyStickPos()
    {
        mOffset = Vector2.zero;
        mJoystickObj.transform.localPosition = mOriginOffset;
        SetAlphaValueForJoystick(0.45f);
    }
    
    public void ResetCamera()
    {
        if (PlayerView.GetLocal() != null)
        {
            PlayerView.GetLocal().ChangeCameraLense();
        }
    }

    /// <summary>
    /// Ignored while GameData reports the player in fly state, or when there is no main player NPC.
    /// </summary>
    public void OnClickEvent(GameObject obj)
    {
        if (GameData.Instance.playerInFlyState)
        {
            return;
        }
        if (obj != null && GameClient.Instance.mainPlayerNpc != null)
        {
            switch (obj.name)
            {
                case "flyBtn1":
                    FlyGenerator.Start(0);
                    break;
                case "flyBtn":
                case "flyBtn0":
                    Player.me.DoJump();
                    break;
                case "rideBtn":
                    {
                        //根据是否有坐骑显示坐骑系统
                        if (obj.GetComponent<UISprite>().color == Color.black)
                        {
                            UIManager.Instance.OpenUI("UIGodRideSystem",new UIGodRideSystemData(eFunctionType.zuoqixitong));
                            break;
                        }
                        // While flying, it only shows a tip; otherwise riding is toggled.
                        Npc player = Player.me.GetNpc();
                        if (player.isFlying)
                        {
                            UIManager.Instance.PushScreenTip("飛行狀態不能直接下馬!");
                            return;
                        }
                        player.ClientDoRide(!Player.me.GetNpc().IsRideHorse());
                        break;
                    }
            }
        }
    }
    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            // The joystick jumps to the touch point at full opacity; release returns it to 0.45.
            mStartPos = UICamera.currentTouch.pos;
            SetAlphaValueForJoystick(1.0f);
            SetJoystickPos(mStartPos);
 
        }
        else
        {
            ResetJoyStickPos();
            if(mJoystickSpr != null)
                mJoystickSpr.transform.localPosition = new Vector3(0, 0, mJoystickSpr.transform.localPosition.z);
        }
		// Drag and re-enable handling rely on this flag.
		mCurrPressed = isPressed;
    }
	bool mCurrPressed;
	/// <summary>
	/// Thumb travel limit, 48% of the background width, set in Awake.
	/// </summary>
	float radius_ = 0;
   void OnDrag(Vector2 delta)
    {
        if (!mCurrPressed)
        {
            mOffset = Vector2.zero;
            return;
        }
        // Entering a new world cancels the press as if it were released.
        if(LevelManager.playerNewWorld)
        {
            mCurrPressed = false;
            mOffset = Vector2.zero;
            ResetJoyStickPos();
            return;
        }

		Vector2 offset_ = UICamera.currentTouch.pos - mStartPos;

		// Dead zone: the raw offset in pixels is compared with the last normalized direction, and
		// updates below radius_*5*0.017453292 are skipped. Example: a 100-wide background gives
		// radius 48 and a threshold of about 4.19.
		if ((offset_ - mOffset).magnitude < 0.017453292f * radius_ * 5)
			return;
        // Only the direction is kept, so the sent vector has length 1 or 0 regardless of drag
        // distance.
        mOffset = offset_.normalized;

        if (mJoystickSpr != null)
        {
            Vector2 localPosition = Vector2.zero;
            // The thumb follows the finger but stops at the circle of radius_.
            if (offset_.magnitude >= radius_)
                localPosition = offset_.normalized * radius_;
            else
                localPosition = offset_;
            mJoystickSpr.transform.localPosition = new Vector3(localPosition.x, localPosition.y, mJoystickSpr.transform.localPosition.z);
        }
    }

    void Awake()
    {
        mOriginOffset = mJoystickObj.transform.localPosition;
        SetAlphaValueForJoystick(0.45f);
		radius_ = mJoystickBackground.width * 0.48f;
    }
    void OnEnable()
    {
        Messenger.AddListener("Key_OnSceneLoaded", OnSceneLoaded);
        // A press still recorded at re-enable, or at a scene load, is released so that the
        // joystick stops steering.
        if (mCurrPressed)
            OnPress(!mCurrPressed);
    }

    void OnDisable()
    {
        Messenger.RemoveListener("Key_OnSceneLoaded", OnSceneLoaded);
    }
    void OnSceneLoaded()
    {
        if (mCurrPressed)
            OnPress(!mCurrPressed);
    }
   void Update()
    {
        // 计算摇杆摇杆方向向量    
		ProcessInput(mOffset);
    }

    void SetAlphaValueForJoystick(float alpha)
    {
		mJoystickSpr.alpha = alpha;
    }

    /// <summary>
    /// Converts through the UI camera, then caps local x and y at 300; there is no lower cap.
    /// </summary>
    void SetJoystickPos(Vector2 sceenPos)
    {
        mJoystickObj.transform.position = GameInit.instance.mUICamera.ScreenToWorldPoint(sceenPos);
        Vector3 pos = mJoystickObj.transform.localPosition;
        pos.x = pos.x > 300 ? 300 : pos.x;
        pos.y = pos.y > 300 ? 300 : pos.y;

        mJoystickObj.transform.localPosition = pos;
    }

	void ProcessInput(Vector2 drag){
		 MSG_PlayerJoinStick stick = default(MSG_PlayerJoinStick);
		// Forced pathing or the static pause flag sends a zero vector, so the message still goes
		// out each frame.
		if (AutoForcePath.instance.IsForcePath || gStopJoystick)
				stick.axis0 = Vector2.zero;
		else
				stick.axis0 = drag;
		GameMessage<MSG_PlayerJoinStick>.Call(stick);
	}
}

public class UIJoystickEventSend : MonoBehaviour
{
    public UIJoyStickTouch mCameraTouch;

    void Update()
    {

    }
}
