/*
 * Drives a hold-to-talk voice button. Pressing checks that the resolved channel may send, starts
 * recording to a private target or to a channel group, disables the button and shows a tip.
 * Releasing near the button stops the recording and sends it with a '#'-joined sender info string;
 * releasing elsewhere cancels it. mPress records whether a recording is in progress, and disabling
 * the object mid-recording ends it through OnPress(false).
 */
using Engine;
using UnityEngine;

public class UIIMChat : MonoBehaviour {
    private const float mTime = 60;
    public UIButton mSendBtn;
    public GameObject mIMSendtips;

    public ChannelType mChannel;

    //发送给 某个玩家的 目标玩家
    public string mTarget;

    private bool mPress;
    private float mCurrentTime;
    private void OnEnable()
    {
        // mPress is cleared before OnDisable runs, so that shared reset only re-enables the button
        // and never re-enters OnPress.
        mPress = false;
        OnDisable();
    }

    private void OnDisable()
    {
        //按钮
        mSendBtn.isEnabled = true;

        //录音
        if(mPress)
            OnPress(false);
    }

    public void SetChannel(ChannelType type, Callback<UILabel, ChannelType> callback)
    {
        // The first child's label is formatted by the caller's callback; mChannel changes only
        // when that label exists.
        UILabel label = transform.GetChild(0).GetComponent<UILabel>();
        if (label)
        {
            callback(label, type);
            mChannel = type;
        }
    }

    void OnPress(bool isPressed)
    {
        if (ChatManager.UseIM)
        {
            var channel = mChannel;
            var target = mTarget;

            // Current means this button follows the channel currently selected in the main chat.
            if(channel == ChannelType.Current)
            {
                if(UIManager.Instance.mUIMain)
                    channel = UIManager.Instance.mUIMain.mChat.GetCurChannelType();
            }

            if (isPressed)
            {
                bool isCanSend = ChatManager.instance.CanSend(channel, target);

                // Refusing here leaves mPress false, so the matching release only hides the tip.
                if (isCanSend == false)
                {
                    return;
                }
            }

            if (isPressed)
            {
                if (channel == ChannelType.Private)
                {
                    if (!string.IsNullOrEmpty(target))
                    {
                        // A trailing colon is stripped from the target, e.g. "Bob:" becomes "Bob".
                        target = target.EndsWith(":") ? target.Substring(0, target.Length - 1) : target;

                        IMManager.Instance.IMStartRecord(target);
                    }
                }
                else
                {
                    // Family sends use the player's family id and Team sends use the team id;
                    // other channels use group 0.
                    int groudId = 0;
                    if (channel == ChannelType.Family)
                    {
                        groudId = (int)Player.me.GetNpc().FamilyId;
                    }
                    else if (channel == ChannelType.Team)
                    {
                        groudId = (int)TeamMgr.Instance.TeamID;
                    }
                    IMManager.Instance.IMStartRecord(channel, groudId);
                }

                mPress = isPressed;
                mCurrentTime = mTime + Time.time;

                mSendBtn.isEnabled = false;

                if (mIMSendtips)
                {
                    mIMSendtips.SetActive(true);
                }
            }
            else
            {
                if (mPress)
                {
                    // Clears mPress and re-enables the button before stopping, so a later
                    // OnDisable will not finish this recording a second time.
                    OnEnable();

                    UISprite btn = mSendBtn.GetComponent<UISprite>();
                    // Maps the last touch point into the button's local space; a release within
                    // twice the button's width and height counts as sending.
                    Vector3 vec = mSendBtn.transform.worldToLocalMatrix.MultiplyPoint3x4(UICamera.lastWorldPosition);
                    Npc npc = Player.me.GetNpc();
                    if (Mathf.Abs(vec.x) < btn.width * 2 && Mathf.Abs(vec.y) < btn.height * 2 && npc != null && !string.IsNullOrEmpty(npc.name))
                    {
                        string info = string.Empty;
                        if (channel ==ChannelType.Family)
                        {
                            // Family messages add the player's family position as a sixth field
                            // after name, level, faction, title level and VIP level.
                            info = string.Format("{0}#{1}#{2}#{3}#{4}#{5}", npc.name, npc.level, npc.factionId, npc.GetCurABTitleLevel(), Player.me.curVipLevel, (int)FendeDex.FamilyManager.Instance.SelfPosition);
                        }
                        else
                        {
                            info = string.Format("{0}#{1}#{2}#{3}#{4}", npc.name, npc.level, npc.factionId, npc.GetCurABTitleLevel(), Player.me.curVipLevel);
                        }
                        
                        IMManager.Instance.IMStopRecord(info);
                    }
                    else
                    {
                        IMManager.Instance.IMCancelRecord();
                        Debug.Log(false);
                    }
                }

                if (mIMSendtips)
                {
                    mIMSendtips.SetActive(false);
                }
            }
        }
        else
        {
			// With voice disabled, both press and release show this notice instead of recording.
			UIManager.Instance.ShowMessageBox("語音功能暫未開啟","",eBtnType.Both, "確定", "取消","提 示");

        }
    }
}
