/*
 * Shows the player's own family territory: the city it holds, its neighbouring attack and defence
 * cities, and the attack and defend buttons, gated by the weekly battle schedule. Init, called by
 * FamilyBattle, rebuilds the title grids from map configuration and proxy data and stores the own
 * city's map data. SetTime, fed by the activity-time message requested in OnEnable, picks between
 * a closed-day reminder, a countdown, the open-window buttons and an ended reminder. During a
 * countdown, Update ticks the remaining seconds down each frame and, at zero, shows the buttons
 * through SetBtnState.
 */
using UnityEngine;
using System;
using FendeDex;
using System.Collections.Generic;

public class FamilyBattleMyFamily : MonoBehaviour
{
    public UITable Table;
    public UILabel MyFamilyCityName;
    public GameObject FamilyAndCity;
    public UIGrid[] TitleGrid;
    public UILabel[] TitleName;
    public UILabel Reminder;
    public UILabel NoAttackAnyCity;
    public GameObject AttAckBtnGO; 
    public GameObject DefendBtnGO;

    public UIFamily MyFamilyUI; 

    /// <summary>
    /// Own city's map data from the last Init. It is null when the family holds no city, and
    /// SetBtnState then looks the city up through the proxy.
    /// </summary>
    FamilyBattleMapData mMyCityMapData;
    float mTime = 0f;
    bool mShowTime = false;
    /// <summary>
    /// Seconds left until battle start, counted down in Update only while mShowTime is true.
    /// </summary>
    float mTimeInterval;

    void Update()
    {
        if (mShowTime)
        {
            mTimeInterval -= Time.deltaTime;
            if (mTimeInterval <= 0)
            {
                TimeEndCallBack();
                mShowTime = false;
            }
            else
            {
                TimeUpdateCallBack(mTimeInterval);
            }
        }
    }

    void OnEnable()
    {
        // Countdown state is reset on each enable, so no countdown runs until a new activity time
        // arrives.
        mShowTime = false;
        mTime = 0f;
        mTimeInterval = 0f;
        FamilyManager.Instance.ShowActivityInfo();
        Messenger<FamilyBattleActivityTime>.AddListener("FamilyMsg_FamilyBattleActivityTime", this.SetTime);
    }

    public DateTime ParseToDateTime(DateTime now, int rHour, int rMin)
    {
        // Moves now by the hour and minute differences, keeping its date and seconds. For example,
        // now 10:20:30 with rHour 12 and rMin 5 gives diffHour 2 and diffMinute -15, so the result
        // is 12:05:30.
        int diffHour = rHour - now.Hour;
        int diffMinute = (rMin % 100) - now.Minute;

        return now.AddHours(diffHour).AddMinutes(diffMinute);
    }

    private void SetTime(FamilyBattleActivityTime rActivityTime)
    {
        // Start and end are built on the server's current calendar day with seconds set to zero,
        // so the window is a same-day time range.
        DateTime rNow = GameUtils.UnixTimeToDateTime(rActivityTime.GCNow);

        DateTime rStart = new DateTime(rNow.Year, rNow.Month, rNow.Day, 
            rActivityTime.mBattleBeginTime.mHour, rActivityTime.mBattleBeginTime.mMin, 0);

        if (CheckDay(rActivityTime.mWeeks, rNow))
        {
            DateTime rEnd = new DateTime(rNow.Year, rNow.Month, rNow.Day,
                                        rActivityTime.mBattleEndTime.mHour, rActivityTime.mBattleEndTime.mMin, 0);

            // Start is inclusive and end exclusive, so at exactly the end time the ended branch
            // runs.
            if (rNow.CompareTo(rStart) >= 0 && rNow.CompareTo(rEnd) < 0)
            {
                // Inside the window, a family with neither a held city nor a contested city sees
                // only the no-city label; otherwise the buttons are set up.
                if (FamilyProxy.GetMyFamilyBattleCityInfo() == null && FamilyProxy.FindMyFamilyCompeteInfo() == 0)
                {
                    NoAttackAnyCity.gameObject.SetActive(true);
                    Reminder.gameObject.SetActive(false);
                }
                else
                {
                    Reminder.gameObject.SetActive(false);
                    SetBtnState(mMyCityMapData);
                }
            }
            else if (rNow.CompareTo(rEnd) >= 0)
            {
                Reminder.gameObject.SetActive(true);
                AttAckBtnGO.SetActive(false);
                DefendBtnGO.SetActive(false);
                Reminder.text = StringsMgr.GetString("FamilyBattleTimeEnd");
            }
            else
            {
                // Before the start, the remaining seconds seed the countdown, and Update writes
                // the reminder text from then on. For example, now 19:30:00 with a start of 20:00
                // gives 1800 seconds.
                double rInterval = (rStart - rNow).TotalSeconds;
                mTimeInterval = (float)rInterval;
                mShowTime = true;
                Reminder.gameObject.SetActive(true);
            }
        }
        else
        {
            AttAckBtnGO.SetActive(false);
            DefendBtnGO.SetActive(false);
            Reminder.gameObject.SetActive(true);
            // On a day not in the schedule, the buttons are hidden and the reminder lists the
            // battle days, with the trailing separator trimmed.
            Reminder.text = string.Format(StringsMgr.GetString("FamilyBattleOpenReminder"), GetWeekDayString(rActivityTime.mWeeks).TrimEnd('、'));
        }
    }

    string GetWeekDayString(List<int> rWeek)
    {
        // Appends a day label ending in '、' for each value 0 to 6, in list order; any other value
        // adds nothing. For example, [1, 3] gives two labels, and SetTime then trims the last
        // separator.
        string rStr = "";
        for (int i = 0; i < rWeek.Count; i++)
        {
            switch (rWeek[i])
            {
                case 0:
                    rStr += "周日、";
                    break;
                case 1:
                    rStr += "周一、";
                    break;
                case 2:
                    rStr += "周二、";
                    break;
                case 3:
                    rStr += "周三、";
                    break;
                case 4:
                    rStr += "周四、";
                    break;
                case 5:
                    rStr += "周五、";
                    break;
                case 6:
                    rStr += "周六、";
                    break;
            }
        }
        return rStr;
    }

    public bool CheckDay(List<int> rWeek, DateTime rCurTime)
    {
        for (int i = 0; i < rWeek.Count; i++)
        {
            // Values are reduced modulo 7 and cast to DayOfWeek, where 0 is Sunday, so 7 also
            // matches Sunday.
            DayOfWeek rDay = (DayOfWeek)(rWeek[i] % 7);

            if (rDay == rCurTime.DayOfWeek)
            {
                return true;
            }
        }
        return false;
    }

    public void Init(FamilyBattleMapData rMyCityMapData, FamilyBattleCityInfomation rMyCityInfo)
    {
        // Earlier rows are destroyed first, since each Init adds new rows to the grids.
        ClearAllTitle();
        
        mMyCityMapData = rMyCityMapData;

        //不是属于任何家族的
        if (rMyCityMapData != null)
        {
            MyFamilyCityName.text = rMyCityMapData.mCityName;
            MyFamilyCityTitleInfo.SetCityName(MyFamilyCityName, rMyCityMapData.mTitleUpColor, rMyCityMapData.mTitleDownColor);

            // Cities of type 2 list attack cities in grid 0 and three fixed rows in grid 1; other
            // types list attack cities in grid 0 and defence cities in grid 1.
            if (rMyCityMapData.mCityType == 2)//小块
            {
                CreateFamilyAroundInfo(rMyCityMapData.mAttackCityIDs, TitleGrid[0]);
                IsSmallCity(rMyCityMapData, rMyCityInfo);
            }
            else
            {
                CreateFamilyAroundInfo(rMyCityMapData.mAttackCityIDs, TitleGrid[0]);
                CreateFamilyAroundInfo(rMyCityMapData.mDefendCityIDs, TitleGrid[1]);
            }
        }
        else
        {
            // With no city, the three title labels get fixed none texts and the grids stay empty.
            TitleName[2].text = "家族領地：無";
            TitleName[0].text = "攻略領地：無";
            TitleName[1].text = "防務威脅：無";
        }
    }

    private void ClearAllTitle()
    {
        for (int i = 0; i < TitleGrid.Length; i++)
        {
            NGUITools.DestroyChildren(TitleGrid[i].transform);
        }
    }

    /// <summary>
    /// 只有防守块
    /// </summary>
    private void IsSmallCity(FamilyBattleMapData rMyCityMapData, FamilyBattleCityInfomation rMyCityInfo)
    {
        for (int index = 0; index < 3; index++)
        {
            // Always adds three rows. Row n shows the n-th related family of the player's own
            // city, or a placeholder when the proxy has no city or fewer than n+1 related
            // families. For example, with two related families the third row shows the
            // placeholder.
            GameObject rMyFamilyCityTitleInfo = NGUITools.AddChild(TitleGrid[1].gameObject, FamilyAndCity);
            rMyFamilyCityTitleInfo.SetActive(true);
            FamilyBattleCityInfomation rCity = FamilyProxy.GetMyFamilyBattleCityInfo();
            string rTempFamily = rCity == null || rCity.mRelativeFamily.Count - 1 < index ? "暫無家族" : rCity.mRelativeFamily[index].mFamilyName;
            string rFamilyName = rCity == null ? "暫無家族" : rTempFamily;
            switch (index)
            {
                case 0:
                    rMyFamilyCityTitleInfo.GetComponent<MyFamilyCityTitleInfo>().Init("一", rFamilyName);
                    break;
                case 1:
                    rMyFamilyCityTitleInfo.GetComponent<MyFamilyCityTitleInfo>().Init("二", rFamilyName);
                    break;
                case 2:
                    rMyFamilyCityTitleInfo.GetComponent<MyFamilyCityTitleInfo>().Init("三", rFamilyName);
                    break;
            }
        }
        TitleGrid[1].Reposition();
    }

    private void SetBtnState(FamilyBattleMapData rMapData)
    {
        // Without stored map data, the button state comes from the proxy. A held city shows
        // defend, plus attack when that city has attack targets; otherwise a contested city id
        // above zero shows attack only.
        if (rMapData == null)
        {
            FamilyBattleCityInfomation rCity = FamilyProxy.GetMyFamilyBattleCityInfo();
            if (rCity != null)
            {
                rMapData = Singleton<FamilySettingMgr>.Instance.GetFamilyBattleDataByID(rCity.mCityID);

                if (rMapData != null) DefendBtnGO.SetActive(true);

                if (rMapData != null && rMapData.mAttackCityIDs.Count > 0)
                {
                    AttAckBtnGO.SetActive(true);
                }
            }
            else
            {
                int rCityID = FamilyProxy.FindMyFamilyCompeteInfo();
                if (rCityID > 0)
                {
                    rMapData = Singleton<FamilySettingMgr>.Instance.GetFamilyBattleDataByID(rCityID);
                    AttAckBtnGO.SetActive(true);
                }
            }
        }
        else
        {
            DefendBtnGO.SetActive(true);
            if (rMapData.mAttackCityIDs.Count > 0)
            {
                AttAckBtnGO.SetActive(true);
            }
        }

        // rMapData may have been filled from the proxy above; if it is still null, the not-joined
        // reminder is shown.
        if (rMapData == null)
        {
            Reminder.gameObject.SetActive(true);
            Reminder.text = StringsMgr.GetString("FamilyNotJoinFamilyBattle");
        }
        else
        {
            Reminder.gameObject.SetActive(false);
        }
    }

    public void TimeUpdateCallBack(float time)
    {
        // Splits seconds into hours, minutes and seconds, truncating fractions. For example,
        // 3725.4 gives 1, 2 and 5, shown as 01:02:05.
        int rHour = (int)(time / 3600);
        int rMinute = (int)((time - rHour * 3600) / 60);
        int rSecond = (int)(time % 60);

        string rLeftTime = string.Format("{0:D2}:{1:D2}:{2:D2}", rHour, rMinute, rSecond);

        Reminder.text = string.Format(StringsMgr.GetString("FamilyBattleTimeRemindShow"), rLeftTime);
    }

    public void TimeEndCallBack()
    {
        Reminder.gameObject.SetActive(false);
        SetBtnState(mMyCityMapData);
    }

    public void OnDisable()
    {
        Messenger<FamilyBattleActivityTime>.RemoveListener("FamilyMsg_FamilyBattleActivityTime", this.SetTime);
    }

    public void OnAttckBtnClick()
    {
        // Attack enters the first attack target of the stored city, or the contested city from the
        // proxy when no map data is stored.
        FamilyManager.Instance.EnterFamilyBattleCity(mMyCityMapData != null ? mMyCityMapData.mAttackCityIDs[0] : FamilyProxy.FindMyFamilyCompeteInfo());
        MyFamilyUI.Close();
    }

    public void OnDefendBtnClick()
    {
        // Without map data the button was shown for the city from the proxy, so that city is used.
        FamilyManager.Instance.EnterFamilyBattleCity(mMyCityMapData != null ? mMyCityMapData.mID : FamilyProxy.GetMyFamilyBattleCityInfo().mCityID);
        MyFamilyUI.Close();
    }

    private void CreateFamilyAroundInfo(List<int> rAroundCityIDs, UIGrid rGrid)
    {
        for (int i = 0; i < rAroundCityIDs.Count; i++)
        {
            // Adds one row per city id, showing that city's map data and its owner name, or a
            // no-owner text when the proxy has no record or no owner.
            GameObject rFamilyAndCity = NGUITools.AddChild(rGrid.gameObject, FamilyAndCity);

            rFamilyAndCity.SetActive(true);

            FamilyBattleCityInfomation rAttackCityInfo =
                FamilyProxy.GetFamilyBattleCityInfo(rAroundCityIDs[i]);

            string rAttacfendeDexName = rAttackCityInfo == null || string.IsNullOrEmpty(rAttackCityInfo.mOwnerFamilyName) ?
                "無佔領家族" : rAttackCityInfo.mOwnerFamilyName;

            FamilyBattleMapData rMapData = Singleton<FamilySettingMgr>.Instance.
                GetFamilyBattleDataByID(rAroundCityIDs[i]);

            rFamilyAndCity.GetComponent<MyFamilyCityTitleInfo>().Init(rMapData, rAttacfendeDexName);
        }

        rGrid.Reposition();
    }
}
