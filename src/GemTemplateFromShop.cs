using UnityEngine;

/// <summary>
/// A row of the quick gem synthesis's market gems: the gem, its price and how many of it to buy
/// (changed with the add and decrease buttons, up to the daily limit). Each change is told with
/// "Key_GemUpdateSlider" (add, shop, count); the panel's own recount comes back through
/// "UpdateGemFromShopTemplate".
/// </summary>
public class GemTemplateFromShop : MonoBehaviour
{
    public UIPropItem mPropItem;
    public UILabel mName;
    public UILabel mPrice;
    public UILabel mCount;
    public GameObject mAddBtn;
    public GameObject mDecreaseBtn;

    MarketItemAndCount mItemAndCount;

    void Awake()
    {
        UIEventListener.Get(mAddBtn).onClick += OnAdd;
        UIEventListener.Get(mDecreaseBtn).onClick += OnDecrease;
        Messenger<MarketItem, int>.AddListener("UpdateGemFromShopTemplate", OnUpdateFromShop);
    }

    void OnDestroy()
    {
        Messenger<MarketItem, int>.RemoveListener("UpdateGemFromShopTemplate", OnUpdateFromShop);
    }

    public void SetItem(Item rItem, MarketItemAndCount rCount)
    {
        mItemAndCount = rCount;
        mPropItem.Init(rItem, 0, 2147483647);
        mPropItem.FastSetClickDefault(null);
        mName.text = rItem.info.szName;
        Refresh();
    }

    void Refresh()
    {
        ITrading.MarketCommodityData data = mItemAndCount.mMarketItem.mCommdityData;
        mPrice.text = data == null ? string.Empty : data.Price.ToString();
        mCount.text = ((int)mItemAndCount.mNeedCount).ToString();
    }

    void OnUpdateFromShop(MarketItem rMarketItem, int rCount)
    {
        if (mItemAndCount == null || mItemAndCount.mMarketItem.mCommdityID != rMarketItem.mCommdityID)
            return;
        mItemAndCount.mNeedCount = rCount;
        Refresh();
    }

    void OnAdd(GameObject go)
    {
        // no price known yet, nothing to buy
        if (mItemAndCount == null || mItemAndCount.mMarketItem.mCommdityData == null
            || mItemAndCount.mNeedCount >= mItemAndCount.mMarketItem.mCommdityData.DailyLimit)
            return;
        mItemAndCount.mNeedCount++;
        Refresh();
        Messenger<bool, bool, object>.Broadcast("Key_GemUpdateSlider", true, false, mItemAndCount);
    }

    void OnDecrease(GameObject go)
    {
        if (mItemAndCount == null || mItemAndCount.mMarketItem.mCommdityData == null || mItemAndCount.mNeedCount <= 0)
            return;
        mItemAndCount.mNeedCount--;
        Refresh();
        Messenger<bool, bool, object>.Broadcast("Key_GemUpdateSlider", false, false, mItemAndCount);
    }
}
