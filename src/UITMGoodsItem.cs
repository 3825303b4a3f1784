/*
 * Displays one goods cell in the trading market. UpdateBaseData binds the cell to a
 * TradingMarketItem, shows its base price and then overlays any cached server data. While enabled,
 * the cell listens for MSG_ServerCommodityData matching its id to refresh price and limit, and for
 * MSG_SelectItem to toggle its highlight. Clicking broadcasts its id as the selection.
 */
using UnityEngine;
using ITrading;

/// <summary>
/// 交易市场 -- 商品道具创建 -- 单个Item
/// </summary>
public class UITMGoodsItem : MonoBehaviour
{

    public UIPropItem propItem;
    public UILabel goodsPrice;
    public UISprite priceDetailSpr;
    public UILabel priceDetailLab;
    public GameObject priceDetailObj;
    public UILabel limitLab;
    public UISprite moneySpr;

    public GameObject selectObj;
    public GameObject limitObj;

    private int _commodityId;

    /// <summary>
    /// Static, so it is shared by every cell, and a cell rebound to the selected id restores its
    /// highlight.
    /// </summary>
    private static int selectId = -1;
    private void OnEnable()
    {
        GameMessage<MSG_SelectItem>.msgHandlers += OnSelectItem;
        GameMessage<MSG_ServerCommodityData>.msgHandlers += OnServerCommodityData;
    }

    private void OnServerCommodityData(MSG_ServerCommodityData param)
    {
        if (param.Commodity.CommodityId == _commodityId)
        {
            UpdateShow(param.Commodity);
        }
    }

    
    private void OnDisable()
    {
        GameMessage<MSG_SelectItem>.msgHandlers -= OnSelectItem;
        GameMessage<MSG_ServerCommodityData>.msgHandlers -= OnServerCommodityData;
        // Resetting the id to -1 makes OnClickEvent ignore clicks until the cell is bound again.
        _commodityId = -1;
    }

    private void OnSelectItem(MSG_SelectItem msg)
    {
        // The selected id is recorded whoever sent the message. The highlight changes only for the
        // two listed senders.
        selectId = msg.selectIdx;
        // sender 是 UITMGoodsItem 或者 UITradingBuyPage的时候做反应
        if ((msg.sender is UITMGoodsItem) || (msg.sender is UITradingBuyPage))
        {
            selectObj.SetActive(msg.selectIdx == _commodityId);
        }
    }
    
    public void UpdateBaseData(TradingMarketItem marketItem)
    {
		if(marketItem != null)
		{
			Item item = Item.CreateItem(marketItem.itemIndex);
			propItem.Init(item, 10, 1);
            if (item.info != null)
            {
                propItem.mPropName.text = string.Format("[9627fdff]{0}[-]", item.info.szName);
            }
            propItem.FastSetClickDefault();
			goodsPrice.text = UIHelper.NormalizeCountFor8(marketItem.basePrice);
			// The price change and limit labels stay hidden until server data is shown.
			priceDetailObj.SetActive(false);
			limitObj.SetActive(false);
			moneySpr.spriteName = UIHelper.GetMoneySpriteName(marketItem.currencyType);
			name = marketItem.id.ToString ();
           
            MarketCommodityData commodityData = UITradingMarketData.Instance.GetCommodityData(marketItem.id);
            if (commodityData != null)
            {
                UpdateShow(commodityData);
            }
            
            _commodityId = marketItem.id;
            // Restores the highlight if this id was selected before the cell was rebound.
            selectObj.SetActive(selectId == _commodityId);
		}
    }

    private void UpdateShow(MarketCommodityData commodity)
    {
        TradingMarketItem marketItem = TradingMarket.GetItem(commodity.CommodityId);
        if (marketItem != null)
        {
            goodsPrice.text = commodity.Price.ToString();
            // Gives the deviation from the base price as a percentage truncated to two decimals.
            // For example, base 300 and price 301 gives 1/300*10000 = 33.33, which truncates to 33
            // and shows as 0.33. Base 100 and price 120 gives 20.
            float percent = commodity.Price - marketItem.basePrice;
            if (percent != 0)
            {
                percent = (int)(percent / marketItem.basePrice * 10000) / 100f;
            }
            if (percent > 0)
            {
                priceDetailLab.text = string.Format("[ff0000]{0}%[-]", percent);
            }
            else if (percent < 0)
            {
                priceDetailLab.text = string.Format("[00ff00]{0}%[-]", percent);
            }
            priceDetailObj.SetActive(percent != 0);
            limitLab.text = commodity.DailyLimit.ToString();
            // A DailyLimit of -1 hides the limit display.
            limitObj.SetActive(commodity.DailyLimit != -1);
        }
    }


    public void OnClickEvent()
    {
        if (_commodityId != -1)
        {
            GameMessage<MSG_SelectItem>.Call(new MSG_SelectItem { selectIdx = _commodityId,  sender = this});
        }
    }
}
