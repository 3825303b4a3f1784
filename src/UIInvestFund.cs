/*
 * The investment fund page, serving three fund types chosen by sub-page index. It picks a default
 * fund tier, shows its price and buy button at the top, and lists the fund's daily profit rewards
 * sorted claimable, unreached, then claimed. Clicks are routed by the clicked object's name: buy,
 * open the tier picker, pick a tier, or claim a day's profit. Server replies arrive as messages
 * that redraw the top bar and list, and FixedUpdate counts down the activity time left once a
 * second.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIInvestFund : MonoBehaviour
{
    public UIBase BaseUI;
    public UIGrid ItemGrid;
    public UIMainGeneralItem ItemTemplate;

    private UITextureContext mTitleTexContext;
    public UITexture mTitleTex;

    public UILabel TimeLeftLabel;
    public UIMainGeneralItem buyBtn;
    public UIMainGeneralItem curSelectBtn;
    public UIMainGeneralItem selectTypePage;
    public UIMainGeneralItem mTemp;
    void Awake()
    {
        mTitleTexContext = UIHelper.LoadTex(TextureDefine.TEX_PATH_GCEREMONY + "sd_fund", "sd_fund", mTitleTex);
    }

    /// <summary>
    /// End time of the activity in Unix seconds; 0 stops the countdown in FixedUpdate.
    /// </summary>
    int mActEndTime = 0;

    /// <summary>
    /// Realtime at which the countdown label may next refresh.
    /// </summary>
    float mLastRefreshTime = 0.0f;

    /// <summary>
    /// The fund type set by InitSubPage; every lookup of funds, task groups and the activity id
    /// depends on it.
    /// </summary>
    private eFunctionType mSelectType;

    /// <summary>
    /// The sorted profit rows last shown, read by OnRewardItemCallBack by index.
    /// </summary>
    private List<GrandceremonySettings.ProfitData> mRewards;

    /// <summary>
    /// The fund tier shown and used for buying; getBtnState only marks rewards reachable when this
    /// equals the tier the player bought.
    /// </summary>
    private int selectFundId = 0;
    void OnEnable()
    {
        Messenger.AddListener(MessengerKeyDefine.Key_DoFundCallback, DoFundCallback);
        Messenger.AddListener(MessengerKeyDefine.Key_GetProfitCallback, GetProfitCallback);
    }

    void OnDisable()
    {
        Messenger.RemoveListener(MessengerKeyDefine.Key_DoFundCallback, DoFundCallback);
        Messenger.RemoveListener(MessengerKeyDefine.Key_GetProfitCallback, GetProfitCallback);
    }

    void DoFundCallback()
    {
        RefreshTop(selectFundId);
        ShowReward(selectFundId);
    }

    void GetProfitCallback()
    {
        ShowReward(selectFundId);
    }

    public void InitSubPage(int index)
    {
        // Same index mapping as SetTabName: 8 and 9 pick two fund types and any other index the
        // third.
        if (index == 8)
        {
            mSelectType = ConfigMgr.FT_NEW_JJFUND;
        }
        else if (index == 9)
        {
            mSelectType = ConfigMgr.FT_NEW_ZYFUND;
        }
        else
        {
            mSelectType = ConfigMgr.FT_NEW_ZCFUND;
        }
        ShowDefaultType();

        // The index is also the activity id whose end time drives the countdown.
        mActEndTime = UIHelper.GetActEndTime((int)DCMainType.MINOR_TYPE_ACTIVITY, index);
    }

    /// <summary>
    /// Maps the selected fund type to the activity id sent with buy and claim requests; a type
    /// outside the three cases falls back to the first fund's id.
    /// </summary>
    private int WealId
    {
        get
        {
            switch(mSelectType)
            {
                case ConfigMgr.FT_NEW_ZYFUND:
                    return (int)ActId.NewZYFund;
                case ConfigMgr.FT_NEW_ZCFUND:
                    return (int)ActId.NewZCFund;
                case ConfigMgr.FT_NEW_JJFUND:                    
                    return (int)ActId.NewJJFund;
            }
            return (int)ActId.NewJJFund;
        }
    }

    private List<GrandceremonySettings.FundData> FundList
    {
        get
        {
            return Singleton<GrandceremonySettings>.Instance.GetFundList(mSelectType);
        }
    }

    public void OnClickEvent(GameObject obj)
    {
        string[] sArray = obj.name.Split('_');

        // Only the part of the name before the first underscore picks the action, so buyBtn and
        // curSelectBtn must be the full object names.
        switch (sArray[0])
        {
            case "buyBtn":
                GrandceremonySettings.FundData data = Singleton<GrandceremonySettings>.Instance.GetFundData(mSelectType, selectFundId);
                int cnt = Player.me.GetMyECNum(data.mMoneyType);
                // When the player holds too little of the fund's currency, the exchange screen
                // opens for the shortfall instead: costing 1000 with 600 held asks for 400.
                if (cnt < data.nMoney)
                {
                    UIManager.Instance.ShowDirectExchange(data.mMoneyType, data.nMoney - cnt);
                    break;
                }                
                Singleton<GrandceremonySettings>.Instance.BuyFund(WealId, selectFundId);                
                break;
            case "GetReward":
                // The number after the underscore is the reward's nDay, set in
                // OnRewardItemCallBack, and is sent as the profit id.
                int getId = int.Parse(sArray[1]);
                Singleton<GrandceremonySettings>.Instance.GetProfit(WealId, getId); 
                break;

            case "curSelectBtn":
                ShowSlectPage();
                break;

            case "Select":
                // Picking a tier redraws the top bar, which also hides the picker, and reloads the
                // reward list for that tier.
                selectFundId = int.Parse(sArray[1]);
                RefreshTop(selectFundId);
                ShowReward(selectFundId);
                break;
        }
    }
    int GetDefaultId()
    {
        int groupId = GrandceremonySettings.GetFundTaskGroupId(mSelectType);
        // A positive alreadyChoose task value is the tier the player bought, and it always wins.
        int alreadyId = Player.me.GetTaskValue(groupId, (int)RechargeTask.alreadyChoose);
        if (alreadyId > 0)
        {
            return alreadyId;
        }

        int vipLv = Player.me.vipLevel;
        // Otherwise the first tier whose VIP range holds the player's level is picked: at VIP 5
        // with tiers 0 to 3 and 4 to 6, the second tier's id is returned; if none matches, 1 is
        // used.
        for (int i = 0; i < FundList.Count; i++)
        {
            if (vipLv >= FundList[i].minVipLv && vipLv <= FundList[i].maxVipLv)
            {
                return FundList[i].nId;
            }
        }
        return 1;
    }

    private void ShowDefaultType()
    {
        selectFundId = GetDefaultId();
        RefreshTop(selectFundId);
        ShowReward(selectFundId);
    }

    private void RefreshTop(int id)
    {
        int groupId = GrandceremonySettings.GetFundTaskGroupId(mSelectType);
        // A positive alreadyChoose value means some tier of this fund type was bought, so buying
        // is disabled whatever tier is shown.
        bool bIsBuy = Player.me.GetTaskValue(groupId, (int)RechargeTask.alreadyChoose) > 0;
        buyBtn.GetComponent<UIButton>().isEnabled = !bIsBuy;
        if (bIsBuy)
        {
            buyBtn.mDes.text = "已投資";

            curSelectBtn.gameObject.SetActive(false);
        }
        else
        {
            GrandceremonySettings.FundData data = Singleton<GrandceremonySettings>.Instance.GetFundData(mSelectType,id);
            curSelectBtn.gameObject.SetActive(true);
            // Shows the selected tier's currency name followed by its price.
            curSelectBtn.mDes.text = UIHelper.ParseCurrency2LabelName((int)data.mMoneyType) + data.nMoney;
            buyBtn.mDes.text = "立即投資";
        }
        // Runs on every redraw, so a tier choice or a purchase reply also closes the picker.
        selectTypePage.gameObject.SetActive(false);
    }

    private void ShowSlectPage()
    {
        selectTypePage.gameObject.SetActive(true);

        UIGrid grid = mTemp.transform.parent.GetComponent<UIGrid>();
        UIHelper.InitItem<UIMainGeneralItem>(grid.transform, mTemp, FundList.Count, null);
        UIHelper.InitItem<UIMainGeneralItem>(grid.transform, mTemp, FundList.Count, OnSelectItemCallBack);
        // The picker's background height is one row per tier plus 24: with 50-unit rows and 3
        // tiers it becomes 174.
        selectTypePage.mIcon.height = Mathf.RoundToInt(grid.cellHeight) * (FundList.Count) + 24;
    }

    private void OnSelectItemCallBack(UIMainGeneralItem item, int index)
    {
        // Names rows Select_ followed by the tier id so OnClickEvent can parse the chosen tier.
        item.name = string.Format("Select_{0}", FundList[index].nId);
        item.mDes.text = UIHelper.ParseCurrency2LabelName((int)FundList[index].mMoneyType) + FundList[index].nMoney;

        mTemp.transform.parent.GetComponent<UIGrid>().Reposition();
    }

    void OnDestroy()
    {
        if (mTitleTexContext != null)
        {
            mTitleTexContext.Release();
        }

        mTitleTexContext = null;
    }

    private void ShowReward(int nId)
    {
        mRewards = Singleton<GrandceremonySettings>.Instance.GetProfitList(mSelectType, nId);

        mRewards = SortList(mRewards);
        UIHelper.InitItem<UIMainGeneralItem>(ItemGrid.transform, ItemTemplate, mRewards.Count, null);
        UIHelper.InitItem<UIMainGeneralItem>(ItemGrid.transform, ItemTemplate, mRewards.Count, OnRewardItemCallBack);
    }

    private List<GrandceremonySettings.ProfitData> SortList(List<GrandceremonySettings.ProfitData> dataList)
    {
        List<GrandceremonySettings.ProfitData> getList = new List<GrandceremonySettings.ProfitData>();
        List<GrandceremonySettings.ProfitData> awardedList = new List<GrandceremonySettings.ProfitData>();
        List<GrandceremonySettings.ProfitData> unGetList = new List<GrandceremonySettings.ProfitData>();

        for (int i = 0; i < dataList.Count; i++)
        {
            int type = getBtnState(dataList[i]);
            if (type == 0)
            {
                unGetList.Add(dataList[i]);
            }
            else if (type == 1)
            {
                getList.Add(dataList[i]);
            }
            else
            {
                awardedList.Add(dataList[i]);
            }
        }
        getList.AddRange(unGetList);
        getList.AddRange(awardedList);

        return getList;
    }

    /// <summary>
    /// Returns 0 (unreached) unless the shown tier is the one bought and the recorded day count has
    /// reached the reward's day; then a positive profit task value gives 1 (claimable) and anything
    /// else 2 (claimed). For example, with the bought tier shown, lastday 3 and a day-5 reward, it
    /// returns 0.
    /// </summary>
    int getBtnState(GrandceremonySettings.ProfitData mData)
    {

        int groupId = GrandceremonySettings.GetFundTaskGroupId(mSelectType);
        int getGroupId = GrandceremonySettings.GetProfitTaskGroupId(mSelectType);

        int day = Player.me.GetTaskValue(groupId, (int)RechargeTask.lastday);
        int have = Player.me.GetTaskValue(groupId, (int)RechargeTask.alreadyChoose);

        if (selectFundId == have && day >= mData.nDay)
        {
            int value = Player.me.GetTaskValue(getGroupId, mData.nId);
            if (value > 0)
            {
                return 1;
            }

            return 2;
        }
        return 0;
    }

    private void OnRewardItemCallBack(UIMainGeneralItem item, int index)
    {
        item.name = string.Format("item_{0}", index);
        GrandceremonySettings.ProfitData data = mRewards[index];

        UIGrid extGrid = item.mExtObj.GetComponent<UIGrid>();
        // Old icons in the row are hidden, and the first child serves as an inactive template,
        // created only when the row has no children.
        extGrid.ShowChildren(false);
        UIPropItem itemTemp = null;
        if (extGrid.transform.childCount > 0)
        {
            itemTemp = extGrid.transform.GetChild(0).GetComponent<UIPropItem>();
        }
        else
        {
            itemTemp = UIPropItemMgr.Instance.GetPropItem(BaseUI, extGrid.transform, Vector3.zero, "tempItem", NGUIPathDefine.NGUI_PATH);
        }
        itemTemp.gameObject.SetActive(false);
        for (int i = 0; i < data.mRewardList.Count; i++)
        {
            GameObject proItem = extGrid.AddChildFromTemplate(itemTemp.gameObject, "item" + i);
            UIPropItem itemProp = proItem.GetComponent<UIPropItem>();
            itemProp.Init(data.mRewardList[i], UIHelper.ST_NEW_DAILY, 0, false);
            itemProp.FastSetClickDefault(null);
        }
        extGrid.Reposition();
        item.mDes.text = data.mDesc;
        // The claim button carries the reward's day, which OnClickEvent sends as the profit id.
        item.mExtSpr.gameObject.name = "GetReward_" + data.nDay;

        SetBtnState(item, data);

        // The whole list is laid out again after each row, so the final layout follows the last
        // row.
        ItemGrid.Reposition();
    }

    private void SetBtnState(UIMainGeneralItem btn, GrandceremonySettings.ProfitData data)
    {
        int taskValue = getBtnState(data);
        UIButton uibutton = btn.mExtSpr.GetComponent<UIButton>();
        // Same three-way mapping as getBtnState's results: 0 not reached, 1 claim, other values
        // claimed.
        if (taskValue == 0)
        {    
            uibutton.isEnabled = false;
            btn.mExtLabel.text = "未達成";
        }
        else if (taskValue == 1)
        {
            uibutton.isEnabled = true;
            btn.mExtLabel.text = "領取";
        }
        else
        {
            uibutton.isEnabled = false;
            btn.mExtLabel.text = "已領取";
        }
    }

    void FixedUpdate()
    {
        if (mActEndTime > 0)
        {
            int now = (int)GameUtils.GetTime();
            // Updates the label at most once per real second, using realtimeSinceStartup so a
            // paused time scale does not halt it.
            if (mLastRefreshTime < Time.realtimeSinceStartup)
            {
                TimeLeftLabel.text = GameUtils.GetChineseTime(Mathf.Max(mActEndTime - now, 0));
                mLastRefreshTime = Time.realtimeSinceStartup + 1;
                // After the end passes, the label has just shown zero and the countdown stops
                // until InitSubPage sets a new end time.
                if (now > mActEndTime)
                {
                    mActEndTime = 0;
                }
            }
        }
    }
}
