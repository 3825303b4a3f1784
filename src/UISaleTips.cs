/*
 * Shows a purchase confirmation for a gift-bundle item, listing its rewards and the original and
 * current price from SaleTipSetting. When no sale entry matches the item and the player's job,
 * Show skips the dialog and goes straight to ConfirmBuy. ConfirmBuy either opens a currency
 * exchange for the shortfall or sends the use-item request.
 */
using UnityEngine;

public class UISaleTips : MonoBehaviour 
{
    public UILabel mDesc;
    public UIGrid ItemGrid;
    public UIPropItem[] ItemList;
    public UIMainGeneralItem originalPrice;
    public UIMainGeneralItem currentPrice;
    
    Item curItem;

    int nUseCount = 1;

    public void Show(Item item, int useCount)
    {
        nUseCount = useCount;
        curItem = item;
        Job job = (Job)Player.me.GetFactionId();
        // The sale entry id is read from the item's extension parameter at index 9 and paired with
        // the player's faction cast to Job.
        var info = SaleTipSetting.Instance.GetItemInfo(item.info.aryExtParam[9], job);
        if (info != null)
        {	
            mDesc.text = string.Format("消耗{0}{1}開啟禮包後獲得:",
                curItem.info.reqCurrencyNum, UIHelper.ParseCurrency2LabelName((int)curItem.info.reqCurrencyType));

            // Slots are filled as far as both lists reach, and the next loop hides the slots past
            // the reward count. For example, 5 slots and 3 rewards show slots 0 to 2 and hide 3
            // and 4.
            for (int i = 0; i < ItemList.Length && i < info.mItemList.Count; i++)
            {
                ItemList[i].Init(info.mItemList[i], 3);
                ItemList[i].FastSetClickDefault(null);
                ItemList[i].gameObject.SetActive(true);
            }

            for (int i = info.mItemList.Count; i < ItemList.Length; i++)
            {
                ItemList[i].gameObject.SetActive(false);
            }

            ItemGrid.Reposition();

            originalPrice.mDes.text = info.originalPrice.ToString();
            originalPrice.mIcon.spriteName = UIHelper.GetEC_IconName(item.info.reqCurrencyType);

            currentPrice.mDes.text = item.info.reqCurrencyNum.ToString();
            currentPrice.mIcon.spriteName = UIHelper.GetEC_IconName(item.info.reqCurrencyType);

            this.gameObject.SetActive(true);
        }
        else
        {
            Close();
            ConfirmBuy();
        }
    }

    /// <summary>
    /// Any button closes the dialog; only the one named okBtn goes on to buy.
    /// </summary>
    public void Buy(GameObject obj)
    {
        Close();
        if (obj.name.Equals("okBtn"))
        {
            ConfirmBuy();
        }
    }

    void ConfirmBuy()
    {
        int nHaveCurrency = Player.me.GetMyECNum((int)curItem.info.reqCurrencyType);
        // The cost scales with the use count. At price 100, count 3 and 250 held, the shortfall of
        // 50 goes to the direct exchange dialog and no use request is sent.
        if (nHaveCurrency < curItem.info.reqCurrencyNum * nUseCount)
        {
            int cost = curItem.info.reqCurrencyNum * nUseCount - nHaveCurrency;
            UIManager.Instance.ShowDirectExchange(
                curItem.info.reqCurrencyType,
                cost);
            return;
        }

        ItemPos pos = PlayerItem.GetItemPos(curItem.id);
        // Uses the item from its current bag position, targeting the local player's own NPC.
        ProtocolFuns.UseItem(pos, Player.me.GetNpc().id, (byte)nUseCount);
    }

    public void Close()
    {
        this.gameObject.SetActive(false);
    }
}
