/*
 * Hosts a row of tab buttons, one per function, and shows only the window of the selected tab.
 * Init picks the window to show and the one to hide, checks that the function is unlocked and
 * allowed, switches which window is active, then calls SetTypeBtns to re-filter the tabs and
 * restyle their buttons. Click handlers turn a button name into a function type and pass it to
 * Init. CheckEvent may veto a switch, and RefreshEvent is told after each switch.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
//通用UI显示窗体
//显示图标+名称按钮
public class UIBaseWindowEx : UIBaseWindow
{
    #region 功能方法

    /// <summary>
    /// Passing ignoreSameFunc as true re-runs every step for the tab that is already open, for
    /// example to redraw it.
    /// </summary>
    public override void Init(eFunctionType open, bool ignoreSameFunc = false)
    {
        // Returns early when the tab is already open, so the same window is not toggled and
        // refreshed again.
        if (open == mCurrOpen && !ignoreSameFunc)
        {
            return;
        }
        int processState = 0;
        GameObject showGo = null;//显示的窗体对象
        GameObject hideGo = null;//隐藏的窗体对象
        string showTitleName = "";
        // The loop finds both the target entry and the current entry; it stops at the target only
        // when nothing is open yet, since then there is nothing to hide.
        for (int i = 0; i < mTypeInfos.Count; i++)
        {
            if (mTypeInfos[i].mType == open)
            {
                if (mTypeInfos[i].mTargetUI && OpenSystemManager.Instance.IsOpened(mTypeInfos[i].mType))
                {
                    // State 2 needs both a target object and an unlocked function; a matching
                    // entry that lacks either gives state 1, and no match at all leaves state 0.
                    processState = 2;
                    showGo = mTypeInfos[i].mTargetUI;
                    showTitleName = mTypeInfos[i].mTitleSpriteName;
                }
                else
                {
                    processState = 1;
                }
                if (mCurrOpen == eFunctionType.eFunctionType_None)
                {
                    break;
                }
            }
            else if (mTypeInfos[i].mType == mCurrOpen)
            {
                hideGo = mTypeInfos[i].mTargetUI;
            }
        }
        //功能未开启或没有目标窗体
        if (processState == 1)
        {
            UIManager.Instance.PushScreenTip(StringsMgr.GetString("G_NO_OPEN"));
            return;
        }
        if (processState == 0)
        {
            Debug.LogErrorFormat("not exist ui:{0} in {1}", open, gameObject.name);
            return;
        }

        // A veto here leaves the current tab, windows and buttons untouched; it is logged as an
        // error only while no tab has yet opened.
        if (CheckEvent != null && !CheckEvent(open))
        {
            if (mFirstOpen)
            {
                Debug.LogErrorFormat("first open the ui:{0},but the ui is unavailable", open);
            }
            return;
        }

        mFirstOpen = false;

        //选择按钮
        mCurrOpen = open;

        // When two tabs share one window object, it stays active and only the refresh below runs.
        if (showGo != hideGo)
        {
            if (hideGo)
            {
                hideGo.SetActive(false);
            }
            if (showGo)
            {
                showGo.SetActive(true);
            }
        }

        // Passing false keeps the button objects unless the count of unlocked tabs changed, so
        // only their selected look is redrawn.
        SetTypeBtns(false);

        if (RefreshEvent != null)
        {
            RefreshEvent(mCurrOpen);
        }

        //显示标题名称
        if (mTitleSpr && !string.IsNullOrEmpty(showTitleName))
        {
            mTitleSpr.spriteName = showTitleName;
            mTitleSpr.MakePixelPerfect();
        }
    }

    public override void SetTypeBtns(bool needRefresh = true)
    {
        // Each call filters the full list of the first call or the last refresh again, so an entry
        // dropped as locked comes back once it is unlocked.
        if (mAllWindowInfo == null || needRefresh)
        {
            mAllWindowInfo = mTypeInfos;
        }
        mTypeInfos = new List<UIBaseWindowInfo>();
        for (int i = 0; i < mAllWindowInfo.Count; i++)
        {
            if (OpenSystemManager.Instance.IsOpened(mAllWindowInfo[i].mType))
            {
                mTypeInfos.Add(mAllWindowInfo[i]);
            }
        }

        // Button objects are rebuilt on the first call, when asked or when the tab count changed;
        // otherwise only their selected look is updated, and mTypeBtns still matches mTypeInfos.
        if (!mIsInit || needRefresh || mTypeBtns.Count != mTypeInfos.Count)
        {
            mTypeBtns.Clear();
            if (mTypeInfos.Count > 0)
            {
                mFuncGrid.gameObject.SetActive(true);

                // The grid's first child serves as the template, so the grid must hold at least
                // one child before the first build.
                UIHelper.InitItem<UIMainGeneralItem>(mFuncGrid.transform, mFuncGrid.transform.GetChild(0).GetComponent<UIMainGeneralItem>(), mTypeInfos.Count, InitBtns);

                mFuncGrid.Reposition();
            }
            else
            {
                mFuncGrid.gameObject.SetActive(false);
            }
            mIsInit = true;
        }
        //设置按钮属性
        if (mTypeInfos.Count > 0)
        {
            bool curIsSel = false;
            for (int i = 0; i < mTypeInfos.Count; i++)
            {
                // If no unlocked tab matches curOpen, mCurrOpen is reset to None, so the next Init
                // finds nothing to hide.
                if (mTypeInfos[i].mType == curOpen)
                {
                    curIsSel = true;
                }
                SetBtnSelInfo(mTypeBtns[i], mTypeInfos[i].mType, mTypeInfos[i].mType == curOpen);
            }
            if (!curIsSel)
            {
                mCurrOpen = eFunctionType.eFunctionType_None;
            }
        }
    }

    protected override void SetBtnSelInfo(UIMainGeneralItem item, eFunctionType type, bool sel)
    {
        // A selected tab shows its background sprite and a dark bold label, and an unselected tab
        // hides it and uses a light label; the [b] and colour tags are closed by the two [-] tags.
        if (sel)
        {
            item.GetComponent<UISprite>().enabled = true;
            item.mDes.text = String.Format("[b][6e510a]{0}[-][-]", GetFuncDisplayName(type));
        }
        else
        {
            item.GetComponent<UISprite>().enabled = false;
            item.mDes.text = String.Format("[b][fceda5]{0}[-][-]", GetFuncDisplayName(type));
        }
        // The icon sprite name depends on whether the tab is selected, and MakePixelPerfect
        // resizes the icon to the new sprite.
        DynamicAtlasMgr.Instance.SetUISprite(item.mIcon, GetFuncSpriteName(type, sel));
        item.mIcon.MakePixelPerfect();
    }
    #endregion

    #region 点击事件
    public override void OnClickEvent(GameObject obj)
    {
        // Only names with exactly three parts split by underscores and starting with "type" are
        // handled, so the third part cannot contain an underscore.
        string[] objName = obj.name.Split('_');
        if (objName[0].Equals("type")&& objName.Length == 3)
        {
            // Enum.Parse also accepts a number, so a name like "type_btn_5" gives the value 5; the
            // range check then drops None, MAX and anything outside them, and a part that is
            // neither a name nor a number throws.
            eFunctionType open = (eFunctionType)Enum.Parse(typeof(eFunctionType), objName[2]);
            if (open > eFunctionType.eFunctionType_None && open < eFunctionType.eFunctionType_MAX)
            {
                this.Init(open);
            }
        }
    }

    public static string GetFuncDisplayName(eFunctionType type)
    {
        // The key is "func_" plus the enum member name, all lowercased; a member named Abc looks
        // up "func_abc".
        string displayName = StringsMgr.GetString(String.Format("func_{0}", type).ToLower());
        return displayName;
    }
    #endregion
}
