/*
 * Fills a scrolling grid with one row per quick-use entry, sorted by item level. Rows whose
 * ItemIndex is among the selected entries are marked. Close drops the lists and hides the panel.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UIQuickMedicineSel : MonoBehaviour
{
    public UIScrollView mView;
    public UIGrid mPropGrid;
    public UIQuickMedicineItem mPropItem;

    private List<QuicklyItem> mCurList; //当前所有物品列表
    private List<QuicklyItem> mCurListSel; //当前所有物品列表中已选物品

    public void Open(List<QuicklyItem> list,List<QuicklyItem> sel)
    {
        mCurList = list;
        mCurListSel = sel;
        gameObject.SetActive(list.Count > 0);
        if (list.Count > 0)
        {
            // Sorts the caller's list in place, lowest nLevel first.
            list.Sort((QuicklyItem x, QuicklyItem y) =>
            {
                return x.itemIndex.nLevel.CompareTo(y.itemIndex.nLevel);
            });
            // mCurList must be set before this call, since OnCallback reads it for each row index.
            UIHelper.InitItem<UIQuickMedicineItem>(mPropGrid.transform, mPropItem, list.Count, OnCallback);
            mPropGrid.Reposition();
            mView.ResetPosition();
        }
    }

    void OnCallback(UIQuickMedicineItem item, int index)
    {
        bool sel = false;
        for (int i = 0; i < mCurListSel.Count; i++)
        {
            if (mCurListSel[i].itemIndex == mCurList[index].itemIndex)
            {
                sel = true;
                break;
            }
        }
        item.Init(mCurList[index].itemIndex, sel);
        // The row name becomes the entry id, which ClickItem parses back as selectIdx.
        item.name = mCurList[index].id.ToString();
    }

    public void Close()
    {
        mCurList = null;
        mCurListSel = null;
        gameObject.SetActive(false);
    }
}
