/*
 * Shows one page of ware ids in the fixed cell array, filling cells in order and hiding any that
 * are not used.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIIBShopItemContainer : ScrollerViewItem
{
    public UIIBShopItemInfo[] arrayItems;
    public GameObject[] priceBgs;
    public void UpdateShow(List<int> dataList, int curSelectId)
    {
        int i = 0;
        for (i = 0; i < dataList.Count; i++)
        {
            // Ids beyond the number of cells are not shown.
            if (i == arrayItems.Length)
            {
                break;
            }
            arrayItems[i].UpdateShow(dataList[i], curSelectId);
            arrayItems[i].gameObject.SetActive(true);
        }
        for (; i < arrayItems.Length; i++)
        {
            arrayItems[i].gameObject.SetActive(false);
        }
    }
}
