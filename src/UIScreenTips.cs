/*
 * Drives two kinds of on-screen notices: pooled tips that appear one at a time, and three
 * scrolling ticker lanes (horse, speaker and location) that slide text across a clipped panel.
 * AddScreenMsg queues tips as strings. OnUpdate, which some outside caller must tick, moves each
 * string into a free pool item, and the item comes back through ScreenTipsRelease. Each ticker
 * lane holds one current message plus a queue. The Add methods start a lane only when it is idle,
 * and ScrollMsgTweenOver, fired when a scroll tween ends, decides whether to repeat, advance or
 * hide the lane.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class UIScreenTips : MonoBehaviour
{
    public UIMainGeneralItem mScreenTipsTmp;
    /// <summary>
    /// Total number of pooled tip items, template included; Start makes this many minus one clones,
    /// so a value of 1 or less leaves only the template.
    /// </summary>
    public int mMaxScreenTipsOnScreen;

    //message of horse
    public UIMainGeneralItem mHorseItem;
    /// <summary>
    /// Scroll speed in UI units per second; a pass lasts the clip width plus the label width,
    /// divided by this value.
    /// </summary>
    public float mHorseSpeedRate;

    //message of speaker
    public UIMainGeneralItem mSpeakerItem;
    public float mSpeakerSpeedRate=0;
    /// <summary>
    /// Clip panel whose width bounds the speaker and location lanes; the horse lane instead reads
    /// the UIPanel on its label's parent.
    /// </summary>
    public UIPanel mClipPanel;

    //message of location
    public UIMainGeneralItem mWithLocaltionItem;
    public float mWithLocaltionSpeedRate;

	void Awake ()
    {
        ScreenTips = this;
        // Replaces the 402 default with the template icon's width, which showScreenMsg restores on
        // tips that carry an item icon.
        if (mScreenTipsTmp != null && mScreenTipsTmp.mIcon != null)
        {
            defautwidth = mScreenTipsTmp.mIcon.width;
        }
	}
    void Start()
    {
        // The template itself is the first pooled item, so it must already sit in the scene under
        // the parent its clones share.
        mScreenTipsPool.Enqueue(mScreenTipsTmp);

        for (int i = 1; i < mMaxScreenTipsOnScreen; i++)
        {
            Transform t = GameObject.Instantiate(mScreenTipsTmp.gameObject).transform;
            // Clones copy the template's local transform after reparenting, so they overlap it
            // exactly.
            t.parent = mScreenTipsTmp.transform.parent;
            t.localScale = mScreenTipsTmp.transform.localScale;
            t.localRotation = mScreenTipsTmp.transform.localRotation;
            t.localPosition = mScreenTipsTmp.transform.localPosition;
            mScreenTipsPool.Enqueue(t.GetComponent<UIMainGeneralItem>());
        }
    }

    /// <summary>
    /// Idle tip items; an item leaves while on display and returns only through ScreenTipsRelease.
    /// </summary>
    Queue<UIMainGeneralItem> mScreenTipsPool = new Queue<UIMainGeneralItem>();

    /// <summary>
    /// Pending tip strings, each already encoded as text followed by itemidstr and the icon index.
    /// </summary>
    Queue<string> mScrollMsgs = new Queue<string>();
    float mLastInfoTime = 0.0f;

    public void AddScreenMsg(string msg, UInt32 itemid = 0)
    {
        if (!string.IsNullOrEmpty(msg))
        {
            string iconstr = string.Empty;
            // An itemid of 0 is still looked up; when no item comes back, the icon part stays
            // empty.
            Item item = ItemManager.instance.GetItemByID(itemid);
            if (item != null)
            {
                iconstr = item.index.ToString();
            }

            // The marker is always appended so showScreenMsg can split on it; for example "Saved"
            // with no item becomes "Saveditemid", which splits back into "Saved" and an empty icon
            // string.
            mScrollMsgs.Enqueue(msg + itemidstr + iconstr);
        }
    }

    public void OnUpdate()
    {
        // A tip is shown only when a free item and a pending string both exist, and at most once
        // every 0.5 seconds; extra messages wait in the queue rather than being dropped.
        if (mScreenTipsPool.Count > 0)
        {
            if (mScrollMsgs.Count > 0)
            {
                if (Time.time - mLastInfoTime > 0.5f)
                {
                    showScreenMsg(mScreenTipsPool.Dequeue(), mScrollMsgs.Dequeue());

                    mLastInfoTime = Time.time;
                }
            }
        }
    }

    /// <summary>
    /// Returns true only when the item has an extra object, the icon string is non-empty and parses
    /// as an ItemIndex, and a UIPropItem is found; every other path hides the icon widget if there
    /// is one.
    /// </summary>
    bool ShowItemIcon(UIMainGeneralItem item,string icon)
    {
        if (item.mExtObj != null)
        {
            UIPropItem itemicon = item.mExtObj.GetComponent<UIPropItem>();

            if (string.IsNullOrEmpty(icon))
            {
                if (itemicon != null)
                {
                    itemicon.gameObject.SetActive(false);
                }
                return false;
            }

            ItemIndex index = new ItemIndex();
            bool r = ItemIndex.TryGetItemIndex(icon, out index);

            if (itemicon != null)
            {
                if (r)
                {
                    itemicon.gameObject.SetActive(true);
                    itemicon.Init(index,0);
                    return true;
                }
            }

            if (itemicon != null)
            {
                itemicon.gameObject.SetActive(false);
            }
        }
        return false;
    }

    int defautwidth=(402);
    static string itemidstr = "itemid";
    void showScreenMsg(UIMainGeneralItem item, string msg)
    {
        // LastIndexOf makes a message whose own text contains the marker still split at the
        // appended one.
        int itemidx = msg.LastIndexOf(itemidstr);

        string tempmsg = msg.Substring(0, itemidx);
        string tempicon = msg.Substring(itemidx + itemidstr.Length);

        // Naming the item after the current time gives each shown tip a name that differs from
        // earlier ones.
        item.name = Time.time.ToString();
        item.mDes.text = tempmsg;
        item.mIcon.alpha = 1.0f;
        bool hasicon=ShowItemIcon(item, tempicon);
        // With an icon the background takes the stored default width; without one it hugs the
        // text, so a label 300 wide gives a background 320 wide.
        if (hasicon)
        {
            item.mIcon.width = defautwidth;
        }
        else
        {
            item.mIcon.width = item.mDes.width + 20;
        }

        item.gameObject.SetActive(true);

        UIPlayTween pt = item.GetComponent<UIPlayTween>();
        if (pt != null)
        {
            // resetOnPlay restarts the tween from its start, because a reused pool item may still
            // hold the end state of its last run.
            pt.resetOnPlay = true;
            pt.Play(true);
        }
    }

    public void ScreenTipsRelease(GameObject obj)
    {
        // Objects without a UIMainGeneralItem are ignored and stay active.
        UIMainGeneralItem msgitem = obj.GetComponent<UIMainGeneralItem>();
        if(msgitem)
        {
            obj.SetActive(false);
            mScreenTipsPool.Enqueue(msgitem);
        }
    }
    #region add onscreen msg,horse mag speaker msg
    Queue<ScreenTipsCount> mHorseMsgs = new Queue<ScreenTipsCount>();
    /// <summary>
    /// Count-based horse message (type 1) that scrolls num times. An idle lane drops a count of
    /// zero or less, while a busy lane queues the message without that check.
    /// </summary>
    public void AddHorseMsg(string msg,int num=1)
    {
        ScreenTipsCount s = new ScreenTipsCount();
        s.msg = msg;
        s.count = num;
        s.type = 1;
        if (mCurHorseMsg == null)
        {
            if (s.count > 0)
            {
                mCurHorseMsg = s;
                showHorseMsg();
            }
        }
        else
        {
            mHorseMsgs.Enqueue(s);
        }
    }

    /// <summary>
    /// Time-based horse message (type 2) that repeats until GameUtils.GetTime() reaches time; an
    /// idle lane drops an already expired one.
    /// </summary>
    public void AddHorseMsg(string msg,long time)
    {
        ScreenTipsCount s = new ScreenTipsCount();
        s.msg = msg;
        s.type = 2;
        s.time = time;

        if (mCurHorseMsg == null)
        {
            if (GameUtils.GetTime() <s.time)
            {
                mCurHorseMsg = s;
                showHorseMsg();
            }
        }
        else
        {
            mHorseMsgs.Enqueue(s);
        }
    }

    /// <summary>
    /// This overload feeds the separate location lane, which shows each message once and lets a
    /// click path to the stored map point.
    /// </summary>
    public void AddHorseMsg(string msg, int mapId, int mapX, int mapY)
    {
        ScreenTipsWithLocaltion s = new ScreenTipsWithLocaltion();
        s.msg = msg;
        s.mapId = mapId;
        s.mapX = mapX;
        s.mapY = mapY;
        if (mCurWithLocationMsg == null)
        {
            mCurWithLocationMsg = s;
            showWithLocationMsg();
        }
        else
        {
            mWithLocationMsgs.Enqueue(s);
        }
    }

    ScreenTipsCount mCurHorseMsg = null;
    /// <summary>
    /// Each pass decrements a type 1 count before scrolling, so a count of 3 gives three passes;
    /// every pass also echoes the text to chat as a system message.
    /// </summary>
    void showHorseMsg()
    {
        if (mCurHorseMsg != null)
        {
            if (!mHorseItem.gameObject.activeSelf)
            {
                mHorseItem.gameObject.SetActive(true);
            }
            mHorseItem.mDes.text = string.Format("{0}", mCurHorseMsg.msg);
            if (mCurHorseMsg.type == 1)
            {
                mCurHorseMsg.count--;
            }
            UIPanel thishorsepanel = mHorseItem.mDes.transform.parent.GetComponent<UIPanel>();
            TweenPosition t = mHorseItem.mDes.GetComponent<TweenPosition>();
            // The label starts just past the clip region's right edge and ends fully past its left
            // edge. With clip width 800, label width 400 and speed 100, it travels from x 400 to x
            // -800, 1200 units over 12 seconds.
            t.from = Vector3.right * (thishorsepanel.baseClipRegion.z /2);
            t.to = Vector3.left * (mHorseItem.mDes.width +thishorsepanel.baseClipRegion.z /2);
            t.transform.localPosition = t.from;

            float time = (thishorsepanel.baseClipRegion.z + mHorseItem.mDes.width) / mHorseSpeedRate;
            UITweener.Begin<TweenPosition>(mHorseItem.mDes.gameObject, time);

            ChatManager.instance.SysMsg(mCurHorseMsg.msg, false);
        }
    }

    Queue<ScreenTipsCount> mSpeakerMsgs = new Queue<ScreenTipsCount>();
    void showSpeakerMsg()
    {
        if (mCurSpeakerMsg != null)
        {
            if (!mSpeakerItem.gameObject.activeSelf)
            {
                mSpeakerItem.gameObject.SetActive(true);
            }
            mSpeakerItem.mDes.color = Color.white;
            mSpeakerItem.mDes.text =string.Format("[262835]{0}[-]", mCurSpeakerMsg.msg);
            // Type 1 picks one badge sprite and any other type picks the other.
            mSpeakerItem.mExtSpr.spriteName = mCurSpeakerMsg.type == 1 ? "zjm_11" : "hb_21";
            // Unlike the horse lane, the count drops on every pass regardless of type.
            mCurSpeakerMsg.count--;

            TweenPosition t = mSpeakerItem.mDes.GetComponent<TweenPosition>();
            t.from = Vector3.right * (this.mClipPanel.baseClipRegion.z / 2);
            t.to = Vector3.left * (mSpeakerItem.mDes.width + this.mClipPanel.baseClipRegion.z / 2);
            t.transform.localPosition = t.from;

            float time = (mClipPanel.baseClipRegion.z + mSpeakerItem.mDes.width) / mSpeakerSpeedRate;
            UITweener.Begin<TweenPosition>(mSpeakerItem.mDes.gameObject, time);
        }
    }


    /// <summary>
    /// Set in Awake, so Instance is null before that runs; a second instance overwrites it.
    /// </summary>
    static UIScreenTips ScreenTips = null;
    public static UIScreenTips Instance
    {
        get
        {
            return ScreenTips;
        }
    }
    #endregion

    Queue<ScreenTipsWithLocaltion> mWithLocationMsgs = new Queue<ScreenTipsWithLocaltion>();
    ScreenTipsWithLocaltion mCurWithLocationMsg = null;

    void showWithLocationMsg()
    {
        if (mCurWithLocationMsg != null)
        {
            if (!mWithLocaltionItem.gameObject.activeSelf)
            {
                mWithLocaltionItem.gameObject.SetActive(true);
            }
            mWithLocaltionItem.mDes.color = Color.white;
            mWithLocaltionItem.mDes.text = string.Format("{0}", mCurWithLocationMsg.msg);
            TweenPosition t = mWithLocaltionItem.mDes.GetComponent<TweenPosition>();
            t.from = Vector3.right * (this.mClipPanel.baseClipRegion.z / 2);
            t.to = Vector3.left * (mWithLocaltionItem.mDes.width + this.mClipPanel.baseClipRegion.z / 2);
            t.transform.localPosition = t.from;

            float time = (mClipPanel.baseClipRegion.z + mWithLocaltionItem.mDes.width) / mWithLocaltionSpeedRate;
            UITweener.Begin<TweenPosition>(mWithLocaltionItem.mDes.gameObject, time);
        }
    }

    /// <summary>
    /// Does nothing when no location message is current or its map id is unknown. Otherwise it adds
    /// the map's offset and truncates, so mapX 10 with offsetX 2.5 paths to x 12.
    /// </summary>
    public void WithLocaltionMsgOnClick()
    {
        if(mCurWithLocationMsg==null)
        {
            return;
        }
        if(!MapManager.Instance.dicMapList.ContainsKey(mCurWithLocationMsg.mapId))
        {
            return;
        }
        Vector3 pos = new Vector3(mCurWithLocationMsg.mapX, 0.0f, mCurWithLocationMsg.mapY);
        MapSettingInfo info = MapManager.Instance.dicMapList[mCurWithLocationMsg.mapId];
        pos.x += info.offsetX;
        pos.z += info.offsetY;

        MapPos mp = new MapPos();
        mp.mapId = mCurWithLocationMsg.mapId;
        mp.posX = (int)pos.x;
        mp.posY = (int)pos.z;

        AutoPath.GotoPos(mp, null);
    }

    /// <summary>
    /// Tween finish callback shared by all three lanes; the finished label's object tells which
    /// lane ended.
    /// </summary>
    public void ScrollMsgTweenOver(GameObject obj)
    {
        if(obj==mHorseItem.mDes.gameObject)
        {
            if (mCurHorseMsg != null)
            {
                // The current message stays, and scrolls again, until its type 1 count is used up
                // or its type 2 deadline passes.
                if ((mCurHorseMsg.type == 1 && mCurHorseMsg.count <= 0) ||
                    (mCurHorseMsg.type == 2 && (GameUtils.GetTime() >= mCurHorseMsg.time)))
                {
                    mCurHorseMsg = null;
                }
            }
            if (mCurHorseMsg == null)
            {
                if (mHorseMsgs.Count > 0)
                {
                    mCurHorseMsg = mHorseMsgs.Dequeue();
                }
                else
                {
                    mHorseItem.gameObject.SetActive(false);
                }
            }
            // Called even right after the lane is hidden; showHorseMsg does nothing while
            // mCurHorseMsg is null.
            showHorseMsg();
        }
        else if(obj==mSpeakerItem.mDes.gameObject)
        {
            if (mCurSpeakerMsg != null && mCurSpeakerMsg.count <= 0)
            {
                mCurSpeakerMsg = null;
            }
            if (mCurSpeakerMsg == null)
            {
                if (mSpeakerMsgs.Count > 0)
                {
                    mCurSpeakerMsg = mSpeakerMsgs.Dequeue();
                }
                else
                {
                    mSpeakerItem.gameObject.SetActive(false);
                }
            }
            showSpeakerMsg();
        }
        else if (obj == mWithLocaltionItem.mDes.gameObject)
        {
            if (mCurWithLocationMsg != null)
            {
                // Location messages never repeat, so the current one is dropped before the next is
                // taken.
                mCurWithLocationMsg = null;
            }
            if (mCurWithLocationMsg == null)
            {
                if (mWithLocationMsgs.Count > 0)
                {
                    mCurWithLocationMsg = mWithLocationMsgs.Dequeue();
                }
                else
                {
                    mWithLocaltionItem.gameObject.SetActive(false);
                }
            }
            showWithLocationMsg();
        }
    }

    ScreenTipsCount mCurSpeakerMsg = null;
    /// <summary>
    /// Follows the same idle and count rules as the count-based AddHorseMsg, with type passed
    /// through to choose the badge sprite.
    /// </summary>
    public void AddSpeakerMsg(string msg,int num=1,int type=1)
    {
        ScreenTipsCount s = new ScreenTipsCount();
        s.msg = msg;
        s.count = num;
        s.type = type;
        if (mCurSpeakerMsg == null)
        {
            if (s.count > 0)
            {
                mCurSpeakerMsg = s;
                showSpeakerMsg();
            }
        }
        else
        {
            mSpeakerMsgs.Enqueue(s);
        }
    }


}

/// <summary>
/// Message record for the horse and speaker lanes; count applies to type 1, and time, compared with
/// GameUtils.GetTime(), applies to horse type 2.
/// </summary>
class ScreenTipsCount
{
    public int type;
    public string msg;
    public int count;
    public long time;
}

/// <summary>
/// mapX and mapY are map-local; the map's offset is added to them on click.
/// </summary>
public class ScreenTipsWithLocaltion
{
    public string msg;
    public int mapId;
    public int mapX;
    public int mapY;
}
