/*
 * Shows one tips box with an icon, a title, and optional click and close callbacks. Clicks arrive
 * through OnClickEvent and are routed by the part of the clicked object's name before '_'. While
 * UIProgressTips is enabled, showing with callbacks, item clicks and closing are all ignored.
 */
using UnityEngine;
using UnityEngine.Events;

public class UIBoxTips : MonSingleton<UIBoxTips>
{
    [SerializeField]
    private GameObject mRoot;
    [SerializeField]
    private UIMainGeneralItem mTipsItemInfo;

    private UnityAction mOnClickItem;
    private UnityAction mOnCloseTips;//闭关tips 响应

    public void Show(string title, string spriteName, string showName = "")
    {
        UpdateShowItem(spriteName, title);
        mRoot.SetActive(true);
    }

    public void Show(string title, string spriteName, UnityAction onClickItem, UnityAction onCloseTips, string showName = "")
    {
        // Returns without storing the callbacks or showing the box.
        if (UIProgressTips.instance.enabled)
        {
            return;
        }
        mOnClickItem = onClickItem;
        mOnCloseTips = onCloseTips;
        Show(title, spriteName, showName);
    }

    private void UpdateShowItem(string spriteName, string showName)
    {
        DynamicAtlasMgr.Instance.SetUISprite(mTipsItemInfo.mIcon, spriteName);
        mTipsItemInfo.mIcon.MakePixelPerfect();
        mTipsItemInfo.mDes.text = showName;
    }

    public void SetSprite(string spriteName)
    {
        DynamicAtlasMgr.Instance.SetUISprite(mTipsItemInfo.mIcon, spriteName);
    }

    public void OnClickEvent(GameObject obj)
    {
        // For example, an object named btn_ok runs the click callback, and one named close_x
        // closes the box.
        string[] tempStr = obj.name.Split('_');
        switch (tempStr[0])
        {
            case "btn":
                Debug.Log(UIProgressTips.instance.enabled);
                if (!UIProgressTips.instance.enabled)
                {
                    OnClickItem();
                }
                break;
            case "close":
                CloseBoxTips();
                break;
            default:
                break;
        }

    }

    private void OnClickItem()
    {
        if (mOnClickItem != null)
        {
            mOnClickItem();
        }
    }

    public void CloseBoxTips()
    {
        // Closing runs the close callback once, clears it and drops the click callback, so a later
        // plain Show keeps no stale handlers.
        if (!UIProgressTips.instance.enabled && mRoot.activeSelf)
        {
            mRoot.SetActive(false);

            if (mOnCloseTips != null)
            {
                mOnCloseTips();
                mOnCloseTips = null;
            }
            mOnClickItem = null;
        }
    }
}
