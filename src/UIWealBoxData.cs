/*
 * Carries the item index from which the box window picks its materials.
 */
using UnityEngine;

public class UIWealBoxData : UIData
{
    public ItemIndex CurItemIndex { get; private set; }

    public UIWealBoxData(ItemIndex index)
    {
        CurItemIndex = index;
    }
}
