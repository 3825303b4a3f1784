/*
 * Fills the first datas.Count goods cells in order and hides the remaining cells. A null list
 * hides them all. datas must not have more entries than goods.
 */
using UnityEngine;
using ITrading;
using System.Collections.Generic;
public class UITMGoodsItems : ScrollerViewItem
{
    public UITMGoodsItem[] goods;

    public void UpdateShow(List<TradingMarketItem> datas)
    {
        int k =0;
        if (datas != null)
        {
            for (; k < datas.Count; k++)
            {
                goods[k].UpdateBaseData(datas[k]);
                goods[k].gameObject.SetActive(true);
            }
        }
           
        for (; k < goods.Length; k++)
            goods[k].gameObject.SetActive(false);
    }
}
