/*
 * Renders one row of the auction goods list. From an AuctionGoodData and its good setting, it
 * fills the name, prices and currency icons, and it attaches a prop icon obtained from
 * UIPropItemMgr. Show and sell times are cached so Update can run a per-frame countdown, first to
 * the show time and then to the sell time, and hide the row once both have passed. A mark sprite
 * over the icon shows the show phase, or during the sale the bid state carried in byFlag.
 */
using Networking;
using UnityEngine;
public class AuctionGoodItem : UIBase
{
    public UILabel timeLabel;

    public UILabel currentPrice;

    public UILabel oneTimePrice;

    public UILabel itemName;

    public UISprite currentPriceIcon;

    public UISprite oneTimePriceIcon;

    public UIButton button;

    public UISprite highLight;

    /// <summary>
    /// 物品图标位置
    /// </summary>
    public GameObject itemIconPosition;

    public UISprite mark;

    private static string onShowSpriteName = "c_193";

    private static string onSellSpriteName = "c_201";

    //竞拍中
    private static string MyPriceSpriteName = "c_200";

    #region 服务器数据
    //截至时间
    private long sellTime_;

    //开始时间
    private long showTime_;

    private int duration_;

    private UIPropItem propItem;

    #endregion

    //物品GUID
    private string guid_;
    /// <summary>
    /// AuctionGoodList matches bid and buyout results to rows through this guid.
    /// </summary>
    public string guid { get { return guid_; } }

    //竞拍人
    private int competer_;

    //与服务器对接的数据
    //data不存表里保存标志性数据
    public void RefreshUI(AuctionGoodData data)
    {
        // A missing setting returns before guid_ is set, so the row keeps its previous guid and
        // text.
        AuctionGoodSetting setting = AuctionSetting.Instance.GetGoodSetting(data.nGoodId);

        if (setting == null)
        {
            Debug.LogError(string.Format("item {0} config is not exists", data.nGoodId));
            return;
        }

        guid_ = data.szGuid;

        competer_ = data.byFlag;

        Item item = ItemSetting.CreateItem(new ItemIndex
        {
            nGenre = setting.genre,
            nDetailType = setting.detailType,
            nParticular = setting.particular,
            nLevel = setting.level
        });

        // The prop icon is requested once and reused on later refreshes, where only Init runs
        // again. UIBase.CloseWindow releases the props held by this window.
        if ((propItem == null))
        {
            propItem = UIPropItemMgr.Instance.GetPropItem(this, itemIconPosition.transform, Vector3.zero, "Item", "NGUI", false);
        }
        item.IsTrak = true;          //商品是否追踪显示
        // The count is narrowed to ushort, so a setting count above 65535 wraps.
        item.count = (ushort)setting.count;
        propItem.Init(item, 0, 2);      //2 交易行  1信箱

        // Placing the mark two depth steps above the icon, on the icon's layer, keeps it drawn on
        // top.
        mark.depth = propItem.mIcon.depth + 2;
        mark.gameObject.layer = propItem.mIcon.gameObject.layer;

        sellTime_ = data.nSellTime;

        showTime_ = data.nShowTime;

        duration_ = setting.duration;

        //当前价格显示基础价格
        if (data.nCompetePrice == 0)
        {
            currentPrice.text = setting.basePrice.ToString();
        }
        else
        {
            currentPrice.text = data.nCompetePrice.ToString();
        }

        oneTimePrice.text = setting.oneTimePrice.ToString();

        itemName.text = setting.goodName;

        // Both price icons share the good's single currency.
        string spriteName = UIHelper.GetEC_IconName((eCurrencyType)setting.currentType);

        currentPriceIcon.spriteName = spriteName;

        oneTimePriceIcon.spriteName = spriteName;
    }

    public void OnSelected()
    {
        highLight.transform.parent = transform;
        highLight.transform.localPosition = Vector3.zero;
        highLight.transform.localScale = Vector3.one;
        highLight.gameObject.SetActive(true);
    }

    /// <summary>
    /// Unlike the detail panel, the comparisons here are strict. At exactly showTime_ the row
    /// already counts down to the sell time while the detail still shows the show phase.
    /// </summary>
    private void Update()
    {
        long serverTime = GameUtils.GetTime();

        if (serverTime < showTime_)
        {
            long time = showTime_ - serverTime;
            timeLabel.text = UIHelper.Sec2Hour24Format((int)time);
        }
        else if (serverTime < sellTime_)
        {
            long time = sellTime_ - serverTime;
            timeLabel.text = UIHelper.Sec2Hour24Format((int)time);
        }
        else
        {
            //过时间关掉ui临时处理方案
            gameObject.SetActive(false);
        }

        // Still runs in the frame the row is hidden, though past the sell time it leaves the mark
        // as it was.
        UpdateMark();
    }

    private void UpdateMark()
    {
        long serverTime = GameUtils.GetTime();

        if (serverTime < showTime_)
        {
            if (!mark.gameObject.activeSelf)
            {
                mark.gameObject.SetActive(true);
            }

            if (mark.spriteName != onShowSpriteName && mark.spriteName != onShowSpriteName)
            {
                mark.spriteName = onShowSpriteName;
            }
        }
        else if (serverTime < sellTime_)
        {
            // A byFlag of 0 hides the mark, 2 selects the MyPrice sprite, and any other value
            // selects the on-sell sprite.
            if (competer_ == 0)
            {
                if (mark.gameObject.activeSelf)
                {
                    mark.gameObject.SetActive(false);
                }
            }
            else if (competer_ == 2)
            {
                if (!mark.gameObject.activeSelf)
                {
                    mark.gameObject.SetActive(true);
                }

                if (mark.spriteName != MyPriceSpriteName)
                {
                    mark.spriteName = MyPriceSpriteName;
                }
            }
            else
            {
                if (!mark.gameObject.activeSelf)
                {
                    mark.gameObject.SetActive(true);
                }

                if (mark.spriteName != onSellSpriteName)
                {
                    mark.spriteName = onSellSpriteName;
                }
            }
        }
    }

    private void OnDisable()
    {
        // Stops any coroutines started on this component when the row is hidden.
        StopAllCoroutines();
    }
}
