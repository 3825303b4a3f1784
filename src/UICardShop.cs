/*
 * Runs the card shop panel. Awake asks the Lua "Card" table for the goods list and subscribes to
 * shop, card and currency events. Start builds one row per CardShopMgr item, selects the first row
 * and draws the refresh info. Later shop-data events either rebuild everything or update one row,
 * and the selected row drives the detail text, the card preview and the price display. Buying and
 * refreshing check the player's currency, open a direct exchange for any shortfall, and otherwise
 * call into Lua; a countdown in FixedUpdate re-enables refreshing when the next period begins.
 */
using UnityEngine;
using Card;
using System;
using System.Collections.Generic;

public class UICardShop : MonoBehaviour
{
    /// <summary>
    /// This key ties the rare-goods confirmation box to DoRefresh through the UIManager message-box
    /// listener.
    /// </summary>
    const string mRefreshCallBackStr = "CardShopRefreshCallBack";

    public UICardInfo mCardInfo;
    public UIScrollView mItemScrollView;
    public UIGrid mItemGrid;
    public UICardShopItem mItemObj;

    public GameObject mSelObj;

    public UICardItem mCardItem;
    public UICardShopMoneyItem mOneCostItem;
    public UICardShopMoneyItem mOneHaveItem;

    public UILabel mDetailLabel;

    public UILabel mRefreshCostLabel;
    public UILabel mRefreshCountLabel;
    public UILabel mNextTimeLabel;

    public UIButton mRefreshBtn;
    public UILabel mOneBuyBtnLabel;

    UICardShopItem mCurSelItem;

    /// <summary>
    /// This flag is set by RefreshGeneralInfo and cleared when the countdown reaches zero;
    /// FixedUpdate updates the timer only while it is set.
    /// </summary>
    bool mCanRefreshTime;

    UIBaseWindow m_baseWindow;

	// Use this for initialization
	void Awake()
    {
		//请求刷新
		LuaScriptMgr.Instance.CallTableFunction("Card", "GetGoodsList");
        
        Messenger<int>.AddListener("Key_CardShopDataRefresh", OnRefreshItem);
        UIManager.Instance.AddMessageBoxListener(mRefreshCallBackStr, DoRefresh);
        Messenger<int>.AddListener("Key_CardDataUpdate", RefreshCardItem);

        Messenger<eCurrencyType>.AddListener("Key_PlayerMoneyChange", OnMoneyChange);

        // The parent object must carry a UICard component, or Awake throws here.
        m_baseWindow = transform.parent.GetComponent<UICard>().mBaseWindow;
	}

    /// <summary>
    /// 析构函数
    /// </summary>
    void OnDestroy()
    {
        Messenger<int>.RemoveListener("Key_CardShopDataRefresh", OnRefreshItem);
        UIManager.Instance.RemoveMessageBoxListener(mRefreshCallBackStr, DoRefresh);
        Messenger<int>.RemoveListener("Key_CardDataUpdate", RefreshCardItem);

        Messenger<eCurrencyType>.RemoveListener("Key_PlayerMoneyChange", OnMoneyChange);
    }

    void Start()
    {
        RefreshShopItem();
        OnItemClick(null);
        RefreshGeneralInfo();
    }

    void OnRefreshItem(int index)
    {
        // Index -1 means the whole list changed, so the full Start sequence runs again. Any other
        // index updates the grid row at that position, which assumes child order matches ItemList
        // order. Out-of-range indexes are ignored.
        if (index == -1)
        {
            Start();
        }
        else
        {
            if (mItemGrid.transform.childCount > index)
            {
                UICardShopItem item = mItemGrid.transform.GetChild(index).GetComponent<UICardShopItem>();
                item.UpdateInfo();
                RefreshDetailInfo();
            }
        }
    }
    
    /// <summary>
    /// 选择物品item
    /// </summary>
    public void OnItemClick(UICardShopItem item)
    {
        if (item)
        {
            mCurSelItem = item;
        }
        else
        {
            // A null click defaults to the first row when goods exist; with an empty list, the
            // previous selection stays.
            if (CardShopMgr.Instance.ItemList.Count > 0)
            {
                mCurSelItem = mItemGrid.transform.GetChild(0).GetComponent<UICardShopItem>();
            }
        }

        if (mCurSelItem)
        {
            // The selection marker is reparented onto the chosen row at its origin so it follows
            // that row. Below, it is hidden when nothing is selected.
            mSelObj.transform.parent = mCurSelItem.transform;
            mSelObj.transform.localPosition = Vector3.zero;
        }

        mSelObj.SetActive(mCurSelItem);

        RefreshDetailInfo();
    }

    /// <summary>
    /// 点击卡牌
    /// </summary>
    public void OnSelCardItem(UICardItem item)
    {
        if (item.CurCardSetData != null)
        {
            mCardInfo.Open(item.CurCardSetData, item.CurCardData);
        }
    }

    /// <summary>
    /// 点击刷新按钮
    /// </summary>
    public void OnRefresh()
    {
        // RefreshCurNum is a cost when positive and means free when zero; negative means no
        // refreshes are left. For example, a cost of 50 with 20 held opens an exchange for 30 and
        // stops.
        if (CardShopMgr.Instance.RefreshCurNum > 0)
        {
            int myNum = Player.me.GetMyECNum(CardShopMgr.Instance.RefreshCurType);
            if (myNum < CardShopMgr.Instance.RefreshCurNum)
            {
                UIManager.Instance.ShowDirectExchange(CardShopMgr.Instance.RefreshCurType, CardShopMgr.Instance.RefreshCurNum - myNum);
                return;
            }
        }
        else if (CardShopMgr.Instance.RefreshCurNum < 0)
        {
            return;
        }

        List<CardShopItemData> list = CardShopMgr.Instance.ItemList;
        for (int i = 0; i < list.Count; i++)
        {
            // Any unsold rare item triggers a confirmation box. Its answer arrives in DoRefresh
            // through mRefreshCallBackStr, so the refresh does not happen here.
            if (!list[i].IsSelled && list[i].IsRare)
            {
                UIManager.Instance.ShowMessageBox("您當前有一些稀有商品沒有購買，確認要立即刷新嗎？", mRefreshCallBackStr, eBtnType.Both, "確定", "取消", "提 示", null);
                return;
            }
        }

        DoRefresh(true);
    }

    /// <summary>
    /// 刷新
    /// </summary>
    void DoRefresh(bool isOk)
    {
        // The bool is the message-box answer; only confirmation asks Lua to refresh the goods.
        if (isOk)
        {
			LuaScriptMgr.Instance.CallTableFunction("Card", "RefreshGoods");
        }
    }
    /// <summary>
    /// 购买方式1
    /// </summary>
    public void OnWayOneBuy()
    {
        if (mCurSelItem && CheckMoney(mCurSelItem.CurItemData.WayOneCurType, mCurSelItem.CurItemData.WayOneNum))
        {
			// The final argument tells Lua which payment way is used: 1 here, 2 in OnWayTwoBuy.
			LuaScriptMgr.Instance.CallTableFunction("Card", "Buy", mCurSelItem.CurItemData.GoodIndex, mCurSelItem.CurItemData.GoodId, 1);
        }
    }
    /// <summary>
    /// 购买方式2
    /// </summary>
    public void OnWayTwoBuy()
    {
        if (mCurSelItem && CheckMoney(mCurSelItem.CurItemData.WayTwoCurType, mCurSelItem.CurItemData.WayTwoNum))
        {
			LuaScriptMgr.Instance.CallTableFunction("Card", "Buy", mCurSelItem.CurItemData.GoodIndex, mCurSelItem.CurItemData.GoodId, 2);
        }
    }
    bool CheckMoney(eCurrencyType type, int num)
    {
        // Reports whether the player can pay and opens the exchange for the missing amount when
        // they cannot. For example, a price of 100 with 40 held shows an exchange for 60 and
        // returns false.
        int myNum = Player.me.GetMyECNum(type);
        if (myNum < num)
        {
            UIManager.Instance.ShowDirectExchange(type, num - myNum);
        }

        return myNum >= num;
    }

    /// <summary>
    /// 刷新商品列表
    /// </summary>
    void RefreshShopItem()
    {
        // One row is made per ItemList entry, and OnItemCallBack fills each row by index. The grid
        // is then repositioned and the scroll view reset so the list starts at the top.
        UIHelper.InitItem<UICardShopItem>(mItemGrid.transform, mItemObj, CardShopMgr.Instance.ItemList.Count, OnItemCallBack);
        mItemGrid.Reposition();
        mItemScrollView.ResetPosition();
    }
    void OnItemCallBack(UICardShopItem item, int index)
    {
        item.SetItem(CardShopMgr.Instance.ItemList[index]);
    }

    /// <summary>
    /// 卡牌刷新
    /// </summary>
    void RefreshCardItem(int id)
    {
        // Only a card update for the selected goods' card redraws the preview. A card the player
        // lacks yields null card data, which UICardItem draws blacked out.
        if (mCurSelItem && mCurSelItem.CurItemData != null && mCurSelItem.CurItemData.CardId == id)
        {
            CardShopItemData data = mCurSelItem.CurItemData;
            PlayerCardData cardData = Player.me.mCard.GetCardData(data.CardId);
            mCardItem.SetItem(CardMgr.Instance.GetCardSetData(data.CardId), cardData);
        }
    }

    /// <summary>
    /// 刷新详情信息
    /// </summary>
    void RefreshDetailInfo()
    {
        if (mCurSelItem)
        {
            CardShopItemData data = mCurSelItem.CurItemData;
            // The intro text comes from the goods' item info; goods without an item leave the
            // detail empty.
            mDetailLabel.text = data.CurItem != null ? string.Format("[404040]{0}[-]", data.CurItem.info.szIntro) : string.Empty;

            RefreshCardItem(data.CardId);
            SetMoney(mOneCostItem, mOneHaveItem, data.WayOneCurType, data.WayOneNum);

            mOneBuyBtnLabel.text = string.Format("{0}購買", GameUtils.GetECName((int)data.WayOneCurType));
            // The buy button is the label's parent and is disabled once the goods are sold.
            UIButton btn = mOneBuyBtnLabel.transform.parent.GetComponent<UIButton>();
            SetBtn(btn, !data.IsSelled);
        }
    }

    /// <summary>
    /// 刷新基本信息
    /// </summary>
    void RefreshGeneralInfo()
    {
        // A negative RefreshCurNum shows "used up" instead of the count and an empty cost. Zero
        // shows a free refresh, and a positive value shows the currency name and price.
        mRefreshCountLabel.text = CardShopMgr.Instance.RefreshCurNum < 0 ? "[404040]本時段刷新次數已用完[-]" : string.Format("[404040]本時段已刷新次數：[-][ac0909]{0}[-]", CardShopMgr.Instance.RefreshCount);
        if (CardShopMgr.Instance.RefreshCurNum > 0)
        {
            mRefreshCostLabel.text = string.Format("{0} [ac0909]{1}[-]", UIHelper.ParseCurrency2LabelName((int)CardShopMgr.Instance.RefreshCurType), CardShopMgr.Instance.RefreshCurNum);
        }
        else if (CardShopMgr.Instance.RefreshCurNum == 0)
        {
            mRefreshCostLabel.text = string.Format("[0E7400]{0}[-]", "本次免費");
        }
        else
        {
            mRefreshCostLabel.text = string.Empty;
        }

        SetBtn(mRefreshBtn, CardShopMgr.Instance.RefreshCurNum >= 0);

        // This restarts the countdown. It also clears the shop's refresh flag and the saved flag,
        // keyed by the player's job, before UpdateRedPoint runs.
        mCanRefreshTime = true;
        CardShopMgr.Instance.IsHasRefreshShop = 0;
        PlayerPrefs.SetInt(Player.me.GetNpc().job + "CardShopRefreshState", 0);
        CardMgr.Instance.UpdateRedPoint();
    }

    void SetBtn(UIButton btn, bool isEnable)
    {
        // A zero duration makes the enabled-state colour apply at once instead of tweening, and
        // 0.2 is restored afterwards for normal hover and press transitions.
        btn.duration = 0;
        btn.isEnabled = isEnable;
        btn.duration = 0.2f;
    }
    
    void FixedUpdate()
    {
        if (mCanRefreshTime)
        {
            // The difference in seconds to the next refresh period is clamped at zero, which stops
            // the countdown and enables the refresh button. For example, 3725 seconds shows
            // 01:02:05.
            int diff = CardShopMgr.Instance.NextRefreshTime - (int)ServerTime.GetCurTime();
            if (diff <= 0)
            {
                diff = 0;
                mCanRefreshTime = false;
                SetBtn(mRefreshBtn, true);
            }

            mNextTimeLabel.text = string.Format("[404040]下一時段開始時間：[-][ac0909]{0:00}:{1:00}:{2:00}[-]", diff / 3600, (diff % 3600) / 60, diff % 60);
        }
    }

    void SetMoney(UICardShopMoneyItem cost, UICardShopMoneyItem have, eCurrencyType type, int money)
    {
        int curNum = Player.me.GetMyECNum(type);
        cost.CurrencySpr.spriteName = UIHelper.GetEC_IconName(type);
        cost.CurrencySpr.MakePixelPerfect();
        // The price turns red when the balance cannot cover it, and the second widget shows the
        // balance with the same currency icon.
        cost.MoneyNumLabel.text = curNum >= money ? money.ToString() : string.Format("[ff0000]{0}[-]", money);
        have.CurrencySpr.spriteName = cost.CurrencySpr.spriteName;
        have.CurrencySpr.MakePixelPerfect();
        have.MoneyNumLabel.text = curNum.ToString();
    }
    /// <summary>
    /// 货币变化
    /// </summary>
    void OnMoneyChange(eCurrencyType type)
    {
        if (mCurSelItem)
        {
            CardShopItemData data = mCurSelItem.CurItemData;
            // Only changes to the way-one currency matter, because that is the only price this
            // panel displays.
            if (data.WayOneCurType == type)
            {
                SetMoney(mOneCostItem, mOneHaveItem, data.WayOneCurType, data.WayOneNum);
            }
        }
    }

}
