/*
 * Holds one activity's configuration: name, images, rewards, schedule, level range and per-day
 * attempt counters. It derives the activity's state from the server clock and the player's task
 * counters. `startTime` turns the schedule into minutes after midnight, which `CompareTo` uses to
 * sort activities. `CheckTimeLost` dispatches on `mTimeType` to `TimePeriod` or `TimeInterval` and
 * returns a status code. `isFinish`, `formatMaxTimesDesc` and `checkshowNewIcon` read `Player.me`
 * task values, so they reflect whatever counters the player object holds at call time.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//活動信息
public class ActivityInfo : IComparable
{
    public int mActId;                      //活動id
    public int mMainType;                   //主類型(1.論道 2 .幫派 3 .個人 4.活躍度 5.世界)
    public string mActName;                 //活動名稱 
    public string mTrackImg;                //追蹤時icon
    public string mActImg;                  //活動圖片
    public eActBtnClickEventType mSignType; //活動觸發類型
    public string mSignInfo;                //活動觸發參數
    public ActivityTitleData[] mTitles;     //活動標題信息
    public CommonMaterialData[] mRewards;   //活動獎勵
    public string mActDes;                  //活動詳情
    public string mTimeLine;                //時間展示
    public eActTimeType mTimeType;          //時間類型
    /// <summary>
    /// For `timePeriod` this holds a start time as an HHMM integer string (1930 means 19:30). For
    /// `timeInterval` it holds a semicolon-separated list of such opening times, which
    /// `TimeInterval` and `startTime` expect in ascending order.
    /// </summary>
    public string mTimeParam1;              //時間參數
    /// <summary>
    /// For `timePeriod` this is the end time in HHMM form. For `timeInterval` it is the length of
    /// each opening in minutes.
    /// </summary>
    public string mTimeParam2;              //持續時間
    public eActDateType mDateType;          //日期類型
    public string mDateParam1;              //日期參數
    public string mDateParam2;              //持續時間
    public ItemSetting.BPT_RANGE mLvlLimit; //等級限制要求
    public int mMaxTimes;                   //參與次數上限
    public string mMaxTimesDesc;            //次數描述
    public int mTaskGroup;                  //對應計數的任務組ID
    /// <summary>
    /// Each id is looked up in `mTaskGroup` through `Player.me.GetTaskValue`. One or two entries
    /// also decide which placeholders `formatMaxTimesDesc` fills.
    /// </summary>
    public List<int> mTaskIdList;           //對應記數的任務列表
    public int mActiveValue;                //增加活躍度的數值
    public string mIconDiaplayOnUIMain;     //需要在主界面上展示的name
    public bool mCanAddTimes;               //是否可以增加次數
    public string strDesc;

    public bool isFinish
    {
        // An empty task list yields false. The first task with a positive counter yields false. A
        // zero counter on an activity whose `GetFunctionType` is nonzero returns at once: finished
        // only when no VIP material entry exists for that type. If every counter is zero and the
        // function type is 0, the result is true.
        get
        {
            if (mTaskIdList.Count > 0)
            {
                foreach (int taskID in mTaskIdList)
                {
                    int value = Player.me.GetTaskValue(mTaskGroup, taskID);
                    if (value > 0)
                    {
                        return false;
                    }else
                    {
                        int type = ActivityMgr.Instance.GetFunctionType(mActId);
                        if (type != 0)
                        {
                            MaterialVip vip;
                            return !UIMaterialInfo.Instance.TryGetMaterialVip(type, out vip);
                        }
                    }
                }
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Gives the sort key in minutes after midnight, for example 1930 becomes 19*60+30 = 1170. It
    /// stays -1 for `allways` and any unlisted time type.
    /// </summary>
    public int startTime
    {
        get
        {
            int time = -1;
            switch (mTimeType)
            {
                case eActTimeType.timePeriod:
                    // A period whose two parameters do not both parse as integers sorts at 0,
                    // ahead of the scheduled ones.
                    time = 0;
                    int startint = 0;
                    if (int.TryParse(mTimeParam1, out startint))
                    {
                        int endint = 0;
                        if (int.TryParse(mTimeParam2, out endint))
                        {
                            time = startint / 100 * 60 + startint % 100;
                        }
                    }

                    break;
                case eActTimeType.timeInterval:
                    string[] timers = mTimeParam1.Split(new char[] { ';' });
                    System.DateTime currTime = GameUtils.UnixTimeToDateTime(GameUtils.GetTime());
                    int validTime = 0;
                    int.TryParse(mTimeParam2, out validTime);
                    // Picks the first opening that has not ended yet, whether upcoming or running.
                    // If every opening of the day is over, the key stays -1 and the activity sorts
                    // first.
                    for (int idx = 0; idx < timers.Length; idx++)
                    {
                        int openTime = 0;
                        if (int.TryParse(timers[idx], out openTime))
                        {
                            System.DateTime sTime = ActivityMgr.Instance.ParseToDateTime(currTime, openTime);
                            System.DateTime eTime = ActivityMgr.Instance.ParseToDateTime(currTime, openTime + validTime);
                            if (currTime < sTime)
                            {
                                time = openTime / 100 * 60 + openTime % 100;
                                break;
                            }
                            else if (currTime >= sTime && currTime < eTime)
                            {
                                time = openTime / 100 * 60 + openTime % 100;
                                break;
                            }
                        }
                    }
                    break;
                case eActTimeType.allways:
                    return time;
            }
            return time;
        }
    }
    //剩餘次數描述
    public string formatMaxTimesDesc
    {
        // The description is a format string: {0} and {1} take the first task's count and the cap.
        // With two tasks, {2} and {3} take the second task's count and the cap again. Any other
        // list size returns the text unformatted.
        get
        {
            if (mTaskIdList.Count == 1)
            {
                int time = Player.me.GetTaskValue(mTaskGroup, mTaskIdList[0]);
                return string.Format(mMaxTimesDesc, time, mMaxTimes);
            }
            else if (mTaskIdList.Count == 2)
            {
                int time1 = Player.me.GetTaskValue(mTaskGroup, mTaskIdList[0]);
                int time2 = Player.me.GetTaskValue(mTaskGroup, mTaskIdList[1]);
                return string.Format(mMaxTimesDesc, time1, mMaxTimes, time2, mMaxTimes);
            }
            return mMaxTimesDesc;
        }       
    }

    /// <summary>
    /// Orders activities ascending by `startTime`, with equal keys comparing as 0. Each comparison
    /// recomputes both keys from the clock. Any failure, such as `obj` not being an `ActivityInfo`
    /// or being null, is rethrown as a new `Exception`.
    /// </summary>
    public int CompareTo(object obj)
    {
        int res = 0;
        try
        {
            ActivityInfo info = (ActivityInfo)obj;
            if (this.startTime > info.startTime)
            {
                res = 1;
            }
            else if (this.startTime < info.startTime)
            {
                res = -1;
            }
        }
        catch (Exception e)
        {
            throw new Exception("比較異常", e.InnerException);
        }
        return res;
    }

    /// <summary>
    /// 檢測是否在規定星期內
    /// </summary>
    public bool CheckCurrWeekOfDay
    {
        get
        {
            // Only week-based date rules depend on the weekday. Every other date type counts as
            // open every day.
            if (mDateType != eActDateType.week)
            {
                return true;
            }
            System.DateTime currDateTime = GameUtils.UnixTimeToDateTime(GameUtils.GetTime());
            Debug.Log("當前" + currDateTime.DayOfWeek + "   " + (int)currDateTime.DayOfWeek);
            return ActivityMgr.Instance.ParseDayParam( mDateParam1, currDateTime);
        }
    }

    /// <summary>
    /// 時間段類型活動
    /// return -1,未開放 0 未開始 1進行中 2 即將開始
    /// </summary>
    /// <returns></returns>
    public int TimePeriod()
    {
        System.DateTime currDateTime = GameUtils.UnixTimeToDateTime(GameUtils.GetTime());
        bool isTomorrow = false;
        // The minute and second sum is never negative, so this flag depends only on the hour being
        // 2 or later. Before 02:00 the method reports -1.
        if (currDateTime.Hour >= 2 && currDateTime.Minute + currDateTime.Second >= 0)
        {
            isTomorrow = true;
        }
        int currTime = currDateTime.Hour * 60 + currDateTime.Minute;
        int startint = 0;
        if (int.TryParse(mTimeParam1, out startint))
        {
            int endint = 0;
            if (int.TryParse(mTimeParam2, out endint))
            {
                // Start and end are built on today's date from the HHMM values. For example,
                // "1930" and "2100" give 19:30 and 21:00 today.
                System.DateTime startTime = currDateTime.Date.AddHours(startint / 100).AddMinutes(startint % 100);
                System.DateTime endTime = currDateTime.Date.AddHours(endint / 100).AddMinutes(endint % 100);
                if (isTomorrow)
                {
                    // Once the day's window has ended the activity counts as closed (-1) for the
                    // rest of the day, rather than as upcoming.
                    if (DateTime.Compare(currDateTime, endTime) > 0)
                    {
                        return -1;
                    }
                }
                else
                {
                    return -1;
                }
                int stick = startTime.Hour * 60 + startTime.Minute % 100;
                int endtick = endTime.Hour * 60 + endTime.Minute % 100;
                // With 19:30 to 21:00, a time of 19:25 gives currTime 1165 and stick 1170. The gap
                // is 5, within 10, so the result is 2 (starting soon). At 19:00 the gap is 30,
                // giving 0. From 19:30 to 21:00 inclusive the result is 1.
                if (currTime >= stick && currTime <= endtick)
                {
                    return 1;
                }
                else if (currTime < stick && stick - currTime <= 10)
                {
                    return 2;
                }
                else if (currTime < stick)
                {
                    return 0;
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// 時間間隔活動
    /// </summary>
    /// <returns></returns>
    public int TimeInterval()
    {
        System.DateTime currDateTime = GameUtils.UnixTimeToDateTime(GameUtils.GetTime());
        bool isTomorrow = false;
        if (currDateTime.Hour >= 2 && currDateTime.Minute + currDateTime.Second >= 0)
        {
            isTomorrow = true;
        }
        // Entries that do not parse are dropped. If none remain, the method returns -1.
        string[] timers = mTimeParam1.Split(new char[] { ';' });
        List<int> openTimeList = new List<int>();
        for (int idx = 0; idx < timers.Length; idx++)
        {
            int openTime = 0;
            if (int.TryParse(timers[idx], out openTime))
            {
                openTimeList.Add(openTime);
            }
        }
        if (openTimeList.Count == 0)
        {
            return -1;
        }

        int currTime = currDateTime.Hour * 60 + currDateTime.Minute;
        int validTime = 0;
        // A duration that does not parse makes the whole result -1.
        if (int.TryParse(mTimeParam2, out validTime))
        {
            if (openTimeList.Count > 1)
            {
                int lastTime = openTimeList[openTimeList.Count - 1];
                // The end of the last opening is the day's cutoff. With "1200;1800" and 30, that
                // cutoff is 18:30, and any later time returns -1.
                System.DateTime firEndTime = currDateTime.Date.AddHours(lastTime / 100).AddMinutes(lastTime % 100).AddMinutes(validTime);
                if (isTomorrow)
                {
                    if (DateTime.Compare(currDateTime, firEndTime) > 0)
                    {
                        return -1;
                    }
                }
                else
                {
                    return -1;
                }
                // Openings are checked in list order and the first match decides. At 13:00 the
                // 12:00 slot (720 to 750) is past, so 18:00 is checked. It is 300 minutes away,
                // more than 10, so the result is 0.
                for (int idx = 0; idx < openTimeList.Count; idx++)
                {
                    int openTime = openTimeList[idx];
                    System.DateTime sTime = currDateTime.Date.AddHours(openTime / 100).AddMinutes(openTime % 100);
                    System.DateTime eTime = currDateTime.Date.AddHours(openTime / 100).AddMinutes(openTime % 100).AddMinutes(validTime);
                    int s = sTime.Hour * 60 + sTime.Minute % 100;
                    int e = eTime.Hour * 60 + eTime.Minute % 100;
                    if (currTime >= s && currTime <= e)
                    {
                        return 1;
                    }
                    else if (currTime < s && s - currTime <= 10)
                    {
                        return 2;
                    }
                    else if (currTime < s)
                    {
                        return 0;
                    }
                }
                return 0;
            }
            else if (openTimeList.Count == 1)
            {
                // A single opening follows the same rules as `TimePeriod`, with the end derived as
                // start plus `mTimeParam2` minutes.
                int openTime = openTimeList[0];
                System.DateTime sTime = currDateTime.Date.AddHours(openTime / 100).AddMinutes(openTime % 100);
                System.DateTime eTime = currDateTime.Date.AddHours(openTime / 100).AddMinutes(openTime % 100).AddMinutes(validTime);
                if (isTomorrow)
                {
                    if (DateTime.Compare(currDateTime, eTime) > 0)
                    {
                        return -1;
                    }
                }
                else
                {
                    return -1;
                }
                int s = sTime.Hour * 60 + sTime.Minute % 100;
                int e = eTime.Hour * 60 + eTime.Minute % 100;
                if (currTime >= s && currTime <= e)
                {
                    return 1;
                }
                else if (currTime < s && s - currTime <= 10)
                {
                    return 2;
                }
                else if (currTime < s)
                {
                    return 0;
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// 檢測是否在時間段內
    /// </summary>
    /// <returns>-1 過期or未開放，0 未開始，1 進行中，2 即將開始</returns>
    public int CheckTimeLost
    {
        get
        {
            // Only the two timed types have a status. Other time types report -1.
            switch (mTimeType)
            {
                case eActTimeType.timePeriod:
                    return TimePeriod();
                case eActTimeType.timeInterval:
                    return TimeInterval();
                default:
                    return -1;
            }
        }
    }

    //新的活動tip
    public bool checkshowNewIcon
    {
        get
        {
            // A counter value of 1 in this task group, keyed by activity id, hides the marker.
            // Otherwise the marker shows while the player's level lies from `mLvlLimit.nMin` up to
            // `nMin` plus `mnewactivityopen`, inclusive.
            int tipID = Player.me.GetTaskValue(3156, mActId);
            if (tipID != 1 && Player.me.GetLevel() >= mLvlLimit.nMin && Player.me.GetLevel() <= mLvlLimit.nMin + ConstDefineMgr.Instance.mnewactivityopen)
            {
                return true;
            }
            return false;
        }
    }

    public CommonMaterialData mSweepCostItem; //掃蕩道具，可為空
    public CommonMaterialData mSweepCurrency; //掃蕩貨幣 可為空
    public int mSweepLvl;
}
