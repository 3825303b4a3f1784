/*
 * Holds the item slots that one page of the sell list fills.
 */
using UnityEngine;

public class UITradingItemContainer : ScrollerViewItem
{
    public UIPropItem[] allItems;
}
