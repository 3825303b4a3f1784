/*
 * Dropdown list for one special-search condition. Open fills the grid with the given strings and
 * places itself beside the clicked row. Clicking an entry reports the condition and the entry's
 * index through OnSelCallBack, then closes the list.
 */
using UnityEngine;
using System.Collections.Generic;
using Mall;

public class UIExchangeSpecialSearchTips : MonoBehaviour
{
    public UIGrid mGrid;
    public UIScrollView mView;
    public UIMainGeneralItem mTmpItem;

    public System.Action<eSpecialSearchConditionType, int> OnSelCallBack;

    public eSpecialSearchConditionType CurSelType { get; private set; }

    List<string> mDataList;

    public void Open(eSpecialSearchConditionType type, List<string> displayStr, Vector3 pos, bool down = true)
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        // The list is only rebuilt and moved when the condition changes; reopening the same
        // condition keeps the previous entries and position.
        if (type != CurSelType)
        {
            CurSelType = type;
            mDataList = displayStr;
            UIHelper.InitItem<UIMainGeneralItem>(mGrid.transform, mTmpItem, displayStr.Count, OnCallback);
            mGrid.Reposition();
            mView.ResetPosition();
            // The row's world position is converted into the parent's space, then offset 20 below
            // it or 276 above it.
            Vector3 localPos = transform.parent.InverseTransformPoint(pos);
            localPos.z = -1;
            if (down)
            {
                localPos.y -= 20;
            }
            else
            {
                localPos.y += 276;
            }
            transform.localPosition = localPos;
        }
    }

    void OnCallback(UIMainGeneralItem item, int index)
    {
        // The icon is shown on even rows only.
        item.mIcon.gameObject.SetActive(index % 2 == 0);
        item.mDes.text = mDataList[index];
        // Two-digit names such as item_03 carry the index that OnClickEvent parses back.
        item.name = string.Format("item_{0:00}", index);
    }

    public void OnClickEvent(GameObject obj)
    {
        if (OnSelCallBack != null && obj)
        {
            string[] list = obj.name.Split('_');
            int index = 0;
            if (int.TryParse(list[1], out index))
            {
                OnSelCallBack(CurSelType, index);
            }
        }
        Close();
    }

    public void Close()
    {
        gameObject.SetActive(false);
        mDataList = null;
    }
}
