using UnityEngine;

/// <summary>
/// One step of a newbie guide, a line of the newbieGuide table read by NewbieGuideManager: what
/// triggers it, the box and circle that point at the target (its path, anchor, position, scale,
/// layer and order), how the player must press it, the receiver and button that get the click,
/// the text and audio shown and the delays.
/// </summary>
public class NewbieGuideContent
{
    public int mStep;
    public NewbieGuideManager.NGTriggerType mTriggerType;
    public string mTriggerParams;
    public bool mCanCanel;
    public eNewbieGuideBoxType mBoxType;
    public bool mFilpBox;
    public eNewBieGuideCircleType mCircleType;
    public int mCircleLayer;
    public int mCircleOrder;
    public string mCirclePath;
    public UIAnchor.Side mCircleAnchor;
    public Vector2 mCirclePos;
    public Vector2 mCircleScale;
    public NewbieGuideManager.NGPressType mPressType;
    public string mReceiver;
    public string mBtnName;
    public string mTriggerFunction;
    public string mAudioName;
    public string mContentText;
    public float mDelay;
    public float mQTETime;
}
