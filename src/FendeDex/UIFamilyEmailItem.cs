/*
 * One selectable row of the family mail recipient list. Selection is stored as row indices in a
 * static list shared by all rows. A click broadcasts the row's new state so the other rows can
 * adjust theirs.
 */
namespace FendeDex
{
    using System.Collections.Generic;
    using UnityEngine;

    public class UIFamilyEmailItem : ScrollerViewItem
    {
        public UILabel szNameLabel;
        public GameObject mSelectObj;

        /// <summary>
        /// Static, so it is shared by every row and outlives any single row; it holds row indices,
        /// not ids.
        /// </summary>
        public static List<int> itemSelected = new List<int>();

        protected override void OnEnable()
        {
            base.OnEnable();
            Messenger<bool, int>.AddListener("UITEmailItemSelectItem", OnSelectItem);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            Messenger<bool, int>.RemoveListener("UITEmailItemSelectItem", OnSelectItem);
        }

        public void UpdateShow(FamilyEmailData data)
        {
            szNameLabel.text = data.strName;
            mSelectObj.SetActive(itemSelected.Contains(index));
        }

        public void OnClickEvent()
        {
            bool wasSelected = itemSelected.Contains(index);
            // The broadcast goes out before this row updates the list; the other rows react in
            // OnSelectItem.
            Messenger<bool, int>.Broadcast("UITEmailItemSelectItem", !wasSelected, index);
            if (wasSelected)
            {
                itemSelected.Remove(index);
            }
            else
            {
                itemSelected.Add(index);
            }
            mSelectObj.SetActive(!wasSelected);
        }

        void OnSelectItem(bool state, int idx)
        {
            if (idx != index)
            {
                if (state)
                {
                    // Selecting row 0 or 1 deselects every other row, and selecting a row from 2
                    // up deselects rows 0 and 1. For example, picking row 1 while rows 3 and 4 are
                    // selected leaves only row 1. Deselecting a row never affects the others.
                    if (idx < 2)
                    {
                        mSelectObj.SetActive(false);
                        itemSelected.Remove(index);
                    }
                    else
                    {
                        if (index == 0 || index == 1)
                        {
                            mSelectObj.SetActive(false);
                            itemSelected.Remove(index);
                        }
                    }
                }
            }
        }
    }
}
