/*
 * Top-level exchange window that switches among the buy, sell and publicity pages with tab
 * buttons, showing one page and closing the other two. Start shifts each panel's sorting order by
 * the parent UI's start order. When the UITrading data was opened for the market or exchange
 * function, Start also takes the first page from that data. While enabled, the window listens for
 * buy results and buy-tip requests. A failed purchase that carries a commodity id asks the player
 * whether to go to a cheaper commodity, and confirming opens buy tips for the manager's
 * lowest-price item.
 */
using UnityEngine;
using Mall;

public class UIExchange : MonoBehaviour
{
    public UIBase mParentBase;
    public UIPanel[] mPanels;
    public UIButton mBuyBtn;
    public UIButton mSellBtn;
    public UIButton mPublicityBtn;

    public UIExchangeSelBase mBuyType;
    public UIExchangeSubBase mSellType;
    public UIExchangeSelBase mPublicityType;

    public UIExchangeSubBase mBuyTips;

    public eExchangeState mCurPage;

    void Awake()
    {
    }

    void Start()
    {
        for (int i = 0; i < mPanels.Length; ++i)
        {
            // Adding the parent's start order moves all panels above the parent's layer while
            // keeping their order relative to each other.
            mPanels[i].sortingOrder += mParentBase.GetInfo().mUIDetailInfo.mStartOrder;
        }
        UITradingData data = UIManager.Instance.GetUIData("UITrading") as UITradingData;
        if(data!=null && (data.FirstOpenFunc == eFunctionType.SecHandMarket || data.FirstOpenFunc == eFunctionType.Exchange))
        {
            // Data[0] is read only for those two functions, and its value is cast straight to the
            // page enum.
            mCurPage = (eExchangeState)data.Data[0];
        }
        SelPage();
    }

    void OnEnable()
    {
        // These listeners are paired with the removals in OnDisable, so a hidden window does not
        // react to buy results. The removals must name the same keys and handlers.
        Messenger<bool, int>.AddListener("Key_ExchangeBuyCommodity", OnBuyCommodityBack);
        Messenger<CommodityItem>.AddListener( "Key_ExchangeCallBuyTips",OnCallBuyTips);

        UIManager.Instance.AddMessageBoxListener("OnLowestPriceCommodity", OnLowestPriceCommodity);
    }

    void OnDisable()
    {
        Messenger<bool, int>.RemoveListener("Key_ExchangeBuyCommodity", OnBuyCommodityBack);
        Messenger<CommodityItem>.RemoveListener("Key_ExchangeCallBuyTips", OnCallBuyTips);

        UIManager.Instance.RemoveMessageBoxListener("OnLowestPriceCommodity", OnLowestPriceCommodity);
    }

    void OnCallBuyTips(CommodityItem item)
    {
        mBuyTips.Open(item);
    }

    void OnBuyCommodityBack(bool succ,int id)
    {
        // A failure with a positive id triggers the prompt. The message box answers through the
        // "OnLowestPriceCommodity" key registered in OnEnable.
        if (!succ&&id>0)
        {
            UIManager.Instance.ShowMessageBox("商品中還有更便宜的商品，\n\n是否前往購買？",
                "OnLowestPriceCommodity", eBtnType.Both, "前往","確定","購買商品");
        }
    }

    void OnLowestPriceCommodity(bool isOk)
    {
        // Does nothing on cancel, or when the manager has no lowest-price item stored.
        if (isOk && Singleton<ExchangeMgr>.Instance.CurLowestPriceCommodityItem!=null)
        {
            Messenger<CommodityItem>.Broadcast("Key_ExchangeCallBuyTips", Singleton<ExchangeMgr>.Instance.CurLowestPriceCommodityItem);
        }
    }

    public void OnClickEvent(GameObject obj)
    {
        // Tab objects are expected to be named like "page_buy". Other first segments and unknown
        // second segments are ignored, and clicking the current page does not reload it.
        string[] str = obj.name.Split('_');

        if (str[0].Equals("page"))
        {
            switch (str[1])
            {
                case "buy":
                    {
                        if (mCurPage != eExchangeState.Buy)
                        {
                            mCurPage = eExchangeState.Buy;
                            SelPage();
                        }
                    }
                    break;
                case "sell":
                    {
                        if (mCurPage != eExchangeState.Sell)
                        {
                            mCurPage = eExchangeState.Sell;
                            SelPage();
                        }
                    }
                    break;
                case "publicity":
                    {
                        if (mCurPage != eExchangeState.Publicity)
                        {
                            mCurPage = eExchangeState.Publicity;
                            SelPage();
                        }
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Buy and publicity pages use Refresh, which runs their one-time Init. The sell page uses
    /// Open.
    /// </summary>
    void SelPage()
    {
        switch (mCurPage)
        {
            case eExchangeState.Buy:
                {
                    SelBtn(mBuyBtn,true);
                    SelBtn(mSellBtn, false);
                    SelBtn(mPublicityBtn, false);

                    mSellType.Close();
                    mPublicityType.Close();
                    mBuyType.Refresh();
                }
                break;
            case eExchangeState.Sell:
                {
                    SelBtn(mBuyBtn, false);
                    SelBtn(mSellBtn, true);
                    SelBtn(mPublicityBtn, false);

                    mBuyType.Close();
                    mPublicityType.Close();
                    mSellType.Open();
                }
                break;
            case eExchangeState.Publicity:
                {
                    SelBtn(mBuyBtn, false);
                    SelBtn(mSellBtn, false);
                    SelBtn(mPublicityBtn, true);

                    mBuyType.Close();
                    mSellType.Close();
                    mPublicityType.Refresh();
                }
                break;
        }
    }

    void SelBtn(UIButton btn, bool sel)
    {
        UISprite sprite = btn.GetComponent<UISprite>();
        // Swaps the button's normal sprite between the selected and the unselected look.
        btn.normalSprite = sel ? "ts_bq01" : "ts_bq02";
    }
}
