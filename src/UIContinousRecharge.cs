/*
 * Drives the window for a multi-day recharge activity, which has three areas. A right grid shows
 * the cumulative rewards by day, a middle panel shows today's recharge tiers, and a left panel
 * shows the final cumulative reward with its model and the time left. Each area reads player task
 * values in group TASKGROUPID and the tables loaded into ContinousRechargeSetting for the
 * activity's award id. OpenWindow draws all three areas and subscribes to task changes, which
 * redraw only the affected areas; CloseWindow unsubscribes. Buttons are renamed with an action and
 * an index, and OnClickEvent and ToggleChange split those names on '_' to send server calls or
 * switch the tier shown.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class UIContinousRecharge : UIBase {
    /// <summary>
    /// TSK_COUNT holds the progress compared with a row's day count, and TSK_COUNT + day holds that
    /// day's claim state. TSK_TODAYCHARGE holds today's recharged amount, and TSK_TODAYCHARGE_STATE
    /// holds one state per tier.
    /// </summary>
    public static int TASKGROUPID = 4421;
    public static int TSK_COUNT = 500;
    public static int TSK_TODAYCHARGE = 531;
    public static int[] TSK_TODAYCHARGE_STATE = { 532,533,534 };

    public UILabel labLeftDesc;
    public UILabel lebLeftProgress;
    public UITexture mModelText;
    public UILabel labLeftTime;
    public UILabel leftBtnLab;
    public UIAddModelWithEffect uiModel;

    public UIToggle[] mToggles;
    public GameObject middleBtnObj;
    public UIPropItem[] mMiddleRewards;
    public UILabel middleDescLab;
    public GameObject finishGeted;
    public UILabel middleBtnLab;
    /// <summary>
    /// The tier shown in the middle panel; it is kept between redraws so that ShowMiddle selects it
    /// again.
    /// </summary>
    private int nSelectIndex = 0;

    public UIGrid mGrid;
    public ContinueItem tempItem;

    public override void OpenWindow(UIFont font, UIInfo info)
    {
        base.OpenWindow(font, info);
        ShowRightPage();
        ShowMiddle();
        ShowLeft();
        // Removed in CloseWindow; without that, the handler would still run after the window
        // closes.
        Messenger<int, int>.AddListener("Key_TaskValueChange", OnTaskValueChange);
    }

    private void OnTaskValueChange(int groupId, int taskId)
    {
        if (groupId != TASKGROUPID)
            return;

        // Task 503, a day state, falls in 500..530 and redraws the right and left areas. Task 532
        // falls in 531..534 and redraws the middle. Any other id in the group redraws left and
        // right.
        if (taskId < TSK_TODAYCHARGE && taskId >= TSK_COUNT)
        {
            // 右側
            ShowRightPage();
            ShowLeft();
            return;
        }

        if (taskId <= TSK_TODAYCHARGE_STATE[TSK_TODAYCHARGE_STATE.Length - 1]
            && taskId >= TSK_TODAYCHARGE)
        {
            // 中間
            ShowMiddle();
            return;
        }

        // 左側
        ShowLeft();
        ShowRightPage();
    }

    private void ShowRightPage()
    {
        int awardId = UIHelper.GetAwardId((int)CommonValue.ActivityType.Continous, 4);
        Dictionary<int, ContinousRechargeSetting.ContinousRechargeInfo> mList = Singleton<ContinousRechargeSetting>.Instance.GetTotalRechargeList(awardId);

        // Hides the existing rows first. Rows are then added from the template in the dictionary's
        // enumeration order and named 0, 1, 2 and so on.
        mGrid.ShowChildren(false);

        if (mList != null)
        {
            IEnumerator<ContinousRechargeSetting.ContinousRechargeInfo> data = mList.Values.GetEnumerator();
            int k = 0;
            while (data.MoveNext())
            {
                GameObject obj = mGrid.AddChildFromTemplate(tempItem.gameObject, k.ToString(), false);
                ContinueItem script = obj.GetComponent<ContinueItem>();
                script.OnInit(data.Current);
                obj.gameObject.SetActive(true);
                ++k;
            }
        }
        mGrid.Reposition();
    }

    private int GetToday()
    {
        // Returns a 1-based day number that counts whole 24-hour spans. A start at 20:00 and a
        // current time of 19:00 the next day give 0 spans, so day 1.
        DateTime timeDate1 = GameUtils.UnixTimeToDateTime(UIHelper.GetActBeginTime((int)CommonValue.ActivityType.Continous, 4));
        int timespan = GameUtils.UnixTimeToDateTime(GameUtils.GetTime()).Subtract(timeDate1).Days + 1;
        return timespan;
    }

    private bool showTomorrow = true;
    private void ShowMiddle()
    {
        showTomorrow = true;

        int day = GetToday();
        int state, i;
        // The middle area previews tomorrow's rewards only when the state of every tier is Done.
        for (i = 0; i < TSK_TODAYCHARGE_STATE.Length; i++)
        {
            state = Player.me.GetTaskValue(TASKGROUPID, TSK_TODAYCHARGE_STATE[i]);
            if (state != (int)CommonValue.RecordState.Done)
            {
                showTomorrow = false;
                break;
            }
        }

        if (showTomorrow)
        {
            day += 1;
        }

        int awardId = UIHelper.GetAwardId((int)CommonValue.ActivityType.Continous, 4);
        List<ContinousRechargeSetting.ContinousRechargeInfo> todayInfo = Singleton<ContinousRechargeSetting>.Instance.GetTodayListByDay(awardId, day);

        // If tomorrow has no rows, it falls back to today's already-claimed tiers. With no rows
        // for today either, it only logs an error and leaves the toggles as they were.
        if (todayInfo.Count == 0)
        {
            if (showTomorrow)
            {
                //赠送的是今天的东西
                showTomorrow = false;
                day -= 1;
            }
            else
            {
                Debug.LogError("活動未開啟或已結束：" + day);
            }

        }

        Dictionary<int, List<CommonMaterialData>> todayData = Singleton<ContinousRechargeSetting>.Instance.GetTodayChargeItemData(awardId, day);

        i = 0;
        var eData = todayData.Keys.GetEnumerator();
        while (eData.MoveNext())
        {
            UIMainGeneralItem item = mToggles[i].GetComponent<UIMainGeneralItem>();
            item.mDes.text = string.Format("累計{0}元寶", eData.Current);
            // ToggleChange parses this TabBtn_money_index_day format; mToggles and
            // TSK_TODAYCHARGE_STATE need at least as many entries as there are tiers.
            item.name = string.Format("TabBtn_{0}_{1}_{2}", eData.Current, i, day);

            state = Player.me.GetTaskValue(TASKGROUPID, TSK_TODAYCHARGE_STATE[i]);
            // The badge shows only on a tier that can be claimed.
            item.mExtSpr.gameObject.SetActive(state == (int)CommonValue.RecordState.CanReceive);
            ++i;
        }

        middleBtnObj.SetActive(true);
        // Forcing the toggle on fires ToggleChange, which fills the rewards and the bottom button
        // for the selected tier.
        mToggles[nSelectIndex].ForceChangeValue(true);
    }

    private void ShowItemsByMoney(int money, int index, int nDay)
    {
        nSelectIndex = index;
        int awardId = UIHelper.GetAwardId((int)CommonValue.ActivityType.Continous, 4);
        Dictionary<int, List<CommonMaterialData>> todayData = Singleton<ContinousRechargeSetting>.Instance.GetTodayChargeItemData(awardId, nDay);
        if (todayData.ContainsKey(money))
        {
            List<CommonMaterialData> item = todayData[money];
            // Fills slots up to the smaller count and hides the rest; 2 rewards and 4 slots show
            // slots 0 and 1 and hide 2 and 3.
            for (int i = 0; i < item.Count && i < mMiddleRewards.Length; i++)
            {
                mMiddleRewards[i].Init(item[i], 3);
                mMiddleRewards[i].FastSetClickDefault(null);
                mMiddleRewards[i].gameObject.SetActive(true);
            }
            for (int i = item.Count; i < mMiddleRewards.Length; i++)
            {
                mMiddleRewards[i].gameObject.SetActive(false);
            }
        }
        else
        {
            Debug.LogError("Pls check your money !" + money);
        }

        ShowMiddleBottomInfo(index);
    }

    private void ShowMiddleBottomInfo(int index)
    {
        // A preview of tomorrow has nothing to claim, so the button is hidden.
        if (showTomorrow)
        {
            finishGeted.SetActive(true);
            middleDescLab.text = "明日獎勵預覽";
            middleBtnLab.transform.parent.gameObject.SetActive(false);
            return;
        }
        finishGeted.SetActive(false);
        middleBtnLab.transform.parent.gameObject.SetActive(true);
        // index is the 0-based tier position and picks that tier's state task; index 1 reads 533.
        int state = Player.me.GetTaskValue(TASKGROUPID, TSK_TODAYCHARGE_STATE[index]);
        int nTodayChargeValue = Player.me.GetTaskValue(TASKGROUPID, TSK_TODAYCHARGE);
        middleDescLab.text = string.Format("今日已儲值{0}元寶", nTodayChargeValue);

        switch (state)
        {
            case 0:// 去儲值
                middleBtnLab.text = "去儲值";
                middleBtnLab.transform.parent.name = "GotoRecharge";
                middleBtnLab.color = Color.white;
                middleBtnLab.transform.parent.GetComponent<UIMainGeneralItem>().mIcon.color = Color.white;
                break;
            case 1:// 可領取
                middleBtnLab.color = Color.white;
                middleDescLab.text = string.Format("今日已儲值{0}元寶", nTodayChargeValue);
                middleBtnLab.text = "領取";
                // OnClickEvent reads the index back from this name and sends index + 1.
                middleBtnLab.transform.parent.name = "GetTodayReward_" + index;
                middleBtnLab.transform.parent.GetComponent<UIMainGeneralItem>().mIcon.color = Color.white;
                break;
            case 2:// 已領取
                middleDescLab.text = string.Format("今日已儲值{0}元寶", nTodayChargeValue);
                middleBtnLab.text = "已領取";
                // No click case matches this name, so pressing the button does nothing here.
                middleBtnLab.transform.parent.name = "NoTodayReward_" + index;
                middleBtnLab.transform.parent.GetComponent<UIMainGeneralItem>().mIcon.color = UIHelper.GrayColor;
                break;
        }
    }

    private void ShowLeft()
    {
        int awardId = UIHelper.GetAwardId((int)CommonValue.ActivityType.Continous, 4);
        Dictionary<int, ContinousRechargeSetting.ContinousRechargeInfo> mList = Singleton<ContinousRechargeSetting>.Instance.GetTotalRechargeList(awardId);
        List<ContinousRechargeSetting.ContinousRechargeInfo> valueList = mList.AsList();
        int curProgress = Player.me.GetTaskValue(TASKGROUPID, TSK_COUNT);
        // The last cumulative row counts as the final reward, so the list must not be empty.
        ContinousRechargeSetting.ContinousRechargeInfo rewardInfo = valueList[valueList.Count - 1];
        labLeftDesc.text = string.Format("累計{0}天儲值{1}元寶", rewardInfo.nDay, rewardInfo.nMoney);
        lebLeftProgress.text = string.Format("當前進度{0}/{1}", curProgress, rewardInfo.nDay);
        int state = Player.me.GetTaskValue(TASKGROUPID, GetTotalTaskId(rewardInfo.nDay));
        UISprite icon = leftBtnLab.transform.parent.GetComponent<UIMainGeneralItem>().mIcon;
        switch (state)
        {
            case 0:// 未達成
                leftBtnLab.text = "未達成";
                // Unlike the grid rows, this name has no click case, so the button does nothing
                // before the goal is reached.
                leftBtnLab.transform.parent.name = "NoRecharge";
                leftBtnLab.color = Color.white;
                icon.color = UIHelper.GrayColor;
                break;
            case 1://可領取
                leftBtnLab.text = "領取";
                leftBtnLab.transform.parent.name = "GetReward";
                leftBtnLab.color = Color.white;
                icon.color = Color.white;
                break;
            case 2:// 已領取
                leftBtnLab.text = "已領取";
                leftBtnLab.transform.parent.name = "NoReward";
                icon.color = UIHelper.GrayColor;
                break;
        }

        int endTime = UIHelper.GetActEndTime((int)CommonValue.ActivityType.Continous, 4);
        // Seconds until the activity ends; a value of zero or less shows the ended text.
        int nResult = endTime - (int)GameUtils.GetTime();
        if (nResult <= 0)
        {
            labLeftTime.text = "已結束";
        }
        else
        {
            labLeftTime.text = "剩餘時間：" + UIHelper.ChangeTimeSencond(nResult);
        }
        ShowModel(rewardInfo.nDay);
    }

    public void ShowModel(int nDay)
    {
        int awardId = UIHelper.GetAwardId((int)CommonValue.ActivityType.Continous, 4);
        // Nothing is loaded when the surprise table has no row for this award id and day.
        ContinousRechargeSetting.SurpriceRecharge mInfo = Singleton<ContinousRechargeSetting>.Instance.GetSurpriceRecharge(awardId, nDay);
        if (mInfo != null)
        {
            UIAddModelWithEffect.ModelWithEffectData mData = new UIAddModelWithEffect.ModelWithEffectData();
            mData.ModelAbName = mInfo.abName;
            mData.ModelResName = mInfo.resName;
            mData.EffectAbName = mInfo.effectAbName;
            mData.EffectResName = mInfo.effectResName;
            mData.EffectBindObj = mInfo.bindObjName;
            mData.EffectBindOffset = mInfo.bindOffset;
            mData.Pos = UIAddModelWithEffect.eModelDisplayPos.ContinueRecharge;
            mData.ModelTex = mModelText;

            uiModel.LoadModelAndEffect(mData);
        }
    }

    public static int GetTotalTaskId(int day)
    {
        // Day 7 gives task 507.
        return TSK_COUNT + day;
    }

    public override void OnClickEvent(GameObject obj)
    {
        base.OnClickEvent(obj);
        string[] split = obj.name.Split('_');
        // Only the first '_' segment picks the action; for today's reward, split[1] carries the
        // tier index.
        switch (split[0])
        {
            case "GetTodayReward":
                {
                    int nIndex = int.Parse(split[1]);
                    Networking.RemoteProcedureCall.CallServerScript("ContinousChargeCmd",
                        "ApplyGetTodayRewards",
                        nIndex+1);
                }
                break;
            case "GotoRecharge":
                // 去儲值
                {
                    UIManager.Instance.OpenPayUI(this.name);
                }
                break;
            case "GetReward":
                {
                    // ContinueItem sends its row's day, while this call sends a fixed 7.
                    Networking.RemoteProcedureCall.CallServerScript("ContinousChargeCmd",
                        "ApplyGetRewards",
                        7);
                }
                break;
            default:
                break;
        }
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        Messenger<int, int>.RemoveListener("Key_TaskValueChange", OnTaskValueChange);
        // Releases the model that ShowModel loaded.
        uiModel.ReleaseModelAndEffect();
    }

    public void ToggleChange(UIToggle mToggle)
    {
        // Only a toggle being turned on reacts, so turning the previous one off causes no redraw.
        if (mToggle.value)
        {
            string[] split = mToggle.name.Split('_');
            // Expects the TabBtn_money_index_day name set by ShowMiddle; a toggle whose name has
            // no '_' is ignored.
            if (split.Length > 1)
            {
                int money = int.Parse(split[1]);
                int index = int.Parse(split[2]);
                int day = int.Parse(split[3]);
                ShowItemsByMoney(money, index, day);
            }
        }
    }
}
