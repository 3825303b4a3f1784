/*
 * Shows one task tip at a time on a single item. Each new message replaces the text at full
 * opacity, and mDuration seconds later an alpha tween fades it. OnUpdate must be ticked from
 * outside for that fade to start.
 */
using UnityEngine;

public class UITaskTips : MonoBehaviour
{
    public UIMainGeneralItem mScreenTipsTmp;
    public float mDuration = 1.5f;
    private TweenAlpha mTaskTipTweener;

    /// <summary>
    /// Time the current tip appeared; 0 means no fade is pending.
    /// </summary>
    private float mLastInfoTime = 0.0f;

    void Awake()
    {
        ScreenTips = this;

        mTaskTipTweener = mScreenTipsTmp.GetComponent<TweenAlpha>();
    }

    public void AddScreenMsg(string msg)
    {
        if (!string.IsNullOrEmpty(msg))
        {
            showScreenMsg(mScreenTipsTmp, msg);
        }
    }

    public void OnUpdate()
    {
        if (mScreenTipsTmp.gameObject.activeSelf && mLastInfoTime > 0)
        {
            if (Time.time - mLastInfoTime >= mDuration)
            {
                // The tween restarts from its beginning, and clearing mLastInfoTime makes it start
                // only once per message.
                mTaskTipTweener.ResetToBeginning();
                mTaskTipTweener.enabled = true;

                mLastInfoTime = 0;
            }
        }
    }

    void showScreenMsg(UIMainGeneralItem item, string msg)
    {
        if (!this.gameObject.activeSelf)
        {
            this.gameObject.SetActive(true);
        }
        if (!item.gameObject.activeSelf)
        {
            item.gameObject.SetActive(true);
        }
        item.mDes.text = msg;
        item.mIcon.alpha = 1.0f;

        // A fade that is already running is stopped and rewound, so a new message is not faded out
        // partway.
        if (mTaskTipTweener.enabled)
        {
            mTaskTipTweener.enabled = false;
            mTaskTipTweener.ResetToBeginning();
        }

        mLastInfoTime = Time.time;
    }

    /// <summary>
    /// This hides the whole tips object, not only the item passed in. A later AddScreenMsg
    /// re-enables the tips object and the item.
    /// </summary>
    public void ScreenTipsRelease(GameObject obj)
    {
        this.gameObject.SetActive(false);
    }

    static UITaskTips ScreenTips = null;
    public static UITaskTips Instance
    {
        get
        {
            return ScreenTips;
        }
    }
}
