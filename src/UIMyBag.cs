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
        return PlayerItem.GetLeftNum(ITEM_ROOM.MAINBAG) <= 0;
    }
}
