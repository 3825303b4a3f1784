/*
 * Lists online bound friends as buttons each time the menu is enabled. Clicking one writes the
 * friend's name into the slot given by SetSelectItem, remembers the name and hides the menu.
 */
using UnityEngine;
using System.Collections.Generic;
using Relations;

public class ProposeSelectMenu : MonoBehaviour
{
    public UIGrid itemGrid;
    public UIMainGeneralItem itemTemp;
    private UIMainGeneralItem mSelectItem;
    private List<string> mFriendList;
    private string mCurSelName;
    void OnEnable()
    {
        mFriendList = new List<string>();
        List<KRelationList.RoleRelation> mydirects = KRelationList.Instance.GetRelationByType(KEPLAYERRELATION_TYPE.emKPLAYERRELATION_TYPE_BINDFRIEND);
        foreach (KRelationList.RoleRelation item in mydirects)
        {
            if (item.info.nOnline > 0 && item.nRole == 0)
            {
                mFriendList.Add(item.info.szRelation);
            }
        }
        // Existing grid children are reused first, then new ones are instantiated, and leftovers
        // are hidden: 3 children and 5 friends reuse 3 and create 2, while 1 friend reuses 1 and
        // hides 2.
        int childCount = itemGrid.transform.childCount;
        int childIdx = 0;
        for (int i = 0; i < mFriendList.Count; i++)
        {
            UIMainGeneralItem tempitem = null;
            if (childIdx < childCount)
            {
                tempitem = itemGrid.transform.GetChild(childIdx++).GetComponent<UIMainGeneralItem>();
                // The object name carries the friend's name, which OnClickEvent reads back.
                tempitem.gameObject.name = mFriendList[i];
            }
            else
            {
                tempitem = UIBase.Instantiate(itemTemp.gameObject, itemGrid.transform, mFriendList[i]).GetComponent<UIMainGeneralItem>();
            }
            tempitem.mDes.text = mFriendList[i];
            tempitem.gameObject.SetActive(true);
        }
        while (childIdx < childCount)
        {
            itemGrid.transform.GetChild(childIdx++).gameObject.SetActive(false);
        }
        itemGrid.Reposition();
    }

    public void OnClickEvent(GameObject obj) {
        mSelectItem.mDes.text = obj.name;
        // mCurSelName stays null until the first click, so GetSelName returns null before then.
        mCurSelName = obj.name;

        gameObject.SetActive(false);
    }

    public void SetSelectItem(UIMainGeneralItem selectItem)
    {
        mSelectItem = selectItem;
    }

    public string GetSelName()
    {
        return mCurSelName;
    }
}
