/*
 * Fills a system red-packet row: the message with its currency and total, the sender name, and a
 * state label and sprite chosen by the packet state.
 */
using UnityEngine;

public class UIRedPacketSystemItem : UIRedPacketItemBase {


    public UILabel mNameLabel;
    public UILabel mStateLabel;
    public GameObject mUnGetObj;
    public UISprite mStateSpr;

    public override void SetItem(RedPacketMgr.RedPacketData redPacketData)
    {
        base.SetItem(redPacketData);
        mContentLabel.text = string.Format("[9b5c25]{0}\n價值{1}{2}[-]", redPacketData.redPacketContent, UIHelper.ParseCurrency2LabelName((int)redPacketData.currency), redPacketData.totalMoney);
        // The switch has no default, so a state not listed leaves the label, marker and sprite as
        // the row last set them, which matters when rows are reused.
        switch (redPacketData.redPacketState)
        {
            case RedPacketMgr.eRedPacketState.UnSend:
                // Unsent and claimable packets share one sprite. Claimed and fully-claimed packets
                // share the other sprite and the view-details label.
                mStateLabel.gameObject.SetActive(true);
                mStateLabel.text = "未發放";
                mUnGetObj.SetActive(false);
                mStateSpr.spriteName = "hb_12";
                break;
            case RedPacketMgr.eRedPacketState.UnGet:
                mUnGetObj.SetActive(true);
                mStateLabel.gameObject.SetActive(false);
                mStateSpr.spriteName = "hb_12";
                break;
            case RedPacketMgr.eRedPacketState.Get:
            case RedPacketMgr.eRedPacketState.GetOver:
                mStateLabel.gameObject.SetActive(true);
                mStateLabel.text = "點擊查看";
                mUnGetObj.SetActive(false);
                mStateSpr.spriteName = "hb_13";
                break;
        }
        mNameLabel.text = redPacketData.playerName;
        // Runs after every branch so the sprite takes the chosen image's native size.
        mStateSpr.MakePixelPerfect();
    }
}
