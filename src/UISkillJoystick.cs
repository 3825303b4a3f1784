/*
 * An on-screen skill joystick. ShowSklJoystick checks that the skill can be aimed, gets a guider
 * from SkillGuiderMgr, and attaches the stick to the skill button. OnDrag accumulates drag deltas,
 * can snap the direction to equal sectors, and clamps the result to maxDistance. It then moves the
 * knob and broadcasts MSG_SkillGuiderJoystic, which SkillGuider turns into a facing. LateUpdate
 * keeps the guider on the player and marks it invalid over the cancel button. Releasing sends
 * OnUseSkillByJoystick with the guider position, and HideSkillGuider returns the stick to
 * SkillGuiderMgr.
 */
using UnityEngine;
using System;

public class UISkillJoystick : MonoBehaviour
{
    public GameObject cancleObj;
    public Transform touchObj;
    public GameObject joystick;
    public float maxDistance = 1;

    UISklBtnRaycast raycast;

    bool isAliquots;    //是否等分
    float anglePerGrid; //每一等份的角度
    float dragSpeedRate;    //拖动的倍率
    bool isInit;
    bool mIsOpen;
    Vector2 mLastTouchPos = Vector2.zero;

    void Start()
    {
        raycast = GetComponent<UISklBtnRaycast>();
        SkillGuiderMgr.InitSkillGuider();
        // The guider root is cached once, and LateUpdate moves it onto the target each frame.
        mGuiderTrans = MonSingleton<SkillGuiderMgr>.instance.transform;
        UICamera.onCustomInput += OnWatch;
        isInit = true;
    }

    void OnDestroy()
    {
        // If Start never ran, no subscription was made, so there is nothing to remove.
        if (isInit)
        {
            UICamera.onCustomInput -= OnWatch;
        }
    }

    void LateUpdate()
    {
        if (mIsOpen)
        {
            // The cancel button is compared with UISklBtnRaycast's hit from this frame.
            // mTargetTrans is valid here because mIsOpen is set only after ShowSkillGuider assigns
            // it.
            ChangeSklGuiderState(cancleObj.Equals(raycast.rayHitObj));
            mGuiderTrans.localPosition = mTargetTrans.localPosition + Vector3.up * 0.1f;
        }
    }

    void OnWatch()
    {
        if (mIsOpen)
        {
            bool isTouchEnd = false;
            // On mobile, the stick ends when no touches remain. On Windows it ends when the button
            // is neither held nor released this frame, which leaves the release frame to the
            // drag-end handlers. On any other platform the stick never ends here.
            if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.Android)
            {
                isTouchEnd = Input.touchCount == 0;
            }
            else if (Application.platform == RuntimePlatform.WindowsEditor ||
                Application.platform == RuntimePlatform.WindowsPlayer)
            {
                isTouchEnd = !Input.GetMouseButton(0) && !Input.GetMouseButtonUp(0);
            }
            if (isTouchEnd)
            {
                HideSkillGuider();
            }
        }
    }

    /// <summary>
    /// 显示技能搖桿
    /// </summary>
    /// <param name="trans">掛節點</param>
    /// <param name="sklId">技能id</param>
    /// <param name="sklPos">技能按鈕位置</param>
    public void ShowSklJoystick(Transform trans, int sklId, int sklPos)
    {
        if (ShowSkillGuider(sklId))
        {
            mIsOpen = true;
            transform.SetParent(trans);
            // sklPos is 1-based, so button 1 uses offset element 0.
            transform.localPosition = (Vector3)ConstDefineMgr.Instance.mSklJoystickOffset[sklPos - 1];
            joystick.SetActive(true);
            touchObj.localPosition = Vector3.zero;
            // Clears the accumulated drag so each opening starts from the centre.
            mLastTouchPos = Vector2.zero;
        }
    }

    /// <summary>
    /// 初始化搖桿
    /// </summary>
    /// <param name="gridCount">分成多少等份</param>
    /// <param name="dragSpeedRate">拖动的倍率</param>
    void Init(int gridCount, float dragSpeedRate)
    {
        // A gridCount of 0 leaves the direction free. A count of 8 gives anglePerGrid 45, so the
        // stick snaps to 45° steps.
        if (gridCount == 0)
        {
            isAliquots = false;
        }
        else
        {
            isAliquots = true;
            anglePerGrid = 360.0f / gridCount;
        }

        this.dragSpeedRate = dragSpeedRate;
    }

    Transform mGuiderTrans;
    Transform mTargetTrans;

    /// <summary>
    /// 显示瞄准器
    /// </summary>
    /// <param name="sklId">技能id</param>
    /// <returns>是否显示</returns>
    bool ShowSkillGuider(int sklId)
    {
        // Requires a positive id, a player who is not flying, and a passing CheckCooldown.
        if (sklId > 0 && !GameData.Instance.playerInFlyState && Player.me.CheckCooldown(sklId))
        {
            FightSkillTemplate templ = FightSkillManager.instance.GetSkillLevelTemplate(sklId, 1);
            if (templ != null && templ.sklGuiderType != 0)
            {
                GuiderData guiderData = new GuiderData();
                guiderData.tp = templ.sklGuiderType;
                guiderData.param0 = templ.sklGuiderParam0;
                guiderData.param1 = templ.sklGuiderParam1;
                // The attack radius is doubled before conversion to Unity units, and this value
                // becomes the guider's maxDistance.
                guiderData.maxDistance = GameUtils.ServerToUnityPosition(templ.m_nAttackRadius * 2);
                SkillGuider guider = MonSingleton<SkillGuiderMgr>.instance.ShowGuider(guiderData);
                mTargetTrans = Player.me.GetNpc().GetActor().transform;
                // The guider faces opposite the player, which matches SkillGuider's reversed
                // convention, so GetPos starts out in front of the player.
                guider.resTransform.forward = -mTargetTrans.forward;
                Init(templ.GuiderGridCount, templ.DragSpeedRate);
                return true;
            }
        }
        return false;
    }

    void OnDrag(Vector2 delta)
    {
        delta *= dragSpeedRate;

        // The running sum is kept unclamped, so it can grow past maxDistance, and dragging back
        // must first undo that excess.
        mLastTouchPos = delta + mLastTouchPos;

        Vector2 pos;
        if (isAliquots)
        {
            //计算目前拖动的方向与右的向量的角度
            float val = Vector2.Dot(mLastTouchPos, Vector2.right) / mLastTouchPos.magnitude;
            float angle = Mathf.Acos(val) * Mathf.Rad2Deg;
            if (mLastTouchPos.y < 0)
            {
                angle = 360.0f - angle;
            }

            // Rounds to the nearest sector. With anglePerGrid 45, an angle of 100° gives
            // 100/45+0.5=2.72, which becomes 2, so the stick snaps to 90°.
            angle = (int)(angle / anglePerGrid + 0.5f) * anglePerGrid;

            angle *= Mathf.Deg2Rad;
            pos = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
            pos *= mLastTouchPos.magnitude;
        }
        else
        {
            pos = mLastTouchPos;
        }

        // Only the knob position and the message are clamped, keeping the direction and capping
        // the length at maxDistance.
        if (pos.magnitude > maxDistance)
        {
            Vector2 clampDelta = pos.normalized * maxDistance;
            touchObj.localPosition = clampDelta;
            ProcessInput(clampDelta);
        }
        else
        {
            touchObj.localPosition = pos;
            ProcessInput(pos);
        }
    }

    void ProcessInput(Vector2 delta)
    {
        var msg = new MSG_SkillGuiderJoystic();
        msg.pos = delta;
        // The ratio is the squared fraction of full range, so half range gives 0.25 and the edge
        // gives 1.
        msg.ratio = (float)Vector2.SqrMagnitude(delta) / (maxDistance * maxDistance);
        msg.cam = PlayerView.GetLocal().GetCamController().GetCam().transform;
        GameMessage<MSG_SkillGuiderJoystic>.Call(msg);
    }

    void OnDragEnd()
    {
        if (!cancleObj.Equals(UICamera.hoveredObject))//如果鎖定了就不放技能 如果說鎖定在cancel按鈕上 則不放技能
        {
            transform.parent.SendMessage("OnUseSkillByJoystick", MonSingleton<SkillGuiderMgr>.instance.GetGuiderPos(), SendMessageOptions.DontRequireReceiver);
        }
        HideSkillGuider();
    }

    void OnPressEnd(GameObject obj)
    {
        // Unlike OnDragEnd, this path never checks the cancel button.
        obj.SendMessage("OnUseSkillByJoystick", MonSingleton<SkillGuiderMgr>.instance.GetGuiderPos(), SendMessageOptions.DontRequireReceiver);
        HideSkillGuider();
    }

    public void HideSkillGuider()
    {
        MonSingleton<SkillGuiderMgr>.instance.HideGuider();
        mTargetTrans = null;
        // Parked under SkillGuiderMgr until the next ShowSklJoystick reparents it to a button.
        transform.SetParent(MonSingleton<SkillGuiderMgr>.instance.transform);
        joystick.SetActive(false);
        mIsOpen = false;
    }

    void ChangeSklGuiderState(bool outBounds)
    {
        var msg = new MSG_SklGuiderState();
        // Valid means not over the cancel button, and SkillGuider tints red when invalid.
        msg.valid = !outBounds;
        GameMessage<MSG_SklGuiderState>.Call(msg);
    }
}
