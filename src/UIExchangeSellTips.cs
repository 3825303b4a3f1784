/*
 * Implements the dialog for listing an item on the exchange. Open passes the resolved id to the
 * base class, hides the UI and sends a query to the server. The reply arrives as a Messenger
 * event, and OnQueryBack then fills the price and quantity inputs, fee, tax, validity time and
 * other sellers' listings from ExchangeMgr.CurSellData before showing the dialog. Any change to
 * either input recomputes the total and the deviation from the reference price. OnSubmit checks
 * for a free stall and enough fee money before publishing, and the publish result closes the
 * dialog.
 */
using UnityEngine;
using System.Collections.Generic;
using Mall;

public class UIExchangeSellTips : UIExchangeTipsBase
{
    public UIKeyboardInput mUnitPriceInput;
    public UIKeyboardInput mNumInput;
    public UIMainGeneralItem mTotalPriceLabel;
    public UILabel mTaxLabel;
    public UILabel mCostLabel;
    public UILabel mTimeLimitTipsLable;
    public UILabel mRecommendLabel;
    public UIButton mSubmitBtn;

    public UIScrollView mOtherSellView;
    public UIGrid mOtherSellGrid;
    public UIExchangePriceItem mOtherSellItem;
    public GameObject mNoOtherSellObj;

    private List<CommodityItem> mOtherSellList;

    private void Awake()
    {
        // Both inputs share one handler, so changing either the price or the quantity recomputes
        // the total.
        mUnitPriceInput.OnValueChange = SetTotalPrice;
        mNumInput.OnValueChange = SetTotalPrice;
    }

    private void OnEnable()
    {
        // The listeners exist only while the dialog is enabled, so a reply that arrives while it
        // is disabled is not handled.
        Messenger.AddListener("Key_ExchangeQueryPublishCommodityInfo", OnQueryBack);
        Messenger<bool>.AddListener("Key_ExchangePublishCommodity", OnPublicCommodity);
    }

    private void OnDisable()
    {
        Messenger.RemoveListener("Key_ExchangeQueryPublishCommodityInfo", OnQueryBack);
        Messenger<bool>.RemoveListener("Key_ExchangePublishCommodity", OnPublicCommodity);
    }

    private void OnQueryBack()
    {
        ShowUI(true);
        ExchangeSellData data = ExchangeMgr.Instance.CurSellData;
        SetItem(data.mCommodity);
        if (ExchangeMgr.Instance.IsValuableCommodity(data.mCommodity))
        {
            // A valuable commodity gets a price range of 1 to 999999999, and other commodities use
            // the server range. The step is 5% of the reference Currency, so 200 gives 10. Below
            // 20 the step truncates to 0, which SetVal turns into 1. Passing false disables
            // snapping, so typed prices are kept as entered.
            mUnitPriceInput.SetVal(data.mCommodity.Currency, 1, 999999999, (int)(data.mCommodity.Currency * 0.05f), false);
        }
        else
        {
            mUnitPriceInput.SetVal(data.mCommodity.Currency, data.mUnitPriceRange.nMin, data.mUnitPriceRange.nMax, (int)(data.mCommodity.Currency * 0.05f), false);
        }

        if (data.mCommodity.CommodityType == eCommodityType.PetItem)
        {
            // A pet can only be listed singly. Other items allow 1 up to the owned stack count.
            mNumInput.SetVal(1, 1, 1, 1, true);
        }
        else
        {
            mNumInput.SetVal(1, 1, data.mCommodity.PropItem.count, 1, true);
        }

        // Converts the tax fraction to a whole percentage, so 0.05 shows as 5.
        mTaxLabel.text = string.Format("[2da919]交易稅:{0}%[-]", (int)(data.mTax * 100));

        mTotalPriceLabel.mIcon.spriteName = UIHelper.GetEC_IconName(data.mCommodity.eCurrencyType);
        mCostLabel.text = string.Format("{0}{1}", UIHelper.ParseCurrency2LabelName((int)data.mFeeMoneyType), data.mFee);
        // Converts the validity time from seconds to whole hours by integer division, so 86400
        // shows as 24.
        mTimeLimitTipsLable.text = string.Format("[572508]時效為[2da919]{0}[-]小時，[2da919]{0}[-]小時未出售的道具需要重新擺攤[-]", data.mValidTime / 3600);

        mOtherSellList = data.mOtherSellCommodities;
        SetOtherSellList();

        // Called directly because SetVal does not fire OnValueChange, so without this call the
        // total would stay stale.
        SetTotalPrice(null);
    }

    /// <summary>
    /// data[0] is an id and data[1] the commodity type. For a pet, data[0] is converted to petID
    /// for the base display, while the server query still sends the original data[0].
    /// </summary>
    public override void Open(params object[] data)
    {
        int id = (int)data[0];
        eCommodityType type = (eCommodityType)data[1];

        if (type == eCommodityType.PetItem)
        {
            PetItem petItem = Player.me.mPets.GetPetItemData(id);
            id = (int)petItem.petID;
        }

        base.Open(id, type);
        // The dialog stays hidden until OnQueryBack has filled it.
        ShowUI(false);

        ExchangeMgr.Instance.C2SQueryPublishCommodityInfo((uint)(int)data[0], type);
    }

    private void SetOtherSellList()
    {
        if (mOtherSellList == null ||mOtherSellList.Count == 0)
        {
            mNoOtherSellObj.SetActive(true);
            // With an empty list, the placeholder is shown and InitItem is given a count of 0.
            UIHelper.InitItem<UIExchangePriceItem>(mOtherSellGrid.transform, mOtherSellItem, 0, OnCallBack);
            return;
        }

        mNoOtherSellObj.SetActive(false);
        UIHelper.InitItem<UIExchangePriceItem>(mOtherSellGrid.transform, mOtherSellItem, mOtherSellList.Count, OnCallBack);
        mOtherSellGrid.Reposition();
        mOtherSellView.ResetPosition();
    }

    private void OnCallBack(UIExchangePriceItem item, int index)
    {
        item.SetItem(mOtherSellList[index]);
    }

    /// <summary>
    /// The total is unit price times quantity. For non-valuable items, the deviation from the
    /// reference Currency is shown as a truncated percentage. For example, with a reference of 100,
    /// a price of 115 shows +15% and 90 shows -10%. An equal price clears the label.
    /// </summary>
    private void SetTotalPrice(UIKeyboardInput input)
    {
        mTotalPriceLabel.mDes.text = (mUnitPriceInput.CurValue * mNumInput.CurValue).ToString();
        if (ExchangeMgr.Instance.IsValuableCommodity(mCurItemObj.CurItem))
        {
            mRecommendLabel.text = string.Empty;
            return;
        }

        int offNum = mUnitPriceInput.CurValue - mCurItemObj.CurItem.Currency;
        if (offNum > 0)
        {
            mRecommendLabel.text = string.Format("[2da919]推薦單價:+{0}%", (int)((offNum / (float)mCurItemObj.CurItem.Currency) * 100));
        }
        else if(offNum < 0)
        {
            offNum = -offNum;
            mRecommendLabel.text = string.Format("[ac0909]推薦單價:-{0}%", (int)((offNum / (float)mCurItemObj.CurItem.Currency) * 100));
        }
        else
        {
            mRecommendLabel.text = string.Empty;
        }
    }

    public void OnSubmit()
    {
        ExchangeStallData stallData = ExchangeMgr.Instance.CurStallData;
        // The stalls are full when the listed count equals the unlocked count. If more stalls can
        // be unlocked, the player is offered an unlock. Otherwise a tip is shown, and in both
        // cases the dialog closes.
        if (stallData.mCommodites.Count == stallData.mCurStallCount)
        {
            if (stallData.mCurStallCount < stallData.mTotalStallCount)
            {
                UIManager.Instance.ShowMessageBox(string.Format("您已經沒有空閒的攤位了!\n\n需要花費{0}{1}解鎖1個新攤位嗎？", stallData.mOpenBoxMoney, UIHelper.ParseCurrency2LabelName((byte)(int)stallData.mOpenBoxMoneyType)),
                                    "UnLockStall", eBtnType.Both, "確定", "取消", "開啟攤位", null);
                Close();
            }
            else
            {
                UIManager.Instance.PushScreenTip("您已經沒有空閒的攤位了");
                Close();
            }

            return;
        }

        // If the player cannot pay the listing fee, the direct exchange is opened for the
        // shortfall. For example, a fee of 500 with 200 on hand asks for 300.
        if (Player.me.GetMyECNum(ExchangeMgr.Instance.CurSellData.mFeeMoneyType) < ExchangeMgr.Instance.CurSellData.mFee)
        {
            UIManager.Instance.ShowDirectExchange(ExchangeMgr.Instance.CurSellData.mFeeMoneyType, ExchangeMgr.Instance.CurSellData.mFee - Player.me.GetMyECNum(ExchangeMgr.Instance.CurSellData.mFeeMoneyType));
            Close();
        }
        else
        {
            ExchangeMgr.Instance.C2SPublishCommodity((uint)mCurItemObj.CurItem.CommodityId, mCurItemObj.CurItem.CommodityType, mUnitPriceInput.CurValue, mNumInput.CurValue);
            // The UI is hidden while waiting for the publish result, and OnPublicCommodity then
            // closes the dialog whether or not publishing succeeded.
            ShowUI(false);
        }
    }

    public void OnPublicCommodity(bool succ)
    {
        Close();
    }

    public override void Close()
    {
        base.Close();
    }
}
