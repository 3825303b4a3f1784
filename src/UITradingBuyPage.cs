/*
 * Drives the market buy screen. Category tabs pick the static Major/Minor pair, the goods scroll
 * view pages through the goods of that pair, and picking a good fills the detail labels and bounds
 * the quantity input. A selection travels as a MSG_SelectItem broadcast, so default and tracked
 * picks send that message instead of calling the handlers. Server data, purchase and money
 * messages are subscribed only while the page is enabled, and they refresh the view only for
 * _currentCommodityId. BuyCommodity checks funds, then either sends the request or opens the
 * exchange prompt with RequestBuyCommodity as the retry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ITrading;

public class UITradingBuyPage : MonoBehaviour
{
    public UITardingMMainItem mainItemTemp;
    public UITable majorTab;
    public ScrollViewExtension goodsScrollView;

    public UILabel itemNameLab;
    public UILabel itemDescLab;
    public UILabel priceDetailLab;
    public UILabel ownNumLab;
    public UILabel buyNumLab;
    public UILabel costMoneyLab;
    public UILabel ownMoneyLab;
    public UISprite costMoneySpr;
    public UISprite ownMoneySpr;
    public UIKeyboardInput keyBoardInput;

    /// <summary>
    /// Major and Minor are static, so the chosen category survives closing and reopening the page.
    /// Every page request and scroll view Init reads them, so they must be set before those calls.
    /// </summary>
    public static int Major { get; private set; }
    public static int Minor { get; private set; }

    /// <summary>
    /// Tab toggles keyed by major id. An empty dictionary is how UpdateShow knows the tabs have not
    /// been built yet.
    /// </summary>
    private Dictionary<int, UIToggle> _majorToggles = new Dictionary<int, UIToggle>();
    /// <summary>
    /// Id of the good shown in the detail panel. It stays 0 until the first accepted selection, and
    /// every message handler compares against it before touching the labels.
    /// </summary>
    private int _currentCommodityId = 0;

    void Awake()
    {
        // Falls back to the first category only when nothing set Major earlier; a value kept from
        // a previous opening is left alone.
        if (Major <= 0)
        {
            Major = 1;
        }

        // Cancels any tracking coroutine still running on this component before starting a new
        // one.
        StopAllCoroutines();

        StartCoroutine(TrackMarketItem());
    }

    void OnEnable()
    {
        // Subscribed before UpdateShow so the row callback is in place when UpdateShow initialises
        // the scroll view.
        goodsScrollView.onUpdateItem += OnUpdateItem;

        RegMsg();

        UpdateShow();
    }

    void OnDisable()
    {
        UnRegMsg();

        goodsScrollView.onUpdateItem -= OnUpdateItem;
    }

    void RegMsg()
    {
        GameMessage<MSG_SelectItem>.msgHandlers += OnClickMarketItem;
        Messenger<eCurrencyType>.AddListener("Key_PlayerMoneyChange", OnPlayerMoneyChange);
        GameMessage<MSG_BuyCommoditySucceed>.msgHandlers += OnBuyCommoditiesSucceed;
        GameMessage<MSG_ServerCommodityData>.msgHandlers += OnServerCommodityData;
        keyBoardInput.OnValueChange += OnKeyboardValueChange;
    }

    void OnServerCommodityData(MSG_ServerCommodityData param)
    {
        // Replies for other goods are ignored. For the shown good, both the price labels and the
        // quantity ceiling are rebuilt, since the ceiling depends on the price.
        if (_currentCommodityId == param.Commodity.CommodityId)
        {
            UpdateInfoPage(param.Commodity);
            SetInputMaxNum(UITradingMarketData.Instance.GetCommodityData(_currentCommodityId));
        }
    }

    void OnKeyboardValueChange(UIKeyboardInput input)
    {
        var commodityData = UITradingMarketData.Instance.GetCommodityData(_currentCommodityId);
        var itemData = TradingMarket.GetItem(_currentCommodityId);

        if (commodityData != null)
        {
            // Cost scales the per-stack price by the entered quantity, e.g. Price 50, CurValue 10,
            // stackNum 5 gives 50*10/5 = 100. Multiplying first avoids 3/5 rounding to 0 before
            // the price is applied. The leading tag turns the text red when the player holds less
            // of the good's currency than the cost, and [-] closes the colour.
            var price = commodityData.Price * input.CurValue / itemData.stackNum;
            costMoneyLab.text = string.Format("{1}{0}[-]",
                                              price,
                                              Player.me.GetMyECNum((eCurrencyType)itemData.currencyType) < price ? "[ff0000]" : "");
        }
    }

    void UnRegMsg()
    {
        GameMessage<MSG_SelectItem>.msgHandlers -= OnClickMarketItem;
        Messenger<eCurrencyType>.RemoveListener("Key_PlayerMoneyChange", OnPlayerMoneyChange);
        GameMessage<MSG_BuyCommoditySucceed>.msgHandlers -= OnBuyCommoditiesSucceed;
        GameMessage<MSG_ServerCommodityData>.msgHandlers -= OnServerCommodityData;
        keyBoardInput.OnValueChange -= OnKeyboardValueChange;
    }

    public void UpdateShow()
    {
        // The first call builds the tab row. Later calls reuse the tabs and only reinitialise the
        // goods list for the stored Major/Minor and reselect a default.
        if (_majorToggles.Count == 0)
        {
            InitGoodsClass();
        }
        else
        {
            goodsScrollView.Init(UITradingMarketData.Instance.GetMaxPageIndex(Major, Minor));

            OnNotifyDefault();
        }
    }

    public void OnMajorItemValueChange(UIToggle toggle)
    {
        if (toggle.value)
        {
            // InitGoodsClass names tab objects "major_<key>", so the second part is the key into
            // TradingMarket.itemClasses. Toggles with other names are ignored.
            var arrs = toggle.name.Split('_');

            if (arrs[0].Equals("major"))
            {
                var major = int.Parse(arrs[1]);
                var itemClass = TradingMarket.itemClasses[major];

                // A category without subcategories uses Minor 0; otherwise its first listed minor
                // index becomes the default. Both values are set before the scroll view Init and
                // the page request below read them.
                if (itemClass.minors.Count == 0)
                {
                    Minor = 0;
                    Major = major;
                }
                else
                {
                    Minor = itemClass.minorIndexs[0];
                    Major = major;
                }

                goodsScrollView.Init(UITradingMarketData.Instance.GetMaxPageIndex(Major, Minor));
                // Asks for page 0 of the new category. OnNotifyDefault then selects from whatever
                // page 0 data TradingMarket already holds.
                UITradingMarketData.Instance.RequestPageData(Major, Minor, 0);

                OnNotifyDefault();
            }
        }
    }

    void OnNotifyDefault()
    {
        // Selects the first good on page 0 by broadcasting as this page, which OnClickMarketItem
        // accepts. When the page is missing or empty, nothing is selected and the previous detail
        // panel stays.
        var itemsInPage = TradingMarket.GetItemsByPage(Major, Minor, 0);

        if (itemsInPage != null)
        {
            var defaultItem = itemsInPage.Count > 0 ? itemsInPage[0] : null;

            if (defaultItem != null)
            {
                GameMessage<MSG_SelectItem>.Call(new MSG_SelectItem
                {
                    selectIdx = defaultItem.id,
                    sender = this,
                });
            }
        }

        // The tab table is repositioned and its parent's UIScrollView reset on every call, whether
        // or not a default was selected.
        majorTab.repositionNow = true;
        majorTab.transform.parent.GetComponent<UIScrollView>().ResetPosition();
    }

    public void OnMinorValueChange(UIToggle toggle)
    {
        if (toggle.value)
        {
            // Minor toggles are named "minor_<index>". The parsed index replaces Minor, while
            // Major stays as the major tab set it.
            var arrs = toggle.name.Split('_');

            if (arrs[0].Equals("minor"))
            {
                Minor = int.Parse(arrs[1]);

                UITradingMarketData.Instance.RequestPageData(Major, Minor, 0);

                goodsScrollView.Init(UITradingMarketData.Instance.GetMaxPageIndex(Major, Minor));

                OnNotifyDefault();
            }
        }
    }

    public void BuyCommodity()
    {
        // Does nothing when no server data is cached for the shown good.
        var commodityData = UITradingMarketData.Instance.GetCommodityData(_currentCommodityId);

        if (commodityData != null)
        {
            // A DailyLimit of -1 skips the limit check, and a positive one lets the purchase go
            // ahead. A limit of 0 or any other negative value only shows the UITrade_BuyResponse1
            // tip.
            if (commodityData.DailyLimit != -1)
            {
                if (commodityData.DailyLimit > 0)
                {
                    var stackNum = TradingMarket.GetItem(commodityData.CommodityId).stackNum;
                    // Converts the entered quantity into whole stacks for the request, e.g.
                    // CurValue 10 with stackNum 5 sends a count of 2; integer division drops any
                    // remainder.
                    var buyCount = keyBoardInput.CurValue / stackNum;

                    if (CheckMoneyEnough(commodityData.Price, commodityData.CommodityId, buyCount))
                    {
                        Mall.ChamberManager.Instance.RequestBuyCommodity(commodityData.CommodityId, commodityData.Price, buyCount);
                    }
                }
                else
                {
                    UIManager.Instance.PushScreenTip(StringsMgr.GetString("UITrade_BuyResponse1"));
                }
            }
            else
            {
                var stackNum = TradingMarket.GetItem(commodityData.CommodityId).stackNum;
                var buyCount = keyBoardInput.CurValue / stackNum;

                if (CheckMoneyEnough(commodityData.Price, commodityData.CommodityId, buyCount))
                {
                    Mall.ChamberManager.Instance.RequestBuyCommodity(commodityData.CommodityId, commodityData.Price, buyCount);
                }
            }

        }
    }

    /// <summary>
    /// Retry callback for the exchange prompt. CheckMoneyEnough passes commodity id, price and
    /// count in that order, and each is parsed back from its string form.
    /// </summary>
    void RequestBuyCommodity(params object[] values)
    {
        Mall.ChamberManager.Instance.RequestBuyCommodity(int.Parse(values[0].ToString()), int.Parse(values[1].ToString()), int.Parse(values[2].ToString()));
    }

    bool CheckMoneyEnough(int rPrice, int rCommdityID, int count)
    {
        var tItem = TradingMarket.GetItem(rCommdityID);

        // This multiplies the number of stacks by the price, as the cost label does.
        var needPrice = count * rPrice;
        var currentMoney = Player.me.GetMyECNum((eCurrencyType)tItem.currencyType);
        // Money is read in the good's own currency. For example, count 2 at price 50 needs 100;
        // holding 70 opens the exchange prompt for the missing 30 and returns false, so the caller
        // sends nothing until the retry callback runs.
        if (needPrice > currentMoney)
        {
            UIManager.Instance.ShowDirectExchange((eCurrencyType)tItem.currencyType, needPrice - currentMoney, RequestBuyCommodity, rCommdityID, rPrice, count);
            return false;
        }
        else
        {
            return true;
        }
    }

    void OnClickMarketItem(MSG_SelectItem msg)
    {
        // Only selections sent by goods rows or by this page itself count; sell page slots
        // broadcast the same message and are ignored here.
        if (msg.sender is UITMGoodsItem || msg.sender is UITradingBuyPage)
        {
            // UpdateBaseInfo takes the id directly, so it can run before _currentCommodityId is
            // updated; SetInputMaxNum then reads the new id.
            UpdateBaseInfo(msg.selectIdx);
            _currentCommodityId = msg.selectIdx;

            SetInputMaxNum(UITradingMarketData.Instance.GetCommodityData(_currentCommodityId));
        }
    }

    void SetInputMaxNum(ITrading.MarketCommodityData commodityData)
    {
        if (commodityData != null)
        {
            var symbol = TradingMarket.GetItem(commodityData.CommodityId);

            if (symbol != null)
            {
                // Affordable stack count, e.g. 1000 currency at price 30 gives 33. With DailyLimit
                // -1 this is capped at 99 and 99 is passed as an extra argument; otherwise the
                // daily limit takes its place. Without a symbol or server data, every value passed
                // is 0 except a stack size of 1.
                var maxBuyAble = Player.me.GetMyECNum((eCurrencyType)symbol.currencyType) / commodityData.Price;

                if (commodityData.DailyLimit == -1)
                {
                    keyBoardInput.SetVal(1, 1, maxBuyAble > 99 ? 99 : maxBuyAble, symbol.stackNum, true, 99);
                }
                else
                {
                    keyBoardInput.SetVal(1, 1, commodityData.DailyLimit, symbol.stackNum, true);
                }
            }
            else
            {
                keyBoardInput.SetVal(0, 0, 0, 1, true);
            }
        }
        else
        {
            keyBoardInput.SetVal(0, 0, 0, 1, true);
        }
    }

    void OnBuyCommoditiesSucceed(MSG_BuyCommoditySucceed msg)
    {
        // Only the owned count is refreshed here; the money label is updated by
        // OnPlayerMoneyChange.
        if (msg.CommodityId == _currentCommodityId)
        {
            var symbol = TradingMarket.GetItem(msg.CommodityId);

            if (symbol != null)
            {
                ownNumLab.text = string.Format(StringsMgr.GetString("UITrade_OwnCommodity"), ItemManager.instance.GetItemNumInBag(symbol.itemIndex));
            }
        }
    }

    void OnPlayerMoneyChange(eCurrencyType type)
    {
        // The changed currency type is not consulted; the labels show the shown good's currency.
        // The input ceiling is rebuilt first, then the cost uses the same formula as
        // OnKeyboardValueChange.
        var symbol = TradingMarket.GetItem(_currentCommodityId);

        if (symbol != null)
        {
            ownMoneyLab.text = Player.me.GetMyECNum((eCurrencyType)symbol.currencyType).ToString();
        }

        var commodityData = UITradingMarketData.Instance.GetCommodityData(_currentCommodityId);
        var itemData = TradingMarket.GetItem(_currentCommodityId);

        if (commodityData != null)
        {
            SetInputMaxNum(commodityData);

            var price = commodityData.Price * keyBoardInput.CurValue / itemData.stackNum;
            costMoneyLab.text = string.Format("{1}{0}[-]",
                                              price,
                                              Player.me.GetMyECNum((eCurrencyType)itemData.currencyType) < price ? "[ff0000]" : "");
        }
    }

    void OnUpdateItem(GameObject arg, int pageIndex)
    {
        // Asks for the page after the one being drawn, so its data is requested ahead of
        // scrolling. The row itself is filled from whatever TradingMarket already holds for
        // pageIndex, and rows without UITMGoodsItems are left untouched.
        UITradingMarketData.Instance.RequestPageData(Major, Minor, pageIndex + 1);

        var goods = arg.GetComponent<UITMGoodsItems>();
        if (goods != null)
        {
            goods.UpdateShow(TradingMarket.GetItemsByPage(Major, Minor, pageIndex));
        }
    }

    void UpdateInfoPage(ITrading.MarketCommodityData commodity)
    {
        if (commodity != null)
        {
            var symbol = TradingMarket.GetItem(commodity.CommodityId);

            // Computes the price change against basePrice as a percentage truncated toward zero at
            // two decimals. Price 115 on base 100 gives 15; price 87 gives -13, shown through the
            // PriceDown text as 13; price 101 on base 300 gives 0.33. An exact base price shows
            // the normal-price text.
            float orgValue = commodity.Price - symbol.basePrice;
            if (orgValue != 0)
            {
                orgValue = ((int)((orgValue * 1f / (symbol.basePrice)) * 10000)) / 100f;
            }

            if (orgValue != 0)
            {
                if (orgValue > 0)
                {
                    priceDetailLab.text = string.Format("[9b5c25]{0}[-]", string.Format(StringsMgr.GetString("UITrade_PriceUp"), orgValue));
                }
                else
                {
                    priceDetailLab.text = string.Format("[9b5c25]{0}[-]", string.Format(StringsMgr.GetString("UITrade_PriceDown"), Mathf.Abs(orgValue)));
                }
            }
            else
            {
                priceDetailLab.text = string.Format("[9b5c25]{0}[-]", StringsMgr.GetString("UITrade_PriceNoraml"));
            }

            // Unlike the keyboard handler, this shows the price of one stack, not of the entered
            // quantity.
            costMoneyLab.text = string.Format("{1}{0}[-]",
                                              commodity.Price,
                                              Player.me.GetMyECNum((eCurrencyType)symbol.currencyType) < commodity.Price ? "[ff0000]" : "");
        }
    }

    void UpdateBaseInfo(int commodityId)
    {
        var symbol = TradingMarket.GetItem(commodityId);

        if (symbol != null)
        {
            // Fills the labels from static market data first, with basePrice as the cost and
            // neutral price text, so the panel is complete before server data arrives. Cached
            // server data then overwrites the price labels below.
            Item itemData = Item.CreateItem(symbol.itemIndex);
            itemNameLab.text = ItemManager.GetColorStr(itemData.info.szName, itemData.info.mPropQuality);
            itemDescLab.text = itemData.info.szIntro;
            priceDetailLab.text = string.Format("[9b5c25]{0}[-]", StringsMgr.GetString("UITrade_PriceNoraml"));

            ownNumLab.text = string.Format(StringsMgr.GetString("UITrade_OwnCommodity"), ItemManager.instance.GetItemNumInBag(symbol.itemIndex));
            ownMoneyLab.text = Player.me.GetMyECNum((eCurrencyType)symbol.currencyType).ToString();
            costMoneySpr.spriteName = ownMoneySpr.spriteName = UIHelper.GetMoneySpriteName(symbol.currencyType);

            buyNumLab.text = symbol.stackNum.ToString();
            costMoneyLab.text = string.Format("{1}{0}[-]",
                                              symbol.basePrice,
                                              Player.me.GetMyECNum((eCurrencyType)symbol.currencyType) < symbol.basePrice ? "[ff0000]" : "");
        }

        var commodity = UITradingMarketData.Instance.GetCommodityData(commodityId);
        if (commodity != null)
        {
            UpdateInfoPage(commodity);
        }

    }

    void InitGoodsClass()
    {
        // Creates one tab per entry of TradingMarket.itemClasses, each named for
        // OnMajorItemValueChange to parse. Only the tab matching Major starts switched on, and
        // optionCanBeNone is set only for categories that have minors.
        foreach (var mainClass in TradingMarket.itemClasses)
        {
            var tabItem = UIBase.Instantiate(mainItemTemp.gameObject, majorTab.transform, string.Format("major_{0}", mainClass.Key));

            tabItem.GetComponent<UITardingMMainItem>().UpdateShow(mainClass.Key == Major, mainClass.Value);

            var toggle = tabItem.GetComponent<UIToggle>();
            toggle.optionCanBeNone = !mainClass.Value.minorIndexs.Count.Equals(0);
            _majorToggles[mainClass.Key] = toggle;

            if (Major == mainClass.Key)
            {
                toggle.value = true;
            }

            tabItem.SetActive(true);
        }

        majorTab.repositionNow = true;
        majorTab.transform.parent.GetComponent<UIScrollView>().ResetPosition();
    }

    IEnumerator TrackMarketItem()
    {

        // Runs from Awake for the good in UITradingMarketData.TrackItemId. Because the code before
        // the first yield runs at once, its category becomes Major/Minor before OnEnable's
        // UpdateShow reads them.
        TradingMarketItem item = TradingMarket.GetItem(UITradingMarketData.TrackItemId);

        if(item != null)
        {
            Major = item.major;
            Minor = item.minor;

            // Waits for two frame ends before moving the scroll view to the tracked page.
            yield return new WaitForEndOfFrame();


            yield return new WaitForEndOfFrame();

            // Unity's overloaded null check catches the page being destroyed during the wait.
            if (this != null)
            {
                List<TradingMarketItem> goodsItems = TradingMarket.GetItems(Major, Minor);

                if(goodsItems.Count > 0)
                {
                    int index = 0;
                    for (int i = 0; i < goodsItems.Count; i++)
                    {
                        if (goodsItems[i].id == item.id)
                        {
                            index = i;
                            break;
                        }
                    }

                    index = index + 1;//页码啊
                    // Pages hold four goods: the 1-based position is rounded up over 4, then made
                    // 0-based. List index 5 gives position 6 and page 1; index 3 gives position 4
                    // and page 0. A good not in the list leaves index 0, which opens page 0.
                    int page = index % 4 == 0 ? index / 4 : index / 4 + 1;

                    page = page - 1;

                    goodsScrollView.Init(UITradingMarketData.Instance.GetMaxPageIndex(Major, Minor), page);

                    // Selects the tracked good as this page so OnClickMarketItem accepts it.
                    GameMessage<MSG_SelectItem>.Call(new MSG_SelectItem
                    {
                        selectIdx = item.id,
                        sender = this,
                    });
                }


            }
        }

        // Cleared whether or not tracking happened, so a later opening does not jump to the same
        // good again.
        UITradingMarketData.TrackItemId = -1;
    }
}
