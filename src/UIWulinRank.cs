/*
 * Shows a recharge or consumption ranking page: reward tiers from GrandceremonySettings, the
 * player's progress, a model, a countdown and the names of players holding single-rank tiers. Open
 * caches the end time; GetDisplayData with refreshImme requests rank data, and the RankSystem
 * callback OnRankInfoReceive sets mRankDataBack and rewrites the tier names. RefreshUI rebuilds
 * the tier list and reloads the model, and runs again when the tracked task value changes.
 * FixedUpdate rewrites the countdown every physics step.
 */
using System.Text.RegularExpressions;
using UnityEngine;

public class UIWulinRank : UIWulinActBase
{
    /// <summary>
    /// Key for the rank callback registered with RankSystem; the same key removes it on destroy.
    /// </summary>
    private const string                MsgString = "UIWulinRank";

    public UITexture                    ModelTex;
    public UILabel                      TimeLabel;
    public UIScrollView                 RankView;
    public UIGrid                       RankGrid;
    public UIMainGeneralItem            RankItem;
    public UILabel                      ProgressLable;
    public UILabel                      MyRankLabel;
    public UILabel                      LimitLabel;
    public UIAddModelWithEffect         mModelLoader = null;
    public UILabel                      BtnLabel;
    private int                         mActEndTime;
    /// <summary>
    /// False until the first rank reply; until then each single-rank tier shows the placeholder
    /// name.
    /// </summary>
    private bool                        mRankDataBack;

    private GrandceremonySettings.WulinRankTypeData mCurRankTypeData;

    protected override void Awake()
    {
        base.Awake();
        RankSystem.Instance.AddMsgCallBack(MsgString, OnRankInfoReceive);
        Messenger<int, int>.AddListener("Key_TaskValueChange", OnTaskValueChange);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        RankSystem.Instance.RemoveMsgCallBack(MsgString);
        mModelLoader.ReleaseModelAndEffect();
        Messenger<int, int>.RemoveListener("Key_TaskValueChange", OnTaskValueChange);
    }

    void OnTaskValueChange(int groupId, int taskId)
    {
        if (groupId == GrandceremonySettings.WulinGroupId && mCurRankTypeData != null && mCurRankTypeData.TaskId == taskId)
        {
            RefreshUI();
        }
    }

    public void OnClickEvent(GameObject obj)
    {
        // Buttons are told apart by the part of the object name before the first underscore.
        string[] names = obj.name.Split('_');
        switch (names[0])
        {
            case "goBtn":
                if (CurTypeData != null)
                {
                    // Consumption ranks lead to the shop, others to the recharge screen; the
                    // hosting window is closed afterwards.
                    if(CurTypeData.WulinType == GrandceremonySettings.eWulinType.ConsumeRank)
                    {
                        UIManager.Instance.OpenUI("UIIBShop");
                    }
                    else
                    {
                        UIManager.Instance.OpenUI("UIRecharge");
                    }
                    
                    BaseUI.Close();
                }
                return;
        }
    }

    public override void Open(GrandceremonySettings.WulinTypeData typeData)
    {
        base.Open(typeData);
        SetEndTime();
    }

    protected override void GetDisplayData(bool refreshImme)
    {
        base.GetDisplayData(refreshImme);
        if (refreshImme)
        {
            ReqRankInfo();
        }
    }

    private void LoadModel()
    {
        // The previous model is released first so reloading does not leave two models loaded.
        mModelLoader.ReleaseModelAndEffect();
        if (mCurRankTypeData != null)
        {
            var data = Singleton<GrandceremonySettings>.Instance.GetWulinRankModelInfo(mCurRankTypeData.ModelId);
            var addData = new UIAddModelWithEffect.ModelWithEffectData();
            addData.Pos = UIAddModelWithEffect.eModelDisplayPos.Grandceremony;
            // The model names are format strings with the faction id substituted at {0}.
            addData.ModelAbName = string.Format(data.ModelAbName, Player.me.GetFactionId());
            addData.ModelResName = string.Format(data.ModelResName, Player.me.GetFactionId());
            addData.EffectAbName = data.EffectAbName;
            addData.EffectResName = data.EffectResName;
            addData.EffectBindOffset = data.EffectOffset;
            addData.ModelTex = ModelTex;
            mModelLoader.LoadModelAndEffect(addData);
        }
    }

    protected override void RefreshUI()
    {
        mCurRankTypeData = Singleton<GrandceremonySettings>.Instance.GetWulinRankTypeData(CurTypeData.ClientIndex);
        // One row per reward tier, filled by OnRankItemCallback.
        UIHelper.InitItem(RankGrid.transform, RankItem, mCurRankTypeData.RankDatas.Count, OnRankItemCallback);
        RankGrid.Reposition();
        if (CurTypeData.WulinType == GrandceremonySettings.eWulinType.RechargeRank)
        {
            ProgressLable.text = string.Format("已充值{0}<g>", mCurRankTypeData.Progress);
            LimitLabel.text = string.Format("至少充值{0}<g>才可进入排行榜", mCurRankTypeData.MiniLimit);
            if (BtnLabel)
            {
                BtnLabel.text = "前往充值";
            }
        }
        else
        {
            ProgressLable.text = string.Format("已消费{0}<g>", mCurRankTypeData.Progress);
            LimitLabel.text = string.Format("至少消费{0}<g>才可进入排行榜", mCurRankTypeData.MiniLimit);
            if (BtnLabel)
            {
                BtnLabel.text = "前往消费";
            }
        }
        LoadModel();
    }

    private void OnRankItemCallback(UIMainGeneralItem item, int index)
    {
        var rankData = mCurRankTypeData.RankDatas[index];
        // A tier covering a single rank shows the rank icon and the holder's name; a range shows
        // its bounds as text.
        if(rankData.FirstRank == rankData.LastRank)
        {
            item.mIcon.gameObject.SetActive(true);
            item.mIcon.spriteName = string.Format("rank_{0}", rankData.FirstRank);
            item.mIcon.MakePixelPerfect();
            RankMenuTemplate menu = RankSetting.Instance.GetMenu(CurTypeData.RankId);
            RefreshRankName(item.mDes, menu.rankTypeId, rankData.FirstRank);
        }
        else
        {
            item.mIcon.gameObject.SetActive(false);
            item.mDes.text = string.Format("{0}-{1}名奖励", rankData.FirstRank, rankData.LastRank);
        }
        // Example: a row with 2 prop children and 4 rewards fetches 2 more; then children past the
        // reward count are hidden, e.g. with 5 children and 3 rewards children 3 and 4.
        var childCount = item.mExtObj.transform.childCount;
        while (childCount++ < rankData.RewardList.Count)
        {
            UIPropItemMgr.Instance.GetPropItem(BaseUI, item.mExtObj.transform);
        }
        var extraIndex = rankData.RewardList.Count;
        childCount = item.mExtObj.transform.childCount;
        while (extraIndex < childCount)
        {
            item.mExtObj.transform.GetChild(extraIndex++).gameObject.SetActive(false);
        }

        for (var i = 0; i < rankData.RewardList.Count; i++)
        {
            var propItem = item.mExtObj.transform.GetChild(i).GetComponent<UIPropItem>();
            if (!propItem.gameObject.activeSelf)
            {
                propItem.gameObject.SetActive(true);
            }
            propItem.Init(rankData.RewardList[i], 2u, 0, true);
            propItem.FastSetClickDefault();
        }
        item.mExtObj.GetComponent<UIGrid>().Reposition();
    }

    /// <summary>
    /// Reruns the row setup with a name-only callback so, once rank data arrives, only the
    /// single-rank labels change.
    /// </summary>
    private void RefreshRankName()
    {
        if (mCurRankTypeData != null)
        {
            UIHelper.InitItem(RankGrid.transform, RankItem, mCurRankTypeData.RankDatas.Count, OnRankItemNameCallback);
        }
    }

    private void OnRankItemNameCallback(UIMainGeneralItem item, int index)
    {
        var rankData = mCurRankTypeData.RankDatas[index];
        if (rankData.FirstRank == rankData.LastRank) 
        {
            RankMenuTemplate menu = RankSetting.Instance.GetMenu(CurTypeData.RankId);
            RefreshRankName(item.mDes, menu.rankTypeId, rankData.FirstRank);
        }
    }

    private void RefreshRankName(UILabel lable, int rankId, int rank)
    {
        string rankName = "";
        if (mRankDataBack)
        {
            var rankdata = RankSystem.Instance.GetRankData(rankId);
            // rank is 1-based, so the guard skips ranks beyond the list length and leaves the
            // placeholder.
            if (rankdata != null && rankdata.jRankList != null && rankdata.jRankList.IsArray && rank <= rankdata.jRankList.Count)
            {
                var item = rankdata.jRankList[rank - 1];
                // The fourth column of the row holds an escaped JSON string; after unescaping, the
                // name under "n" may be a number or a string.
                var data = new JSONObject(Regex.Unescape(item[3].str), -2, false, false);
                JSONObject jName = data["n"];
                if (jName != null)
                {
                    if (jName.IsNumber)
                    {
                        rankName = jName.n.ToString();
                    }
                    if (jName.IsString)
                    {
                        rankName = System.Text.RegularExpressions.Regex.Unescape(jName.str);
                    }
                }

                jName = data["svrid"];
                if (jName != null && !string.IsNullOrEmpty(rankName) && jName.IsNumber)
                {
                    // The server id is appended modulo 10000, e.g. svrid 20015 adds 15, and only
                    // when a name was found.
                    rankName = string.Format("{0}({1}服)", rankName, jName.n % 10000);
                }
            }
        }
        lable.text = string.IsNullOrEmpty(rankName) ? "虚位以待" : rankName;
    }

    void OnRankInfoReceive()
    {
        if (CurTypeData != null)
        {
            var rkmenu = RankSetting.Instance.GetMenu(CurTypeData.RankId);
            var rankvalue = RankSystem.Instance.GetMyRank(rkmenu.rankTypeId);
            // A rank of 0 is shown as not on the list.
            if (rankvalue == 0)
            {
                MyRankLabel.text = "[b]当前排名：未上榜[/b]";
            }
            else
            {
                MyRankLabel.text = string.Format("[b]当前排名：第{0}名[/b]", rankvalue);
            }
            mRankDataBack = true;
            RefreshRankName();
        }
    }

    void ReqRankInfo()
    {
        if (CurTypeData != null)
        {
            var rkmenu = RankSetting.Instance.GetMenu(CurTypeData.RankId);
            RankSystem.Instance.ReqRank(rkmenu.rankTypeId);
        }
    }

    /// <summary>
    /// Read once on Open; RefreshTime compares the current time against it every step.
    /// </summary>
    private void SetEndTime()
    {
        // 4 is the grand ceremony's rank weal type (UIGrandceremonyRank.WEAL_TYPE_RANK).
        mActEndTime = UIHelper.GetActEndTime(4, CurTypeData.ClientIndex);
    }

    private void RefreshTime()
    {
        // More than one full day left shows days and hours, otherwise hh:mm:ss; e.g. 90000 seconds
        // gives day 1, which is not above 1, so it shows 25:00:00.
        int lefttime = mActEndTime - (int)GameUtils.GetTime();
        string endtime = "";
        if (lefttime <= 0)
        {
            endtime = "已结束";
        }
        else
        {
            int day = lefttime / (24 * 60 * 60);
            if (day > 1)
            {
                endtime = string.Format("{0}天{1}小时", day, (lefttime % (24 * 60 * 60)) / (60 * 60));
            }
            else
            {
                endtime = string.Format("{0:00}：{1:00}：{2:00}", lefttime / 3600, (lefttime % 3600)/60, lefttime % 60);
            }
            endtime = string.Format("[00ea0b]{0}[-]", endtime);
        }
        // The coloured or ended text is placed into a localized template.
        TimeLabel.text = string.Format(StringsMgr.GetString("GrandceremonyRankLeftTime"), endtime);
    }

    void FixedUpdate()
    {
        RefreshTime();
    }
}
