/*
 * Shows queued text messages on a small pool of reused items, starting at most one new message
 * every 0.3 seconds. Awake publishes the component as the static Instance, and Start clones the
 * template until the pool holds mMaxScreenTipsOnScreen items. Callers queue text with
 * AddScreenMsg. OnUpdate is not a Unity message, so it runs only when called; it puts the next
 * message on the next item in turn and hides mRoot after 5 seconds with no messages.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIExpTips : MonoBehaviour
{
    public UIMainGeneralItem mScreenTipsTmp;
    public int mMaxScreenTipsOnScreen;

    public GameObject mRoot;

    public UIFont mFont;

    /// <summary>
    /// Filled in Start with the template itself plus clones sharing its parent and local transform;
    /// a maximum of 1 or less leaves only the template.
    /// </summary>
    List<UIMainGeneralItem> mScreenTipsPool = new List<UIMainGeneralItem>();
    Queue<string> mScrollMsgs = new Queue<string>();

    private float mLastInfoTime = 0;

    void Awake()
    {
        ScreenTips = this;
		if (mFont == null) {
			mFont = GameInit.instance.mFont;
		}
    }
    void Start()
    {
        mScreenTipsPool.Add(mScreenTipsTmp);
        for (int i = 1; i < mMaxScreenTipsOnScreen; i++)
        {
            Transform obj = GameObject.Instantiate(mScreenTipsTmp.gameObject).transform;
            obj.parent = mScreenTipsTmp.transform.parent;
            obj.localScale = mScreenTipsTmp.transform.localScale;
            obj.localRotation = mScreenTipsTmp.transform.localRotation;
            obj.localPosition = mScreenTipsTmp.transform.localPosition;
            mScreenTipsPool.Add(obj.GetComponent<UIMainGeneralItem>());
        }
    }

    public void AddScreenMsg(string msg)
    {
        if (!string.IsNullOrEmpty(msg))
            mScrollMsgs.Enqueue(msg);
    }
    /// <summary>
    /// Round-robin counter over the pool: with three items, successive messages go to items 0, 1,
    /// 2, 0.
    /// </summary>
    int mIdx = 0;

    public void OnUpdate()
    {
        // The spacing uses Time.time, so it follows time scale.
        if (mScreenTipsPool.Count > 0 && mScrollMsgs.Count > 0 && Time.time - mLastInfoTime > 0.3f)
        {
            if (!mRoot.activeSelf)
                mRoot.SetActive(true);
            showScreenMsg(mScreenTipsPool[mIdx % mScreenTipsPool.Count], mScrollMsgs.Dequeue());
            mIdx++;
            mLastInfoTime = Time.time;
        }
        // Hides only after the queue is empty and 5 s have passed since OnUpdate last showed a
        // message.
        if (mScrollMsgs.Count == 0 && mRoot.activeSelf && Time.time - mLastInfoTime > 5)
        {
            mRoot.SetActive(false);
        }
    }

    void showScreenMsg(UIMainGeneralItem item, string msg)
    {
        item.mDes.bitmapFont = mFont;
        item.mDes.text = msg;
        item.GetComponent<UIPlayTween>().Play(true);
    }

    /// <summary>
    /// Puts the next queued message straight onto the given item, skipping the 0.3 s spacing and
    /// leaving mIdx and the timestamp unchanged.
    /// </summary>
    public void ScreenTipsRelease(GameObject obj)
    {
        UIMainGeneralItem tip = obj.GetComponent<UIMainGeneralItem>();
        if (tip && mScrollMsgs.Count > 0)
        {
            showScreenMsg(tip, mScrollMsgs.Dequeue());
        }
    }
    public void AddHorseMsg(string msg)
    {

    }

    /// <summary>
    /// Set to whichever instance ran Awake last; null before any has.
    /// </summary>
    static UIExpTips ScreenTips;

    public static UIExpTips Instance
    {
        get { return ScreenTips; }
    }
}
