using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using LuaInterface;
using Networking;

/// <summary>
/// The activities: their tables (the calendar's tabs and activities, the activeness rewards, the
/// week calendar, the inspire buffs, the treasure hunt), when each one is open, what its button
/// does, and the server's lists of running activities and of the treasure hunt. Requests go to
/// the server's scripts (ActivityManagerCmd, ActTreasureCmd, ActMiGongCmd); their answers come back
/// through Lua to the On... methods.
/// Table rows start at row 3 (the height inclusive), as in the other tables; a column is named
/// after the field it fills, a list column holds its entries separated by ';'.
/// </summary>
public class ActivityMgr
{
    /// <summary>
    /// The task group in which a value 1 at an activity id marks the activity as seen.
    /// </summary>
    public static int TaskGroupId = 3156;
    /// <summary>
    /// The task group of the activeness awards' states (1 to take, 2 taken) at the award ids; the
    /// seen marks' group holds activity ids, which run from 1 as the award ids do.
    /// </summary>
    public static int ValueAwardGroupId = 3158;
    public static int ActTreasureGroupId = 4456;
    public static int ActTreasureWealType = 6;
    public static int ActTreasureClientIndex = 1;

    public static ActivityMgr Instance = new ActivityMgr();

    /// <summary>
    /// One kind of task of the treasure hunt: what it asks, its button and what its click does.
    /// </summary>
    public class ActTreasureTypeInfo
    {
        public int Id;
        public string Des;
        public string BtnDes;
        public string IconSpriteName;
        public eActBtnClickEventType SignType;
        public string SignInfo;
        public string Params;
    }

    /// <summary>
    /// One kind of task of the treasure hunt with how many times it can still be done today, and
    /// the keys each time gives.
    /// </summary>
    public class ActTreasureData
    {
        public ActTreasureTypeInfo TypeInfo;
        public int TotalCount;
        public int LeftCount;
        public int RewardValue;
        public int ProgressTaskId;
    }

    /// <summary>
    /// A reward of the treasure hunt for a number of keys collected.
    /// </summary>
    public class ActTreasureRewardData
    {
        public int RewardId;
        public int NeedNum;
        public int TaskId;
        public List<CommonMaterialData> Rewards = new List<CommonMaterialData>();
        public bool HasGotReward;
        public bool CanGetReward;
    }

    class BuffInfo
    {
        public int LimitNum;
        public eCurrencyType Currency;
        public int Cost;
    }

    class NoticeInfo
    {
        public int ActId;
        public int Level;
    }

    Dictionary<int, ActivityInfo> mInfos = new Dictionary<int, ActivityInfo>();
    Dictionary<int, ActivityTab> mTabs = new Dictionary<int, ActivityTab>();
    Dictionary<int, ActivityValue> mActValues = new Dictionary<int, ActivityValue>();
    Dictionary<int, int> mFunctionTypes = new Dictionary<int, int>();
    Dictionary<int, string> mWeekCalendar = new Dictionary<int, string>();
    Dictionary<int, BuffInfo> mBuffs = new Dictionary<int, BuffInfo>();
    List<NoticeInfo> mNotices = new List<NoticeInfo>();
    HashSet<int> mRedNotices = new HashSet<int>();
    int mSpicyTaskId;
    string mRefreshTimeDesc = string.Empty;

    public List<int> ServerActList = new List<int>();
    public List<int> ActivityItemIDs = new List<int>();
    public int MaxActivityValue;
    public List<ActTreasureData> ActTreasureDataList = new List<ActTreasureData>();
    public List<ActTreasureRewardData> ActTreasureRewardDataList = new List<ActTreasureRewardData>();
    public int ActTreasureGotTaskId;

    #region Tables

    static TabFileEx ReadTable(byte[] data, out int height)
    {
        TabFileEx file = new TabFileEx(data);
        height = file.GetHeight();
        return file;
    }

    static List<int> ParseIntList(string s)
    {
        List<int> list = new List<int>();
        foreach (string part in s.Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries))
        {
            int v;
            if (int.TryParse(part, out v))
                list.Add(v);
        }
        return list;
    }

    static CommonMaterialData ParseMaterial(string s)
    {
        return string.IsNullOrEmpty(s) ? default(CommonMaterialData) : ItemSetting.ParseCommonMaterialData(s.Split(','));
    }

    /// <summary>
    /// The calendar's tabs: tabId, tabName (an activity's mMainType names its tab).
    /// </summary>
    public void LoadActivityTitle(byte[] data)
    {
        int height;
        TabFileEx file = ReadTable(data, out height);
        for (int i = 3; i <= height; i++)
        {
            ActivityTab tab = new ActivityTab() { tabId = file.GetInteger(i, "tabId", 0), tabName = file.GetString(i, "tabName", string.Empty) };
            mTabs[tab.tabId] = tab;
        }
    }

    public void LoadActivity(byte[] data)
    {
        int height;
        TabFileEx file = ReadTable(data, out height);
        for (int i = 3; i <= height; i++)
        {
            ActivityInfo info = new ActivityInfo();
            info.mActId = file.GetInteger(i, "mActId", 0);
            info.mMainType = file.GetInteger(i, "mMainType", 0);
            info.mActName = file.GetString(i, "mActName", string.Empty);
            info.mTrackImg = file.GetString(i, "mTrackImg", string.Empty);
            info.mActImg = file.GetString(i, "mActImg", string.Empty);
            info.mSignType = (eActBtnClickEventType)file.GetInteger(i, "mSignType", 0);
            info.mSignInfo = file.GetString(i, "mSignInfo", string.Empty);
            // Titles "name,sprite;name,sprite".
            List<ActivityTitleData> titles = new List<ActivityTitleData>();
            foreach (string title in file.GetString(i, "mTitles", string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = title.Split(',');
                titles.Add(new ActivityTitleData() { titleName = parts[0], titleSp = parts.Length > 1 ? parts[1] : string.Empty });
            }
            info.mTitles = titles.ToArray();
            info.mRewards = ItemSetting.ParseMaterials(file.GetString(i, "mRewards", string.Empty)).ToArray();
            info.mActDes = file.GetString(i, "mActDes", string.Empty);
            info.mTimeLine = file.GetString(i, "mTimeLine", string.Empty);
            info.mTimeType = (eActTimeType)file.GetInteger(i, "mTimeType", 0);
            info.mTimeParam1 = file.GetString(i, "mTimeParam1", string.Empty);
            info.mTimeParam2 = file.GetString(i, "mTimeParam2", string.Empty);
            info.mDateType = (eActDateType)file.GetInteger(i, "mDateType", (int)eActDateType.none);
            info.mDateParam1 = file.GetString(i, "mDateParam1", string.Empty);
            info.mDateParam2 = file.GetString(i, "mDateParam2", string.Empty);
            List<int> lvl = ParseIntList(file.GetString(i, "mLvlLimit", string.Empty));
            info.mLvlLimit = new ItemSetting.BPT_RANGE() { nMin = lvl.Count > 0 ? lvl[0] : 0, nMax = lvl.Count > 1 ? lvl[1] : int.MaxValue };
            info.mMaxTimes = file.GetInteger(i, "mMaxTimes", 0);
            info.mMaxTimesDesc = file.GetString(i, "mMaxTimesDesc", string.Empty);
            info.mTaskGroup = file.GetInteger(i, "mTaskGroup", 0);
            info.mTaskIdList = ParseIntList(file.GetString(i, "mTaskIdList", string.Empty));
            info.mActiveValue = file.GetInteger(i, "mActiveValue", 0);
            info.mIconDiaplayOnUIMain = file.GetString(i, "mIconDiaplayOnUIMain", string.Empty);
            info.mCanAddTimes = file.GetInteger(i, "mCanAddTimes", 0) != 0;
            info.strDesc = file.GetString(i, "strDesc", string.Empty);
            info.mSweepCostItem = ParseMaterial(file.GetString(i, "mSweepCostItem", string.Empty));
            info.mSweepCurrency = ParseMaterial(file.GetString(i, "mSweepCurrency", string.Empty));
            info.mSweepLvl = file.GetInteger(i, "mSweepLvl", 0);
            mInfos[info.mActId] = info;
        }
    }

    /// <summary>
    /// The activeness rewards: id, value (activeness needed), itemIndex "g,d,p,l".
    /// </summary>
    public void LoadActivityValue(byte[] data)
    {
        int height;
        TabFileEx file = ReadTable(data, out height);
        for (int i = 3; i <= height; i++)
        {
            ActivityValue value = new ActivityValue() { id = file.GetInteger(i, "id", 0), value = file.GetInteger(i, "value", 0) };
            ItemIndex.TryGetItemIndex(file.GetString(i, "itemIndex", string.Empty), out value.itemIndex);
            mActValues[value.id] = value;
            MaxActivityValue = Math.Max(MaxActivityValue, value.value);
        }
    }

    /// <summary>
    /// Per activity: ActId, FunctionType (its material function, 0 for none), IsItem (its tasks
    /// count in the activity items), and the row of SpicyTaskId and RefreshTimeDesc.
    /// </summary>
    public void LoadActivityBaseInfo(byte[] data)
    {
        int height;
        TabFileEx file = ReadTable(data, out height);
        for (int i = 3; i <= height; i++)
        {
            int actId = file.GetInteger(i, "ActId", 0);
            mFunctionTypes[actId] = file.GetInteger(i, "FunctionType", 0);
            if (file.GetInteger(i, "IsItem", 0) != 0)
                ActivityItemIDs.Add(actId);
            int spicy = file.GetInteger(i, "SpicyTaskId", 0);
            if (spicy > 0)
                mSpicyTaskId = spicy;
            string refresh = file.GetString(i, "RefreshTimeDesc", string.Empty);
            if (!string.IsNullOrEmpty(refresh))
                mRefreshTimeDesc = refresh;
        }
    }

    /// <summary>
    /// The joint-server notices: each line is actId, level (the level at which it is announced).
    /// </summary>
    public void LoadActivityNotice(List<string[]> lines)
    {
        for (int i = 0; i < lines.Count; i++)
        {
            int actId, level;
            if (lines[i].Length >= 2 && int.TryParse(lines[i][0], out actId) && int.TryParse(lines[i][1], out level))
                mNotices.Add(new NoticeInfo() { ActId = actId, Level = level });
        }
    }

    /// <summary>
    /// The week calendar: Day (1 Monday .. 7 Sunday), Describe.
    /// </summary>
    public void LoadWeekCalendar(byte[] data)
    {
        int height;
        TabFileEx file = ReadTable(data, out height);
        for (int i = 3; i <= height; i++)
            mWeekCalendar[file.GetInteger(i, "Day", 0)] = file.GetString(i, "Describe", string.Empty);
    }

    /// <summary>
    /// The inspire buffs: BuffId, LimitNum (buys a day), Currency, Cost.
    /// </summary>
    public void LoadActivityBuff(byte[] data)
    {
        int height;
        TabFileEx file = ReadTable(data, out height);
        for (int i = 3; i <= height; i++)
        {
            mBuffs[file.GetInteger(i, "BuffId", 0)] = new BuffInfo()
            {
                LimitNum = file.GetInteger(i, "LimitNum", 0),
                Currency = (eCurrencyType)file.GetInteger(i, "Currency", 0),
                Cost = file.GetInteger(i, "Cost", 0),
            };
        }
    }

    /// <summary>
    /// The treasure hunt: a row of Kind 1 is a kind of task (Id, Des, BtnDes, IconSpriteName,
    /// SignType, SignInfo, Params, TotalCount, RewardValue, TaskId: its done count), a row of Kind
    /// 2 a reward (Id, NeedNum, TaskId: got, Rewards), a row of Kind 3 names the task of the keys
    /// collected (TaskId).
    /// </summary>
    public void LoadActTreasureInfo(byte[] data)
    {
        int height;
        TabFileEx file = ReadTable(data, out height);
        for (int i = 3; i <= height; i++)
        {
            int kind = file.GetInteger(i, "Kind", 0);
            if (kind == 1)
            {
                ActTreasureData type = new ActTreasureData();
                type.TypeInfo = new ActTreasureTypeInfo()
                {
                    Id = file.GetInteger(i, "Id", 0),
                    Des = file.GetString(i, "Des", string.Empty),
                    BtnDes = file.GetString(i, "BtnDes", string.Empty),
                    IconSpriteName = file.GetString(i, "IconSpriteName", string.Empty),
                    SignType = (eActBtnClickEventType)file.GetInteger(i, "SignType", 0),
                    SignInfo = file.GetString(i, "SignInfo", string.Empty),
                    Params = file.GetString(i, "Params", string.Empty),
                };
                type.TotalCount = file.GetInteger(i, "TotalCount", 0);
                type.RewardValue = file.GetInteger(i, "RewardValue", 0);
                type.ProgressTaskId = file.GetInteger(i, "TaskId", 0);
                ActTreasureDataList.Add(type);
            }
            else if (kind == 2)
            {
                ActTreasureRewardDataList.Add(new ActTreasureRewardData()
                {
                    RewardId = file.GetInteger(i, "Id", 0),
                    NeedNum = file.GetInteger(i, "NeedNum", 0),
                    TaskId = file.GetInteger(i, "TaskId", 0),
                    Rewards = ItemSetting.ParseMaterials(file.GetString(i, "Rewards", string.Empty)),
                });
            }
            else if (kind == 3)
            {
                ActTreasureGotTaskId = file.GetInteger(i, "TaskId", 0);
            }
        }
    }

    #endregion

    #region Activities

    public ActivityInfo GetActivityInfo(int actId)
    {
        ActivityInfo info;
        mInfos.TryGetValue(actId, out info);
        return info;
    }

    public Dictionary<int, ActivityInfo>.Enumerator GetEnumerator()
    {
        return mInfos.GetEnumerator();
    }

    public Dictionary<int, ActivityTab>.Enumerator GetTabEnumerators()
    {
        return mTabs.GetEnumerator();
    }

    public ActivityValue GetActValueData(int id)
    {
        ActivityValue value;
        mActValues.TryGetValue(id, out value);
        return value;
    }

    public Dictionary<int, ActivityValue>.Enumerator GetActValueEnumerator()
    {
        return mActValues.GetEnumerator();
    }

    /// <summary>
    /// The material function of an activity (0 for none).
    /// </summary>
    public int GetFunctionType(int actId)
    {
        int type;
        return mFunctionTypes.TryGetValue(actId, out type) ? type : 0;
    }

    public List<ActivityInfo> GetAllInfoList()
    {
        return new List<ActivityInfo>(mInfos.Values);
    }

    public List<ActivityInfo> GetInfoListByTab(int tabId)
    {
        List<ActivityInfo> list = new List<ActivityInfo>();
        foreach (ActivityInfo info in mInfos.Values)
        {
            if (info.mMainType == tabId && CanShowActivity(info))
                list.Add(info);
        }
        return SortInfoList(list);
    }

    public bool TabContainActivityID(int tabId, int actId)
    {
        ActivityInfo info = GetActivityInfo(actId);
        return info != null && info.mMainType == tabId;
    }

    /// <summary>
    /// An activity is shown when the player's level is in its range and today is one of its days.
    /// </summary>
    public bool CanShowActivity(ActivityInfo info)
    {
        if (info == null || Player.me == null)
            return false;
        int level = Player.me.GetLevel();
        return level >= info.mLvlLimit.nMin && level <= info.mLvlLimit.nMax && info.CheckCurrWeekOfDay;
    }

    public List<ActivityInfo> GetAllCanDisplayActivityInfos()
    {
        List<ActivityInfo> list = new List<ActivityInfo>();
        foreach (ActivityInfo info in mInfos.Values)
        {
            if (!string.IsNullOrEmpty(info.mIconDiaplayOnUIMain) && CanShowActivity(info))
                list.Add(info);
        }
        return list;
    }

    /// <summary>
    /// Running ones first, then the coming ones by their start, the rest last.
    /// </summary>
    public List<ActivityInfo> SortInfoByOpenTime(List<ActivityInfo> list)
    {
        list.Sort((x, y) =>
        {
            int sx = OpenOrder(x.CheckTimeLost), sy = OpenOrder(y.CheckTimeLost);
            if (sx != sy)
                return sx.CompareTo(sy);
            return x.startTime.CompareTo(y.startTime);
        });
        return list;
    }

    static int OpenOrder(int state)
    {
        // 1 running, 2 soon, 0 not started, -1 over or closed.
        switch (state)
        {
            case 1: return 0;
            case 2: return 1;
            case 0: return 2;
            default: return 3;
        }
    }

    /// <summary>
    /// In the order ActivityInfo compares them.
    /// </summary>
    public List<ActivityInfo> SortInfoList(List<ActivityInfo> list)
    {
        list.Sort();
        return list;
    }

    public bool IsAnyActOpened()
    {
        foreach (ActivityInfo info in mInfos.Values)
        {
            if (CanShowActivity(info) && (info.mTimeType == eActTimeType.allways || info.CheckTimeLost == 1))
                return true;
        }
        return false;
    }

    public bool CheckTabActIsOpen(int tabId)
    {
        foreach (ActivityInfo info in GetInfoListByTab(tabId))
        {
            if (info.mTimeType == eActTimeType.allways || info.CheckTimeLost == 1)
                return true;
        }
        return false;
    }

    public List<ActivityInfo> GetActNoticeListByLevel(int level)
    {
        List<ActivityInfo> list = new List<ActivityInfo>();
        for (int i = 0; i < mNotices.Count; i++)
        {
            ActivityInfo info = GetActivityInfo(mNotices[i].ActId);
            if (mNotices[i].Level == level && info != null)
                list.Add(info);
        }
        return list;
    }

    /// <summary>
    /// The first notice level reached going from oldLevel to newLevel, 0 for none.
    /// </summary>
    public int GetIncreaseLevel(int oldLevel, int newLevel)
    {
        int found = 0;
        for (int i = 0; i < mNotices.Count; i++)
        {
            int level = mNotices[i].Level;
            if (level > oldLevel && level <= newLevel && (found == 0 || level < found))
                found = level;
        }
        return found;
    }

    /// <summary>
    /// The activeness gathered today: the sum of the activeness of the activities done.
    /// </summary>
    public int GetCurrentActValue()
    {
        int value = 0;
        foreach (ActivityInfo info in mInfos.Values)
        {
            if (info.mActiveValue > 0 && info.isFinish)
                value += info.mActiveValue;
        }
        return Math.Min(value, MaxActivityValue);
    }

    public int GetTaskGroupId()
    {
        return ValueAwardGroupId;
    }

    public int GetSpicyTaskId()
    {
        return mSpicyTaskId;
    }

    public string GetRefreshTimeDesc()
    {
        return mRefreshTimeDesc;
    }

    public void GetSpicyAward(int id)
    {
        RemoteProcedureCall.CallServerScript("ActivityManagerCmd", "ApplySpicyAward", id);
    }

    public string GetWeekCalendarDescribe(int day)
    {
        string des;
        return mWeekCalendar.TryGetValue(day, out des) ? des : string.Empty;
    }

    public int GetBuffBuyLimitNum(int buffId)
    {
        BuffInfo buff;
        return mBuffs.TryGetValue(buffId, out buff) ? buff.LimitNum : 0;
    }

    public bool GetBuffBuyCost(int buffId, out eCurrencyType currency, out int cost)
    {
        BuffInfo buff;
        if (mBuffs.TryGetValue(buffId, out buff))
        {
            currency = buff.Currency;
            cost = buff.Cost;
            return true;
        }
        currency = eCurrencyType.EC_UnKnown;
        cost = 0;
        return false;
    }

    #endregion

    #region Time and days

    /// <summary>
    /// The day's time of an HHMM number (minutes above 59 carry into the hours).
    /// </summary>
    public DateTime ParseToDateTime(DateTime day, int hhmm)
    {
        return day.Date.AddHours(hhmm / 100).AddMinutes(hhmm % 100);
    }

    /// <summary>
    /// Whether a week-type activity is on this day: the parameter lists the days 1 (Monday) to 7.
    /// </summary>
    public bool ParseDayParam(string dayParam, DateTime date)
    {
        int day = date.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)date.DayOfWeek;
        return ParseIntList(dayParam ?? string.Empty).Contains(day);
    }

    public string ParseDayParam(ActivityInfo info)
    {
        return ParseDayParam(info.mDateType, info.mDateParam1, info.mDateParam2);
    }

    static readonly string[] sWeekDays = { "一", "二", "三", "四", "五", "六", "日" };

    /// <summary>
    /// The days text of an activity: "每天", "週一、三", the dates, or from the n-th day of the server.
    /// </summary>
    public string ParseDayParam(eActDateType type, string param1, string param2)
    {
        switch (type)
        {
            case eActDateType.week:
                List<int> days = ParseIntList(param1 ?? string.Empty);
                if (days.Count == 0 || days.Count == 7)
                    return "每天 ";
                List<string> names = new List<string>();
                for (int i = 0; i < days.Count; i++)
                {
                    if (days[i] >= 1 && days[i] <= 7)
                        names.Add(sWeekDays[days[i] - 1]);
                }
                return string.Format("週{0} ", string.Join("、", names.ToArray()));
            case eActDateType.dateTimePeriod:
                return string.Format("{0}—{1} ", param1, param2);
            case eActDateType.openServerLater:
                return string.Format("開服第{0}天後 ", param1);
            default:
                return "每天 ";
        }
    }

    public string ParseTimeParam(ActivityInfo info)
    {
        return ParseTimeParam(info.mTimeType, info.mTimeParam1, info.mTimeParam2);
    }

    static string HHMM(int hhmm)
    {
        return string.Format("{0:00}:{1:00}", hhmm / 100 + hhmm % 100 / 60, hhmm % 100 % 60);
    }

    /// <summary>
    /// The times text: "10:00-10:30" for a period, the start times of an interval, "全天" for
    /// always.
    /// </summary>
    public string ParseTimeParam(eActTimeType type, string param1, string param2)
    {
        switch (type)
        {
            case eActTimeType.timePeriod:
                {
                    int start, end;
                    if (int.TryParse(param1, out start) && int.TryParse(param2, out end))
                        return string.Format("{0}-{1}", HHMM(start), HHMM(end));
                    return string.Empty;
                }
            case eActTimeType.timeInterval:
                {
                    List<string> times = new List<string>();
                    foreach (int t in ParseIntList(param1 ?? string.Empty))
                        times.Add(HHMM(t));
                    return string.Join(" ", times.ToArray());
                }
            case eActTimeType.allways:
                return "全天";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// 1 when the activity of these times is open now, else 0.
    /// </summary>
    public int ParseActOpen(eActTimeType type, string param1, string param2)
    {
        DateTime now = GameUtils.UnixTimeToDateTime(GameUtils.GetTime());
        switch (type)
        {
            case eActTimeType.allways:
                return 1;
            case eActTimeType.timePeriod:
                {
                    int start, end;
                    if (int.TryParse(param1, out start) && int.TryParse(param2, out end))
                        return now >= ParseToDateTime(now, start) && now < ParseToDateTime(now, end) ? 1 : 0;
                    return 0;
                }
            case eActTimeType.timeInterval:
                {
                    int length;
                    int.TryParse(param2, out length);
                    foreach (int t in ParseIntList(param1 ?? string.Empty))
                    {
                        if (now >= ParseToDateTime(now, t) && now < ParseToDateTime(now, t + length))
                            return 1;
                    }
                    return 0;
                }
            default:
                return 0;
        }
    }

    #endregion

    #region Button clicks and red dots

    /// <summary>
    /// What an activity's button does: go to the npc of a position link, open a window (with the data
    /// its own opener gives it, as UIActivityTreasure's), use the
    /// item of an index "g,d,p,l", or enter the activity's map; the window uiName closes after a
    /// jump.
    /// </summary>
    public static void ParseClickEvent(eActBtnClickEventType type, string param, string uiName, ActivityInfo info)
    {
        switch (type)
        {
            case eActBtnClickEventType.npcPos:
                NpcPosLink.OnClick(param);
                UIManager.Instance.CloseUI(uiName, true);
                break;
            case eActBtnClickEventType.openUI:
                UIManager.Instance.OpenUI(param, param == "UIGuessGame" ? new UIGuessGameData() : null, uiName);
                break;
            case eActBtnClickEventType.useItem:
                {
                    ItemIndex index;
                    Item item = ItemIndex.TryGetItemIndex(param, out index) ? ItemManager.instance.GetItemByIndex(index) : null;
                    if (item != null)
                        PlayerItem.ApplyUseItem(item.id);
                    else
                        UIManager.Instance.PushScreenTip("背包中沒有該道具");
                    break;
                }
            case eActBtnClickEventType.enterMap:
                RemoteProcedureCall.CallServerScript("ActivityManagerCmd", info != null ? info.mActId : 0, "EnterMap", param);
                UIManager.Instance.CloseUI(uiName, true);
                break;
        }
    }

    /// <summary>
    /// Marks an activity as seen (task group taskGroup, value 1 at its id); done then runs.
    /// </summary>
    public void OnActivityExperience(int taskGroup, int actId, UnityAction done = null)
    {
        if (Player.me.GetTaskValue(taskGroup, actId) != 1)
            RemoteProcedureCall.CallServerScript("ActivityManagerCmd", actId, "Experience", taskGroup);
        if (done != null)
            done();
    }

    public void AddRedNotice(int actId)
    {
        mRedNotices.Add(actId);
    }

    public void RemoveRedNotice(int actId)
    {
        mRedNotices.Remove(actId);
    }

    public bool CanShowRedNotice(int actId)
    {
        return mRedNotices.Contains(actId);
    }

    public bool CheckTabCanShowNotice(int tabId)
    {
        foreach (int actId in mRedNotices)
        {
            if (TabContainActivityID(tabId, actId))
                return true;
        }
        return false;
    }

    /// <summary>
    /// The calendar's hint: a red dot, or a treasure reward to take.
    /// </summary>
    public bool HasTips()
    {
        return mRedNotices.Count > 0 || ActTreasureHasTips;
    }

    #endregion

    #region Server lists

    /// <summary>
    /// Asks the server which activities are running; the answer comes to OnGetServerActList.
    /// </summary>
    public void GetActListFromServer()
    {
        RemoteProcedureCall.CallServerScript("ActivityManagerCmd", "ApplyServerActList");
    }

    /// <summary>
    /// The running activities' ids, separated by ',' or ';'.
    /// </summary>
    public void OnGetServerActList(string list)
    {
        ServerActList = ParseIntList(list ?? string.Empty);
        Messenger.Broadcast(MessengerKeyDefine.Key_ActListUpdate, MessengerMode.DONT_REQUIRE_LISTENER);
    }

    #endregion

    #region Treasure hunt

    public int ActTreasureProgress
    {
        get { return ActTreasureGotTaskId > 0 ? Player.me.GetTaskValue(ActTreasureGroupId, ActTreasureGotTaskId) : 0; }
    }

    public bool ActTreasureHasTips
    {
        get
        {
            for (int i = 0; i < ActTreasureRewardDataList.Count; i++)
            {
                if (ActTreasureRewardDataList[i].CanGetReward)
                    return true;
            }
            return false;
        }
    }

    public void GetActTreasureData()
    {
        RemoteProcedureCall.CallServerScript("ActTreasureCmd", "ApplyData", ActTreasureWealType, ActTreasureClientIndex);
    }

    public void GetActTreasureReward(int rewardId)
    {
        RemoteProcedureCall.CallServerScript("ActTreasureCmd", "ApplyReward", rewardId);
    }

    /// <summary>
    /// The server's treasure state: the keys collected, each kind's times left (kind id → count)
    /// and each reward's state (reward id → 1 taken).
    /// </summary>
    public void OnActTreasureDataArrive(int progress, LuaTable typeLeft, LuaTable rewardGot)
    {
        for (int i = 0; i < ActTreasureDataList.Count; i++)
        {
            object left = typeLeft != null ? typeLeft[ActTreasureDataList[i].TypeInfo.Id] : null;
            ActTreasureDataList[i].LeftCount = left != null ? Convert.ToInt32(left) : ActTreasureDataList[i].TotalCount;
        }
        for (int i = 0; i < ActTreasureRewardDataList.Count; i++)
        {
            ActTreasureRewardData reward = ActTreasureRewardDataList[i];
            object got = rewardGot != null ? rewardGot[reward.RewardId] : null;
            reward.HasGotReward = got != null && Convert.ToInt32(got) > 0;
            reward.CanGetReward = !reward.HasGotReward && progress >= reward.NeedNum;
        }
        Messenger.Broadcast("Key_ActTreasureRefreshData", MessengerMode.DONT_REQUIRE_LISTENER);
        Messenger.Broadcast(MessengerKeyDefine.Key_RefreshActTreasureTips, MessengerMode.DONT_REQUIRE_LISTENER);
    }

    #endregion

    #region Maze treasure (ActMiGongXunBaoMgr keeps its data)

    public void GetActMiGongInfo()
    {
        RemoteProcedureCall.CallServerScript("ActMiGongCmd", "ApplyInfo", ActMiGongXunBaoMgr.Instance.Version);
    }

    public void OnActMiGongDataInfo(int freeEveryOtherTimes, int everyDayMaxFreeNum, LuaTable cost, LuaTable stepItems, LuaTable items)
    {
        ActMiGongXunBaoMgr.Instance.OnActMiGongDataInfo(freeEveryOtherTimes, everyDayMaxFreeNum, cost, stepItems, items);
    }

    public void GetApplyXunBao()
    {
        RemoteProcedureCall.CallServerScript("ActMiGongCmd", "ApplyXunBao");
    }

    public void OnActMiGongXunBaoStep(int step)
    {
        Messenger<int>.Broadcast("Key_ActMiGongXunBaoStep", step, MessengerMode.DONT_REQUIRE_LISTENER);
    }

    public void OnActMiGongXunBaoReward()
    {
        Messenger.Broadcast("Key_ActMiGongXuBaoReward", MessengerMode.DONT_REQUIRE_LISTENER);
    }

    public void GetApplyXunBaoReward()
    {
        RemoteProcedureCall.CallServerScript("ActMiGongCmd", "ApplyXunBaoReward");
    }

    public void GetXunBaoContents(int type)
    {
        RemoteProcedureCall.CallServerScript("ActMiGongCmd", "ApplyContents", type);
    }

    public void OnXunBaContents(int count, int type, LuaTable records)
    {
        ActMiGongXunBaoMgr.Instance.OnXunBaContents(count, type, records);
    }

    #endregion
}
