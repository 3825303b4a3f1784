/*
 * Detail panel for one of the player's own listings, driven by the commodity's status. Open runs
 * fixed steps: item, title, prices, layout, action button and review timer, and only then shows
 * the content. Public and Review listings run a once-per-second countdown; when it expires, the
 * panel asks ExchangeMgr to re-query the player's listings and closes. The action button sends a
 * revoke request and hides the content until the Key_ExchangeRevokeCommodity message closes the
 * panel.
 */
using UnityEngine;
using System.Collections;
using Mall;

public class UIExchangeNoramlTips : UIExchangeTipsBase
{
    #region Property
    //标题
    public UILabel mTitleName;
    //价格格子
    public UIGrid mPriceGrid;
    //单价
    public UIMainGeneralItem mUnitPrice;
    //总价
    public UIMainGeneralItem mTotalPrice;
    //手续费
    public UIMainGeneralItem mFee;
    //审核倒计时
    public UILabel mReviewTime;
    //审核提示
    public UILabel mReviewTips;
    //下架按钮
    public UIButton mUnSellBtn;


    /// <summary>
    /// Reads the item held by mCurItemObj, so it is only meaningful after SetItem has run in Open.
    /// </summary>
    public Mall.CommodityItem CurCommodity
    {
        get
        {
            return mCurItemObj.CurItem;
        }
    }

    #endregion

    void OnEnable()
    {
        Messenger<bool>.AddListener("Key_ExchangeRevokeCommodity", OnBtnOption);
    }

    void OnDisable()
    {
        Messenger<bool>.RemoveListener("Key_ExchangeRevokeCommodity", OnBtnOption);
    }

    #region 数据更新

    public override void Open(params object[] data)
    {
        base.Open(data);
        // SetItem must come first because every later step reads CurCommodity.
        SetItem(data[0] as Mall.CommodityItem);
        SetTitle();
        SetPrice();
        AdjustLayout();
        SetTipsAndBtn();
        SetReviewTime();
        ShowUI(true);
    }

    void SetTitle()
    {
        switch (CurCommodity.CommodityStatus)
        {
            case Mall.eCommodityStatus.Invalid:
                mTitleName.text = "已下架";
                break;
            case Mall.eCommodityStatus.Public:
                mTitleName.text = "公示中";
                break;
            case Mall.eCommodityStatus.Valid:
                mTitleName.text = "售賣中";
                break;
            case Mall.eCommodityStatus.Review:
                mTitleName.text = "審核中";
                break;
        }
    }

    void SetPrice()
    {
        mUnitPrice.mIcon.spriteName = UIHelper.GetEC_IconName(CurCommodity.eCurrencyType);
        mTotalPrice.mIcon.spriteName = mUnitPrice.mIcon.spriteName;
        mFee.mIcon.spriteName = mUnitPrice.mIcon.spriteName;
        mUnitPrice.mDes.text = CurCommodity.Currency.ToString();
        if (CurCommodity.CommodityType == Mall.eCommodityType.PetItem)
        {
            // A pet listing is a single unit, so its total equals the unit price.
            mTotalPrice.mDes.text = mUnitPrice.mDes.text;
        }
        else
        {
            // For a prop, the total is the unit price times the stack count: for example, 15 × 4 =
            // 60.
            mTotalPrice.mDes.text = (CurCommodity.Currency * CurCommodity.PropItem.count).ToString();
        }
        
        // The fee row always shows 0; it only borrows the currency icon.
        mFee.mDes.text = "0";
    }

    void AdjustLayout()
    {
        mPriceGrid.cellHeight = 80;
        mPriceGrid.Reposition();
    }

    void SetTipsAndBtn()
    {
        switch (CurCommodity.CommodityStatus)
        {
            case Mall.eCommodityStatus.Invalid:
                mReviewTips.gameObject.SetActive(false);
                mUnSellBtn.gameObject.SetActive(true);
                // The button's first child is taken as its caption label.
                mUnSellBtn.transform.GetChild(0).GetComponent<UILabel>().text = "取回背包";
                break;
            case Mall.eCommodityStatus.Public:
            case Mall.eCommodityStatus.Valid:
                mReviewTips.gameObject.SetActive(false);
                mUnSellBtn.gameObject.SetActive(true);
                mUnSellBtn.transform.GetChild(0).GetComponent<UILabel>().text = "免費下架";
                break;
            case Mall.eCommodityStatus.Review:
                mReviewTips.gameObject.SetActive(true);
                mUnSellBtn.gameObject.SetActive(false);
                break;
        }
    }

    public void SetReviewTime()
    {
        switch (CurCommodity.CommodityStatus)
        {
            case Mall.eCommodityStatus.Invalid:
            case Mall.eCommodityStatus.Valid:
                mReviewTime.text = string.Empty;
                break;
            case Mall.eCommodityStatus.Public:
            case Mall.eCommodityStatus.Review:
                // Each call starts a new coroutine, which ends itself once the time runs out.
                StartCoroutine(StartCountDown());
                break;
        }
    }

    IEnumerator StartCountDown()
    {
        while (true)
        {
            // LeftTime is compared with Time.realtimeSinceStartup, so it acts as an end point on
            // that clock rather than a duration. For example, 3725 seconds left shows 01:02:05.
            float left = CurCommodity.LeftTime - Time.realtimeSinceStartup;
            if (left > 0)
            {
                int hour = (int)(left) / 3600;
                int min = (int)(left) % 3600 / 60;
                int sec = (int)(left) % 60;
                mReviewTime.text = string.Format("[2da919]{0:00}:{1:00}:{2:00}[-] {3}",hour,min,sec,"[572508]後審核結束[-]");
                yield return new WaitForSeconds(1f);
            }
            else
            {
                break;
            }
        }

        // Once the end point passes, a fresh list of the player's listings is requested and the
        // panel closes.
        Singleton<ExchangeMgr>.Instance.C2SQuerySelfCommodities();
        Close();
    }
    #endregion

    #region 按钮事件

    public void OnBtnClick()
    {
        // Review has no case, so a click while under review does nothing; SetTipsAndBtn hides the
        // button in that state.
        switch (CurCommodity.CommodityStatus)
        {
            case Mall.eCommodityStatus.Public:
            case Mall.eCommodityStatus.Valid:
            case Mall.eCommodityStatus.Invalid:
                Singleton<ExchangeMgr>.Instance.C2SRevokeCommodity(CurCommodity.CommodityId, CurCommodity.CommodityType);
                ShowUI(false);
                break;
        }
    }

    void OnBtnOption(bool succ)
    {
        // Closes on any revoke result, whether or not it succeeded.
        Close();
    }

    #endregion
}
