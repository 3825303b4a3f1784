/*
 * Fills a recycling scroll view with the family activity list: Start loads the list once and sizes
 * the view by its count, and each item the view shows is bound to the entry at its index.
 */
using FendeDex;
using System.Collections.Generic;
using UnityEngine;

public class UIFamilyActivity : MonoBehaviour
{
    public ScrollViewExtension actItemScrollEx;

    List<FamilyActivityData> _mAllActDta = new List<FamilyActivityData>();

    void Start()
    {
        _mAllActDta = FamilySettingMgr.Instance.GetActDataList();

        actItemScrollEx.onUpdateItem += UpdateShowItem;
        actItemScrollEx.Init(_mAllActDta.Count, true);
    }

    void UpdateShowItem(GameObject arg, int index)
    {
        UIFamilyActivityItem tItem = arg.GetComponent<UIFamilyActivityItem>();
        tItem.UpdateShow(_mAllActDta[index]);
    }
    
}
