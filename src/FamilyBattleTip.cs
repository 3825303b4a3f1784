/*
 * Drives the declare-war tip panel for one city on the family battle map. Every handler reads the
 * city map data that Init stores. OnEnable subscribes to three messages and asks FamilyManager for
 * city and activity data, and the replies arrive through UpdateDeclareInfo, UpdateTime and
 * UpdateAttckInfo. SetFamilyInfo fills up to three declaring-family slots and the button label,
 * SetCost prices the attack, and UpdateTime uses server time to choose between the attack button,
 * a reminder and a countdown. The countdown runs through the shared TimeListener under the key
 * FamilyBattleDeclareWar, which OnCanDeclare and OnDisable remove.
 */
using FendeDex;
using UnityEngine;

public class FamilyBattleTip : MonoBehaviour
{
    public UILabel FamilyName;
    public UILabel CityTypeName;
    public UILabel CityOfficialJob;

    /// <summary>
    /// Three slots for declaring families, filled in order 1, 2, 3.
    /// </summary>
    public UILabel AttacfendeDexName1;
    public UILabel AttacfendeDexName2;
    public UILabel AttacfendeDexName3;
    public UILabel CityName;
    public UILabel ReminderInfo;
    public UILabel AttackCost;
    public UILabel AttackBtnLabel;

    public GameObject ShowAttackGO;
    public GameObject AttackBtnGO;
    public GameObject ReminderGO;
    public FamilyBattleMyFamily BattleMyFamily;
    /// <summary>
    /// Set only by Init; mCityInformation may be null when the city has no battle record.
    /// </summary>
    private FamilyBattleMapData mCityMapData;
    private FamilyBattleCityInfomation mCityInformation;

    private void OnEnable()
    {
        Messenger<FamilyBattleActivityTime>.AddListener("FamilyMsg_FamilyBattleActivityTime", UpdateTime);
        Messenger.AddListener("FamilyMsg_ShowFamilyBattleCity", UpdateDeclareInfo);
        Messenger<int>.AddListener("FamilyMsg_FamilyCompeteResult", UpdateAttckInfo);
        
        FamilyManager.Instance.ShowFamilyBattleCityInfo();
        //请求时间，为了避免时间问题，应该请求服务器的时间
        FamilyManager.Instance.ShowActivityInfo();

    }

    /// <summary>
    /// Besides the three message listeners, the countdown registered by UpdateTime is removed here
    /// as well.
    /// </summary>
    private void OnDisable()
    {
        Messenger<FamilyBattleActivityTime>.RemoveListener("FamilyMsg_FamilyBattleActivityTime", UpdateTime);
        Messenger<int>.RemoveListener("FamilyMsg_FamilyCompeteResult", UpdateAttckInfo);
        Messenger.RemoveListener("FamilyMsg_ShowFamilyBattleCity", UpdateDeclareInfo);
        Singleton<TimeListener>.Instance.RemoveListener("FamilyBattleDeclareWar");
    }

    /// <summary>
    /// Runs when any city's compete result arrives, and only a matching city id changes the panel.
    /// The own family's name goes into the next free slot by the count of families already listed:
    /// none or a null list fills slot 1, one fills slot 2, and two or more fill slot 3.
    /// </summary>
    void UpdateAttckInfo(int rCityID)
    {
        if (rCityID == mCityMapData.mID)
        {
            if (mCityInformation == null || mCityInformation.mRelativeFamily == null)
            {
                AttacfendeDexName1.text = FamilyManager.Instance.SelfFamily.Name;
            }
            else if (mCityInformation != null && mCityInformation.mRelativeFamily.Count < 1)
            {
                AttacfendeDexName1.text = FamilyManager.Instance.SelfFamily.Name;
            }
            else if (mCityInformation != null && mCityInformation.mRelativeFamily.Count == 1)
            {
                AttacfendeDexName2.text = FamilyManager.Instance.SelfFamily.Name;
            }
            else if ((mCityInformation != null && mCityInformation.mRelativeFamily.Count == 2))
            {
                AttacfendeDexName3.text = FamilyManager.Instance.SelfFamily.Name;
            }
            else
            {
                AttacfendeDexName3.text = FamilyManager.Instance.SelfFamily.Name;
            }
        }
    }

    public void UpdateDeclareInfo()
    {
        // Re-reads the city's battle information from FamilyProxy rather than using
        // mCityInformation, which is not updated here.
        SetFamilyInfo(mCityMapData, FamilyProxy.GetFamilyBattleCityInfo(mCityMapData.mID));
    }

    public void Init(FamilyBattleMapData rCityInfo, FamilyBattleCityInfomation rCityInformation)
    {
        mCityMapData = rCityInfo;
        mCityInformation = rCityInformation;
        CityName.text = rCityInfo.mCityName;
        CityTypeName.text = rCityInfo.mCityTypeName;
        CityOfficialJob.text = rCityInfo.mCityOfficialName;
        MyFamilyCityTitleInfo.SetCityName(CityTypeName, rCityInfo.mCityTypeUpColor, rCityInfo.mCityTypeDownColor);
        if (rCityInformation != null)
        {
            // An empty owner name and a missing record both show 無.
            FamilyName.text = string.IsNullOrEmpty(rCityInformation.mOwnerFamilyName) ? "無" : rCityInformation.mOwnerFamilyName;
        }
        else
        {
            FamilyName.text = "無";
        }
    }

    /// <summary>
    /// 根据城市的等級显示相关信息
    /// </summary>
    void SetFamilyInfo(FamilyBattleMapData rCityInfo, FamilyBattleCityInfomation rCityInformation)
    {
        // Only level-1 cities can be declared on. Other levels show a reminder built from the city
        // type name and hide the attack panel and button.
        if (rCityInfo.mCityType == (int)SFamilyCityType.FAMILY_CITY_LV1)
        {
            if (rCityInformation != null && rCityInformation.mRelativeFamily != null)
            {
                // With two or three listed families, FindMyFamilyCompeteInfo() above 0 switches
                // the label to 已宣戰. With one listed family the label stays 宣戰 whatever it returns,
                // and three listed families without a bid give 競標宣戰. A count of 0 or above 3 shows
                // all slots empty.
                if (rCityInformation.mRelativeFamily.Count == 1)
                {
                    SetAttacfendeDex(rCityInformation.mRelativeFamily[0].mFamilyName, "無", "無", "宣戰");
                }
                else if (rCityInformation.mRelativeFamily.Count == 2 && FamilyProxy.FindMyFamilyCompeteInfo() <= 0)
                {
                    SetAttacfendeDex(rCityInformation.mRelativeFamily[0].mFamilyName, rCityInformation.mRelativeFamily[1].mFamilyName, "無", "宣戰");
                }
                else if (rCityInformation.mRelativeFamily.Count == 2 && FamilyProxy.FindMyFamilyCompeteInfo() > 0)
                {
                    SetAttacfendeDex(rCityInformation.mRelativeFamily[0].mFamilyName, rCityInformation.mRelativeFamily[1].mFamilyName, "無", "已宣戰");
                }
                else if (rCityInformation.mRelativeFamily.Count == 3 && FamilyProxy.FindMyFamilyCompeteInfo() <= 0)
                {
                    SetAttacfendeDex(rCityInformation.mRelativeFamily[0].mFamilyName, rCityInformation.mRelativeFamily[1].mFamilyName, rCityInformation.mRelativeFamily[2].mFamilyName, "競標宣戰");
                }
                else if (rCityInformation.mRelativeFamily.Count == 3 && FamilyProxy.FindMyFamilyCompeteInfo() > 0)
                {
                    SetAttacfendeDex(rCityInformation.mRelativeFamily[0].mFamilyName, rCityInformation.mRelativeFamily[1].mFamilyName, rCityInformation.mRelativeFamily[2].mFamilyName, "已宣戰");
                }
                else
                {
                    SetAttacfendeDex("無", "無", "無", "宣戰");
                }

            }
            else
            {
                SetAttacfendeDex("無", "無", "無", "宣戰");
            }
            // The cost is shown for every level-1 city, whatever the slot state.
            SetCost(rCityInfo, rCityInformation);
        }
        else
        {
            ReminderInfo.text = rCityInfo.mCityTypeName + "不可進行宣戰";
            SetGoShowOrHide(false, true, false);
        }
    }

    /// <summary>
    /// Builds today's competition, begin and end times from the server clock GCNow. Example with
    /// competition 12:00, begin 20:00 and end 21:00: at 10:30 a 5400-second countdown starts; at
    /// 15:00 no earlier branch matches, so the attack panel and button show; at 20:30 the
    /// out-of-time reminder shows; at 22:00 the ended reminder shows. Cities that are not level 1
    /// are left as SetFamilyInfo set them.
    /// </summary>
    void UpdateTime(FamilyBattleActivityTime rActivityTime)
    {
        if (mCityMapData.mCityType == (int)SFamilyCityType.FAMILY_CITY_LV1)
        {
            System.DateTime now = GameUtils.UnixTimeToDateTime(rActivityTime.GCNow);
            System.DateTime beginTime = new System.DateTime(now.Year, now.Month, now.Day, rActivityTime.mBattleBeginTime.mHour, rActivityTime.mBattleBeginTime.mMin, 0);
            System.DateTime compateTime = new System.DateTime(now.Year, now.Month, now.Day, rActivityTime.mCompetitionTime.mHour, rActivityTime.mCompetitionTime.mMin, 0);
            System.DateTime endTime = new System.DateTime(now.Year, now.Month, now.Day, rActivityTime.mBattleEndTime.mHour, rActivityTime.mBattleEndTime.mMin, 0);
            // A day that CheckDay rejects against mWeeks overrides every time check.
            if (!BattleMyFamily.CheckDay(rActivityTime.mWeeks, now))
            {
                ReminderInfo.text = StringsMgr.GetString("FamilyBattleReminder");
                SetGoShowOrHide(false, true, false);
                return;
            }
            if (now.CompareTo(compateTime) < 0)
            {
                SetGoShowOrHide(false, true, false);
                float time = (float)(compateTime - now).TotalSeconds;
                // The delay is the number of seconds left until competition time. UpdateDateTime
                // is passed as the tick callback and OnCanDeclare as the finish callback.
                Singleton<TimeListener>.Instance.AddTimeListener("FamilyBattleDeclareWar", OnCanDeclare, time, UpdateDeclareTime);
            }
            else if (now.CompareTo(endTime) < 0 && now.CompareTo(beginTime) > 0)
            {
                SetGoShowOrHide(false, true, false);
                ReminderInfo.text = StringsMgr.GetString("FamilyDeclareWarOutTime");
            }
            else if (now.CompareTo(endTime) > 0)
            {
                SetGoShowOrHide(false, true, false);
                ReminderInfo.text = StringsMgr.GetString("FamilyBattleTimeEnd");
            }
            else
            {
                SetGoShowOrHide(true, false, true);
            }
        }
        //判断时间是否可以宣战，不能的话打开计时器
    }


    /// <summary>
    /// Formats the remaining seconds as hh:mm:ss. For 3725.5 seconds the hours are 1, the minutes
    /// are (3725.5 - 3600) / 60 truncated to 2, and the seconds are 3725.5 % 60 truncated to 5,
    /// giving 01:02:05.
    /// </summary>
    void UpdateDeclareTime(float rTime)
    {
        //x小时x分x秒
        ReminderInfo.text = string.Format("還有" + string.Format("{0:D2}:{1:D2}:{2:D2}", (int)(rTime / 3600f), (int)((rTime - ((int)(rTime / 3600f)) * 3600) / 60f), (int)(rTime % 60))
                + "才能宣戰");
    }

    /// <summary>
    /// 宣战cd到了做的操作
    /// </summary>
    void OnCanDeclare()
    {
        // Uses the same visibility as the open-declaration branch of UpdateTime, then removes the
        // countdown listener.
        SetGoShowOrHide(true, false, true);
        Singleton<TimeListener>.Instance.RemoveListener("FamilyBattleDeclareWar");
    }

    /// <summary>
    /// The parameters map to the attack panel, the reminder and the attack button.
    /// </summary>
    void SetGoShowOrHide(bool rAttack, bool rReminde, bool rBtn)
    {
        ShowAttackGO.SetActive(rAttack);
        ReminderGO.SetActive(rReminde);
        AttackBtnGO.SetActive(rBtn);
    }

    void SetCost(FamilyBattleMapData rCityInfo, FamilyBattleCityInfomation rCityInformation)
    {
        // Round defaults to 1 without a record, and any round below 2 counts as 1. With
        // mAttackCost 500 and round 3 the cost is 1500, shown as X1500 and wrapped in an NGUI
        // color tag when the family's money is below it.
        int round = rCityInformation == null ? 1 : rCityInformation.mRound;
        round = round < 2 ? 1 : round;
        int cost = rCityInfo.mAttackCost * round;
        if (FamilyManager.Instance.SelfFamily.FamilyMoney >= cost)
        {
            AttackCost.text = "X" + cost.ToString();
        }
        else
        {
            AttackCost.text = "[ac0909]X" + cost.ToString() + "[-]";
        }
    }

    void SetAttacfendeDex(string rFamilyName1, string rFamilyName2, string rFamilyName3, string rBtnLabel)
    {
        AttackBtnLabel.text = rBtnLabel;
        AttacfendeDexName3.text = rFamilyName3;
        AttacfendeDexName2.text = rFamilyName2;
        AttacfendeDexName1.text = rFamilyName1;
    }

    public void OnAttackClick()
    {
        // Sends the raw round, or 0 without a record, not the clamped round that SetCost uses.
        FamilyManager.Instance.CompeteCity(mCityMapData.mID, mCityInformation == null ? 0 : mCityInformation.mRound);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
