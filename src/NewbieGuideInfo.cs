using System.Collections.Generic;

/// <summary>
/// One newbie guide of the newbieGuide table: what triggers it (a trigger type with its word, up
/// to a level), whether it runs once, is saved on the server or is run by Lua, and its steps.
/// </summary>
public class NewbieGuideInfo
{
    public int mId;
    public int mPoId;
    public NewbieGuideManager.NGTriggerType mTriggerType;
    public string mTriggerWords;
    public int mLevelLimit;
    public bool mOneTime;
    public string mParams;
    public int mNewbieGuideOperate;
    public bool mUseLua;
    public bool mWriteToServer;
    public List<NewbieGuideContent> mGuideContent;

    public NewbieGuideInfo()
    {
    }

    /// <summary>
    /// A copy with its own list of the same steps.
    /// </summary>
    public NewbieGuideInfo(NewbieGuideInfo other)
    {
        mId = other.mId;
        mPoId = other.mPoId;
        mTriggerType = other.mTriggerType;
        mTriggerWords = other.mTriggerWords;
        mLevelLimit = other.mLevelLimit;
        mOneTime = other.mOneTime;
        mParams = other.mParams;
        mNewbieGuideOperate = other.mNewbieGuideOperate;
        mUseLua = other.mUseLua;
        mWriteToServer = other.mWriteToServer;
        mGuideContent = other.mGuideContent != null ? new List<NewbieGuideContent>(other.mGuideContent) : null;
    }
}
