/*
 * The daily recharge activity page: it works out how many days the activity has run, loads that
 * day's recharge tiers, sorts them by claim state and money and shows one DayRechargeItem per
 * tier. It also shows the player's recharge total and the time left. Button state comes from task
 * values in one task group, read through the static GetState, which item classes also call. The
 * page rebuilds its list when enabled and whenever a task value in that group changes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIDayRecharge : MonoBehaviour
{
    public static readonly int TASK_GROUP = (int)RechargeTask.TaskGroup;
    public static readonly int TSK_TODAYCHARGE = (int)RechargeTask.TodayCharge;

    /// <summary>
    /// Task ids holding each tier's claim state, indexed by a tier's 0-based index; GetState throws
    /// for an index outside 0 to 10.
    /// </summary>
    public static readonly int[] TSK_TODAYCHARGE_STATE = 
    {
        (int)RechargeTask.TodayCharge1,
        (int)RechargeTask.TodayCharge2,
        (int)RechargeTask.TodayCharge3,
        (int)RechargeTask.TodayCharge4,
        (int)RechargeTask.TodayCharge5,
        (int)RechargeTask.TodayCharge6,
        (int)RechargeTask.TodayCharge7,
        (int)RechargeTask.TodayCharge8,
        (int)RechargeTask.TodayCharge9,
        (int)RechargeTask.TodayCharge10,
        (int)RechargeTask.TodayCharge11,
    };

    public UIMainGeneralItem info;
    public UIGrid itemGrid; 
    public GameObject itemTemplate;

    private UITextureContext mTitleTexContext;
    public UITexture mTitleTex;

    private void Awake()
    {
        mTitleTexContext = UIHelper.LoadTex(TextureDefine.TEX_PATH_GCEREMONY + "sd_14", "sd_14", mTitleTex);
        // Subscribed in Awake and removed in OnDestroy, so the list also rebuilds while the page
        // is disabled.
        Messenger<int, int>.AddListener(MessengerKeyDefine.Key_TaskValueChange, OnTaskValueChange);
    }

    private void OnDestroy()
    {
        if (mTitleTexContext != null)
        {
            mTitleTexContext.Release();
        }

        mTitleTexContext = null;

        Messenger<int, int>.RemoveListener(MessengerKeyDefine.Key_TaskValueChange, OnTaskValueChange);
    }

    private void OnEnable()
    {
        Init();
        InitInfo();
    }

    private void OnTaskValueChange(int groupId, int taskId)
    {
        if (groupId != TASK_GROUP)
        {
            return;
        }

        Init();
    }

    private void Init()
    {
        System.DateTime beginTime = GameUtils.UnixTimeToDateTime(UIHelper.GetActBeginTime((int)DCMainType.MINOR_TYPE_ACTIVITY, (int)ActId.DayRecharge));

        System.DateTime now = GameUtils.UnixTimeToDateTime(GameUtils.GetTime());

        //interv day
        System.TimeSpan span = now.Subtract(beginTime);

        // span.Days counts whole days since the start, so one day and five hours in gives 1 and
        // loads the list for day 2.
        if (span.Days > TSK_TODAYCHARGE_STATE.Length)
        {
            return;
        }
        List<GrandceremonySettings.DayRechargeData> data = Singleton<GrandceremonySettings>.Instance.GetDayRechargeList(span.Days + 1);

        if (data == null)
        {
            return;
        }

        //sort
        data.Sort(new RecharDataComp());

        int i = 0;
        for (; i < data.Count; i++)
        {
            // Rows are reused by position, so after sorting each tier takes the next child and is
            // renamed to match.
            DayRechargeItem item = GetItem(i, data[i].index);
            item.Init(data[i].index, data[i]);
        }

        // Any child left over from a longer earlier list is hidden instead of destroyed.
        for(;i < itemGrid.transform.childCount; i++){
            itemGrid.transform.GetChild(i).gameObject.SetActive(false);
        }

        itemGrid.repositionNow = true;
    }

    private void InitInfo()
    {
        int money = GetRechargeMoney();
        info.mDes.text = money.ToString();

        int now = (int)GameUtils.GetTime();
        int end = UIHelper.GetActEndTime((int)DCMainType.MINOR_TYPE_ACTIVITY, (int)ActId.DayRecharge);
        // Remaining seconds are clamped at 0, so an ended activity shows zero time.
        string leftTime = GameUtils.GetChineseTime(Mathf.Max(end - now, 0));
        info.mExtLabel.text = leftTime;
    }

    private DayRechargeItem GetItem(int index, int nId)
    {
        DayRechargeItem item = null;

        if (index < itemGrid.transform.childCount)
        {
            item = itemGrid.transform.GetChild(index).GetComponent<DayRechargeItem>();
            item.gameObject.name = "Item_" + nId;
            item.gameObject.SetActive(true);

        }
        else
        {
            item = UIBase.Instantiate(itemTemplate, itemGrid.transform, "Item_" + nId).GetComponent<DayRechargeItem>();
            item.gameObject.SetActive(true);
        }

        return item;
    }

    public static int GetState(int nType)
    {
        // nType selects the tier's task id from TSK_TODAYCHARGE_STATE; its task value is the
        // BtnState value for that tier.
        int subId = TSK_TODAYCHARGE_STATE[nType];
        return Player.me.GetTaskValue(TASK_GROUP, subId);
    }

    public static int GetRechargeMoney()
    {
        return Player.me.GetTaskValue(TASK_GROUP, TSK_TODAYCHARGE);
    }


    /// <summary>
    /// Tiers not yet claimed (state 0 or 1) sort by money among themselves, and claimed tiers go
    /// after them. For example, tiers with state 0 at money 100 and state 1 at money 50 sort by
    /// money, giving 50 first; a tier with state 2 compares 2 against 0, returns 1 and moves after.
    /// </summary>
    private class RecharDataComp : IComparer<GrandceremonySettings.DayRechargeData>
    {
        public int Compare(GrandceremonySettings.DayRechargeData l, GrandceremonySettings.DayRechargeData r)
        {
            int lState = GetState(l.index);
            int rState = GetState(r.index);

            if (lState == rState || (lState < (int)DayRechargeItem.BtnState.emState_Awarded &&
                rState < (int)DayRechargeItem.BtnState.emState_Awarded))
            {
                return l.money.CompareTo(r.money);
            }
              
            // Reached only when the states differ and at least one is claimed, so the lower state
            // sorts first.
            return lState.CompareTo(rState);
        }
    }
}
