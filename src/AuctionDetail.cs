/*
 * Drives the detail panel for one selected good. It looks the good up by guid in AuctionManager,
 * joins it with the good's settings, and fills the name, description, next bid, bonus and wallet
 * widgets. The shown guid, next bid, its currency and the buyout price are cached in fields so the
 * bid and buyout buttons can later check funds and send requests. While a guid is held, each frame
 * updates the countdown label and bar. Once the sell time passes, the panel clears itself and
 * broadcasts a request to reload the good list. Listeners added in Awake and removed in OnDestroy
 * react to the first-good, bid-result, buyout-result and task-value messages.
 */
using UnityEngine;
using Networking;

public class AuctionDetail : MonoBehaviour
{
    public UISlider bar;

    //当没有选择商品时显示"请选择商品"
    public UILabel noDetailLabel;

    //物品名称
    public UILabel goodName;

    //物品描述
    public UILabel goodDiscription;

    //竞拍/限时 剩余时间
    public UILabel time;

    //竞拍/限时 剩余时间类型
    public UILabel timeType;

    //出价价格
    public UILabel addPriceValue;

    //保证奖励需要的竞拍价格
    public UILabel bounsValue;

    //保证奖励的货币类型
    public UISprite bounsIcon;

    //出价时用的货币类型
    public UISprite addPriceIcon;

    //保证奖励提示
    public UILabel bounsLabel;

    //详细信息
    public GameObject allObject;

    //出价需要货币的ICON和数量的node
    public GameObject addPriceNode;

    //没有保证奖励的情况下显示的文本
    public string noBounsText;

    //竞拍物品，已经有人竞拍但是获得的金额没有超过保证奖励
    public string noCompeteText;

    //竞拍物品，已经有人竞拍且获得的金额超过保证奖励
    public string haveBounsText;

    //竞拍物品 剩余时间文本
    public string onSellText;

    //限时物品 剩余时间文本
    public string onShowText;

    public string sellEndText;

    public UISprite myEcSprite;
    public UILabel myEcNumLabel;

    //物品GUID
    string guid_;

    //出价价格
    int addPrice_;

    //出价价格类型
    eCurrencyType addPriceType_;

    //一口价价格
    int oneTimePrice_;

    //限时物品开始时间s
    long showTime_;

    //结束时间s
    long sellTime_;

    //持续时间s
    long duration_;

    //打开详细
    public void OnGoodClicked(AuctionGoodItem item)
    {
        // The good is re-fetched from the manager by the row's guid. A guid the manager no longer
        // holds gives null, and RefreshUI then hides the panel.
        AuctionGoodData data = AuctionManager.Instance.GetItem(item.guid);
        RefreshUI(data);
    }

    /// <summary>
    /// Reached through the Key_AuctionDetailOpenFirstGood message. The good list sends its first
    /// row's guid, or null when it has no rows.
    /// </summary>
    public void OpenFirstGood(string guid)
    {
        AuctionGoodData data = AuctionManager.Instance.GetItem(guid);
        RefreshUI(data);
    }

    public void SetActive(bool isActive)
    {
        allObject.SetActive(isActive);

        // allObject is switched before this check, so the detail still shows or hides even when
        // the label is missing.
        if (noDetailLabel == null)
        {
            Debug.LogError("no good label is null");
            return;
        }

        noDetailLabel.gameObject.SetActive(!isActive);
    }

    private void RefreshUI(AuctionGoodData data)
    {
        if (data == null)
        {
            // Clearing guid_ stops the per-frame countdown in Update.
            SetActive(false);
            guid_ = null;
            return;
        }

        AuctionGoodSetting settingData = AuctionSetting.Instance.GetGoodSetting(data.nGoodId);

        // Returns without touching guid_ or any widget, so the panel keeps showing whatever good
        // it showed before.
        if (settingData == null)
        {
            Debug.LogError("good config is not exists");
            return;
        }

        // The countdown in UpdateTimeLabel reads these cached values. duration_ scales the bar
        // during the sale phase.
        showTime_ = data.nShowTime;
        sellTime_ = data.nSellTime;
        duration_ = settingData.duration;

        SetActive(true);

        guid_ = data.szGuid;

        Item item = ItemSetting.CreateItem(new ItemIndex
        {
            nGenre = settingData.genre,
            nDetailType = settingData.detailType,
            nParticular = settingData.particular,
            nLevel = settingData.level
        });

        goodName.text = settingData.goodName;
        goodDiscription.text = item.info.szIntro;

        // Must run before RefreshMyEc, which reads the addPriceType_ set inside this call.
        UpdateAddPriceTips((eCurrencyType)settingData.currentType, data.nCompetePrice, settingData.basePrice, settingData.oneTimePrice);

        //限时则不显示
        UpdateBouns(data.zoneType, (eCurrencyType)settingData.currentType, data.nBeneficPrice);

        // The wallet only refreshes while allObject is active, which SetActive(true) above has
        // just ensured.
        RefreshMyEc();
    }

    
    /// <summary>
    /// Dispatches on the clicked GameObject's name; any other name is ignored.
    /// </summary>
    public void OnClick(GameObject obj)
    {
        switch (obj.name)
        {
            case "addpricebtn":
                OnCompetePriceButton();
                break;

            case "onetimebtn":
                OnOneTimePriceButton();
                break;
        }
    }

    private void OnCompetePriceButton()
    {
        // Re-reading the good makes a cleared or unknown guid_ return without sending a request.
        AuctionGoodData data = AuctionManager.Instance.GetItem(guid_);
        if (data == null)
        {
            return;
        }

        //检查道具是否充足
        int enough = CheckMoney(addPriceType_, addPrice_);
        // CheckMoney returns the shortfall. For example, a need of 120 with 100 owned gives 20,
        // which is passed to the exchange dialog. Zero or a negative value means the player can
        // pay.
        if (enough >0)
        {
            UIManager.Instance.ShowDirectExchange(addPriceType_, enough);
            return;
        }

        // Sends the addPrice_ worked out by UpdateAddPriceTips on the last refresh.
        AuctionManager.Instance.CompetePrice(data.szGuid, addPrice_);
    }

    //一口价
    private void OnOneTimePriceButton()
    {
        AuctionGoodData data = AuctionManager.Instance.GetItem(guid_);
        if (data == null)
        {
            return;
        }

        //检查道具是否充足
        int enough = CheckMoney(addPriceType_, oneTimePrice_);
        if (enough > 0)
        {
            UIManager.Instance.ShowDirectExchange(addPriceType_, enough);
            return;
        }

        // Only the guid is sent. oneTimePrice_ is used just for the local funds check above.
        AuctionManager.Instance.OneTimePrice(data.szGuid);
    }

    private void UpdateAddPriceTips(eCurrencyType type, int currentPrice, int basePrice, int oneTimePrice)
    {
        oneTimePrice_ = oneTimePrice;

        addPriceType_ = type;

        // A current price of 0 is treated as no bid yet. The next bid is then the base price, and
        // the increment widgets are hidden.
        if (currentPrice == 0)
        {
            addPrice_ = basePrice;
            addPriceNode.SetActive(false);
            return ;
        }

        // The next bid is the current bid plus ten percent of the base price, floored. For
        // example, base 200 and current 1000 give 1000 + 20 = 1020, and the label shows 20. A base
        // price below 10 adds 0.
        addPrice_ = currentPrice + Mathf.FloorToInt(0.1f*basePrice);
        addPriceNode.SetActive(true);

        //设置图标
        addPriceIcon.spriteName = UIHelper.GetEC_IconName(type);

        //设置增加价格
        addPriceValue.text = (addPrice_ - currentPrice).ToString();
    }

    //奖励分为3种
    //1、bouns<0 没有达到获得领取要求
    //2、bouns==0 达到获得领取要求 没有额外奖励
    //3、其它 达到获得领取要求 并且有额外奖励
    private void UpdateBouns(int zoneType, eCurrencyType type, int bouns)
    {
        // Any zone other than 0 clears the label, icon and value.
        if (zoneType != 0)
        {
            HideBouns();
            return;
        }

        // bounsValue is only written in the positive branch, so in the two branches below it keeps
        // its previous text.
        if (bouns < 0)
        {
            bounsLabel.text = noBounsText;
            bounsIcon.gameObject.SetActive(false);
        }
        else if (bouns == 0)
        {
            bounsLabel.text = noCompeteText;
            bounsIcon.gameObject.SetActive(false);
        }
        else
        {
            bounsLabel.text = haveBounsText;
            bounsIcon.gameObject.SetActive(true);
            bounsIcon.spriteName = UIHelper.GetEC_IconName(type);
            bounsValue.text = bouns.ToString();
        }
    }

    private void UpdateTimeLabel()
    {
        if (guid_ == null)
        {
            return;
        }

        long serverTime = GameUtils.GetTime();

        // The boundaries use <=, so at exactly showTime_ this show-phase branch is taken.
        if (serverTime <= showTime_)
        {
            timeType.text = onShowText;
            long time = showTime_ - serverTime;
            this.time.text = UIHelper.Sec2Hour24Format((int)time);
            // The bar is the time left divided by 600. For example, 300 seconds left gives 0.5,
            // and more than 600 seconds gives a value above 1.
            float percent = time * 1.0f / 600f;

            bar.value = percent;
        }
        else if (serverTime <= sellTime_)
        {
            timeType.text = onSellText;
            long time = sellTime_ - serverTime;
            this.time.text = UIHelper.Sec2Hour24Format((int)time);
            // The fraction of the configured duration still left. For example, 1800 seconds left
            // of 3600 gives 0.5.
            float percent = time * 1.0f / duration_;

            bar.value = percent;
        }
        else
        {
            // The good is read before RefreshUI(null) clears guid_, because the broadcast needs
            // its zone and kind to reload the list.
            AuctionGoodData item = AuctionManager.Instance.GetItem(guid_);
            RefreshUI(null);
            Messenger<int,int>.Broadcast("Key_AuctionGoodList",item.zoneType,item.kindType);
        }
        
    }
    void OnCompetePriceResult(string guid)
    {
        // Results for goods other than the one shown are ignored. For the shown good, the data is
        // re-fetched so the new price and bonus appear.
        if (guid != guid_)
        {
            return;
        }

        AuctionGoodData data = AuctionManager.Instance.GetItem(guid);
        RefreshUI(data);
    }

    void OnOneTimePriceResult(string guid)
    {
        if (guid != guid_)
        {
            return;
        }
        // A buyout of the shown good closes the detail view.
        RefreshUI(null);
    }

    bool CheckTimeValid()
    {
        long serverTime = GameUtils.GetTime();

        return (serverTime < sellTime_);
    }

    //检查是否有足够的货币
    //如果没有够，则返回缺少的数量
    int CheckMoney(eCurrencyType type, int needMoney)
    {
        // A zero or negative result means the player has enough. For example, a need of 150 with
        // 200 owned gives -50.
        int myNeedMoney = Player.me.GetMyECNum(type);

        return needMoney - myNeedMoney;
    }

    private void HideBouns()
    {
        bounsLabel.text = "";
        bounsIcon.gameObject.SetActive(false);
        bounsValue.text = "";
    }

    private void Update()
    {
        // With no good selected, no countdown work is done.
        if (guid_ == null)
        {
            return;
        }

        UpdateTimeLabel();
    }

    void RefreshMyEc(int groupId,int taskId)
    {
        // Handler for Key_TaskValueChange. Only group id 2025 refreshes the wallet display; other
        // groups are ignored.
        if (groupId == 2025)
        {
            RefreshMyEc();
        }
    }

    /// <summary>
    /// Does nothing while the detail is hidden. The icon follows addPriceType_, the currency of the
    /// good last shown.
    /// </summary>
    private void RefreshMyEc()
    {
        if (allObject.activeSelf)
        {
            myEcSprite.spriteName = UIHelper.GetEC_IconName(addPriceType_);
            myEcNumLabel.text = Player.me.GetMyECNum(addPriceType_).ToString();
        }
    }

    /// <summary>
    /// The key strings must match the broadcasters exactly, including the lowercase
    /// "key_AuctionOneTimeResult".
    /// </summary>
    private void RegMsg()
    {
        Messenger<string>.AddListener("Key_AuctionDetailOpenFirstGood", OpenFirstGood);
        Messenger<string>.AddListener("Key_AuctionCompeteResult", OnCompetePriceResult);
        Messenger<string>.AddListener("key_AuctionOneTimeResult", OnOneTimePriceResult);
        Messenger<int, int>.AddListener("Key_TaskValueChange", RefreshMyEc);
    }

    private void UnRegMsg()
    {
        Messenger<string>.RemoveListener("Key_AuctionDetailOpenFirstGood", OpenFirstGood);
        Messenger<string>.RemoveListener("Key_AuctionCompeteResult", OnCompetePriceResult);
        Messenger<string>.RemoveListener("key_AuctionOneTimeResult", OnOneTimePriceResult);
        Messenger<int, int>.RemoveListener("Key_TaskValueChange", RefreshMyEc);
    }

    /// <summary>
    /// Listening from Awake to OnDestroy keeps the handlers attached even while this GameObject is
    /// inactive.
    /// </summary>
    private void Awake()
    {
        RegMsg();
    }
    private void OnDestroy()
    {
        UnRegMsg();
    }

}
