/*
 * Holds queued prompt content: rolling messages, item-gain entries, centred text, and timed loop
 * messages keyed by uuid. AddHoure appends a rolling message and starts the roll display on the
 * linked UIPrompt when its roll object is inactive. Each call to CheckLoopMsg queues again every
 * loop message that is inside its start-to-end window and whose interval has passed since it last
 * fired.
 */
using UnityEngine;
using System.Collections.Generic;

public struct sGetItemInfo
{
    public sGetItemInfo(int count, int itemid)
    {
        mCount = count;
        mItemId = itemid;
    }

    public int mCount;
    public int mItemId;
}

public class LoopMsgInfo
{
    public string mUuid;
    public int mLoopTime;
    public int mStartTime;
    public int mEndTime;
    public string mMsg;
    public float mTime;
}

public class UIPromptData : UIData
{
    public List<string> mLstRollMsg;
    public List<sGetItemInfo> mLstGetItem;
    public List<string> mLstCenterFont;
    Dictionary<string, LoopMsgInfo> mLoopMsg;
    public UIPrompt mSelf;

    public UIPromptData()
    {
        mLstRollMsg = new List<string>();
        mLstGetItem = new List<sGetItemInfo>();
        mLstCenterFont = new List<string>();
        mLoopMsg = new Dictionary<string, LoopMsgInfo>();
    }

    public void AddHoure(string msg)
    {
        mLstRollMsg.Add(msg);
        // Unity's bool conversion makes mSelf false when it is unset or destroyed. The message is
        // still queued in that case.
        if (mSelf && !mSelf.mRollMsgGObj.activeSelf)
        {
            mSelf.StartRollMsg();
        }
    }
    public override void AnalyzeToData(string custom, byte[] data)
    {
        base.AnalyzeToData(custom, data);
    }

    public void AddLoopMsg(LoopMsgInfo info)
    {
        // Adding a second message with the same uuid replaces the first, including its last-fired
        // time mTime.
        mLoopMsg[info.mUuid] = info;
    }

    public void CheckLoopMsg()
    {
        int nowTime = (int)GameUtils.GetTime();
        Dictionary<string, LoopMsgInfo>.Enumerator it = mLoopMsg.GetEnumerator();
        while (it.MoveNext())
        {
            // Converting through TimeSpan.FromSeconds and back leaves the seconds unchanged. The
            // window is inclusive at both ends, so with start 100 and end 200 a nowTime of 200
            // still counts.
            int startTime = (int)System.TimeSpan.FromSeconds(it.Current.Value.mStartTime).TotalSeconds;
            int endTime = (int)System.TimeSpan.FromSeconds(it.Current.Value.mEndTime).TotalSeconds;
            if ((nowTime - startTime >= 0) && (endTime - nowTime >= 0))
            {
                // mTime uses Time.time, a different clock from nowTime. A new entry with mTime 0
                // first fires once Time.time reaches mLoopTime. For example, with a loop time of
                // 30 and a last firing at 40, the next firing is at 70 or later.
                if (Time.time - it.Current.Value.mTime >= it.Current.Value.mLoopTime)
                {
                    it.Current.Value.mTime = Time.time;
                    AddHoure(it.Current.Value.mMsg);
                }
            }
        }
    }
}
