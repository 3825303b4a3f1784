/*
 * Builds the role-choice list from the given roles and keeps its item objects across calls.
 * InitRoleLst grows a pool of copies of mItemTemp, fills one item per role and one per class that
 * has no role, hides the rest and repositions the grid. RefreshRoleItem later uses the same item
 * order to switch on the marker of the chosen role, and every click on an item is passed on to
 * mChooseRoleEx.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The list of the account's roles on the role choice: one item a role (named after its place in
/// the list, showing name and level), then one "new_{class}" item a class that has no role yet.
/// A click goes to UIChooseRoleEx.OnClickItem.
/// </summary>
public class RoleList : MonoBehaviour
{
    /// <summary>
    /// Classes are numbered 1 to CLASS_COUNT; index 0 of the per-class flags stays unused.
    /// </summary>
    const int CLASS_COUNT = 5;

    public UIChooseRoleEx mChooseRoleEx;
    public UIGrid mGrid;
    public UIMainGeneralItem mItemTemp;

    /// <summary>
    /// Pool kept between calls, where item i always shows entry i of the names built by
    /// InitRoleLst; items are added here but never removed.
    /// </summary>
    List<UIMainGeneralItem> mItems = new List<UIMainGeneralItem>();
    List<RoleBaseInfo> mRoles;

    public void InitRoleLst(List<RoleBaseInfo> roles)
    {
        mRoles = roles;
        List<string> names = new List<string>();
        // Sized CLASS_COUNT + 1 so a faction can index it directly; a faction above CLASS_COUNT is
        // not marked, so it does not hide any new-class slot.
        bool[] hasClass = new bool[CLASS_COUNT + 1];
        for (int i = 0; i < roles.Count; i++)
        {
            // Role items are named by their index, and items 0 to roles.Count - 1 line up with
            // mRoles, which RefreshRoleItem relies on.
            names.Add(i.ToString());
            if (roles[i].faction <= CLASS_COUNT)
                hasClass[roles[i].faction] = true;
        }
        for (int job = 1; job <= CLASS_COUNT; job++)
        {
            // Example: roles of factions 2 and 4 give the names 0, 1, new_1, new_3, new_5.
            if (!hasClass[job])
                names.Add(string.Format("new_{0}", job));
        }

        for (int i = 0; i < names.Count; i++)
        {
            UIMainGeneralItem item;
            if (i < mItems.Count)
            {
                item = mItems[i];
            }
            else
            {
                // A new item gets its click handler once, here; reused items keep the one they
                // already have.
                item = UIBase.Instantiate(mItemTemp.gameObject, mGrid.transform, names[i]).GetComponent<UIMainGeneralItem>();
                UIEventListener.Get(item.gameObject).onClick = OnClickItem;
                mItems.Add(item);
            }
            item.name = names[i];
            item.gameObject.SetActive(true);
            if (i < roles.Count)
            {
                item.mDes.text = roles[i].roleName;
                if (item.mExtLabel != null)
                    item.mExtLabel.text = string.Format("Lv.{0}", roles[i].level);
                if (item.mIcon != null)
                    item.mIcon.spriteName = string.Format("name_{0}", roles[i].faction);
            }
            else
            {
                item.mDes.text = string.Empty;
                if (item.mExtLabel != null)
                    item.mExtLabel.text = string.Empty;
                if (item.mIcon != null)
                    item.mIcon.spriteName = string.Format("name_{0}", names[i].Substring(4));
            }
            // The marker is cleared on every rebuild, and RefreshRoleItem sets it again.
            if (item.mExtObj != null)
                item.mExtObj.SetActive(false);
        }
        // Items left over from a longer earlier list are hidden, not destroyed, so the next call
        // can reuse them.
        for (int i = names.Count; i < mItems.Count; i++)
        {
            mItems[i].gameObject.SetActive(false);
        }
        mGrid.Reposition();
    }

    /// <summary>
    /// Marks the item of this role as the chosen one.
    /// </summary>
    public void RefreshRoleItem(RoleBaseInfo data)
    {
        if (mRoles == null)
            return;
        // Matches by name, so every role that shares the chosen role's name is marked; the
        // new-class items past mRoles.Count are never touched.
        for (int i = 0; i < mRoles.Count && i < mItems.Count; i++)
        {
            if (mItems[i].mExtObj != null)
                mItems[i].mExtObj.SetActive(mRoles[i].roleName == data.roleName);
        }
    }

    void OnClickItem(GameObject go)
    {
        if (mChooseRoleEx != null)
            mChooseRoleEx.OnClickItem(go);
    }
}
