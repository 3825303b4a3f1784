/*
 * Builds an item from the four index fields set on the component, then shows its icon, quality
 * background and the count in mCount; OnShowTips opens the tips panel for that item.
 */
using System;
using UnityEngine;
public class ItemShow : MonoBehaviour
{
    public int mGenre;
    public int mDetailType;
    public int mParticular;
    public int mLevel;
    public int mCount;

    public UIPropItem mPropItem;
    public UILabel Countnum;

    private Item mItem;

    void Start()
    {
        ItemIndex idx = new ItemIndex()
        {
            nGenre = mGenre,
            nDetailType = mDetailType,
            nParticular = mParticular,
            nLevel = mLevel
        };
        // If CreateItem returns null, Start stops before touching the UI and mItem stays null, so
        // OnShowTips does nothing.
        mItem = ItemSetting.CreateItem(idx);
        if (mItem == null)
        {
            return;
        }
        if (mItem != null)
        {
            UIPropItem.setIcon(mPropItem.mIcon, mItem.info.szIconImage);
            UIPropItem.setIconBg(mPropItem.mQltBg, mItem.info.mPropQuality, true, mPropItem);

            Countnum.text = String.Format("{0}", mCount);
        }
    }

    public void OnShowTips()
    {
        if (mItem != null)
        {
            UIManager.Instance.ShowTips(mItem);
        }
    }
}
