/*
 * Renders one chat message row, with a system branch that shows only colored text and a player
 * branch that hands most of the work to UIChatItemBase. SetContent picks the branch from the
 * channel, sets the speaker and red-packet bubble settings before the base call, and ends with
 * CalculateHeight in both branches. SetLayout places the speaker or red-packet badge against the
 * content background once the base layout has run, then sets the family position label beside the
 * name.
 */
using UnityEngine;

public class UIChatItem : UIChatItemBase {

    public GameObject mSystemChatObj;
    public GameObject mPlayerChatObj;
    public UILabel mChannelLabel;
    public GameObject mSpeakerObj;
    public Transform mSpeakerObj1;
    public GameObject mRedPacketObj;
    public UILabel mFamilyPostionLabel;

    /// <summary>
    /// System messages never reach base.SetContent: SetBaseInfo and SetLayout are called directly,
    /// and the text is wrapped in a fixed NGUI color tag at width 400.
    /// </summary>
    override public void SetContent(ChatManager.ChatInfo info)
	{
        if (info.mChannelType == ChannelType.Systerm)
        {
            SetBaseInfo(info);

            mPlayerChatObj.SetActive(false);
            mSystemChatObj.SetActive(true);

            mChannelLabel.text = string.Format("<chl_{0}>", (int)info.mChannelType);
            mChatContent.width = 400;
            mChatContent.text = string.Format("[453833]{0}[-]", info.mChatContent);
            SetLayout();
        }
        else
        {
            mPlayerChatObj.SetActive(true);
            mSystemChatObj.SetActive(false);

            // These are set before base.SetContent so the speaker and red-packet bubble sprite and
            // the 250 width are already in place when it runs.
            if (info.mChatMsgType == ChatManager.eChatMsgType.Speaker
               || info.mChatMsgType == ChatManager.eChatMsgType.RedPacket)
            {
                mContentBgSpriteName = "lt_15";
                mChatWidth = 250;
            }

            mFamilyPostionLabel.text = info.mFamilyPostion;
            base.SetContent(info);
        }

        CalculateHeight();
	}

    public override void SetLayout()
    {
        if (mChatInfo.mChannelType == ChannelType.Systerm)
        {
            mChatContent.transform.localPosition = new Vector3(-170, 4, 0);
            return;
        }

        if (mChatInfo.mChatMsgType == ChatManager.eChatMsgType.Speaker)
        {
            mSpeakerObj.SetActive(true);
            mRedPacketObj.SetActive(false);
            mContentBgLimit = new Vector2(220, 90);
            mContentBgWidthOffset = 100;

            if (IsSelf)
                mInvertContentBg = true;
        }
        else if (mChatInfo.mChatMsgType == ChatManager.eChatMsgType.RedPacket)
        {
            mRedPacketObj.SetActive(true);
            mSpeakerObj.SetActive(false);
            mContentBgLimit = new Vector2(220, 90);
            mContentBgWidthOffset = 100;

            if (IsSelf)
                mInvertContentBg = true;
        }
        else
        {
            mSpeakerObj.SetActive(false);
            mRedPacketObj.SetActive(false);
        }

        base.SetLayout();

        // The badge is placed after base.SetLayout, using the background size. With a 200 by 60
        // background, a speaker icon sits at (162, -32), or at (-38, -32) when inverted.
        if (mChatInfo.mChatMsgType == ChatManager.eChatMsgType.Speaker)
            mSpeakerObj1.transform.localPosition = new Vector3(mInvertContentBg ? -38 : (mChatContentBg.width - 38), 28 - mChatContentBg.height, 0);
        else if (mChatInfo.mChatMsgType == ChatManager.eChatMsgType.RedPacket)
            mRedPacketObj.transform.localPosition = new Vector3(mInvertContentBg ? -30 : (mChatContentBg.width - 30), 40 - mChatContentBg.height, 0);

        // On others' messages the family label goes 10 units past the name's width, so a name at x
        // 0 with width 80 gives x 90. On own messages it goes left of the name, or left of the
        // title background's left edge when that background is shown.
        Vector3 vec = mNameLabel.transform.localPosition;
        if (IsSelf)
        {
            if (mABTitleBgSpr.gameObject.activeSelf)
                vec.x = (int)(mABTitleBgSpr.transform.localPosition.x - mABTitleBgSpr.width / 2 - mFamilyPostionLabel.width);
            else
                vec.x = vec.x - (mFamilyPostionLabel.width + 10);

            if (mChatInfo.mDisplayVipLvl > 0 && !string.IsNullOrEmpty(mFamilyPostionLabel.text))
                mVipSprite.transform.localPosition = new Vector3(vec.x - 20, vec.y, 0);
        }
        else
        {
            vec.x = vec.x + (mNameLabel.width + 10);
        }

        mFamilyPostionLabel.transform.localPosition = vec;
    }
}
