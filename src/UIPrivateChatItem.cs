/*
 * A private chat bubble. It adds an optional timestamp label and side-dependent horizontal offsets
 * to the base chat item.
 */
using UnityEngine;

public class UIPrivateChatItem : UIChatItemBase
{
    [HideInInspector]
    public bool mShowDateTime = false;
    public UILabel mDateTimeLabel;

    public override void SetContent(ChatManager.ChatInfo info)
    {
        base.SetContent(info);

        mDateTimeLabel.gameObject.SetActive(mShowDateTime);
        if (mShowDateTime)
        {
            // Month and day are not padded, but hour and minute use two digits, so 9:5 shows as
            // "09:05".
            mDateTimeLabel.text = string.Format("{0}-{1}-{2} {3:00}:{4:00}", info.mCreateTime.Year, info.mCreateTime.Month, info.mCreateTime.Day, info.mCreateTime.Hour, info.mCreateTime.Minute);
        }
        
        // Expression messages keep whatever content the base SetContent produced.
        if (!info.mIsExpression)
        {
            mChatContent.text = info.mChatContent;
        }
       
        CalculateHeight();       

        float offset_x = 0;
        if (IsSelf)
        {
            offset_x = 23;
        }
        else
        {
            offset_x = -60;
        }
        var position = mOffsetObj.transform.localPosition;
        position.x = offset_x;
        mOffsetObj.transform.localPosition = position;
        position = mDateTimeLabel.transform.localPosition;
        // The date label mirrors the bubble. For your own messages the bubble sits at 23 and the
        // label at -23; for others, at -60 and 60.
        position.x = -offset_x;
        mDateTimeLabel.transform.localPosition = position;
    }
}
