/*
 * Equipment entry for the selection list; for null or non-equipment items it only records CurItem.
 * p[0] must be a bool: true shows enhance stars, while false hides them and appends the randMaAtt
 * count and the equipment's nRANumLimit to the requirement text.
 */
using UnityEngine;

/// <summary>
/// 装备选择Item
/// </summary>
public class UIEquipSelectItem : UIEquipDevelopItemBase
{
    public Item CurItem
    {
        get;
        protected set;
    }
    public GameObject mStarObj;
    public UISprite[] mStars;
    public override void SetItem(Item item, params object[] p)
    {      
        CurItem = item;
        if (item != null && item.IsEquip)                     
        {
            base.SetItem(item);
            mProp.mIcon.MakePixelPerfect();
            bool isUseToStrength = (bool)p[0];
            if (isUseToStrength)
            {
                mStarObj.SetActive(true);
                ItemManager.SetStar(mStars, item.enhance, item.info.nEnhanceLimit);
            }
            else
            {
                CurItem = item;
                mStarObj.SetActive(false);
                mReq.text = string.Format("{0}\n[009500]洗鍊屬性條目：{1}/{2}[-]", mReq.text, item.randMaAtt.Length, (item.info as ItemSetting.BASICPROP_EQUIPMENT).nRANumLimit);
            }
        }
    }
}
