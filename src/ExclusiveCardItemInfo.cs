/*
 * Inspector references for one card panel: description label, reward item slots, button label and
 * item grid.
 */
using UnityEngine;

public class ExclusiveCardItemInfo : MonoBehaviour
{
    public UILabel mDescLab;
    public UIPropItem[] mItemList;
    public UILabel mBtnDesc;
    public UIGrid mItemGrid;
}
