/*
 * Shows a scrollable list of equipment to pick from and reuses the grid's children as a pool. Each
 * entry is bound to eventReceiver's method with its own GameObject as the argument, so the
 * receiver can tell from the object's name which entry was clicked.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// 传承装备选择UI
/// </summary>
public class UIEquipSelect : MonoBehaviour
{
    public UIScrollView mInheritEquipScrollView;
    public UIGrid mInheritEquipGrid;
    public UIEquipDevelopItemBase mInheritEquipTemp;

    public void ShowSelectObj(List<Item> list, UIEquipDevelopEquipBase eventReceiver, string method = "OnClickEvent")
    {
        // An empty list returns without showing the panel or changing the existing entries.
        if (list.Count > 0)
        {
            this.gameObject.SetActive(true);
            int hasChildCount = mInheritEquipGrid.transform.childCount;
            int childCount = 0;
            for (int i = 0; i < list.Count; i++)
            {
                UIEquipDevelopItemBase itemBase = null;
                // Existing children are reused in order and new ones are instantiated only when
                // the list is longer. New instances never advance childCount, so the cleanup loop
                // below touches only unused old children: with 5 children and 3 items, children 3
                // and 4 are hidden.
                if (childCount < hasChildCount)
                {
                    itemBase = mInheritEquipGrid.transform.GetChild(childCount++).GetComponent<UIEquipDevelopItemBase>();
                    itemBase.gameObject.SetActive(true);
                }
                else
                {
                    itemBase = UIBase.Instantiate(mInheritEquipTemp.gameObject, mInheritEquipGrid.transform, "")
                        .GetComponent<UIEquipDevelopItemBase>();
                }
                itemBase.name = string.Format("inheritItem_{0}", list[i].id);
                // Only an exact UIEquipInherit receiver matches; subclasses do not.
                bool isUseToStrength = eventReceiver.GetType() == typeof(UIEquipInherit);                             //是否使用于传承界面选择的装备
                itemBase.SetItem(list[i], isUseToStrength);

                UIButton btn = itemBase.GetComponent<UIButton>();
                EventDelegate del = new EventDelegate(eventReceiver, method);

                EventDelegate.Parameter[] ps = new EventDelegate.Parameter[] { new EventDelegate.Parameter(itemBase.gameObject) };
                // Reflection writes EventDelegate's non-public mParameters field, so the invoked
                // method receives the entry's GameObject.
                del.GetType().InvokeMember("mParameters", BindingFlags.SetField | BindingFlags.NonPublic | BindingFlags.Instance, null, del, new object[] { ps });
                if (btn != null)
                {
                    // Clearing first keeps a reused entry from also firing the handler bound on an
                    // earlier call.
                    btn.onClick.Clear();
                    btn.onClick.Add(del);
                }
            }

            while (childCount < hasChildCount)
            {
                mInheritEquipGrid.transform.GetChild(childCount++).gameObject.SetActive(false);
            }

            // Repositions after the activation changes and scrolls back to the start of the list.
            mInheritEquipGrid.Reposition();
            mInheritEquipScrollView.ResetPosition();
        }
    }

    public void CloseSelectObj()
    {
        this.gameObject.SetActive(false);
    }
}
