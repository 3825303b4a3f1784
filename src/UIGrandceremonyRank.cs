/*
 * Shows the ranking event window: a left column of tabs, one per open rank activity, and for the
 * selected tab its reward tiers, a preview model, shortcut icons, a countdown and the player's own
 * rank and value. OpenWindow loads textures, fills the weal-type to award-task map, subscribes to
 * rank, task and tip events and then builds the tabs; CloseWindow releases and unsubscribes the
 * same things. Every selection goes through DisplayRankInfo, which sets mCurClientIndex,
 * mCurRankDatas and CurRankTypeData. Most later lookups read those fields. Clicks are routed by
 * GameObject name prefixes ("weal_", "icon_", "rank_") that the item callbacks assign.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIGrandceremonyRank : UIBase
{
    /// <summary>
    /// Keys of mAwardTaskIds; GetRewardValue and GetReward compare these against the weal id that
    /// UIHelper.GetWealId returns for the current tab.
    /// </summary>
    public enum WealType
    {
        emBattlePoint = 17,
        emShenYi = 18,
        emShenBing = 19,
        emPetBp = 20,
        emEquipEnhance = 21,
        emGemEnhance = 22,
        emGodeRide = 23,
        emRecharge = 24,
        emGodEquipment = 28,
    }

    /// <summary>
    /// Task group that holds the award claim states and the recharge total; OnTaskValueChange
    /// ignores changes from any other group.
    /// </summary>
    private const int TASK_GROUP = 4421;
    /// <summary>
    /// Used both as the RankSystem callback key and as the UI track key, so GoUIRank can store the
    /// selected tab and InitTab can read it back.
    /// </summary>
    private const string MsgString = "UIGrandceremonyRank";

    private const int WEAL_TYPE_RANK = 4;

    public UIScrollView LeftView;
    public UIGrid LeftGrid;
    public UIMainGeneralItem RankTypeBtnTemp;
    public UITexture mBottomBgTex;
    public UITexture mTitleTex;
    public UITexture mBgTex;

    public UILabel mEndTime;
    public UILabel mCurRank;
    public UILabel mCurValueLabel;
    public UITexture mModelTex;

    public UIScrollView mRewardView;
    public UIMainGeneralItem mTop1Item;
    public UIGrid mRewardGrid;
    public UIMainGeneralItem mRewardTemp;

    public UIAddModelWithEffect mModelLoader;

    public UIButton mBottomBtnItem;
    public UIGrid mBottomGrid;

    private UITextureContext mTitleTexContext = null;
    private UITextureContext mBgTextureContext = null;
    private UITextureContext mBottomBgTextureContext = null;

    /// <summary>
    /// Maps a weal type to the task id whose value in TASK_GROUP holds the claim state of that
    /// weal's participation reward.
    /// </summary>
    private Dictionary<int, int> mAwardTaskIds = new Dictionary<int, int>();

    /// <summary>
    /// Tiers of the selected tab; element 0 fills mTop1Item and the rest fill mRewardGrid.
    /// </summary>
    private List<GrandceremonySettings.RankData> mCurRankDatas = null;
    /// <summary>
    /// Client indexes of the open rank activities, in tab order; a tab button's child index equals
    /// its position in this list.
    /// </summary>
    private List<int> mCurOpenRankActs = new List<int>();

    /// <summary>
    /// Config of the selected tab. It supplies the rank id, the model and effect names, the improve
    /// shortcuts and the temp red-tip type.
    /// </summary>
    private GrandceremonySettings.RankTypeData CurRankTypeData
    { get; set; }

    /// <summary>
    /// The tier being drawn by SetRewardItem; OnPropItemCallback reads its rewards.
    /// </summary>
    private GrandceremonySettings.RankData CurRankData
    { get; set; }

    private int mCurClientIndex = 0;
    /// <summary>
    /// End time of the selected activity, in the same units as GameUtils.GetTime; RefreshTime
    /// counts down to it.
    /// </summary>
    private int mActEndTime = 0;

    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);

        mBgTextureContext =
            UIHelper.LoadTex("textures/grandceremony/sd_71", "sd_71", mBgTex);
        mTitleTexContext =
            UIHelper.LoadTex("textures/grandceremony/sd_72", "sd_72", mTitleTex);
        mBottomBgTextureContext =
            UIHelper.LoadTex("textures/grandceremony/sd_73", "sd_73", mBottomBgTex);

        // Adding to the dictionary throws on a duplicate key, so this setup has to run once per
        // instance.
        mAwardTaskIds.Add((int)WealType.emBattlePoint, 700);
        mAwardTaskIds.Add((int)WealType.emShenYi, 701);
        mAwardTaskIds.Add((int)WealType.emShenBing, 702);
        mAwardTaskIds.Add((int)WealType.emPetBp, 703);
        mAwardTaskIds.Add((int)WealType.emEquipEnhance, 704);
        mAwardTaskIds.Add((int)WealType.emGemEnhance, 705);
        mAwardTaskIds.Add((int)WealType.emRecharge, 707);
        mAwardTaskIds.Add((int)WealType.emGodEquipment, 708);
        mAwardTaskIds.Add((int)WealType.emGodeRide, 709);
        // The rank callback and both listeners must be registered before InitTab, because
        // InitTab's first DisplayRankInfo already requests rank data.
        RankSystem.Instance.AddMsgCallBack(MsgString, OnRankInfoReceive);
        Messenger<int, int>.AddListener("Key_TaskValueChange", OnTaskValueChange);
        Messenger.AddListener("Key_RefreshRankWealTips", RefreshTips);

        InitTab();
    }

    public override void CloseWindow()
    {
        base.CloseWindow();


        if (mBgTextureContext != null)
        {
            mBgTextureContext.Release();
        }
        if (mTitleTexContext != null)
        {
            mTitleTexContext.Release();
        }
        if (mBottomBgTextureContext != null)
        {
            mBottomBgTextureContext.Release();
        }

        mBgTextureContext = null;
        mTitleTexContext = null;
        mBottomBgTextureContext = null;

        // Releases the preview model that LoadModel loaded for the last selected tab.
        mModelLoader.ReleaseModelAndEffect();

        RankSystem.Instance.RemoveMsgCallBack(MsgString);
        Messenger<int, int>.RemoveListener("Key_TaskValueChange", OnTaskValueChange);
        Messenger.RemoveListener("Key_RefreshRankWealTips", RefreshTips);
    }

    public override void OnClickEvent(GameObject obj)
    {
        // Names are "prefix_number". The number is a client index for "weal", an ImproveDatas
        // index for "icon" and a mCurRankDatas index for "rank".
        var fields = obj.name.Split('_');
        switch (fields[0])
        {
            case "weal":
                int rankint = int.Parse(fields[1]);
                DisplayRankInfo(rankint);
                break;
            case "icon":
                int iconIndex = int.Parse(fields[1]);
                GotoSystem(CurRankTypeData.ImproveDatas[iconIndex]);
                break;
            case "rank":
                int rankIndex = int.Parse(fields[1]);
                var data = mCurRankDatas[rankIndex];
                GetReward(data.Index);
                break;
        }
    }

    /// <summary>
    /// Builds one tab per open rank activity, then selects a tab: the one saved by GoUIRank if it
    /// is still open, otherwise the first open one.
    /// </summary>
    private void InitTab()
    {
        var mainui = UIManager.Instance.mUIMain;
        var rankClientIndexs = Singleton<GrandceremonySettings>.Instance.GetRankTypeClientIndexs();
        // Without the main UI no activity counts as open, so no tabs are created and nothing is
        // displayed.
        if (mainui)
        {
            for (int i = 0; i < rankClientIndexs.Count; i++)
            {
                var open = UIManager.Instance.mUIMain.activeSubAct(WEAL_TYPE_RANK, rankClientIndexs[i]);
                if (open)
                {
                    mCurOpenRankActs.Add(rankClientIndexs[i]);
                }
            }
        }
        UIHelper.InitItem<UIMainGeneralItem>(
            LeftGrid.transform, RankTypeBtnTemp, mCurOpenRankActs.Count, OnTypeBtnCallback);
        LeftGrid.Reposition();
        LeftView.ResetPosition();

        // The data is the object[] that GoUIRank pushed, whose first element is an int[] holding
        // the tab's client index.
        var trackData = UIManager.Instance.PopUITrackCustomData(MsgString);
        if (trackData != null && trackData.Length > 0)
        {
            var customData = trackData[0] as int[];
            mCurClientIndex = customData[0];
        }

        // The restored index is moved into a local and the field is reset. DisplayRankInfo begins
        // by deselecting the button that matches the field's current value.
        var curClientIndex = mCurClientIndex;
        mCurClientIndex = 0;
        if (mCurOpenRankActs.Count > 0)
        {
            if (!mCurOpenRankActs.Contains(curClientIndex))
            {
                curClientIndex = mCurOpenRankActs[0];
            }
            DisplayRankInfo(curClientIndex);
        }
    }

    /// <summary>
    /// Updates the tip marker and flag label of each tab. It stops at the first inactive child,
    /// because the tab buttons come first and unused children follow them.
    /// </summary>
    private void RefreshTips()
    {
        var items = LeftGrid.transform.childCount;
        for (int i = 0; i < items; i++)
        {
            var item = LeftGrid.transform.GetChild(i).GetComponent<UIMainGeneralItem>();
            if (!item.gameObject.activeSelf)
            {
                break;
            }

            var ss = item.name.Split('_');
            int clientIndex = int.Parse(ss[1]);
            item.mExtObj.SetActive(Singleton<GrandceremonySettings>.Instance.HasRankTips(clientIndex));
            RefreshFlag(item, clientIndex);
        }
    }

    /// <summary>
    /// Flag type 1 shows an in-progress or ended label, depending on whether the current time lies
    /// within the activity's begin and end times, inclusive. Type 2 shows a special-offer label.
    /// Any other type hides the flag.
    /// </summary>
    private void RefreshFlag(UIMainGeneralItem item, int clientIndex)
    {
        int flagType = UIHelper.GetShowFlagType(WEAL_TYPE_RANK, clientIndex);
        if (flagType == 1)
        {
            item.mExtSpr.gameObject.SetActive(true);
            if (GameUtils.GetTime() >= UIHelper.GetActBeginTime(WEAL_TYPE_RANK, clientIndex) &&
                GameUtils.GetTime() <= UIHelper.GetActEndTime(WEAL_TYPE_RANK, clientIndex))
            {
                item.mExtSpr.spriteName = "ty_biaoqian";
                item.mExtLabel.text = "進行中";
            }
            else
            {
                item.mExtSpr.spriteName = "ty_biaoqian";
                item.mExtLabel.text = "已結束";
            }
        }
        else if (flagType == 2)
        {
            item.mExtSpr.gameObject.SetActive(true);
            item.mExtSpr.spriteName = "ty_biaoqian";
            item.mExtLabel.text = "特惠";
        }
        else
        {
            item.mExtSpr.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Tab builder: the button at position index stands for mCurOpenRankActs[index] and is named
    /// "weal_{clientIndex}" so that a click selects that activity.
    /// </summary>
    private void OnTypeBtnCallback(UIMainGeneralItem item, int index)
    {
        var rankType = mCurOpenRankActs[index];
        var data = Singleton<GrandceremonySettings>.Instance.GetRankTypeData(rankType);
        item.mDes.text = data.WealName;
        item.name = string.Format("weal_{0}", rankType);
        item.mExtObj.SetActive(Singleton<GrandceremonySettings>.Instance.HasRankTips(rankType));
        RefreshFlag(item, rankType);
    }

    private void OnTaskValueChange(int groupId, int taskId)
    {
        if (groupId != TASK_GROUP)
        {
            return;
        }
        UpdateBtnState();
    }

    /// <summary>
    /// Asks the server for the selected tab's ranking; the reply comes back through
    /// OnRankInfoReceive, registered under MsgString.
    /// </summary>
    private void ReqRankInfo()
    {
        if (CurRankTypeData != null)
        {
            var menu = RankSetting.Instance.GetMenu(CurRankTypeData.RankId);
            RankSystem.Instance.ReqRank(menu.rankTypeId);
        }
    }

    /// <summary>
    /// Shows the player's rank as RankSystem currently has it; a rank of 0 is shown as not ranked.
    /// </summary>
    private void OnRankInfoReceive()
    {
        if (CurRankTypeData != null)
        {
            var menu = RankSetting.Instance.GetMenu(CurRankTypeData.RankId);
            int rank = RankSystem.Instance.GetMyRank(menu.rankTypeId);
            if (rank == 0)
            {
                mCurRank.text = "[b]當前排名：未上榜[/b]";
            }
            else
            {
                mCurRank.text = string.Format("[b]當前排名：第{0}名[/b]", rank);
            }
            
        }
    }

    /// <summary>
    /// Switches the window to one activity. The old tab button is deselected before the fields
    /// change and the new one is selected after, because SetCurSelBtnState finds the button by
    /// mCurClientIndex.
    /// </summary>
    public void DisplayRankInfo(int index)
    {
        SetCurSelBtnState(false);
        mCurClientIndex = index;
        mCurRankDatas = Singleton<GrandceremonySettings>.Instance.GetRankData(index);
        CurRankTypeData = Singleton<GrandceremonySettings>.Instance.GetRankTypeData(index);
        SetCurSelBtnState(true);
        // The tabs and the index are already updated at this point, so a missing config leaves the
        // other panels showing the previous activity.
        if (mCurRankDatas == null)
        {
            Debug.LogErrorFormat("grandceremony rank index:{0} configure error", index);
            return;
        }
        gameObject.SetActive(true);

        LoadModel();

        // The first tier gets its own item; the grid holds Count - 1 items, and OnRankItemCallBack
        // shifts each grid index by one to skip the first tier.
        SetRewardItem(mTop1Item, mCurRankDatas[0]);
        UIHelper.InitItem<UIMainGeneralItem>(
            mRewardGrid.transform, mRewardTemp, mCurRankDatas.Count - 1,
            OnRankItemCallBack);
        mRewardGrid.Reposition();
        mRewardView.ResetPosition();
        DisplayTraceIcon(CurRankTypeData.ImproveDatas);
        SetEndTime();
        // Shows the cached rank at once, then requests a fresh one that overwrites it when the
        // reply arrives.
        OnRankInfoReceive();
        ReqRankInfo();

        DisplayMyValue(index);
    }

    /// <summary>
    /// Shows one shortcut button per improve entry whose system or function is opened. Existing
    /// children are reused first and new ones are instantiated only when needed; unused children
    /// are hidden.
    /// </summary>
    private void DisplayTraceIcon(List<GrandceremonySettings.RankImproveData> list)
    {
        if (list == null)
        {
            list = new List<GrandceremonySettings.RankImproveData>();
        }
        var oldSize = mBottomGrid.transform.childCount;
        int offset = 0;
        for (int i = 0; i < list.Count; i++)
        {
            bool open = false;
            var data = list[i];
            // An entry with a known function type is checked by that type; otherwise it is checked
            // by its system name.
            if (data.FuncType != eFunctionType.unknow)
            {
                if (OpenSystemManager.Instance.IsOpened(data.FuncType))
                    open = true;
            }
            else
            {
                if (OpenSystemManager.Instance.IsOpened(data.SystemName))
                    open = true;
            }

            if (open)
            {
                UIButton btn = null;
                if (offset < oldSize)
                {
                    btn = mBottomGrid.transform.GetChild(offset++).GetComponent<UIButton>();
                    btn.gameObject.SetActive(true);
                }
                else
                {
                    btn = Instantiate(mBottomBtnItem.gameObject, mBottomGrid.transform, string.Empty).GetComponent<UIButton>();
                }
                // The name holds the list index i, not the button position, so a click maps back
                // to the right ImproveDatas entry even when earlier entries were skipped. Example:
                // with entries 0 and 2 open, the buttons are named icon_0 and icon_2.
                btn.name = string.Format("icon_{0}", i);
                btn.normalSprite = data.IconName;
            }


        }
        // offset counts only the reused children, so any old children beyond the visible count are
        // hidden here. New instances are never hidden.
        while (offset < oldSize)
        {
            mBottomGrid.transform.GetChild(offset++).gameObject.SetActive(false);
        }
        mBottomGrid.Reposition();
    }

    private void OnRankItemCallBack(UIMainGeneralItem item, int index)
    {
        index += 1;
        SetRewardItem(item, mCurRankDatas[index]);
        item.name = string.Format("rank_{0}", index);
    }

    /// <summary>
    /// Swaps the tab's sprite and text colour. Setting duration to 0 makes the sprite change take
    /// effect immediately, and 0.2 restores the tween afterwards.
    /// </summary>
    private void SetCurSelBtnState(bool sel)
    {
        var index = mCurOpenRankActs.IndexOf(mCurClientIndex);
        if (index >= 0 && index < LeftGrid.transform.childCount)
        {
            var item = LeftGrid.transform.GetChild(index).GetComponent<UIMainGeneralItem>();
            var btn = item.GetComponent<UIButton>();
            btn.duration = 0;
            btn.normalSprite = sel ? "fkcb_btn01" : "fkcb_btn02";
            btn.duration = 0.2f;
            item.mDes.color = sel ? new Color32(87, 37, 8, 255) : new Color32(74, 85, 109, 255);
            
            // Clears the pending temp red tip of the current type and broadcasts the refresh,
            // which makes RefreshTips update every tab marker.
            if (CurRankTypeData.ETempRedType > 0 && UIManager.Instance.HasTempRedTip(CurRankTypeData.ETempRedType))
            {
                UIManager.Instance.SetTempRedTip(CurRankTypeData.ETempRedType, 1);
                Messenger.Broadcast("Key_RefreshRankWealTips");
            }
        }
    }

    private void LoadModel()
    {
        mModelLoader.ReleaseModelAndEffect();
        UIAddModelWithEffect.ModelWithEffectData data = new UIAddModelWithEffect.ModelWithEffectData();
        data.Pos = UIAddModelWithEffect.eModelDisplayPos.Grandceremony;
        // The config names are format strings; the player's faction id fills {0}, so each faction
        // can load its own model.
        data.ModelAbName = string.Format(CurRankTypeData.ModelAbName, Player.me.GetFactionId());
        data.ModelResName = string.Format(CurRankTypeData.ModelResName, Player.me.GetFactionId());
        data.EffectAbName = CurRankTypeData.EffectAbName;
        data.EffectResName = CurRankTypeData.EffectResName;
        data.EffectBindOffset = CurRankTypeData.EffectOffset;
        data.ModelTex = mModelTex;
        mModelLoader.LoadModelAndEffect(data);
    }

    /// <summary>
    /// Fills one tier row. It adds prop items until there are enough for the rewards and
    /// initialises the first rewards.Length of them. If the tier is a participation award, it also
    /// places and updates the claim button.
    /// </summary>
    private void SetRewardItem(UIMainGeneralItem item, GrandceremonySettings.RankData rankData)
    {
        item.mDes.text = rankData.Description;
        var grid = item.mExtObj.GetComponent<UIGrid>();
        var rewards = rankData.Rewards;
        while (grid.transform.childCount < rewards.Length)
        {
            UIPropItemMgr.Instance.GetPropItem(this, grid.transform, Vector3.zero, "item");
        }
        // Must be set before InitItem, because OnPropItemCallback reads the rewards from this
        // property.
        CurRankData = rankData;
        UIHelper.InitItem<UIPropItem>(
            grid.transform, null, rewards.Length, OnPropItemCallback);
        grid.Reposition();
        if (item.mIcon)
        {
            if (rankData.IsParticipationAward)
            {
                item.mIcon.gameObject.SetActive(true);
                // The button goes 20 units past the last reward cell in grid space and is then
                // converted into the parent's space. Example: with cellWidth 80 and 3 rewards, x =
                // 260. z = -2 sets its depth against the grid.
                var pos = grid.transform.TransformPoint(new Vector3(grid.cellWidth * rewards.Length + 20, 0, 0));
                pos = grid.transform.parent.InverseTransformPoint(pos);
                pos.z = -2f;
                item.mIcon.transform.localPosition = pos;
                UpdateBtnState(item.mIcon.GetComponent<UIButton>(), rankData.Index);
            }
            else
            {
                item.mIcon.gameObject.SetActive(false);
            }
        }
    }

    private void OnPropItemCallback(UIPropItem item, int index)
    {
        item.Init(CurRankData.Rewards[index]);
        item.FastSetClickDefault(mRewardView.transform.parent.gameObject);
    }

    /// <summary>
    /// Runs when a task in TASK_GROUP changes. Tier i is drawn by grid child i - 1, because tier 0
    /// lives in mTop1Item.
    /// </summary>
    private void UpdateBtnState()
    {
        if (mCurRankDatas != null)
        {
            for (int i = 0; i < mCurRankDatas.Count; i++)
            {
                var index = i - 1;
                if (mCurRankDatas[i].IsParticipationAward && index < mRewardGrid.transform.childCount)
                {
                    var item = mRewardGrid.transform.GetChild(index).GetComponent<UIMainGeneralItem>();
                    UpdateBtnState(item.mIcon.GetComponent<UIButton>(), mCurRankDatas[index].Index);
                }
            }
        }
    }

    /// <summary>
    /// State 0 shows "can get" but disabled, state 1 shows "can get" and enabled, and any other
    /// value shows "has got" and disabled. The duration is zeroed so the enabled colour switches
    /// without a tween.
    /// </summary>
    private void UpdateBtnState(UIButton btn, int rankIndex)
    {
        btn.duration = 0;
        var lb = btn.GetComponentInChildren<UILabel>(true);
        int state = GetRewardValue(rankIndex);
        if (state == 0)
        {
            btn.isEnabled = false;
            lb.text = StringsMgr.GetString("BtnState_CanGet");
        }
        else if (state == 1)
        {
            btn.isEnabled = true;
            lb.text = StringsMgr.GetString("BtnState_CanGet");
        }
        else
        {
            btn.isEnabled = false;
            lb.text = StringsMgr.GetString("BtnState_HasGet");
        }
        btn.duration = 0.2f;
    }

    /// <summary>
    /// The claim state depends only on the current tab's weal id, not on rankIndex. A weal id
    /// without a mapped task gives 0, which means not claimable.
    /// </summary>
    private int GetRewardValue(int rankIndex)
    {
        var wealId = UIHelper.GetWealId(WEAL_TYPE_RANK, mCurClientIndex);
        var srcTaskId = 0;
        if (mAwardTaskIds.TryGetValue(wealId, out srcTaskId))
        {
            return Player.me.GetTaskValue(TASK_GROUP, srcTaskId);
        }

        return 0;
    }

    /// <summary>
    /// Opens the full rank UI for this tab and stores the tab index as track data, so InitTab can
    /// select the same tab when this window reopens.
    /// </summary>
    public void GoUIRank()
    {
        if (CurRankTypeData != null)
        {
            UIManager.Instance.OpenUI("UIRank", new UIRankData(CurRankTypeData.RankId));
            UIManager.Instance.PushUITrackData(
            MsgString,
            "UIRank", new object[1]{
                new int[1]{
                    mCurClientIndex
                }
            });
            Close();
        }
    }

    private void GetReward(int rankIndex)
    {
        var wealId = UIHelper.GetWealId(WEAL_TYPE_RANK, mCurClientIndex);
        if (mAwardTaskIds.ContainsKey(wealId))
        {
            // The claim request sends only the weal id; the result reaches the UI as a change of
            // the task value, which triggers UpdateBtnState.
            Networking.RemoteProcedureCall.CallServerScript(
                "WealCmd", "ApplyGetRewards", wealId);

        }
    }

    private void GotoSystem(GrandceremonySettings.RankImproveData improveData)
    {
        UIData data = null;
        // Only the listed system names get an opening data object; any other system is opened with
        // null data.
        switch (improveData.SystemName)
        {
            case "UICard":
                data = new UICardData(improveData.FuncType);
                break;
            case "UIGodWeaponSystem":
            case "UIWingSystem":
                data = new UIWingSystemBaseData(improveData.FuncType);
                break;
            case "UIEquipDevelop":
                data = new UIEquipDevelopData(improveData.FuncType);
                break;
            case "UIActivity":
                data = new UIActivityData();
                break;
        }
        this.Close();
        UIManager.Instance.OpenUI(improveData.SystemName, data);

    }

    private void SetEndTime()
    {
        mActEndTime = UIHelper.GetActEndTime(WEAL_TYPE_RANK, mCurClientIndex);
    }

    /// <summary>
    /// Formats the remaining time. Example: 200000 s gives dayRest 2, so the text reads 2 days and
    /// 27200 / 3600 = 7 hours. 100000 s gives dayRest 1, which is not above 1, so it shows 27:46:40
    /// as hours, minutes and seconds.
    /// </summary>
    private void RefreshTime()
    {
        var serverTime = (int)GameUtils.GetTime();
        int restTime = mActEndTime - serverTime;
        string timeStr = "";
        if (restTime <= 0)
        {
            timeStr = "已結束";
        }
        else
        {
            int day = 60 * 60 * 24;
            int dayRest = restTime / day;
            if (dayRest > 1)
            {
                timeStr = string.Format("{0}天{1}小時", dayRest, restTime % day / 3600);
            }
            else
            {
                timeStr = string.Format("{0:00}：{1:00}：{2:00}", restTime / 3600, restTime % 3600 / 60, restTime % 60);
            }
            timeStr = string.Format("[00ea0b]{0}[-]", timeStr);
        }
        mEndTime.text = string.Format(
            StringsMgr.GetString("GrandceremonyRankLeftTime"), timeStr);
    }

    /// <summary>
    /// Refreshes the countdown on every physics step, without throttling.
    /// </summary>
    void FixedUpdate()
    {
        RefreshTime();
    }

    /// <summary>
    /// Fills mCurValueLabel with the player's own figure for the metric the client index stands
    /// for. An index without a case leaves the label unchanged.
    /// </summary>
    private void DisplayMyValue(int clientIndex)
    {
        switch (clientIndex)
        {
            case 6:
                mCurValueLabel.text = string.Format(
                    "我的戰力：{0}戰力",
                    UIHelper.NormalizeCountFor6(Player.me.curBattlePoint));
                break;
            case 7:
                mCurValueLabel.text = string.Format(
                    "我的儲值：{0}元寶", 
                    Player.me.GetTaskValue(TASK_GROUP, 730));
                break;
            case 8:
                mCurValueLabel.text = string.Format(
                    "我的等級：{0}級",Player.me.GetLevel());
                break;
            case 9:
                {
                    // Levels are 1-based and the config lookup is 0-based, hence the - 1; the same
                    // applies to the ride and divine-item cases below.
                    var data = WingSystemSetting.Instance.GetGodWeaponData(GodWeaponManager.Instance.GetLevel() - 1);
                    mCurValueLabel.text = string.Format("我的神兵：{0}級", data.Level);
                    break;
                }
            case 10:
                mCurValueLabel.text = string.Format(
                    "我的寵物：{0}戰力",
                    Player.me.mPets.GetBattleQueueBattlePoint() + Player.me.mPets.GetMasterBattlePoint());
                break;
            case 11:
                {
                    var equip = UIEquipDevelopData.GetCurEquipment();
                    var enhance = 0;
                    // Adds up the enhance levels of all current equipment ids; ids that
                    // ItemManager cannot resolve are skipped.
                    for (int i = 0; i < equip.Count; i++)
                    {
                        var item = ItemManager.instance.GetItemByID(equip[i]);
                        if (item != null)
                        {
                            enhance += item.enhance;
                        }
                    }
                    mCurValueLabel.text = string.Format(
                        "我的強化：{0}級", enhance);
                    break;
                }
            case 12:
                {
                    var value = (int)AwardMagicTips.GetAllGemLevelTotal();
                    mCurValueLabel.text = string.Format(
                        "我的寶石：{0}級", value);
                    break;
                }
            case 13:
                {
                    var data = Singleton<GodRideManager>.Instance.GetGodRideData(
                        Singleton<GodRideManager>.Instance.GetGodRideLvl() - 1);
                    mCurValueLabel.text = string.Format(
                        "我的坐騎：{0}階{1}星", data.Stage, data.Star);
                    break;
                }
            case 14:
                {
                    var data = Singleton<GodEquipmentManager>.Instance.GetGodEquipmentData(
                        Singleton<GodEquipmentManager>.Instance.GetGodEquipmentLvl() - 1);
                    mCurValueLabel.text = string.Format(
                        "我的神器：{0}級", data.Level);
                    break;
                }
        }
    }
}
