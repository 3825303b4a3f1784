/*
 * A type button that can own a collapsible grid of sub-type buttons. Equipment gets the sub types
 * 1 and 2, and other types ask the manager using their id. Any item with sub types is marked
 * unselectable, so clicks expand it and descend into its children. The children are built on the
 * first Select call. A short TweenScale on the grid's y axis shows or hides them, and TweenOver
 * deactivates the grid once it has collapsed.
 */
using UnityEngine;
using System.Collections.Generic;
using Mall;

public class UIExchangeBuyTypeItem : UIExchangeBuyTypeItemBase
{
    public UIGrid mSubTypeGrid;
    public UIExchangeBuyTypeItemBase mSubType;

    protected List<int> SubTypeList { get; set; }

    /// <summary>
    /// Guards the one-time creation of the child buttons, separately from any other init flag.
    /// </summary>
    private bool mInit = false;

    private void ShowSubType(bool display)
    {
        if (display)
        {
            // Expands only when not already fully open, and reactivates the grid before the tween
            // starts.
            if (mSubTypeGrid.transform.localScale.y < 1)
            {
                if (!mSubTypeGrid.gameObject.activeSelf)
                {
                    mSubTypeGrid.gameObject.SetActive(true);
                }
                TweenScale tweenScale = mSubTypeGrid.GetComponent<TweenScale>();
                // The tween starts from the current y scale, so an interrupted tween continues
                // from where it stopped.
                tweenScale.from = new Vector3(1, mSubTypeGrid.transform.localScale.y, 1);
                tweenScale.to = new Vector3(1, 1, 1);
                tweenScale.duration = 0.01f;
                tweenScale.ResetToBeginning();
                tweenScale.enabled = true;
            }
        }
        else
        {
            if (mSubTypeGrid.transform.localScale.y > 0)
            {
                TweenScale tweenScale = mSubTypeGrid.GetComponent<TweenScale>();
                tweenScale.from = new Vector3(1, mSubTypeGrid.transform.localScale.y, 1);
                tweenScale.to = new Vector3(1, 0, 1);
                tweenScale.duration = 0.01f;
                tweenScale.ResetToBeginning();
                tweenScale.enabled = true;
            }
        }
    }

    public override void Init(eExchangeBuyType buyType, int id, bool sel)
    {
        base.Init(buyType, id, sel);
        if (buyType == eExchangeBuyType.Equipment)
        {
            SubTypeList = new List<int>();
            SubTypeList.Add(1);
            SubTypeList.Add(2);
        }
        else
        {
            SubTypeList = Singleton<ExchangeMgr>.Instance.GetBuyCustomSubTypeList(id);
        }
        // Overrides the CanSel = true that base.Init just set.
        if (SubTypeList != null && SubTypeList.Count > 0)
        {
            CanSel = false;
        }
    }

    private void OnCallBack(UIExchangeBuyTypeItemBase btn, int index)
    {
        // Children keep the parent's type and carry their sub type as their id.
        btn.Init(CurType, SubTypeList[index], false);
    }

    public override void Select(bool sel, bool useParent = false)
    {
        if (!mInit)
        {
            if (SubTypeList != null)
            {
                UIHelper.InitItem<UIExchangeBuyTypeItemBase>(mSubTypeGrid.transform, mSubType, SubTypeList.Count, OnCallBack);
                mSubTypeGrid.Reposition();
            }
            mInit = true;
        }
        base.Select(sel, useParent);
        // Items without sub types always stay collapsed, whatever sel is.
        if (SubTypeList == null || SubTypeList.Count == 0)
        {
            ShowSubType(false);
        }
        else
        {
            ShowSubType(sel);
        }
    }

    public override UIExchangeBuyTypeItemBase Select()
    {
        // An open grid (y > 0) collapses and returns null. Otherwise the grid expands and the
        // first child is returned.
        if (mSubTypeGrid.transform.localScale.y > 0)
        {
            Select(false, false);
            return null;
        }
        Select(true, false);
        return mSubTypeGrid.transform.GetChild(0).GetComponent<UIExchangeBuyTypeItemBase>();
    }

    public override void SetBtnInfo(bool sel)
    {
        mBg.normalSprite = sel ? "ts_btn01" : "ts_btn02";
    }

    public void TweenOver()
    {
        // The grid is hidden only once it has scaled almost to zero, that is, after collapsing.
        if (mSubTypeGrid.transform.localScale.y < 0.1f)
        {
            mSubTypeGrid.gameObject.SetActive(false);
        }
    }
}
