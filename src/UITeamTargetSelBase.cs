/*
 * A base for panels that list team targets grouped by activity and keep one of them selected.
 * Refresh builds the groups from GetTargetList, keeping only ids that have team target settings.
 * SetSelTargetId may preset a wanted id, and Refresh falls back to the list's first entry when
 * that id is not offered. It then selects the matching item. Subclasses change the list or the
 * preset and extend SetSel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UITeamTargetSelBase : MonoBehaviour
{
    public UITable mTeamTargetTabel;

    public UITeamTargetItem mTeamTargetItem;

    protected List<int> mTeamTargetActList = new List<int>();

    /// <summary>
    /// The selected item, or null. Unity's object truth test is used to check it throughout.
    /// </summary>
    protected UITeamTargetItemBase mCurSel;

    /// <summary>
    /// Id of the selected target; it is -1 until Refresh or SetSel sets it.
    /// </summary>
    protected int mSelTargetId = -1;

    /// <summary>
    /// First entry of the last target list, used when no matching item can be selected.
    /// </summary>
    private int mDefaultTargetId;

    /// <summary>
    /// Every target item created by the last Refresh; OnTeamTargetCallBack fills it.
    /// </summary>
    protected List<UITeamTargetItemBase> mAllItems = new List<UITeamTargetItemBase>();

    public virtual List<int> GetTargetList()
    {
        List<int> list = new List<int>();
        // 0 heads the list and so becomes the default.
        list.Add(0);
        list.AddRange(ActivityMgr.Instance.ServerActList);
        return list;
    }

    protected virtual void SetSelTargetId()
    {
    }

    public void Refresh()
    {
        this.mTeamTargetActList.Clear();
        this.mAllItems.Clear();
        this.SetSelTargetId();
        List<int> targetList = this.GetTargetList();
        this.mDefaultTargetId = targetList[0];
        // The wanted id counts as found only if some offered activity has a target with that id.
        // For example, with list [0, 12] and an id belonging to neither, the selection falls back
        // to 0.
        bool selTargetFound = false;
        for (int i = 0; i < targetList.Count; i++)
        {
            List<TeamTargetInfo> teamTargetInfos = Singleton<TeamSetting>.Instance.GetTeamTargetInfos(targetList[i]);
            if (teamTargetInfos != null)
            {
                this.mTeamTargetActList.Add(targetList[i]);
                if (!selTargetFound)
                {
                    for (int j = 0; j < teamTargetInfos.Count; j++)
                    {
                        if (teamTargetInfos[j].mTargetId == this.mSelTargetId)
                        {
                            selTargetFound = true;
                            break;
                        }
                    }
                }
            }
        }
        if (!selTargetFound)
        {
            this.mSelTargetId = this.mDefaultTargetId;
        }
        // The callback fills mAllItems as the items are set up, so the search below must come
        // after this call.
        UIHelper.InitItem<UITeamTargetItem>(this.mTeamTargetTabel.transform, this.mTeamTargetItem, this.mTeamTargetActList.Count, new Callback<UITeamTargetItem, int>(this.OnTeamTargetCallBack));
        UITeamTargetItemBase sel = null;
        for (int k = 0; k < this.mAllItems.Count; k++)
        {
            if (this.mAllItems[k].CurTeamTargetInfo.mTargetId == this.mSelTargetId)
            {
                sel = this.mAllItems[k];
                break;
            }
        }
        // If no item matches, sel stays null and SetSel resets the id to the default.
        this.SetSel(sel);
        this.mTeamTargetTabel.Reposition();
    }

    private void OnTeamTargetCallBack(UITeamTargetItem target, int index)
    {
        target.Init(this.mTeamTargetActList[index]);
        this.mAllItems.AddRange(target.GetActTargetItem());
    }

    /// <summary>
    /// Deselects the old item, selects the new one along with its parent group, and records its
    /// target id. A null selection records the default id instead.
    /// </summary>
    protected virtual void SetSel(UITeamTargetItemBase sel)
    {
        if (this.mCurSel)
        {
            this.mCurSel.Select(false);
        }
        this.mCurSel = sel;
        if (this.mCurSel)
        {
            this.mCurSel.Select(true);
            if (this.mCurSel.mTargetParent)
            {
                this.mCurSel.mTargetParent.Select(true);
            }
            this.mSelTargetId = this.mCurSel.CurTeamTargetInfo.mTargetId;
        }
        else
        {
            this.mSelTargetId = this.mDefaultTargetId;
        }
    }
}
