/*
 * Shows the prizes of one draw in a pop-up grid. SetItems grows a pool of prop cells to at least
 * the prize count and hides the shown ones. A coroutine then fills one cell per frame from
 * GetPrizeItem and centers them around the grid origin. The cost labels are rewritten the same way
 * as the main window's SetDrawMoney, without its max limit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIGoldSilverTowerPrizeShow : MonoBehaviour
{
    public UIGoldAndSilverTower BaseUI;
    public UIGrid PrizeGrid;
    public UILabel[] DrawMoneyLabels;
    public GameObject FreeDrawTips;

    /// <summary>
    /// Pool of prize cells, created on first use and never shrunk.
    /// </summary>
    private List<UIPropItem> mPropItemList;

    public void SetItems(List<int> prizeList)
    {
        gameObject.SetActive(true);
        if (mPropItemList == null)
        {
            mPropItemList = new List<UIPropItem>();
        }
        int i = mPropItemList.Count;
        int J = prizeList.Count;
        // Creates only the shortfall: with 4 cells and 6 prizes, it adds 2.
        for (; i++ < J; )
        {
            mPropItemList.Add(UIPropItemMgr.Instance.GetPropItem(BaseUI, PrizeGrid.transform, Vector3.zero, "item", "NGUI", false));
        }
        i = 0;
        J = mPropItemList.Count;
        // Hides cells from the start and stops at the first hidden one, so shown cells must sit at
        // the front of the pool.
        for (; i < J; )
        {
            if (!mPropItemList[i].gameObject.activeSelf)
            {
                break;
            }
            mPropItemList[i++].gameObject.SetActive(false);
        }
        StartCoroutine(DisplayItems(prizeList));
        SetBtns();
    }

    /// <summary>
    /// 展示出摇到的物品
    /// </summary>
    /// <param name="prizeList"></param>
    private IEnumerator DisplayItems(List<int> prizeList)
    {
        // Centering offsets: with maxPerLine 10, 4 prizes and cellWidth 100, maxColIndex is 3 and
        // offsetX is -150, giving x positions of -150, -50, 50 and 150. A single row gives offsetY
        // 0.
        int maxColIndex = prizeList.Count > PrizeGrid.maxPerLine ? PrizeGrid.maxPerLine - 1 : prizeList.Count - 1;
        int maxRowIndex = Mathf.CeilToInt((float)prizeList.Count / PrizeGrid.maxPerLine) - 1;
        float offsetX = -PrizeGrid.cellWidth * maxColIndex / 2;
        float offsetY = PrizeGrid.cellHeight * maxRowIndex / 2;
        for (var i = 0; i < prizeList.Count; i++ )
        {
            Item item = Singleton<GoldAndSilverTowerMgr>.Instance.GetPrizeItem(prizeList[i]);
            // An unknown prize id leaves its cell hidden, but it still takes slot i.
            if (item != null)
            {
                UIPropItem propItem = mPropItemList[i];
                if (!propItem.gameObject.activeSelf)
                {
                    propItem.gameObject.SetActive(true);
                }
                propItem.Init(item, (int)eCurrencyType.EC_TYPE_XIANYU, 2u);
                propItem.FastSetClickDefault();
                // Columns and rows are counted with a fixed 10 per line, starting from the
                // centering offsets.
                propItem.transform.localPosition = new Vector3(offsetX + PrizeGrid.cellWidth * (i % 10), offsetY - PrizeGrid.cellHeight * (i / 10));
            }
            // Fills one cell per frame.
            yield return null;
        }
    }

    private void SetBtns()
    {
        var values = Singleton<GoldAndSilverTowerMgr>.Instance.PrizeDrawMoneyList;
        int i = 0;
        // Only level 0 can show as free, and then the cost loop starts at level 1.
        if (Singleton<GoldAndSilverTowerMgr>.Instance.CanFreeDraw(i))
        {
            DrawMoneyLabels[i].text = "免費";
            FreeDrawTips.SetActive(true);
            ++i;
        }
        else
        {
            FreeDrawTips.SetActive(false);
        }
        for (; i < values.Count && i < DrawMoneyLabels.Length; i++)
        {
            DrawMoneyLabels[i].text = string.Format("{0}{1}",
                UIHelper.ParseCurrency2LabelName((int)values[i].CurrencyType), values[i].Cost);
        }
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
