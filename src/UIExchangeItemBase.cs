/*
 * A single commodity cell. SetItem stores the commodity and draws it, and GetShowValue returns bit
 * flags for which parts appear. For props the flags are handed to UIPropItem.Init. For pets the
 * cell applies them itself: bit 1 shows the colored name, bit 2 the level, and bit 64 the equipped
 * sprite.
 */
using UnityEngine;
using Mall;

public class UIExchangeItemBase : MonoBehaviour
{
    public UIPropItem mProp;
    public CommodityItem CurItem { get; protected set; }

    public bool mCanShowTips = true;

    public virtual void SetItem(CommodityItem item, params object[] p)
    {
        CurItem = item;
        // Props leave every flag to UIPropItem; only the pet branch below reads the bits directly.
        if (item.CommodityType == eCommodityType.PropItem)
        {
            ItemSetting.BASICPROP_BASEDATA pData = item.PropItem.info;
            mProp.Init(item.PropItem, 0, GetShowValue());
        }
        else
        {
            Singleton<ExchangeMgr>.Instance.SetPetItemIconAndBg(mProp, item.PetItem);

            uint value = GetShowValue();

            if ((value & 1u) > 0)
            {
                if (mProp.mPropName != null && !mProp.mPropName.transform.parent.gameObject.activeSelf)
                {
                    mProp.mPropName.transform.parent.gameObject.SetActive(true);
                }
                mProp.mPropName.text = CurItem.ColorName;
            }
            else if (mProp.mPropName != null)
            {
                mProp.mPropName.transform.parent.gameObject.SetActive(false);
            }

            // The base GetShowValue sets bit 2 only for non-equipment props, so a pet's level
            // stays hidden unless a subclass adds that bit.
            if ((value & 2u) > 0)
            {
                if (mProp.mNumLabel != null && !mProp.mNumLabel.transform.parent.gameObject.activeSelf)
                {
                    mProp.mNumLabel.transform.parent.gameObject.SetActive(true);
                }
                if (mProp.mNumLabel != null)
                {
                    mProp.mNumLabel.text = string.Format("{0}級",item.PetItem.level);
                }
            }
            else if (mProp.mNumLabel != null)
            {
                mProp.mNumLabel.transform.parent.gameObject.SetActive(false);
            }

            if ((value & 64u) > 0)
            {
                if (mProp.mEquipedSpr != null)
                {
                    mProp.mEquipedSpr.gameObject.SetActive(true);
                }
            }
            else if (mProp.mEquipedSpr != null)
            {
                mProp.mEquipedSpr.gameObject.SetActive(false);
            }
        }
    }

    //物品图标显示策略
    public virtual uint GetShowValue()
    {
        // Bits 1 and 64 are always set. Non-equipment props add 2, and valuable commodities add
        // 128. For example, a valuable non-equipment prop gives 1|2|64|128 = 195, and an ordinary
        // pet gives 65.
        uint value = 1u | 64u;

        if (CurItem.CommodityType == eCommodityType.PropItem)
        {
            if (!CurItem.PropItem.IsEquip)
            {
                value |= 2u;
            }
        }

        if (Singleton<ExchangeMgr>.Instance.IsValuableCommodity(CurItem))
        {
            value |= 128u;
        }

        return value;
    }

    /// <summary>
    /// Clears the cell visuals and the stored commodity, so ShowTips does nothing until SetItem is
    /// called again.
    /// </summary>
    public virtual void ResetUI()
    {
        mProp.ResetUI();
        CurItem = null;
    }

    public virtual void ShowTips()
    {
        // Shows prop tips, or opens the pet tips window. It does nothing when tips are turned off
        // or the cell is empty.
        if(mCanShowTips&&CurItem!=null)
        {
            if(CurItem.CommodityType == eCommodityType.PropItem)
            {
                UIManager.Instance.ShowTips(CurItem.PropItem);
            }
            else
            {
                UIManager.Instance.OpenUI("UIPetTips", new UIPetTipsData(CurItem.PetItem));
            }
        }
    }
}
