using UnityEngine;

/// <summary>
/// The player's bag window. Other code asks it whether the bag is full and marks that a tip was
/// opened from it.
/// </summary>
public class UIMyBag : UIBase
{
    public static bool IsMyBagTip = false;

    /// <summary>Whether every usable cell of the main bag holds an item.</summary>
    public static bool BagIsFilled()
    {
        ItemRoom bag = PlayerItem.GetRoom(ITEM_ROOM.MAINBAG);
        int used = 0;
        for (int y = 0; y < bag.height; y++)
        {
            for (int x = 0; x < bag.width; x++)
            {
                if (bag.GetCell(x, y) != 0) used++;
            }
        }
        return used >= bag.canUseNum;
    }
}
