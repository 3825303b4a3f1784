/*
 * Pairs a map area and an X/Y position with an item index.
 */
using UnityEngine;

public struct UseItemLinkInfo
{
    public string mapArea;      // Player所在的map
    public int posX;            // player位置X
    public int posY;            // player位置Y
    public ItemIndex mItemIndex;//物品的Index
}
