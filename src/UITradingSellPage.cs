/*
 * Drives the market sell screen. It collects market goods that have an unbound copy in the main
 * bag, pages them 30 per scroll container, and shows details for the selected one. Selecting a
 * slot asks the server for that good's price; the reply refreshes the labels and enables
 * SellCommodity through _canSendSellProto. UpdateItemView rebuilds the list and the selection, and
 * runs on enable, after a sale empties the good, or when the chosen item is gone. TrackCommodityId
 * lets other code preselect a good once.
 */
using UnityEngine;
using System.Collections.Generic;
using ITrading;

public class UITradingSellPage : MonoBehaviour
{
    /// <summary>
    /// Slots per scroll container page. UpdateContainerItems touches allItems up to this index, so
    /// each container needs at least 30 slots.
    /// </summary>
    const int MaxPerCount = 30;
    public ScrollViewExtension goodsScrollview;
    public GameObject objNoneItemTip;
    public UILabel itemNameLab;
    public UILabel itemDescLab;
    public UILabel priceDetailLab;
    public UILabel ownNumLab;
    public UILabel sellNumLab;
    public UILabel getMoneyLab;
    public UILabel ownMoneyLab;
    public UISprite getMoneySpr;
    public UISprite ownMoneySpr;
    public UIKeyboardInput keyBoardInput;

    private int _currentSelectCommodityId = -1;
    private List<int> _sellItemCommodityIds = new List<int>();
    /// <summary>
    /// Keyed by commodity id. _sellItemCommodityIds holds the same ids in market list order and
    /// drives paging.
    /// </summary>
    private Dictionary<int, SellPageCommodityData> _sellItemDict = new Dictionary<int, SellPageCommodityData>();
    /// <summary>
    /// Set only by UpdateInfoView when the selected id resolves to a market item; SellCommodity
    /// does nothing while it is false.
    /// </summary>
    private bool _canSendSellProto = false;

    private UITradingSellItem _lastSelectedItem = null;

    /// <summary>
    /// Read during the next rebuild to choose the start slot and page, then reset to -1 by
    /// TrackCommodity.
    /// </summary>
    public static int TrackCommodityId = -1;

    public void OnClickSellItem(MSG_SelectItem msg)
    {
        // Unity's object-to-bool conversion makes this true only for a live UITradingSellItem
        // sender.
        if (msg.sender as UITradingSellItem)
        {
            var commodity = _sellItemDict[msg.selectIdx];

            // Clicking the already selected slot opens the item tooltip instead of changing the
            // selection. Either way, fresh commodity data is requested, and the reply arrives
            // through OnServerCommodity.
            if (_currentSelectCommodityId == msg.selectIdx)
            {
                UIManager.Instance.ShowTips(commodity.ItemInBag);
            }
            else
            {
                _currentSelectCommodityId = msg.selectIdx;
            }

            _lastSelectedItem = msg.sender as UITradingSellItem;

            UITradingMarketData.Instance.RequestCommodityData(_currentSelectCommodityId);

            // The input ceiling is the unbound count of that item in the bag, with the market
            // stack size passed as the fourth argument.
            keyBoardInput.SetVal(1, 1, ItemManager.instance.GetItemNumInBgByBind(commodity.ItemInBag.index,false), TradingMarket.GetItem(_currentSelectCommodityId).stackNum, true);
        }
    }

    public void SellCommodity(string szPrice)
    {
        if (_canSendSellProto)
        {
            var itemSymbol = TradingMarket.GetItem(_currentSelectCommodityId);

            if (itemSymbol != null)
            {
                // Looks the unbound copy up again because the bag may have changed since the list
                // was built; if none remains, the list is rebuilt.
                Item itemData = ItemManager.instance.GetItemByIndexAndCheckBind(itemSymbol.itemIndex,false, ITEM_ROOM.MAINBAG);

                if (itemData != null)
                {
                    // At least one full stack is required. The count sent is whole stacks at the
                    // last server price, e.g. CurValue 25 with stackNum 10 sells 2.
                    if (itemData.count >= itemSymbol.stackNum)
                    {
                        var commodityData = UITradingMarketData.Instance.GetCommodityData(_currentSelectCommodityId);

                        if (commodityData != null)
                        {
                            Mall.ChamberManager.Instance.RequestSellCommodity(_currentSelectCommodityId, commodityData.Price, keyBoardInput.CurValue / itemSymbol.stackNum);
                        }
                    }
                    else
                    {
                        UIManager.Instance.PushScreenTip(StringsMgr.GetString("UITrade_SellResponse7"));
                    }
                }
                else
                {
                    UIManager.Instance.PushScreenTip(StringsMgr.GetString("UITrade_SellResponse2"));
                    UpdateItemView();// update UI
                }
            }
        }

    }

    void Awake()
    {
        // Assigned rather than added, so this page is the scroll view's only row callback.
        goodsScrollview.onUpdateItem = OnUpdateItem;
    }

    void OnEnable()
    {
        RegMsg();

        UpdateItemView();
    }

    void OnDisable()
    {
        UnRegMsg();
    }

    void RegMsg()
    {
        GameMessage<MSG_SellCommoditySucceed>.msgHandlers += OnSellCommoditySucceed;
        GameMessage<MSG_ServerCommodityData>.msgHandlers += OnServerCommodity;
        GameMessage<MSG_SelectItem>.msgHandlers += OnClickSellItem;

        keyBoardInput.OnValueChange += OnKeyboardValueChange;
    }

    void OnServerCommodity(MSG_ServerCommodityData param)
    {
        // Only the reply for the selected good updates the panel, using the server price.
        if (_currentSelectCommodityId == param.Commodity.CommodityId)
        {
            UpdateInfoView(param.Commodity.Price);
        }
    }

    void UnRegMsg()
    {
        GameMessage<MSG_SellCommoditySucceed>.msgHandlers -= OnSellCommoditySucceed;
        GameMessage<MSG_ServerCommodityData>.msgHandlers -= OnServerCommodity;
        GameMessage<MSG_SelectItem>.msgHandlers -= OnClickSellItem;

        keyBoardInput.OnValueChange -= OnKeyboardValueChange;
    }

    void OnSellCommoditySucceed(MSG_SellCommoditySucceed msg)
    {
        var symbol = TradingMarket.GetItem(msg.CommodityId);
        var bag_count = ItemManager.instance.GetItemNumInBgByBind(symbol.itemIndex,false);

        // When the sold good is used up, the whole list is rebuilt. Otherwise only the last
        // clicked slot's count and the input ceiling are updated in place.
        if (bag_count == 0)
        {
            UpdateItemView();
        }
        else
        {
            var item = _sellItemDict[msg.CommodityId];
            var uiPropItem = _lastSelectedItem.GetComponent<UIPropItem>();
            uiPropItem.mNumLabel.text = bag_count.ToString();
            uiPropItem.showCountBg(true);
            keyBoardInput.SetVal(1, 1, bag_count, symbol.stackNum, true);
        }

        ownNumLab.text = string.Format(StringsMgr.GetString("UITrade_OwnCommodity"),bag_count);
        ownMoneyLab.text = Player.me.GetMyECNum((eCurrencyType)symbol.currencyType).ToString();

    }

    void CachedSellItems()
    {
        _sellItemDict.Clear();
        _sellItemCommodityIds.Clear();

        var itemList = TradingMarket.GetMarketItemList();

        for (int i = 0; i < itemList.Count; i++)
        {
            var symbol = itemList[i];

            var cnt = ItemManager.instance.GetItemNumInBag(symbol.itemIndex);

            // Goods held only as bound copies have no unbound main-bag item and stay out of the
            // list.
            if (cnt > 0)
            {
                Item itemData = ItemManager.instance.GetItemByIndexAndCheckBind(symbol.itemIndex,false, ITEM_ROOM.MAINBAG);

                if (itemData != null)
                {
                    _sellItemCommodityIds.Add(symbol.id);
                    _sellItemDict[symbol.id] = new SellPageCommodityData()
                    {
                        CommodityId = symbol.id,
                        ItemInBag = itemData,
                    };
                }
            }
        }
    }

    void UpdateItemView()
    {
        CachedSellItems();

        // The selection and remembered slot are cleared before the panel is redrawn at price 0 and
        // the list is repaged.
        _currentSelectCommodityId = -1;
        _lastSelectedItem = null;

        UpdateInfoView(0);
        TrackCommodity();

        objNoneItemTip.SetActive(_sellItemCommodityIds.Count == 0);
    }

    void TrackCommodity()
    {
        int count = _sellItemCommodityIds.Count;

        int pageCount = count;

        if (pageCount > 0)
        {
            // The tracked good's position picks the start page, and a missing one starts at 0. For
            // example, 45 goods give 45/30+1 = 2 pages, and a tracked good at index 31 opens page
            // 1.
            int index = _sellItemCommodityIds.IndexOf(TrackCommodityId);

            if(index == -1)
            {
                index = 0;
            }

            goodsScrollview.Init((pageCount / MaxPerCount) + 1, index / MaxPerCount);

            // _lastSelectedItem was cleared in UpdateItemView and is set again only in
            // UpdateContainerItems as rows are filled.
            GameMessage<MSG_SelectItem>.Call(new MSG_SelectItem
            {
                selectIdx = _lastSelectedItem.CommodityId,
                sender = _lastSelectedItem,
            });

            goodsScrollview.mScrollView.ResetPosition();
        }
        else
        {
            // With nothing to sell, the input is zeroed and the scroll view released.
            keyBoardInput.SetVal(0, 0, 0, 1, true);


            goodsScrollview.Release();
        }

        TrackCommodityId = -1;
    }

    void UpdateInfoView(int price)
    {
        var itemSymbol = TradingMarket.GetItem(_currentSelectCommodityId);

        if (itemSymbol != null)
        {
            Item itemData = Item.CreateItem(itemSymbol.itemIndex);
            itemNameLab.text = ItemManager.GetColorStr(itemData.info.szName, itemData.info.mPropQuality);
            itemDescLab.text = itemData.info.szIntro;

            // Uses the same truncated percentage rule as the buy page, e.g. price 115 on base 100
            // shows 15. Every variant appends the UITrade_SellTips text.
            float orgValue = price - itemSymbol.basePrice;
            if (orgValue != 0)
            {
                orgValue = ((int)((orgValue * 1f / (itemSymbol.basePrice)) * 10000)) / 100f;

                if (orgValue > 0)
                {
                    priceDetailLab.text = string.Format("[572508]{0}{1}[-]", string.Format(StringsMgr.GetString("UITrade_PriceUp"), orgValue), StringsMgr.GetString("UITrade_SellTips"));
                }
                else
                {
                    priceDetailLab.text = string.Format("[572508]{0}{1}[-]", string.Format(StringsMgr.GetString("UITrade_PriceDown"), Mathf.Abs(orgValue)), StringsMgr.GetString("UITrade_SellTips"));
                }
            }
            else
            {
                priceDetailLab.text = string.Format("[572508]{0}{1}[-]", StringsMgr.GetString("UITrade_PriceNoraml"), StringsMgr.GetString("UITrade_SellTips"));
            }

            ownNumLab.text = string.Format(StringsMgr.GetString("UITrade_OwnCommodity"), ItemManager.instance.GetItemNumInBgByBind(itemSymbol.itemIndex, false));
            ownMoneyLab.text = Player.me.GetMyECNum((eCurrencyType)itemSymbol.currencyType).ToString();
            getMoneySpr.spriteName = ownMoneySpr.spriteName = UIHelper.GetMoneySpriteName(itemSymbol.currencyType);
            sellNumLab.text = itemSymbol.stackNum.ToString();
            // Shows the price of one stack until the input changes; OnKeyboardValueChange then
            // scales it.
            getMoneyLab.text = price.ToString();

            _canSendSellProto = true;
        }
        else
        {
            // When no good resolves, the labels are blanked or zeroed and selling is disabled.
            priceDetailLab.text = string.Format("[572508]{0}[-]", StringsMgr.GetString("UITrade_PriceNoraml"));

            itemNameLab.text = itemDescLab.text = string.Empty;
            ownNumLab.text = ownMoneyLab.text = getMoneyLab.text = sellNumLab.text = "0";

            _canSendSellProto = false;
        }
    }

    void OnUpdateItem(GameObject obj, int index)
    {

        var item = obj.GetComponent<UITradingItemContainer>();
        var startIndex = index * MaxPerCount;
        // A page takes up to 30 ids from startIndex; e.g. with 45 ids, page 1 starts at 30 and
        // takes 15.
        var count = _sellItemCommodityIds.Count > (startIndex + MaxPerCount) ? MaxPerCount : (_sellItemCommodityIds.Count - startIndex);
        var idsInPage = _sellItemCommodityIds.GetRange(startIndex, count);

        UpdateContainerItems(item, idsInPage);
    }

    void UpdateContainerItems(UITradingItemContainer container, List<int> commoditys)
    {
        int i = 0;
        for (; i < commoditys.Count; ++i)
        {
            var commodityId = commoditys[i];
            var commodity = _sellItemDict[commodityId];

            container.allItems[i].Init(commodity.ItemInBag, 0, (uint)UIPropItem.ITEM_SHOW_STATE.NONE, null);
            container.allItems[i].mNumLabel.text = ItemManager.instance.GetItemNumInBgByBind(commodity.ItemInBag.index, false).ToString();
            container.allItems[i].showCountBg(true);
            container.allItems[i].name = commodity.CommodityId.ToString();

            var tradingItem = container.allItems[i].GetComponent<UITradingSellItem>();
            tradingItem.CommodityId = commodity.CommodityId;
            // The tracked good's slot wins. Otherwise, the first slot filled while nothing is
            // remembered becomes the default selection.
            if (commodity.CommodityId == TrackCommodityId)
            {
                _lastSelectedItem = tradingItem;
            }
            else
            {
                if (_lastSelectedItem == null)
                {
                    _lastSelectedItem = tradingItem;
                }
            }

            container.allItems[i].gameObject.SetActive(true);
        }

        // Leftover slots up to MaxPerCount are hidden so items from a previously shown page do not
        // stay visible.
        for (; i < MaxPerCount; ++i)
        {
            container.allItems[i].gameObject.SetActive(false);
        }
    }

    void OnKeyboardValueChange(UIKeyboardInput input)
    {
        var commodityData = UITradingMarketData.Instance.GetCommodityData(_currentSelectCommodityId);
        var itemData = TradingMarket.GetItem(_currentSelectCommodityId);

        if (commodityData != null)
        {
            // Proceeds scale the stack price by the entered quantity, e.g. CurValue 25, Price 40,
            // stackNum 10 gives 25*40/10 = 100.
            getMoneyLab.text = ((input.CurValue * commodityData.Price) / itemData.stackNum).ToString();
        }
    }


}
