/*
 * Drives one row of the activity list. Init, or the lighter SimpleInit, fills the row's labels,
 * state objects, title badges and buttons from an ActivityInfo and stores its id in mActId. While
 * enabled, the row listens for red-dot broadcasts and task value changes, and a change to one of
 * the activity's tasks re-runs Init so the sweep and add-times buttons follow the player's
 * progress. Clicks arrive as underscore-separated strings through OnClickEvent. They either jump
 * into the activity or open a dialog for buying extra attempts, whose confirmation is sent to the
 * server.
 */
using Networking;
using UnityEngine;
using System;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIActivityItem : MonoBehaviour
{
    public UIMainGeneralItem titleTemp;

    public UILabel activityName;

    public UISprite activityBg;

    public UILabel activityTimes;

    public UILabel activityValue;

    public UILabel lastTime;

    public UILabel openTime;

    public UIButton SweepBtn;

    public GameObject openObj;

    public GameObject notOpenObj;

    public GameObject TipGO;

    public GameObject FinishGO;

    public GameObject AddTimeObj;

    public UIGrid titleGrid;

    public GameObject newexpobj;

    /// <summary>
    /// Id of the activity last passed to Init or SimpleInit. It stays 0 until then, and
    /// OnTaskValueChange and ShowAddTimeUI ignore a value that is not above 0.
    /// </summary>
    private int mActId;

    /// <summary>
    /// Listeners are paired with OnDisable, so a hidden row stops reacting to broadcasts.
    /// </summary>
    private void OnEnable()
    {
        Messenger<int, bool>.AddListener("SetActivityRedNootice", ShowTipGO);
        Messenger<int, int>.AddListener("Key_TaskValueChange", OnTaskValueChange);
    }

    private void OnDisable()
    {
        Messenger<int, bool>.RemoveListener("SetActivityRedNootice", ShowTipGO);
        Messenger<int, int>.RemoveListener("Key_TaskValueChange", OnTaskValueChange);
    }

    /// <summary>
    /// Only the row whose activity id matches the broadcast changes its red dot. TipGO may be
    /// unassigned, hence the null check.
    /// </summary>
    private void ShowTipGO(int rActivityID, bool rShowOrHide)
    {
        if (rActivityID == mActId && TipGO != null)
        {
            TipGO.SetActive(rShowOrHide);
        }
    }

    /// <summary>
    /// Fills only the name, the time text and the titleTemp status badge, without touching buttons
    /// or state objects.
    /// </summary>
    public void SimpleInit(ActivityInfo info)
    {
        mActId = info.mActId;
        activityName.text = info.mActName;
        openTime.text = ActivityMgr.Instance.ParseTimeParam(info);
        GameUtils.UnixTimeToDateTime(GameUtils.GetTime());
        // CheckTimeLost picks the badge. 1 shows the running text and icon, 2 the starting-soon
        // text, and 0 hides the icon with the not-started text. -1 logs an error and leaves the
        // badge unchanged, and any other value also leaves it as it was.
        int checkTimeLost = info.CheckTimeLost;
        if (checkTimeLost == 1)
        {
            titleTemp.mIcon.gameObject.SetActive(true);
            titleTemp.mDes.text = "進行中";
            titleTemp.mIcon.spriteName = "hd_15";
        }
        else if (checkTimeLost == 2)
        {
            titleTemp.mIcon.gameObject.SetActive(true);
            titleTemp.mDes.text = "即將開始";
            titleTemp.mIcon.spriteName = "hd_14";
        }
        else if (checkTimeLost == 0)
        {
            titleTemp.mIcon.gameObject.SetActive(false);
            titleTemp.mDes.text = "未開始";
            titleTemp.mIcon.spriteName = "hd_13";
        }
        else if (checkTimeLost == -1)
        {
            Debug.LogError("活動狀態有錯誤");
        }
    }

    /// <summary>
    /// Full refresh of the row. It is also re-entered from OnTaskValueChange, so each visual here
    /// is set from info rather than carried over from a previous call.
    /// </summary>
    public void Init(ActivityInfo info)
    {
        TipGO.SetActive(ActivityMgr.Instance.CanShowRedNotice(info.mActId));
        int level = Player.me.GetLevel();
        mActId = info.mActId;
        openObj.SetActive(true);
        notOpenObj.SetActive(false);
        if (level >= info.mLvlLimit.nMin && level <= info.mLvlLimit.nMax)
        {
            openObj.SetActive(true);
            notOpenObj.SetActive(false);
        }
        // Players from 50 levels below the minimum up to one level below it see the locked label
        // with the required level; e.g. nMin 60 covers levels 10 to 59. Lower or higher levels
        // keep the open state set above.
        if (info.mLvlLimit.nMin - 50 <= level && level < info.mLvlLimit.nMin)
        {
            openObj.SetActive(false);
            notOpenObj.SetActive(true);
            notOpenObj.GetComponent<UILabel>().text = string.Format(StringsMgr.GetString("C_OPENBYLEVEL"), info.mLvlLimit.nMin);
        }
        FinishGO.SetActive(info.isFinish);
        activityName.text = info.mActName;
        activityBg.spriteName = info.mActImg;
        activityTimes.text = info.formatMaxTimesDesc;
        activityValue.text = info.mActiveValue.ToString();
        RefreshSweepBtn(info);
        lastTime.text = ActivityMgr.Instance.ParseDayParam(info);
        // Previous titles are hidden before the loop fills one clone of titleTemp, named by its
        // index, per entry in mTitles.
        titleGrid.ActiveChildren(false);
        for (int i = 0; i < info.mTitles.Length; i++)
        {
            GameObject titleObj = titleGrid.AddChildFromTemplate(titleTemp.gameObject, i.ToString(), false);
            SetTitleItem(titleObj.GetComponent<UIMainGeneralItem>(), info.mTitles[i]);
        }
        if (newexpobj != null)
        {
            newexpobj.SetActive(info.checkshowNewIcon);
        }
        // repositionNow asks the grid to lay out the newly filled titles.
        titleGrid.repositionNow = true;
        BtnDisplayControl(info);
        // Must come after BtnDisplayControl and the FinishGO update, because it reads their active
        // state. The red-dot container shows only when neither the add-times button nor the
        // finished mark is visible.
        TipGO.transform.parent.gameObject.SetActive(!AddTimeObj.activeSelf && !FinishGO.activeSelf);
    }

    /// <summary>
    /// Sweep applies only to always-open activities that have tasks and a positive sweep level.
    /// Every other case hides SweepBtn, and activities that are not always-open also get the normal
    /// time text.
    /// </summary>
    private void RefreshSweepBtn(ActivityInfo info)
    {
        if (info.mTimeType == eActTimeType.allways)
        {
            if (info.mTaskIdList.Count > 0)
            {
                if (info.mSweepLvl > 0)
                {
                    // Below the sweep level, the time label shows the level needed instead; e.g.
                    // mSweepLvl 40 at level 30 gives "40級" with the sweep prompt.
                    if (info.mSweepLvl > Player.me.GetLevel())
                    {
                        openTime.text = string.Format("{0}級\n開啟掃蕩", info.mSweepLvl);
                        if (SweepBtn != null)
                        {
                            SweepBtn.gameObject.SetActive(false);
                        }
                        return;
                    }
                    bool canSweep = false;
                    // The button appears as soon as any task has a value above 0. E.g. values 0
                    // then 3 stop at the second task with canSweep true, and the time text is then
                    // cleared.
                    for (int i = 0; i < info.mTaskIdList.Count; i++)
                    {
                        int taskValue = Player.me.GetTaskValue(info.mTaskGroup, info.mTaskIdList[i]);
                        canSweep = (taskValue > 0);
                        if (canSweep)
                        {
                            break;
                        }
                    }
                    if (SweepBtn != null)
                    {
                        SweepBtn.gameObject.SetActive(canSweep);
                    }
                    openTime.text = (canSweep ? "" : ActivityMgr.Instance.ParseTimeParam(info));
                    return;
                }
                else if (SweepBtn != null)
                {
                    SweepBtn.gameObject.SetActive(false);
                    return;
                }
            }
            else if (SweepBtn != null)
            {
                SweepBtn.gameObject.SetActive(false);
                return;
            }
        }
        else
        {
            if (SweepBtn != null)
            {
                SweepBtn.gameObject.SetActive(false);
            }
            openTime.text = ActivityMgr.Instance.ParseTimeParam(info);
        }
    }

    private void SetTitleItem(UIMainGeneralItem item, ActivityTitleData arg)
    {
        item.mDes.text = arg.titleName;
        item.mIcon.spriteName = arg.titleSp;
    }

    /// <summary>
    /// arg is split on '_' and only its first part is read. "go" opens the activity and reports the
    /// visit to ActivityMgr with ModifyNewIcon as callback, "addTimeBtn" opens the buy-times
    /// dialog, and anything else is ignored.
    /// </summary>
    public void OnClickEvent(string arg)
    {
        string[] argParts = arg.Split('_');
        string prefix;
        if ((prefix = argParts[0]) != null)
        {
            if (!(prefix == "go") && !(prefix == "addTimeBtn"))
            {
                return;
            }
            if (prefix != "go")
            {
                ShowAddTimeUI();
                return;
            }
            ParseClickEvent(mActId);
            ActivityMgr.Instance.OnActivityExperience(ActivityMgr.TaskGroupId, mActId, ModifyNewIcon);
        }
    }

    /// <summary>
    /// Looks the activity up again by id, so the click uses the manager's current data; an unknown
    /// id does nothing.
    /// </summary>
    private void ParseClickEvent(int actId)
    {
        ActivityInfo activityInfo = ActivityMgr.Instance.GetActivityInfo(actId);
        if (activityInfo != null)
        {
            ActivityMgr.ParseClickEvent(activityInfo.mSignType, activityInfo.mSignInfo, "UIActivity", activityInfo);
        }
    }

    /// <summary>
    /// Passed as the callback from OnClickEvent to hide the new-experience marker.
    /// </summary>
    public void ModifyNewIcon()
    {
        if (newexpobj != null)
        {
            newexpobj.SetActive(false);
        }
    }

    /// <summary>
    /// The add-times button shows only when all of these hold: the activity allows extra attempts,
    /// it has exactly one task, and that task's value is 0. If the activity has a function type, a
    /// MaterialVip entry must also exist for it; a function type of 0 skips that check.
    /// </summary>
    private void BtnDisplayControl(ActivityInfo info)
    {
        bool showAddTimes = false;
        if (info.mCanAddTimes)
        {
            if (info.mTaskIdList.Count == 1)
            {
                int taskValue = Player.me.GetTaskValue(info.mTaskGroup, info.mTaskIdList[0]);
                showAddTimes = (taskValue == 0);
            }
            if (showAddTimes)
            {
                int functionType = ActivityMgr.Instance.GetFunctionType(info.mActId);
                if (functionType != 0)
                {
                    MaterialVip materialVip;
                    showAddTimes = UIMaterialInfo.Instance.TryGetMaterialVip(functionType, out materialVip);
                }
            }
        }
        AddTimeObj.gameObject.SetActive(showAddTimes);
    }

    /// <summary>
    /// Ignores changes before mActId is set or when AddTimeObj is missing. Otherwise, any task in
    /// the activity's group and task list triggers a full Init. The loop does not break, so a task
    /// id listed twice refreshes twice.
    /// </summary>
    private void OnTaskValueChange(int groupId, int taskId)
    {
        if (mActId > 0 && AddTimeObj)
        {
            ActivityInfo activityInfo = ActivityMgr.Instance.GetActivityInfo(mActId);
            if (activityInfo != null && activityInfo.mTaskGroup == groupId)
            {
                for (int i = 0; i < activityInfo.mTaskIdList.Count; i++)
                {
                    if (activityInfo.mTaskIdList[i] == taskId)
                    {
                        Init(activityInfo);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Builds the data for the UIBuyTimes dialog from the activity's MaterialVip entry. It does
    /// nothing if the function type is 0 or no entry exists.
    /// </summary>
    private void ShowAddTimeUI()
    {
        if (mActId > 0)
        {
            ActivityInfo activityInfo = ActivityMgr.Instance.GetActivityInfo(mActId);
            int functionType = ActivityMgr.Instance.GetFunctionType(mActId);
            if (functionType != 0)
            {
                MaterialVip materialVip;
                if (UIMaterialInfo.Instance.TryGetMaterialVip(functionType, out materialVip))
                {
                    UIBuyTimesData uIBuyTimesData = new UIBuyTimesData();
                    uIBuyTimesData.current = default(BuyTimesData);
                    uIBuyTimesData.current.cost = materialVip.cost;
                    uIBuyTimesData.current.costType = materialVip.type;
                    // Remaining purchases are the allowed count minus those already bought; e.g. 5
                    // allowed and 2 bought gives 3.
                    uIBuyTimesData.current.times = UIMaterialInfo.Instance.GetCanBuyCount(functionType) - UIMaterialInfo.Instance.GetBuyCount(functionType);
                    uIBuyTimesData.self = default(BuyVipData);
                    uIBuyTimesData.self.count = UIMaterialInfo.Instance.GetCanBuyCount(functionType);
                    uIBuyTimesData.self.vipLevel = Player.me.vipLevel;
                    uIBuyTimesData.next = default(BuyVipData);
                    // The next VIP tier fills the preview, and vipLevel -1 marks that there is
                    // none. materialVip is reused as the out variable only after its cost and type
                    // have been read.
                    if (UIMaterialInfo.Instance.GetNextVipData(functionType, out materialVip))
                    {
                        uIBuyTimesData.next.count = materialVip.times;
                        uIBuyTimesData.next.vipLevel = materialVip.vipLevel;
                    }
                    else
                    {
                        uIBuyTimesData.next.vipLevel = -1;
                    }
                    // Confirming sends an "ApplyBuyTimes" request for this function type to the
                    // server script. The lambda captures functionType.
                    uIBuyTimesData.onClickSureBtn = () =>
                    {
                        RemoteProcedureCall.CallServerScript("RequestMaterialCmd", new object[] { "ApplyBuyTimes", functionType });
                    };
                    UIManager.Instance.OpenUI("UIBuyTimes", uIBuyTimesData, "");
                }
            }
        }
    }
}
