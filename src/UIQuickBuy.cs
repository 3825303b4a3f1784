/*
 * Drives a quick-buy panel for one item that can be bought in one or more shops. SetMoney parses a
 * dash-separated item index and a dash-separated price list, recording one unit price per shop
 * type. It has to run before the panel is enabled, because OnEnable calls InitUI, which reads
 * mSzItemId, mSzMoney and dicNeedMoney. InitUI draws the item, the shop name and currency icons
 * for page mPage, the page arrows and the total cost against owned money, and stores the ware id
 * in mId. OnClickEvent confirms, cancels or pages; confirming checks conditions, VIP level and
 * money before sending the purchase or opening a currency exchange.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Security.Cryptography;
using System.Text;
using FendeDex;
using Google.ProtocolBuffers.Collections;
using equipment = ItemSetting.BASICPROP_EQUIPMENT;
using props = ItemSetting.BASICPROP_OTHER;

/// <summary>
/// 快速购买
/// </summary>

public class UIQuickBuy : MonoBehaviour
{
    /// <summary>
    /// Item index string of the form genre-detail-particular-level. Anything that does not split
    /// into four parts makes InitUI and SetMoney stop early.
    /// </summary>
    private string mSzItemId;
    /// <summary>
    /// Dash-separated unit prices, one per shop type, in the order of the item's shop list. A
    /// leading dash is trimmed before splitting.
    /// </summary>
    private string mSzMoney;
    /// <summary>
    /// Index into the item's shop type list. It is reset to 0 on enable and clamped to mMaxPage in
    /// InitUI.
    /// </summary>
    private int mPage;
    private int mMaxPage;
    public UITips mTips;
    public UIKeyboardInput keyBoardInput;
    /// <summary>
    /// Unit price for the current page's shop, taken from dicNeedMoney.
    /// </summary>
    private int mCurMoney;
    /// <summary>
    /// Quantity to buy. It is set to 1 when a page is drawn afresh and replaced by the keyboard
    /// value on input.
    /// </summary>
    private int mCurNUm;
    //当前商店购买类型
    private UITips.TrackKJShopData.ShopType mShopType;
    public GameObject mItem;
    //找商品ID用的，商品列表用
    private int mId;

    public UILabel mName;
    public UILabel mIntro;
    public UILabel mNum;
    public UILabel mShopName;
    public UIButton mPage1;
    public UIButton mPage2;
    public UILabel mMoney1;
    public UILabel mMoney2;
    public UISprite mMoneySp1;
    public UISprite mMoneySp2;

    void OnEnable()
    {
        mPage = 0;
        // Subscribed while enabled and removed in OnDisable, so the handler is not attached twice.
        keyBoardInput.OnValueChange += OnKeyboardValueChange;
        InitUI();
    }
    void OnDisable()
    {
        keyBoardInput.OnValueChange -= OnKeyboardValueChange;
    }

    void OnKeyboardValueChange(UIKeyboardInput input)
    {
        mCurNUm = input.CurValue;
        // Passing false keeps the typed quantity instead of resetting it to 1.
        InitUI(false);
    }

    /// <summary>
    /// 界面初始化
    /// </summary>
    private void InitUI(bool IsPage = true)
    {
        if (IsPage)
        {
            // First display and every page change start again from a quantity of 1.
            mCurNUm = 1;
            keyBoardInput.SetVal(1, 1, 99, 1);
        }

        string[] StrId = mSzItemId.Split('-');
        if (StrId.Length != 4)
        {
            return;
        }
        ItemIndex mItemId = new ItemIndex();
        mItemId.nGenre = int.Parse(StrId[0]);
        mItemId.nDetailType = int.Parse(StrId[1]);
        mItemId.nParticular = int.Parse(StrId[2]);
        mItemId.nLevel = int.Parse(StrId[3]);

        UIPropItem itempropitem;
        //如果没实例化,实例化，否则获取实例化的
        if (mItem.transform.childCount == 0)
        {
            itempropitem = UIPropItemMgr.Instance.GetPropItem(mTips, mItem.transform, Vector3.zero, "", "Top");
        }
        else
        {
            itempropitem = mItem.transform.GetChild(0).GetComponent<UIPropItem>();
        }

        //获得背包中拥有的物品数量
        var num = (UInt16)ItemManager.instance.GetItemNumInBag(mItemId);

        Item item = ItemSetting.CreateItem(mItemId);
        if (item != null)
        {
            // The item is created fresh from the index, and its count is set to the bag count for
            // display only.
            item.count = num;
            itempropitem.Init(item, 0, 2);
            itempropitem.FastSetClickDefault();
        }

        mName.text = ItemManager.GetColorStr(item.info.szName, item.info.mPropQuality);
        mIntro.text = item.info.szIntro;
        mNum.text = num.ToString();

        string mStrId = UITips.GDPLToStringID(mItemId.nGenre, mItemId.nDetailType, mItemId.nParticular, mItemId.nLevel);
        UITips.TrackKJShopData mTrackKJShopData = UITips.GetTrackKJShopData(mStrId);
        if (mTrackKJShopData == null)
        {
            return;
        }
        // Example: "-100-50" becomes "100-50" and splits into 100 and 50. The number of prices
        // must equal the shop list length, or drawing stops here.
        mSzMoney = mSzMoney.TrimStart('-');
        string[] StrMoney = mSzMoney.Split('-');
        if (StrMoney.Length != mTrackKJShopData.mShopType.Count)
        {
            return;
        }
        var mShopTypelist = mTrackKJShopData.mShopType;

        //得到界面总共有多少个界面 
        mMaxPage = mShopTypelist.Count - 1;
        // A page index past the end is clamped to the last page.
        if (mPage >= mShopTypelist.Count)
        {
            mPage = mMaxPage;
        }
        mShopType = mShopTypelist[mPage];

        //获得当前商品所需价格
        mCurMoney = dicNeedMoney[mShopType];
        //从商店类型获得拥有的钱数，由于只显示一种类型的钱
        var mMaxMoney = GetMoneyByShopType(mShopTypelist[mPage]);
        // Each shop type sets its own title and the same currency sprite on both money icons. A
        // type not listed here leaves the previous title and sprites in place.
        if (mShopTypelist[mPage] == UITips.TrackKJShopData.ShopType.yuanbaoShop)
        {
            mShopName.text = "元寶商城";
            mMoneySp1.spriteName = "money_1";
            mMoneySp2.spriteName = "money_1";
        }
        if (mShopTypelist[mPage] == UITips.TrackKJShopData.ShopType.bangyuanShop)
        {
            mShopName.text = "綁元商城";
            mMoneySp1.spriteName = "money_2";
            mMoneySp2.spriteName = "money_2";
        }
        if (mShopTypelist[mPage] == UITips.TrackKJShopData.ShopType.xunbaobiShop)
        {
            mShopName.text = "尋寶商店";
            mMoneySp1.spriteName = "money_13";
            mMoneySp2.spriteName = "money_13";
        }
        if (mShopTypelist[mPage] == UITips.TrackKJShopData.ShopType.zahuoShop)
        {
            mShopName.text = "雜貨商店";
            mMoneySp1.spriteName = "money_4";
            mMoneySp2.spriteName = "money_4";
        }
        if (mShopTypelist[mPage] == UITips.TrackKJShopData.ShopType.jiazbiShop)
        {
            mShopName.text = "家族商店";
            mMoneySp1.spriteName = "money_8";
            mMoneySp2.spriteName = "money_8";
        }
        if (mShopTypelist[mPage] == UITips.TrackKJShopData.ShopType.wuxunShop)
        {
            mShopName.text = "武勳商店";
            mMoneySp1.spriteName = "money_7";
            mMoneySp2.spriteName = "money_7";
        }
        if (mShopTypelist[mPage] == UITips.TrackKJShopData.ShopType.zhengqiShop)
        {
            mShopName.text = "正氣商店";
            mMoneySp1.spriteName = "money_6";
            mMoneySp2.spriteName = "money_6";
        }

        //前后翻页控制
        if (mPage == 0)
        {
            // On the first page the previous arrow is hidden, and the next arrow appears only when
            // there is more than one page.
            if (mMaxPage == 0)
            {
                mPage1.gameObject.SetActive(false);
                mPage2.gameObject.SetActive(false);
            }
            else
            {
                mPage1.gameObject.SetActive(false);
                mPage2.gameObject.SetActive(true);
            }
        }
        else if (mPage == mMaxPage)
        {
            // On the last of several pages, only the previous arrow is shown.
            mPage1.gameObject.SetActive(true);
            mPage2.gameObject.SetActive(false);
        }
        else
        {
            mPage1.gameObject.SetActive(true);
            mPage2.gameObject.SetActive(true);
        }

        // Example: a unit price of 100 and a quantity of 3 need 300. With 250 owned, both figures
        // take the second colour tag instead of green.
        int mNeedMoney = mCurMoney * mCurNUm;
        string colorformat = "[00ff00]{0}[-]";
        if (mNeedMoney > mMaxMoney)
        {
            colorformat = "[BF0E00]{0}[-]";
        }
        //容错金钱的显示
        mMoney1.text = string.Format(colorformat, mNeedMoney);
        mMoney2.text = string.Format(colorformat, mMaxMoney);

        // dicShopID is keyed by the same shop type as the price, so the id matches the displayed
        // page.
        mId = mTrackKJShopData.dicShopID[mShopType];
    }
    /// <summary>
    /// 从商店类别拿取身上的金钱
    /// </summary>
    /// <param name="mType"></param>
    /// <returns></returns>
    private int GetMoneyByShopType(UITips.TrackKJShopData.ShopType mType)
    {
        // Each shop type maps to one currency. A type outside the switch reports 0 owned.
        switch (mType)
        {
            case UITips.TrackKJShopData.ShopType.yuanbaoShop:
                return Player.me.GetMyECNum(eCurrencyType.EC_TYPE_XIANYU);
            case UITips.TrackKJShopData.ShopType.bangyuanShop:
                return Player.me.GetMyECNum(eCurrencyType.EC_TYPE_LINGYU);
            case UITips.TrackKJShopData.ShopType.xunbaobiShop:
                return Player.me.GetMyECNum(eCurrencyType.EC_TYPE_XunBaoBi);
            case UITips.TrackKJShopData.ShopType.zahuoShop:
                return Player.me.GetMyECNum(eCurrencyType.EC_TYPE_YINBI);
            case UITips.TrackKJShopData.ShopType.jiazbiShop:
                return Player.me.GetMyECNum(eCurrencyType.EC_Type_FAMILYDONATE);
            case UITips.TrackKJShopData.ShopType.wuxunShop:
                return Player.me.GetMyECNum(eCurrencyType.EC_Type_WUXUN);
            case UITips.TrackKJShopData.ShopType.zhengqiShop:
                return Player.me.GetMyECNum(eCurrencyType.EC_Type_XIAYI);
        }
        return 0;
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Unit price per shop type. It is rebuilt by each SetMoney call and read by InitUI for the
    /// current page.
    /// </summary>
    Dictionary<UITips.TrackKJShopData.ShopType, int> dicNeedMoney = new Dictionary<UITips.TrackKJShopData.ShopType, int>();

    /// <summary>
    /// 普通快速购买调用，购买商品为武魂或碎片或神兵
    /// </summary>
    /// <param name="szItemId"></param>
    /// <param name="szMoney"></param>
    public void SetMoney(string szItemId, string szMoney)
    {
        mSzItemId = szItemId;
        mSzMoney = szMoney;
        // Cleared first so prices from a previously shown item do not carry over, even when
        // parsing below stops early.
        dicNeedMoney.Clear();

        //分割物品ID
        string[] StrId = szItemId.Split('-');
        if (StrId.Length != 4)
        {
            return;
        }
        ItemIndex mItemId = new ItemIndex();
        mItemId.nGenre = int.Parse(StrId[0]);
        mItemId.nDetailType = int.Parse(StrId[1]);
        mItemId.nParticular = int.Parse(StrId[2]);
        mItemId.nLevel = int.Parse(StrId[3]);

        //通过字符串找追溯的类
        string mStrId = UITips.GDPLToStringID(mItemId.nGenre, mItemId.nDetailType, mItemId.nParticular, mItemId.nLevel);
        UITips.TrackKJShopData mTrackKJShopData = UITips.GetTrackKJShopData(mStrId);
        if (mTrackKJShopData == null)
        {
            return;
        }
        mSzMoney = mSzMoney.TrimStart('-');
        string[] StrMoney = mSzMoney.Split('-');
        // Example: a shop list of yuanbaoShop and bangyuanShop with "100-50" stores 100 and 50. A
        // shop type repeated in the list keeps its first price.
        for (int i = 0; i < mTrackKJShopData.mShopType.Count; i++)
        {
            int mMoney = int.Parse(StrMoney[i]);
            if (!dicNeedMoney.ContainsKey(mTrackKJShopData.mShopType[i]))
            {
                dicNeedMoney.Add(mTrackKJShopData.mShopType[i], mMoney);
            }
        }
    }

    public void OnClickEvent(GameObject obj)
    {
        // Button names are split on '_'. "btn_ok", "btn_cl", "btn_page1" and "btn_page2" are
        // handled; other names do nothing.
        string[] strArr = obj.name.Split('_');
        if (strArr[0].Equals("btn"))
        {
            if (strArr[1].Equals("ok"))
            {
                string[] StrId = mSzItemId.Split('-');
                int mId = this.mId;

                // The total cost is the page's unit price times the chosen quantity.
                int price = mCurMoney * mCurNUm;
                IShop.ShopWareSettingData mWareDetail = IShop.ShopWareSettingDataMgr.Instance.GetWareDataById(mId);
                if (mWareDetail != null)
                {
                    // The checks run in this order. The first failure shows a screen tip and
                    // returns without closing the tips.
                    if (!CheckCondition(mId))
                    {
                        UIManager.Instance.PushScreenTip(GetConditionDesc(mId));

                        return;
                    }
                    if (Player.me.curVipLevel < mWareDetail.NeedVipLvl)
                    {
                        UIManager.Instance.PushScreenTip(string.Format(StringsMgr.GetString("IBShopVipNotEnough"), mWareDetail.NeedVipLvl));
                        return;
                    }
                    if (!UIHelper.CheckMoney(mWareDetail.CurrencyType, price))
                    {
                        // Opens a currency exchange for the shortfall: a price of 300 with 250
                        // owned asks for 50. ApplyIBShopBuy is passed along with the ware id,
                        // quantity and currency type so the purchase can be sent from there.
                        UIManager.Instance.ShowDirectExchange((eCurrencyType)mWareDetail.CurrencyType,
                            price - Player.me.GetMyECNum((eCurrencyType)mWareDetail.CurrencyType), ApplyIBShopBuy, mId, mCurNUm, mWareDetail.CurrencyType
                            );
                    }
                    else
                    {
                        ProtocolFuns.ApplyBuy(mId, mCurNUm, mWareDetail.CurrencyType);
                    }
                }
                // Reached after a purchase request or an exchange prompt, and also when no ware
                // data exists for mId.
                mTips.CloseTips();
            }
            else if (strArr[1].Equals("cl"))
            {
                mTips.CloseTips();
            }
            else if (strArr[1].Equals("page1"))
            {
                // Paging redraws with IsPage true, so the quantity returns to 1. The arrows hidden
                // on the edge pages keep mPage within the list.
                mPage--;
                InitUI();
            }
            else if (strArr[1].Equals("page2"))
            {
                mPage++;
                InitUI();
            }
        }
    }

    //购买货币商店物品
    public void BuyCommodity()
    {
        // Buys through the trading market path, using the current page's price from the same
        // dash-separated list.
        int commdityID = mId;
        mSzMoney = mSzMoney.TrimStart('-');
        string[] StrMoney = mSzMoney.Split('-');
        // mPage indexes the prices in shop-list order, the same order used to fill dicNeedMoney.
        int price = int.Parse(StrMoney[mPage]);
        if (CheckMoneyEnough(price, commdityID, mCurNUm))
        {
            Mall.ChamberManager.Instance.RequestBuyCommodity(commdityID, price, mCurNUm);
        }
    }

    private void ApplyYinBiShopBuy(params object[] values)
    {
        // values arrive as commodity id, unit price and quantity, the order CheckMoneyEnough
        // passes them. Each is turned back into an int through its string form.
        Mall.ChamberManager.Instance.RequestBuyCommodity(int.Parse(values[0]+""), int.Parse(values[1]+""), int.Parse(values[2]+""));
    }
    private void ApplyIBShopBuy(params object[] values)
    {
        // values are ware id, quantity and currency type, as passed in OnClickEvent.
        ProtocolFuns.ApplyBuy(int.Parse(values[0] + ""), int.Parse(values[1] + ""), int.Parse(values[2] + ""));
    }
    private bool CheckMoneyEnough(int rPrice, int rCommdityID, int mNum)
    {
        ITrading.TradingMarketItem item = ITrading.TradingMarket.GetItem(rCommdityID);
        // The total uses the current quantity field; the mNum parameter is only forwarded to the
        // exchange callback.
        int price = mCurNUm * rPrice;
        int curMoney = Player.me.GetMyECNum((eCurrencyType)item.currencyType);
        if (price > curMoney)
        {
            // The shortfall is the total minus what is owned. Returning false means no request is
            // sent here; ApplyYinBiShopBuy is handed to the exchange prompt instead.
            UIManager.Instance.ShowDirectExchange((eCurrencyType)item.currencyType, price - curMoney, ApplyYinBiShopBuy, rCommdityID, rPrice, mNum);
            return false;
        }
        return true;
    }

    private bool CheckCondition(int mWareId)
    {
        // Returns true when the ware has no data, has another condition type, or the player has no
        // family member record for the contribution check.
        var data = IShop.ShopWareSettingDataMgr.Instance.GetWareDataById(mWareId);
        if (data != null)
        {
            switch (data.ConditionType)
            {
                case IShop.ShopWareSettingData.ConditionEnum.WeeklyContributionSum:
                    {
                        var self = FamilyManager.Instance.SelfMember;
                        if (self != null)
                        {
                            // ConditionParams[0] is the weekly contribution threshold.
                            return self.WeeklyContributionSum >= data.ConditionParams[0];
                        }
                    }
                    break;

                case IShop.ShopWareSettingData.ConditionEnum.FamilyBuildingLevel:
                    {
                        // The family shop building level is compared with ConditionParams[1].
                        var cur = FamilyManager.Instance.SelfFamily.BuildingLv[(int)FamilyBuildingType.Shop];
                        return cur >= data.ConditionParams[1];
                    }
            }
        }
        return true;
    }

    private string GetConditionDesc(int mWareId)
    {
        // Follows CheckCondition's cases. Any other case gives an empty message.
        var data = IShop.ShopWareSettingDataMgr.Instance.GetWareDataById(mWareId);
        switch (data.ConditionType)
        {
            case IShop.ShopWareSettingData.ConditionEnum.WeeklyContributionSum:
                {
                    var self = FamilyManager.Instance.SelfMember;
                    if (self != null)
                    {
                        return string.Format(StringsMgr.GetString("IPointShopCondotion1"), data.ConditionParams[0], self.WeeklyContributionSum);
                    }
                }
                break;

            case IShop.ShopWareSettingData.ConditionEnum.FamilyBuildingLevel:
                return string.Format(StringsMgr.GetString("IPointShopCondotion2"), data.ConditionParams[1]);
        }
        return string.Empty;

    }
}
