/*
 * Fills the two refinement panels, one for the equipment being refined and one for the material
 * equipment, from an Item. SetItem shows up to six attribute rows, which InitAttItem builds once.
 * It stores one description line per row for SetTextColor to read, and names each row so a click
 * handler can tell which row was hit from its name. The selection is kept as a row index, with a
 * marker object reparented under that row. The two position helpers convert a row or icon position
 * into another transform's local space so effects can be placed there.
 */
using System.Collections.Generic;
using UnityEngine;
public class UIEquipRefinementEquipItem : UIEquipDevelopItemBase
{
    public override void SetItem(Item item, params object[] p)
    {
        base.SetItem(item);
        // Appends the attribute count against the equipment's slot limit; for example, 2 random
        // attributes with nRANumLimit 4 gives 2/4.
        mReq.text = string.Format("{0}\n[009500]洗鍊屬性條目：{1}/{2}[-]", mReq.text, item.randMaAtt.Length, (item.info as ItemSetting.BASICPROP_EQUIPMENT).nRANumLimit);
    }
}
public class UIEquipRefinementItem : UIEquipDevelopItemBase
{
    /// <summary>
    /// True for the material panel and false for the equipment panel; it decides the row names, the
    /// prompt text, how free slots show, and whether SetClickState toggles the marker's first
    /// child.
    /// </summary>
    public bool mIsMaterialItem;
    public Item CurItem
    {
        get;
        private set;
    }
    /// <summary>
    /// Holds exactly six rows once InitAttItem has run; row i shows attribute i.
    /// </summary>
    private List<UIMainGeneralItem> mAttItems = new List<UIMainGeneralItem>();

    /// <summary>
    /// Holds one display line per attribute, split from UIEquipTips.randAtt; SetTextColor shows a
    /// placeholder for rows past its end.
    /// </summary>
    private List<string> mAttDes = new List<string>();

    /// <summary>
    /// -1 means nothing is selected; only SetSelectItem changes it.
    /// </summary>
    public int CurSelectAtt
    {
        get;
        private set;
    }
    public UIMainGeneralItem mAttTemp;
    public GameObject mAttSelectObj;
    public UIGrid mAttGrid;
    public override void SetItem(Item item, params object[] p)
    {
        if (item != null)
        {
            base.SetItem(item, p);
            // Clears any earlier selection before the rows are rebuilt for the new item.
            SetSelectItem(-1);
            if (mIsMaterialItem)
            {
                mReq.text = string.Format("{0}\n{1}", mReq.text, "[009500]點擊圖示更換材料裝備[-]");
            }
            else
            {
                mReq.text = string.Format("{0}\n[009500]洗鍊屬性條目：{1}/{2}[-]", mReq.text, item.randMaAtt.Length, (item.info as ItemSetting.BASICPROP_EQUIPMENT).nRANumLimit);
            }
            CurItem = item;
            InitAttItem();
            RandomMaSet[] attrs = item.randMaAtt;
            string detail = UIEquipTips.randAtt(item);
            // An item with no attributes gets no lines, so every visible row takes the placeholder
            // path in SetTextColor.
            string[] res = attrs.Length == 0 ? new string[] {} : detail.Split('\n');
            mAttDes.Clear();
            mAttDes.AddRange(res);
            // Walks all six rows. For example, equipment with 2 attributes and limit 4 shows rows
            // 0-1 as attributes, shows rows 2-3 as dimmed free slots and hides rows 4-5; a
            // material item with 2 attributes shows only rows 0-1.
            for (int i = 0; i < 6; ++i)
            {
                UIMainGeneralItem attItem = mAttItems[i];
                bool visile = false;
                if (i < attrs.Length)
                {
                    visile = true;
                    if (mIsMaterialItem)
                    {
                        // The row index goes after the underscore, where OnClickEvent parses it
                        // back out.
                        attItem.name = string.Format("materialAttItem_{0}", i);
                        attItem.mIcon.alpha = 1;
                        SetTextColor(i, true);
                    }
                    else
                    {
                        attItem.name = string.Format("equipAttItem_{0}", i);
                        // Inactive attributes on the equipment are drawn dimmed.
                        SetTextColor(i, item.randMaAtt[i].bActive);
                    }
                }
                else if (!mIsMaterialItem)
                {
                    ItemSetting.BASICPROP_EQUIPMENT es = item.info as ItemSetting.BASICPROP_EQUIPMENT;
                    if (i < es.nRANumLimit)
                    {
                        visile = true;
                        SetTextColor(i, false);
                    }
                }
                if (attItem.gameObject.activeSelf != visile)
                {
                    attItem.gameObject.SetActive(visile);
                }
            }
            // Re-lays out the grid after rows were shown or hidden.
            mAttGrid.Reposition();
        }
        else
        {
            ResetUI();
        }
    }
    public override void ResetUI()
    {
        base.ResetUI();
        CurItem = null;
        CurSelectAtt = -1;
        // Hides every grid child, including any child that is not in mAttItems.
        for (int i = 0, imax = mAttGrid.transform.childCount; i < imax; ++i)
        {
            mAttGrid.transform.GetChild(i).gameObject.SetActive(false);
        }
        mAttSelectObj.SetActive(false);
        mProp.Init("zjm_16", UIManager.ms_uicommon_atlas);
        mProp.mIcon.SetDimensions(50, 50);
        if (mIsMaterialItem)
        {
            mReq.text = "[ff0000]點擊圖示更換材料裝備[-]";
        }
        else
        {
            mReq.text = "[ff0000]請先穿戴裝備[-]";
        }
    }
    public void SetSelectItem(int index)
    {
        if (index >= 0 && index < mAttItems.Count)
        {
            // Parenting the marker under the row at zero local position makes it sit on that row
            // and move with it.
            mAttSelectObj.transform.parent = mAttItems[index].transform;
            mAttSelectObj.transform.localPosition = Vector3.zero;
            mAttSelectObj.SetActive(true);
        }
        else
        {
            mAttSelectObj.SetActive(false);
        }
        // The index is stored even when out of range, so passing -1 both hides the marker and
        // clears the selection.
        CurSelectAtt = index;
    }
    public void HideSelectItem()
    {
        if (CurSelectAtt >= 0)
        {
            // Fades the selected row to alpha 0 over half a second; BeginAnim and TweenOver call
            // it as the refine effects start.
            TweenAlpha.Begin(mAttItems[CurSelectAtt].gameObject, 0.5f, 0);
        }
    }
    public void SetClickState(bool canClick)
    {
        for (int i = 0; i < mAttItems.Count; ++i)
        {
            UIButton ub = mAttItems[i].GetComponent<UIButton>();
            ub.isEnabled = canClick;
        }
        if (!mIsMaterialItem)
        {
            // On the equipment panel, the marker's first child is shown while rows are not
            // clickable, which is when the target row was fixed automatically.
            mAttSelectObj.transform.GetChild(0).gameObject.SetActive(!canClick);
        }
    }
    public void SetSingleClickState(int index, bool canClick)
    {
        if (index >= 0 && index < mAttItems.Count)
        {
            UIButton ub = mAttItems[index].GetComponent<UIButton>();
            ub.isEnabled = canClick;
            // The text style follows the click state, so an unusable row also looks dimmed.
            SetTextColor(index, canClick);
        }
    }
    private void SetTextColor(int index, bool canClick)
    {
        // Rows without a description, such as free slots, show the placeholder text instead.
        if (index >= mAttDes.Count)
        {
            string empty = "（空）";
            if (canClick)
            {
                mAttItems[index].mDes.text = empty;
            }
            else
            {
                mAttItems[index].mDes.text = string.Format("[7f7f7f]{0}[-]", empty);
            }
            return;
        }
        string des = mAttDes[index];
        if (canClick)
        {
            mAttItems[index].mDes.text = des;
        }
        else
        {
            // Markup is stripped first so that inner color tags cannot override the dimmed color.
            mAttItems[index].mDes.text = string.Format("[7f7f7f]{0}[-]", NGUIText.StripSymbols(des));
        }
    }
    private void InitAttItem()
    {
        // The rows are built only on the first call; later calls reuse them.
        if (mAttItems.Count == 0)
        {
            int imax = mAttGrid.transform.childCount;
            for (int i = 0; i < 6; ++i)
            {
                UIMainGeneralItem item = null;
                // Existing grid children are reused and re-enabled; any rows still missing, up to
                // six, are instantiated from mAttTemp under the grid.
                if (i < imax)
                {
                    item = mAttGrid.transform.GetChild(i).GetComponent<UIMainGeneralItem>();
                    item.gameObject.SetActive(true);
                }
                else
                {
                    item = UIBase.Instantiate(mAttTemp.gameObject, mAttGrid.transform).GetComponent<UIMainGeneralItem>();
                }
                mAttItems.Add(item);
            }
        }
    }
    public Vector3 GetSelectPosition(Transform parent, int idx = -1)
    {
        // With an index, converts that row's world position into the parent's local space; without
        // one, it uses the selection marker's position.
        if (idx >= 0)
        {
            Matrix4x4 mathem = parent.worldToLocalMatrix;
            return mathem.MultiplyPoint3x4(mAttItems[idx].transform.position);
        }
        return parent.worldToLocalMatrix.MultiplyPoint3x4(mAttSelectObj.transform.position);
    }
    public Vector3 GetEquipPosition(Transform parent)
    {
        // Does the same conversion for the item icon, which serves as the effect target when no
        // row is chosen.
        return parent.worldToLocalMatrix.MultiplyPoint3x4(mProp.transform.position);
    }
}
