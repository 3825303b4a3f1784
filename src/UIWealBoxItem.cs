/*
 * Shows one reward cell of the box grid. Init binds a pool entry and its count to a prop display,
 * and does nothing when the very same entry object is passed again. SetEffect parents a glow under
 * the cell, centred with unit scale and no local rotation. NeedEffect is true only for an entry
 * whose IsBlinblin is above zero.
 */
using System;
using UnityEngine;
using ManyMgrs;

public class UIWealBoxItem : MonoBehaviour
{
    public UIPropItem mPropItem;
    public GameObject mHoldEffect;

    public WealItemSetting.WealItem CurItem { get; private set; }

    public bool NeedEffect
    {
        get
        {
            if (CurItem != null)
            {
                return CurItem.IsBlinblin > 0;
            }
            return false;
        }
    }

    public void Init(UIPropItem propItem, WealItemSetting.WealItem boxItem)
    {
        if (CurItem != boxItem)
        {
            CurItem = boxItem;
            var item = Item.CreateItem(boxItem.rewardItem);
            item.count = (UInt16)boxItem.nCount;
            mPropItem = propItem;
            mPropItem.Init(item, 0,2);
            mPropItem.FastSetClickDefault(null);
        }
    }

    public void SetEffect(GameObject effect)
    {
        mHoldEffect = effect;
        effect.transform.parent = transform;
        effect.transform.localPosition = Vector3.zero;
        effect.transform.localScale = Vector3.one;
        effect.transform.localRotation = Quaternion.identity;
    }
}
