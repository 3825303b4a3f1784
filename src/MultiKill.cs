/*
 * Shows a single on-screen tip for the latest message and restarts an effect object each time a
 * message arrives. AddScreenMsg only stores the message, overwriting any that has not been shown
 * yet. OnUpdate is not a Unity message, so it must be called from outside; it shows the pending
 * message on the template tip. ScreenTipsRelease shows the next pending message on the released
 * tip, or, if none is waiting, starts a 3-second timer that hides the template tip.
 */
using UnityEngine;

public class MultiKill : MonoBehaviour
{
    public UIMainGeneralItem mScreenTipsTmp;
    public int mMaxScreenTipsOnScreen;
    public UIFont mFont;
    public GameObject ObjEffect;
    public UIPlayTween mFontTween;
    float mLastInfoTime = 0f;//最后一次显示缓存的时间

    static MultiKill ScreenTips;
    /// <summary>
    /// Registers this component as the shared Instance; a later Awake on another copy replaces it.
    /// </summary>
    void Awake()
    {
        ScreenTips = this;
        if (mFont == null)
        {
            mFont = Resources.Load<UIFont>("Font/font_1");
        }
        ObjEffect.SetActive(false);
        mScreenTipsTmp.gameObject.SetActive(false);
    }

    void Start()
    {
        // Adds mMaxScreenTipsOnScreen minus one clones beside the template, so a value of 1 or
        // less adds none.
        for (int i = 1; i < mMaxScreenTipsOnScreen; i++)
        {
            Transform tipClone = GameObject.Instantiate(mScreenTipsTmp.gameObject).transform;
            tipClone.parent = mScreenTipsTmp.transform.parent;
            tipClone.localScale = mScreenTipsTmp.transform.localScale;
            tipClone.localRotation = mScreenTipsTmp.transform.localRotation;
            tipClone.localPosition = mScreenTipsTmp.transform.localPosition;
        }
    }

    /// <summary>
    /// 要展示的信息会缓存到这里，内部保证只显示一个，如果正在显示的话，则先隐藏 再显示后面的信息
    /// </summary>
    string mScrollMsgs = "";
    public void AddScreenMsg(string msg)
    {
        if (string.IsNullOrEmpty(msg))
            return;
        // Toggling the effect off and then on re-enables it, so it starts over even if it is
        // already active.
        ObjEffect.SetActive(false);
        ObjEffect.SetActive(true);
        mScrollMsgs = msg;
    }

    public void OnUpdate()
    {
        if (!string.IsNullOrEmpty(mScrollMsgs))
        {
            // The flag is true only when the template tip is hidden. A fresh tip therefore plays
            // its own tween, while a tip that is already visible replays mFontTween instead.
            showScreenMsg(mScreenTipsTmp, mScrollMsgs, !mScreenTipsTmp.gameObject.activeSelf);
            mLastInfoTime = Time.time;
        }
    }

    private void showScreenMsg(UIMainGeneralItem item, string msg , bool flag = true)
    {
        // Any pending hide timer is cancelled so the tip is not hidden while a new message is on
        // it.
        Singleton<TimeListener>.Instance.RemoveListener("effectlost");

        if (!mScreenTipsTmp.gameObject.activeSelf)
        {
            mScreenTipsTmp.gameObject.SetActive(true);
        }
        item.mDes.bitmapFont = mFont;
        item.mDes.text = msg;
        item.mIcon.alpha = 1f;
        if (flag)
        {
            item.GetComponent<UIPlayTween>().Play(true);
        }
        else
        {
            mFontTween.Play(true);
        }
        mScrollMsgs = string.Empty;
    }

    public void ScreenTipsRelease(GameObject obj)
    {
        UIMainGeneralItem tmpTip = obj.GetComponent<UIMainGeneralItem>();
        if (tmpTip)
        {
            if (!string.IsNullOrEmpty(mScrollMsgs))
            {
                ObjEffect.SetActive(false);
                ObjEffect.SetActive(true);
                showScreenMsg(tmpTip, mScrollMsgs , false);
            }
            else
            {
                Singleton<TimeListener>.Instance.RemoveListener("effectlost");
                // Removing the old listener first keeps only one pending "effectlost" timer.
                Singleton<TimeListener>.Instance.AddTimeListener("effectlost", EffectEnd, 3f);
            }
        }
    }

    void EffectEnd()
    {
        mScreenTipsTmp.gameObject.SetActive(false);
    }

    public static MultiKill Instance
    {
        get { return ScreenTips; }
    }
}
