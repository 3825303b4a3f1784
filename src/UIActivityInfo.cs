/*
 * Activity panel that lists activities, filters them by tab, shows a detail popup, drives the
 * activity-value bar with its milestone rewards and runs the sweep prompt. Awake requests the list
 * from the server, subscribes to task-value changes and reads the window's UIActivityData. Start
 * then builds the lists, tabs and bar. Clicks arrive in OnClickEvent and OnClickSweep, which
 * dispatch on the clicked object's name prefix and the number after the underscore. mCurActId is
 * shared state: ShowActInfo and OnClickSweep set it, and the go button and DoSweep read it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class UIActivityInfo : MonoBehaviour {
    public UIActivity mMainAct;
    public UIGrid mTabGrid;
    public GameObject mTabTemp;
    public GameObject infoTemp;
    public UIGrid infoGrid;
    public UIActivityItem rightTemp;
    public UIGrid rightGrid;
    public UILabel actValueLabel;
    public UILabel actValueRefresLabel;
    public GameObject activityValueTemp;
    public UIProgressBar actValueProgress;
    /// <summary>
    /// Milestone markers kept across UpdateProgressBar calls; entry k-1 belongs to milestone key k.
    /// </summary>
    private List<ActivityProgressAward> progressAwardList = new List<ActivityProgressAward>();
    public GameObject infoObj;
    public UISprite infoBgSp;
    public UILabel infoNameLb;
    public UILabel infoLevelLb;
    public UILabel infoJoinTypeLb;
    public UILabel infoTimeLb;
    public UILabel infoDescLb;
    public UILabel infoActValueLb;
    public UIGrid infoAwardGrid;
    public GameObject SweepTipsObj;
    public Transform SweepCostItemAnchor;
    public UILabel SweepContentLabel;
    public UISprite OnceCostSpr;
    public UILabel OnceCostNumLabel;
    public UISprite AllCostSpr1;
    public UILabel AllCostNumLabel1;
    public UISprite AllCostSpr2;
    public UILabel AllCostNumLabel2;
    
    /// <summary>
    /// Created on the first sweep prompt and reused by later prompts.
    /// </summary>
    private UIPropItem SweepCostItem;

    UIActivityData mUIData;
    /// <summary>
    /// Activity last opened in the detail popup or sweep prompt; it stays 0 until then, and the go
    /// case treats 0 as no selection.
    /// </summary>
    int mCurActId;

    private void Awake()
    {
        // The server request is sent here, before Start reads the activity lists from ActivityMgr.
        ActivityMgr.Instance.GetActListFromServer();
        Messenger<int, int>.AddListener("Key_TaskValueChange", UpdateProgressBar);
        // The same data object is later changed by InitTabBtns, which replaces a PageId of -1 with
        // the first tab id.
        mUIData = mMainAct.GetInfo().mUIData as UIActivityData;
        // Sound 4070 is preloaded here, played in UpdateProgressBar when a milestone is claimable,
        // and released in OnDestroy.
        ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PreloadAudio(4070, eAssetLoadQueue.Front);
    }
    
    private void OnDestroy()
    {
        Messenger<int, int>.RemoveListener("Key_TaskValueChange", UpdateProgressBar);
        // The release is skipped when the manager instance tests false.
        if (ResourceManager<AudioClip, SoundEffectMgr>.GetInstance())
        {
            ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().ReleaseById(4070);
        }
    }

    public void OnClickEvent(GameObject obj)
    {
        // Object names encode an action and an id; for example, "actInfo_12" gives action actInfo
        // and id 12. The cases that read the id pass it through int.Parse, so a name without a
        // numeric second part throws.
        string[] sArray = obj.name.Split('_');
        switch (sArray[0])
        {
            case "actInfo":
                ShowActInfo(int.Parse(sArray[1]));
                UIActivityItem item = obj.GetComponent<UIActivityItem>();
                // The detail popup is filled first; the experience call then receives the row's
                // ModifyNewIcon as a callback.
                if(item != null)
                    ActivityMgr.Instance.OnActivityExperience(ActivityMgr.TaskGroupId,int.Parse(sArray[1]), item.ModifyNewIcon);
                break;
            case "closeActInfo":
                infoObj.SetActive(false);
                break;
            case "showValueAward":
                ShowActValueAward(int.Parse(sArray[1]));
                break;
            case "getValueAward":
                //harvest activityvalue
                GetActValueAward(int.Parse(sArray[1]));
                break;
            case "go":
                //go to up btn's onclick
                if (mCurActId > 0)
                {
                    // The click is forwarded to the left-list row of the open activity, found by
                    // the same actInfo_ name InitInfoList gives it, so that row handles the go
                    // action.
                    Transform trActItem = infoGrid.transform.Find(string.Format("actInfo_{0}", mCurActId));
                    if (trActItem)
                    {
                        trActItem.SendMessage("OnClickEvent", obj.name);
                    }
                }
                break;
            case "sweepOnce":
                DoSweep(true);
                break;
            case "sweepAll":
                DoSweep(false);
                break;
            case "closeSweepTips":
                SweepTipsObj.SetActive(false);
                break;
        }
    }

    public void OnTabToggleChange(UIToggle toggle)
    {
        // Only a toggle turning on rebuilds the list, so the previous tab switching off does
        // nothing here.
        if (toggle.value)
        {
            List<ActivityInfo> infoList = new List<ActivityInfo>(); ;
            // InitTabBtns names each tab object by its tab id, so the name parses back to the id.
            int tabInde = int.Parse(toggle.name);
            List<ActivityInfo> showList = ActivityMgr.Instance.GetInfoListByTab(tabInde);
            // A null list from the manager leaves infoList empty, which clears the left list.
            if (showList != null)
            {
                for (int i = 0; i < showList.Count; i++)
                {
                    if (ActivityMgr.Instance.CanShowActivity(showList[i]))
                    {
                        infoList.Add(showList[i]);
                    }
                }
            }
            InitInfoList(SortActivity(infoList));
        }
    }

    void InitUI()
    {
        // The left list is sorted by level and state, while the right list gets the same unsorted
        // data ordered by open time.
        List<ActivityInfo> allActivitys = ActivityMgr.Instance.GetAllCanDisplayActivityInfos();
        InitInfoList(SortActivity(allActivitys));
        ShowRight(allActivitys);
    }

    /// <summary>
    /// 按等级和完成状态排序
    /// </summary>
    private List<ActivityInfo> SortActivity(List<ActivityInfo> rAllActivity)
    {
        //排等级
        List<ActivityInfo> targetIds = new List<ActivityInfo>();
        List<ActivityInfo> typeIds = new List<ActivityInfo>();
        List<ActivityInfo> otherIds = new List<ActivityInfo>();
        // Activities go into three buckets: unlocked and unfinished first, then finished (whatever
        // their level), then locked. For a level-20 player with unfinished minimums 10, 30 and 25
        // and a finished one at 5, the result is 10, 5, 25, 30.
        for (int i = 0; i < rAllActivity.Count; i++)
        {
            //排等级
            if (rAllActivity[i].mLvlLimit.nMin <= Player.me.GetLevel() && !rAllActivity[i].isFinish)
            {
                targetIds.Add(rAllActivity[i]);
            }
            else if (rAllActivity[i].isFinish)
            {
                typeIds.Add(rAllActivity[i]);
            }
            else
            {
                otherIds.Add(rAllActivity[i]);
            }
        }
        // Only the locked bucket is reordered, by ascending minimum level; the first two buckets
        // keep their input order.
        otherIds.Sort((item1, item2) =>
        {
            return item1.mLvlLimit.nMin.CompareTo(item2.mLvlLimit.nMin);
        });
        targetIds.AddRange(typeIds);
        targetIds.AddRange(otherIds);
        return targetIds;
    }

    private void ShowRight(List<ActivityInfo> rAllActivity)
    {
        List<ActivityInfo> targetIds = ActivityMgr.Instance.SortInfoByOpenTime(rAllActivity);
        InitRightInfoList(targetIds);
    }

    void Start()
    {
        // Every displayable activity fills the left list before the tabs exist. UpdateProgressBar
        // ignores its arguments, so 0, 0 just triggers a full redraw.
        InitUI();
        InitTabBtns();
        UpdateProgressBar(0, 0);
        actValueRefresLabel.text = ActivityMgr.Instance.GetRefreshTimeDesc();
    }

    void ShowActInfo(int actId)
    {
        ActivityInfo data = ActivityMgr.Instance.GetActivityInfo(actId);
        // infoObj is activated after this block even when the id is unknown, so the popup then
        // shows whatever was filled in last.
        if (data != null)
        {
            mCurActId = actId;
            infoBgSp.spriteName = data.mActImg;
            infoNameLb.text = data.mActName;
            // The minimum level is wrapped in NGUI color markup, with one color when it is above
            // the player's level and another when it is met.
            if (data.mLvlLimit.nMin > Player.me.GetLevel())
            {
                infoLevelLb.text = string.Format("[ff0000]{0}[-]", data.mLvlLimit.nMin);
            }
            else
            {
                infoLevelLb.text = string.Format("[53A106]{0}[-]", data.mLvlLimit.nMin);
            }
            string weekDay = ActivityMgr.Instance.ParseDayParam(data);
            if (!string.IsNullOrEmpty(weekDay))
                infoTimeLb.text = weekDay + " " + ActivityMgr.Instance.ParseTimeParam(data);
            else
                infoTimeLb.text = ActivityMgr.Instance.ParseTimeParam(data);
            infoDescLb.text = data.mActDes;
            infoActValueLb.text = data.mActiveValue.ToString();
            string strTitles = "";

            // Titles are joined with commas and no trailing comma; an empty array gives an empty
            // string.
            for (int i = 0; i < data.mTitles.Length; i++)
            {
                strTitles += data.mTitles[i].titleName;
                if (i != data.mTitles.Length - 1)
                    strTitles += ",";
            }
            infoJoinTypeLb.text = strTitles;
            int index = 0;
            // Existing reward slots are reused in order, extra rewards get new items from
            // UIPropItemMgr, and leftover slots are hidden. For example, 5 slots and 3 rewards
            // reuse 3 and hide 2, while 2 slots and 3 rewards reuse 2 and create 1.
            int propCount = infoAwardGrid.transform.childCount;
            for (int i = 0; i < data.mRewards.Length; i++)
            {
                UIPropItem propItem = null;
                if (index < propCount)
                {
                    propItem = infoAwardGrid.transform.GetChild(index++).GetComponent<UIPropItem>();
                    propItem.gameObject.SetActive(true);
                }
                else
                {
                    propItem = UIPropItemMgr.Instance.GetPropItem(mMainAct, infoAwardGrid.transform, Vector3.zero, "", "NGUI");
                }
                propItem.Init(data.mRewards[i], 0, 0, false);
                propItem.FastSetClickDefault(NGUITools.FindInParents<UIDragScrollView>(infoAwardGrid.gameObject).gameObject);
            }
            while (index < propCount)
            {
                infoAwardGrid.transform.GetChild(index++).gameObject.SetActive(false);
            }
            // repositionNow makes the grid lay out the shown and hidden slots again on its next
            // update.
            infoAwardGrid.repositionNow = true;
        }
        infoObj.SetActive(true);
    }

    void ShowActValueAward(int actValueId)
    {
        ActivityValue valueData = ActivityMgr.Instance.GetActValueData(actValueId);
        // The tip shows the item configured for this milestone.
        Item item = Item.CreateItem(valueData.itemIndex);
        UIManager.Instance.ShowTips(item);
    }

    void GetActValueAward(int actValueId)
    {
        ActivityMgr.Instance.GetSpicyAward(actValueId);
    }
    #region init actInfo

    void InitTabBtns()
    {
        // Each tab entry becomes a clone of the template, named by its tab id.
        var enumerator = ActivityMgr.Instance.GetTabEnumerators();
        while (enumerator.MoveNext())
        {
            ActivityTab tabData = enumerator.Current.Value;
            GameObject go = UIBase.Instantiate(mTabTemp, mTabGrid.transform, string.Format("{0}", tabData.tabId));
            go.GetComponent<UIActivityTab>().Init(tabData.tabId);
            go.GetComponentInChildren<UILabel>(true).text = tabData.tabName;
            UIToggle toggle = go.GetComponent<UIToggle>();
            // The validator blocks turning on a tab whose activities are not open and shows a
            // screen tip instead; turning a tab off is always allowed.
            toggle.validator = (choice) =>
            {
                if (choice)
                {
                    if (!ActivityMgr.Instance.CheckTabActIsOpen(tabData.tabId))
                    {
                        UIManager.Instance.PushScreenTip(StringsMgr.GetString("G_ACTMSG_NOTOPEN"));
                    }
                    else
                    {
                        return true;
                    }
                    return false;
                }
                return true;
            };
            // A PageId of -1 adopts the first tab the enumerator yields, and the matching tab is
            // then switched on. Default data selects the first tab, and UIActivityData(3) selects
            // tab 3 when it exists.
            if (mUIData.PageId == -1)
            {
                mUIData.PageId = tabData.tabId;
            }
            if (mUIData.PageId == tabData.tabId)
            {
                toggle.value = true;
            }
        }
        mTabGrid.repositionNow = true;
    }

    void UpdateProgressBar(int nGroup, int nTaskId)
    {
        // Every call redraws the whole bar from ActivityMgr, which is why the event arguments are
        // not used.
        actValueLabel.text = ActivityMgr.Instance.GetCurrentActValue().ToString();
        // Overall fill from 0 to 1; for example, a value of 60 with a maximum of 150 gives 0.4.
        float progress = ActivityMgr.Instance.GetCurrentActValue() * 1.0f / ActivityMgr.Instance.MaxActivityValue;
        bool findGet = false;
        var enumerator = ActivityMgr.Instance.GetActValueEnumerator();
        int index = 0;
        float rTmpBarValue = 0;
        int rTmpTotalProgress = 0;
        while (enumerator.MoveNext())
        {
            var current = enumerator.Current;
            ActivityValue valueData = current.Value;
            ActivityProgressAward progressAward = null;
            // Keys are treated as 1-based positions. When the list is shorter than key k, a marker
            // named showValueAward_k is created and appended; otherwise entry k-1 is reused.
            if (progressAwardList.Count < enumerator.Current.Key)
            {
                progressAward = UIBase.Instantiate(activityValueTemp, actValueProgress.transform, string.Format("showValueAward_{0}", enumerator.Current.Key)).GetComponent<ActivityProgressAward>();
                progressAwardList.Add(progressAward);
            }
            else
            {
                progressAward = progressAwardList[enumerator.Current.Key - 1];
            }

            progressAward.lbValue.text = valueData.value.ToString();
            Item item = Item.CreateItem(valueData.itemIndex);

            if (item != null)
            {
                DynamicAtlasMgr.Instance.SetUISprite(progressAward.spIcon, item.info.szIconImage);
            }


            // Segment size comes from the first milestone only. With a maximum of 150 and a first
            // value of 30, rTmpBarValue is 0.2, the width argument is 200, and rTmpTotalProgress
            // is 5 by integer division.
            if (index == 0)
            {
                rTmpBarValue = (float)valueData.value / ActivityMgr.Instance.MaxActivityValue;
                rTmpTotalProgress = ActivityMgr.Instance.MaxActivityValue / valueData.value;
            }
            // Overall progress is passed as a truncated percent, so 0.4 becomes 40.
            SetActivityAwardInfo(progressAward, index, (int)(progress * 100), (int)(1000 * rTmpBarValue), rTmpTotalProgress);
            // The marker's x is the foreground width scaled by value over maximum, computed in
            // floats; width 500, value 60 and maximum 150 give 200.
            progressAward.transform.localPosition = Vector3.right * actValueProgress.foregroundWidget.width * valueData.value / ActivityMgr.Instance.MaxActivityValue;
            // Task state per milestone, as the branches below read it: 2 means claimed, 1 means
            // claimable, and anything else means not reached.
            int stateVal = Player.me.GetTaskValue(ActivityMgr.Instance.GetTaskGroupId(), valueData.id);
            bool getted = (stateVal == 2);
            if (getted)
            {
                progressAward.completeObj.SetActive(false);
            }
            else
            {
                bool getAble = (stateVal == 1);
                if (getAble)
                {
                    // Renaming the marker changes what OnClickEvent does with its click:
                    // getValueAward_ claims the reward, and showValueAward_ shows the reward tip.
                    progressAward.name = string.Format("getValueAward_{0}", enumerator.Current.Key);
                    if (!findGet)
                    {
                        findGet = true;
                    }
                }
                else
                {
                    progressAward.name = string.Format("showValueAward_{0}", enumerator.Current.Key);
                }
                progressAward.completeObj.SetActive(getAble);
                // The sound plays once for each claimable marker on every redraw.
                if(progressAward.completeObj.activeSelf)
                {
                    ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PlayAudioById(4070);
                }
            }
            // Claimed markers show the claimed object and a gray icon; all others show a white
            // icon.
            progressAward.gettedObj.SetActive(getted);
            if (getted)
            {
                progressAward.spIcon.color = UIHelper.GrayColor;
            }
            else
            {
                progressAward.spIcon.color = Color.white;
            }
            index++;
        }
        // Broadcasts whether any milestone is currently claimable.
        Messenger<bool>.Broadcast("Key_Msg_ActivityNotice", findGet);
    }

    /// <summary>
    /// 活动值刻度的显示
    /// </summary>
    /// <param name="rAward"></param>
    void SetActivityAwardInfo(ActivityProgressAward rAward, int index, int progress,int rWidth,int rTotalProgress)
    {
        ///- 根据总的进度算出每份
        float linePro = 1.0f / rTotalProgress*100;
        ///- 根据当前进度算出显示多少份
        int currentCount = (int)(progress / linePro);
        ///- 剩余的进度
        float subPro = progress % linePro;
        ///- 根据剩余的进度算出血条的Value
        float rBarValue = subPro / linePro;

        // Each segment covers an equal share sized by the first milestone. With rTotalProgress 5,
        // linePro is 20, and progress 50 gives currentCount 2 and rBarValue 0.5. Segments 0 and 1
        // are therefore full, segment 2 is half full, and later ones stay empty.
        rAward.SetBarSpriteWidth(rWidth, index == 0);
        if (index < currentCount)
        {
            rAward.SetBarValue(1);
            return;
        }
        if (index == currentCount)
        {
            rAward.SetBarValue(rBarValue);
            return;
        }

        rAward.SetBarValue(0);
        
    }

    void InitInfoList(List<ActivityInfo> showList)
    {
        List<Transform> allChildren = infoGrid.GetChildList();
        // All rows are hidden first, so only activities that pass CheckCurrWeekOfDay end up
        // visible.
        infoGrid.ActiveChildren(false);
        for (int i = 0; i < showList.Count; i++)
        {
            ActivityInfo info = showList[i];
            if(info.CheckCurrWeekOfDay)
            {

                GameObject go = null;
                // Rows are named actInfo_id, the form that OnClickEvent and the go case rely on.
                go = infoGrid.AddChildFromTemplate(infoTemp, string.Format("actInfo_{0}", info.mActId), false);
                go.GetComponent<UIActivityItem>().Init(info);
                go.SetActive(true);
            }
        }
        infoGrid.Reposition();
        // After the relayout, the enclosing scroll view is reset to its start position.
        NGUITools.FindInParents<UIScrollView>(infoGrid.gameObject).ResetPosition();
    }

    /// <summary>
    /// 右边的活动图标
    /// </summary>
    /// <param name="showList"></param>
    void InitRightInfoList(List<ActivityInfo> showList)
    {
        List<Transform> allChildren = rightGrid.GetChildList();
        rightGrid.ActiveChildren(false);
        for (int i = 0; i < showList.Count; i++)
        {
            ActivityInfo info = showList[i];
            System.DateTime startTime = GameUtils.UnixTimeToDateTime(GameUtils.GetTime());
            Debug.Log(startTime.ToString() + "  " + info.mActName + "  " + info.mTimeType + "  " + info.mTimeParam1 + "  " + info.mTimeParam2);

            // Activities whose CheckTimeLost is -1 get no icon on the right.
            if (info.CheckTimeLost != -1)
            {
                GameObject go = null;
                go = rightGrid.AddChildFromTemplate(rightTemp.gameObject, string.Format("actInfo_{0}", info.mActId), false);
                go.GetComponent<UIActivityItem>().SimpleInit(info);
                go.SetActive(true);
            }
        }
        rightGrid.Reposition();
        NGUITools.FindInParents<UIScrollView>(rightGrid.gameObject).ResetPosition();
    }
    #endregion

    #region sweep
    public void OnClickSweep(GameObject obj)
    {
        // The button name carries the activity id after the underscore.
        string[] sArray = obj.name.Split('_');
        int actId = int.Parse(sArray[1]);
        ActivityInfo data = ActivityMgr.Instance.GetActivityInfo(actId);
        if (data != null)
        {
            // Sweeping requires a positive sweep level at or below the player's level and at least
            // one task id.
            if (data.mSweepLvl > 0 && data.mSweepLvl <= Player.me.GetLevel() && data.mTaskIdList.Count > 0)
            {
                int taskNum = 0;
                // taskNum becomes the first positive task value in the list and is used as the
                // number of available runs. If every value is 0 or less, no prompt opens.
                for (int i = 0; i < data.mTaskIdList.Count; i++)
                {
                    taskNum = Player.me.GetTaskValue(data.mTaskGroup, data.mTaskIdList[i]);
                    if (taskNum > 0)
                        break;
                }
                if (taskNum > 0)
                {
                    // The id is saved so that DoSweep acts on this activity when a prompt button
                    // is pressed.
                    mCurActId = actId;
                    if (SweepCostItem == null)
                    {
                        SweepCostItem = UIPropItemMgr.Instance.GetPropItem(mMainAct, SweepCostItemAnchor, Vector3.zero, "item", "NGUI");
                        SweepCostItem.FastSetClickDefault(null);
                    }
                    Item propItem = Item.CreateItem(data.mSweepCostItem.itemIndex);
                    propItem.count = (ushort)ItemManager.instance.GetItemNumInBag(data.mSweepCostItem.itemIndex);
                    SweepCostItem.Init(propItem, 0, 3, null);
                    // The single-run cost shows the item when the bag holds enough for one run,
                    // and the currency otherwise.
                    if (propItem.count >= data.mSweepCostItem.materialNum)
                    {
                        DynamicAtlasMgr.Instance.SetUISprite(OnceCostSpr, propItem.info.szIconImage);
                        OnceCostNumLabel.text = data.mSweepCostItem.materialNum.ToString();
                    }
                    else
                    {
                        DynamicAtlasMgr.Instance.SetUISprite(OnceCostSpr, UIHelper.GetEC_IconName(UIHelper.RewardType2CurrencyType(data.mSweepCurrency.materialType)), UIManager.ms_uicommon_atlas);
                        OnceCostNumLabel.text = data.mSweepCurrency.materialNum.ToString();
                    }

                    // For the sweep-all cost, take a cost of 2 per run, 3 runs and 5 in the bag.
                    // Since 5 is below 6 but at least 2, canSweepNum is 2, the item part is 4, and
                    // currency covers the 1 remaining run.
                    if (propItem.count >= data.mSweepCostItem.materialNum * taskNum)
                    {
                        DynamicAtlasMgr.Instance.SetUISprite(AllCostSpr1, propItem.info.szIconImage);
                        AllCostNumLabel1.text = (data.mSweepCostItem.materialNum * taskNum).ToString();
                        AllCostSpr2.gameObject.SetActive(false);
                    }
                    else if (propItem.count >= data.mSweepCostItem.materialNum)
                    {
                        int canSweepNum = propItem.count / data.mSweepCostItem.materialNum;
                        DynamicAtlasMgr.Instance.SetUISprite(AllCostSpr1, propItem.info.szIconImage);
                        AllCostNumLabel1.text = (data.mSweepCostItem.materialNum * canSweepNum).ToString();
                        AllCostSpr2.gameObject.SetActive(true);
                        DynamicAtlasMgr.Instance.SetUISprite(AllCostSpr2, UIHelper.GetEC_IconName(UIHelper.RewardType2CurrencyType(data.mSweepCurrency.materialType)), UIManager.ms_uicommon_atlas);
                        AllCostNumLabel2.text = (data.mSweepCurrency.materialNum * (taskNum - canSweepNum)).ToString();
                    }
                    else
                    {
                        DynamicAtlasMgr.Instance.SetUISprite(AllCostSpr1, UIHelper.GetEC_IconName(UIHelper.RewardType2CurrencyType(data.mSweepCurrency.materialType)), UIManager.ms_uicommon_atlas);
                        AllCostNumLabel1.text = (data.mSweepCurrency.materialNum * taskNum).ToString();
                        AllCostSpr2.gameObject.SetActive(false);
                    }

                    // The text is filled with the per-run item cost, the item name colored by
                    // quality, the currency sprite, the per-run currency cost and taskNum.
                    SweepContentLabel.text = string.Format("[572508]每次掃蕩消耗[ac0909]{0}[-]張{1}或者{2}[ac0909]{3}[-]\n今日剩餘活動次數[53a106]{4}[-][-]",
                                                            data.mSweepCostItem.materialNum,
                                                            ItemManager.GetColorStr(propItem.info.szName, propItem.info.mPropQuality),
                                                             UIHelper.GetMoneyLableSprite(data.mSweepCurrency.materialType),
                                                            data.mSweepCurrency.materialNum,
                                                            taskNum);
                    SweepTipsObj.SetActive(true);
                }
            }
        }
    }

    void DoSweep(bool once)
    {
        // Repeats OnClickSweep's level, task-list and run-count checks with current values.
        ActivityInfo data = ActivityMgr.Instance.GetActivityInfo(mCurActId);
        if (data != null)
        {
            if (data.mSweepLvl > 0 && data.mSweepLvl <= Player.me.GetLevel() && data.mTaskIdList.Count > 0)
            {
                int taskNum = 0;
                for (int i = 0; i < data.mTaskIdList.Count; i++)
                {
                    taskNum = Player.me.GetTaskValue(data.mTaskGroup, data.mTaskIdList[i]);
                    if (taskNum > 0)
                        break;
                }
                if (taskNum > 0)
                {
                    int itemNum = ItemManager.instance.GetItemNumInBag(data.mSweepCostItem.itemIndex);
                    // Once forces a single run; otherwise all taskNum runs are requested.
                    taskNum = (once ? 1 : taskNum);
                    // When the bag holds enough items for every requested run, the request goes
                    // out directly.
                    if (itemNum >= taskNum * data.mSweepCostItem.materialNum)
                    {
                        Networking.RemoteProcedureCall.CallServerScript("ActivityManagerCmd", new object[] { mCurActId, "SweepGame",  taskNum });
                    }
                    else
                    {
                        // Otherwise, currency must pay for the runs the items can't cover. With 3
                        // runs, a cost of 2 and 5 in the bag, items cover 5/2 = 2 runs, so diff is
                        // 1 and the currency needed is one per-run price.
                        int diff= taskNum - itemNum/data.mSweepCostItem.materialNum;

                        int neecEcNum =diff* data.mSweepCurrency.materialNum;
                        eCurrencyType ectype = UIHelper.RewardType2CurrencyType(data.mSweepCurrency.materialType);
                        int hasEcNum = Player.me.GetMyECNum((int)ectype);
                        if (hasEcNum >= neecEcNum)
                        {
                            // The request is the same as on the item-only path, carrying the run
                            // count.
                            Networking.RemoteProcedureCall.CallServerScript("ActivityManagerCmd", new object[] { mCurActId, "SweepGame", taskNum});
                        }
                        else
                        {
                            UIManager.Instance.ShowEcNumNotEnough(ectype, "");
                        }
                    }
                }
            }
        }
        // The prompt closes after every outcome, including failed checks and an unknown id.
        SweepTipsObj.SetActive(false);
    }
    #endregion
}
