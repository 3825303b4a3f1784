/*
 * Hosts the trading window and shows a confirm prompt when a commodity's price changes. OpenWindow
 * subscribes to the price-change message and to the auction new-goods notice, takes the first tab
 * from UITradingData or falls back to Chamber_Internal, and sets the auction red tip. CloseWindow
 * removes both subscriptions, so the two methods must stay paired. OnCommodityPriceChange fills
 * the tip panel and stores a one-shot buy or sell request, which OnTipsClickSure then sends.
 */
using UnityEngine;


public class UITrading : UIBase
{
    public GameObject tipsObj;
    public UILabel tipsName;
    public UILabel tipsContent;
    public UILabel prePriceLab;
    public UILabel curPriceLab;
    public UISprite prePriceSpr;
    public UISprite curPriceSpr;

    public UITradingMarket market;

    public UIBaseWindow window;

    /// <summary>
    /// One-shot callbacks: each is cleared after it runs, and cancelling also drops the pending
    /// confirm action.
    /// </summary>
    UnityEngine.Events.UnityAction onClickSureBtn;
    UnityEngine.Events.UnityAction onClickCancleBtn;

    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);

        GameMessage<ITrading.MSG_CommodityPriceChange>.msgHandlers += OnCommodityPriceChange;
        
        var data = uq.mUIData as UITradingData;
        if (data != null)
        {
            window.Init(data.FirstOpenFunc, false);
        }
        else
        {
            window.Init(eFunctionType.Chamber_Internal, false);
        }
        var isActive = AuctionManager.Instance.GetAuctionSystemTip();
        window.SetFuncTipsState(eFunctionType.Chamber_Auction, isActive);

        Messenger<bool>.AddListener("Key_AuctionNewGoodNotify", SetAuctionRedTip);
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        GameMessage<ITrading.MSG_CommodityPriceChange>.msgHandlers -= OnCommodityPriceChange;
        Messenger<bool>.RemoveListener("Key_AuctionNewGoodNotify", SetAuctionRedTip);
    }

    void SetAuctionRedTip(bool isActive)
    {
        window.SetFuncTipsState(eFunctionType.Chamber_Auction, isActive);
    }
    public void OnTipsClickSure()
    {
        if (onClickSureBtn != null)
        {
            onClickSureBtn();
            onClickSureBtn = null;
        }
        tipsObj.SetActive(false);
    }

    public void OnTipsClickCancle()
    {
        if (onClickCancleBtn != null)
        {
            onClickCancleBtn();
            onClickCancleBtn = null;
        }
        tipsObj.SetActive(false);
        // Drops the pending buy or sell request so that a later confirm cannot send it.
        onClickSureBtn = null;
    }

    void OnCommodityPriceChange(ITrading.MSG_CommodityPriceChange data)
    {
        var commodityItem = ITrading.TradingMarket.GetItem(data.CommodityId);
        if (commodityItem != null)
        {
            // The change is shown as a percent of the base price, truncated to two decimals. For
            // old 100, new 110 and base 200: 10/200*10000 = 500, then /100 = 5. When the old price
            // is 0, the raw difference is shown instead. If the price did not change, no prompt
            // appears.
            float percent = data.NewPrice - data.OldPrice;
            if (percent != 0)
            {
                if (data.OldPrice != 0)
                {
                    percent = (int)(percent * 1f / commodityItem.basePrice * 10000) / 100f;
                }
                var item = Item.CreateItem(commodityItem.itemIndex);
                if(percent > 0)
                    tipsContent.text = string.Format(StringsMgr.GetString("UITrade_CommodityPriceUp"), ItemManager.GetColorStr(item.info.szName, item.info.mPropQuality, false), percent);
                else
                    tipsContent.text = string.Format(StringsMgr.GetString("UITrade_CommodityPriceDown"), ItemManager.GetColorStr(item.info.szName, item.info.mPropQuality, false), percent);
                prePriceLab.text = data.OldPrice.ToString();
                curPriceLab.text = data.NewPrice.ToString();
                curPriceSpr.spriteName = prePriceSpr.spriteName = UIHelper.GetMoneySpriteName(commodityItem.currencyType);
                // Type 1 confirms a purchase and type 2 a sale, both at the new price and for the
                // message's count.
                if (data.type == 1)//buy
                {
                    tipsName.text = StringsMgr.GetString("UITrade_Buy");
                    onClickSureBtn = delegate() {
                        Mall.ChamberManager.Instance.RequestBuyCommodity(data.CommodityId, data.NewPrice, data.Count);
                    };
                }
                else if (data.type == 2)//sell
                {
                    tipsName.text = StringsMgr.GetString("UITrade_Sell");
                    onClickSureBtn = delegate() {
                        Mall.ChamberManager.Instance.RequestSellCommodity(data.CommodityId, data.NewPrice, data.Count);
                    };
                }
                tipsObj.SetActive(true);
            }
        } 
    }
}
