/*
 * Receives family data pushed from Lua as loosely typed LuaTable objects, converts it into typed
 * records and rebroadcasts it through Messenger events for the family UI. Many handlers first call
 * UIPageIsOpening and drop page-only events when the "UIFamily" page is not loaded. Count and
 * notice events such as FamilyMsg_NotifyDonateCount and FamilyMsg_CultivateNotice are still sent
 * in that case. Several static caches keep the last reply for later queries: invitations, city
 * battle info, activity times and learned skills. Some result handlers call back into
 * FamilyManager to request fresh data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FendeDex;
using LuaInterface;

/// <summary>
/// Lord details for one city; when the lord has no family only nFamilyId is filled and the names
/// stay null.
/// </summary>
public class FamilyBattleLordInfo
{
    public int nFamilyId;                   // 家族id
    public string strLordName;              // 城主名字
    public string strFamilyName;            // 家族名字
    public Job lordJob;                     // 人物门派
}

/// <summary>
/// Weekly schedule of the family battle, refilled in place by ShowActivityInfo and broadcast with
/// FamilyMsg_FamilyBattleActivityTime.
/// </summary>
public class FamilyBattleActivityTime
{
    public HourAndMin mCompetitionTime;            // 家族争夺战时间
    public HourAndMin mBattleBeginTime;            // 家族争夺战攻城时间
    public HourAndMin mBattleEndTime;              // 家族争夺战结束时间
    public long GCNow;                             // 当前游戏时间
    public List<int> mWeeks = new List<int>();     // 每周的活动时间
}

public class FamilyProxy
{
    public const string UINAME = "UIFamily";

    /// <summary>
    /// Latest invitation list; ShowInvite clears and refills it only when a non-empty table
    /// arrives.
    /// </summary>
    public static List<FendeDex.FamilyInvitedData> _mData = new List<FamilyInvitedData>();
    /// <summary>
    /// Learned skill data keyed by skill id; InitCultivateInfo adds or overwrites entries here but
    /// never removes them, so GetCanUpgradeSkillID treats any skill seen in an earlier reply as
    /// learned.
    /// </summary>
    public static Dictionary<int, FendeDex.FamilyMilitarySkillData> mHaveUpgradeSkill = new Dictionary<int,FamilyMilitarySkillData>();
    /// <summary>
    /// Rebuilt from scratch on each GetCanUpgradeSkillID call, with at most one id per skill group
    /// in the settings map.
    /// </summary>
    public static List<int> mCanUpgradeSkillIds = new List<int>();
    /// <summary>
    /// City battle snapshot read by GetFamilyBattleCityInfo, GetMyFamilyBattleCityInfo and
    /// FindMyFamilyCompeteInfo.
    /// </summary>
    public static List<FamilyBattleCityInfomation> mFamilyBattleCityInfo = new List<FamilyBattleCityInfomation>();
    public static FamilyBattleActivityTime mActivityTime = new FamilyBattleActivityTime();            // 周常活动时间缓存

    public static void ShowFamilyList(object obj, int showPage, int totalPage) 
    {
        Debug.Log("FamilyProxy:  ShowFamilyList" + showPage + "/" + totalPage);
        // When the page is not loaded the list reply is discarded without being parsed.
        if (UIPageIsOpening() == false){
            return;
        }

        LuaTable _tLst = (LuaTable)obj;
        List<FamilyListData> _FamilyLst = new List<FamilyListData>();
        if (_tLst != null && _tLst.Count > 0)
        {
            FamilyListData data;
            LuaTable _t;
            foreach (DictionaryEntry d in _tLst)
            {
                _t = (LuaTable)d.Value;
                if (_t != null) {
                    data = new FamilyListData();
                    // Each entry is a 1-based Lua array: id, family name, leader name, level,
                    // member count, member cap, notice, money. Lua numbers arrive as boxed
                    // doubles, so they are unboxed as double before narrowing; a direct int cast
                    // would throw.
                    data.id = (uint)(double)_t[1];
                    data.familyName = (string)_t[2];
                    data.captainName = (string)_t[3];
                    data.currentLevel = (int)(double)_t[4];
                    data.currentMemberCnt = (int)(double)_t[5];
                    data.maxMemberCnt = (int)(double)_t[6];
                    data.notice = (string)_t[7];
                    data.familyMoney = (int)(double)_t[8];
                    // Every listed family starts as applicable; UIFamilyListPage clears the flag
                    // after the player applies.
                    data.canApply = true;

                    _FamilyLst.Add(data);
                }
            }
        }

        // Sent even for an empty table, so the list page can show its no-data state.
        Messenger<int, int, List<FamilyListData>>.Broadcast("FamilyMsg_ShowFamilyList", showPage, totalPage, _FamilyLst);
    }

    public static void OnCreateFamilyOk()
    {
        // The sound plays whether or not the page is open; only the refresh message depends on it.
        ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().PlayUIAudio(4055);
        if (UIPageIsOpening())
        {
            Messenger.Broadcast("FamilyMsg_NewFamily");

        }
    }

    public static void ShowApplications(object obj) 
    {
        if (UIPageIsOpening() == false)
            return;

        LuaTable _tLst = (LuaTable)obj;
        List<FamilyApplicationData> _ApplicationLst = new List<FamilyApplicationData>();
        if (_tLst != null && _tLst.Count > 0)
        {
            FamilyApplicationData data;
            LuaTable _t;

            byte index;

            foreach (DictionaryEntry d in _tLst)
            {
                data = new FamilyApplicationData();
                // The table key is the applicant's name; an entry whose value table is null is
                // still added with only the name set.
                data.szName = (string)Convert.ChangeType(d.Key, typeof(string));
                _t = (LuaTable)d.Value;
                if (_t != null)
                {
                    index = 1;
                    // Fields are read by a running 1-based index: player id, level, faction,
                    // route, battle points.
                    data.playerId = (int)(double)_t[index++];
                    data.level = (int)(double)_t[index++];
                    data.faction = (int)(double)_t[index++];
                    data.route = (int)(double)_t[index++];
                    data.battlePoint = (int)(double)_t[index++];
                }

                _ApplicationLst.Add(data);
            }

            // Unlike ShowFamilyList, nothing is broadcast when the table is empty.
            Messenger<List<FamilyApplicationData>>.Broadcast("FamilyMsg_ShowApplications", _ApplicationLst);
        }
    }

    /// <summary>
    /// 通知收到申请家族
    /// </summary>
    public static void NotifyApplyFamily()
    {
        // Only increments the static counter on the applications page type; no event is raised
        // here.
        FendeDex.UIFamilyApplicationPage.dataCnt ++;
    }

    /// <summary>
    /// 通知收到家族邀请
    /// </summary>
    public static void NotifyFamilyInvite(uint familyId, string familyName, string inviteName)
    {
        // The tip text takes the inviter name as {0} and the family name as {1}.
        UIScreenTips.Instance.AddScreenMsg(string.Format(StringsMgr.GetString("AcceptFamilyInvite"), inviteName, familyName) , 0);
        // Sets the invite count to 1 rather than adding to it.
        UIFamilyInvitedList.SetInviteCount(1);
    }

    // -----收到家族时间
    public static void ShowActivityInfo ( object rTableData )
    {
        LuaTable tbl = (LuaTable)rTableData;
        if (tbl != null && tbl.Count > 0)
        {
            // The cache object is recreated if it was set to null, so the reads below always have
            // a target.
            if(mActivityTime == null)
                mActivityTime = new FamilyBattleActivityTime();

            // GCNow comes from Lua as a boxed double and is truncated to long.
            mActivityTime.GCNow = (long)(double)tbl["GCNow"];

            mActivityTime.mBattleBeginTime = SwtichLuaTableToHourAndMin((LuaTable)tbl["BattleBeginTime"]);
            mActivityTime.mBattleEndTime = SwtichLuaTableToHourAndMin((LuaTable)tbl["BattleEndTime"]);
            mActivityTime.mCompetitionTime = SwtichLuaTableToHourAndMin((LuaTable)tbl["CompetitionTime"]);

            LuaTable luaTable = (LuaTable)tbl["Week"];
            // Without a Week table the previously cached weekdays stay; with one they are replaced
            // by its 1-based entries, e.g. {1, 3, 5} gives mWeeks [1, 3, 5].
            if (luaTable != null)
            {
                mActivityTime.mWeeks.Clear();
                for (int i = 0 ; i < luaTable.Count ; ++i)
                {
                    mActivityTime.mWeeks.Add((int)(double)luaTable[i + 1]);
                }
            }
            // The shared cache object itself is sent, so listeners holding it see later refills.
            Messenger<FamilyBattleActivityTime>.Broadcast("FamilyMsg_FamilyBattleActivityTime", mActivityTime);
        }
    }
    /// <summary>
    /// 转换Lua表
    /// </summary>
    /// <param name="rTable"></param>
    static HourAndMin SwtichLuaTableToHourAndMin ( LuaTable rTable )
    {
        HourAndMin hourAndMin = new HourAndMin();
        // The table needs numeric "hour" and "min" fields; unboxing a missing one throws.
        hourAndMin.mHour = (int)(double)rTable["hour"];
        hourAndMin.mMin = (int)(double)rTable["min"];

        return hourAndMin;
    }
    /// <summary>
    /// 收到家族争夺战信息
    /// </summary>
    public static void ShowFamilyBattleCityInfo ( object rTableData )
    {
        LuaTable _tbl = (LuaTable)rTableData;
        if (_tbl != null && _tbl.Count > 0)
        {
            // The cache is cleared only when the reply has cities, yet the refresh message below
            // is always sent, so an empty reply leaves the old cities in place.
            mFamilyBattleCityInfo.Clear();
            foreach (DictionaryEntry _kd in _tbl)
            {
                FamilyBattleCityInfomation _info = new FamilyBattleCityInfomation();
                // City ids are the table keys; each city's CompetitiveData lists the competing
                // families, which are appended to mRelativeFamily.
                _info.mCityID = (int)(double)_kd.Key;
                LuaTable _tblValue = (LuaTable)_kd.Value;
                _info.mOwnerFamilyID = (uint)(double)_tblValue["OwnerFamilyId"];//拥有者家族ID
                _info.mOwnerFamilyName = (string)_tblValue["OwnerFamily"];//城主家族
                _info.mRound = (int)(double)_tblValue["CompetitiveRound"];
                LuaTable _joinTbl = (LuaTable)_tblValue["CompetitiveData"];
                if (_joinTbl != null && _joinTbl.Count > 0)
                {
                    foreach (DictionaryEntry _member in _joinTbl)
                    {
                        LuaTable _joinValue = (LuaTable)_member.Value;

                        FamilyIdAndName _tmp = new FamilyIdAndName();
                        _tmp.mFamilyID = (uint)(double)_joinValue["FamilyId"];
                        _tmp.mFamilyName = (string)_joinValue["Family"];
                        _info.mRelativeFamily.Add(_tmp);
                    }
                }
                mFamilyBattleCityInfo.Add(_info);
            }
        }
        Messenger.Broadcast("FamilyMsg_ShowFamilyBattleCity");
    }
    /// <summary>
    /// 响应家族争夺结果
    /// </summary>
    public static void ShowCompeteCityResult(int rCityID, int rResult)
    {
        // Listeners get the city id first, then fresh city data is requested from FamilyManager.
        Messenger<int>.Broadcast("FamilyMsg_FamilyCompeteResult", rCityID);
        FamilyManager.Instance.ShowFamilyBattleCityInfo();
    }

    // 通知收到家族邀请
    public static void ShowInvite(object tbData)
    {
        LuaTable _tbl = (LuaTable)tbData;
        if (_tbl != null && _tbl.Count > 0)
        {
            _mData.Clear();
            byte index;
            foreach (DictionaryEntry d in _tbl)
            {
                LuaTable _t = (LuaTable)d.Value;
                if (_t != null) {
                    index = 1;

                    FamilyInvitedData data = new FamilyInvitedData();
                    // Fields follow a fixed 1-based order: family id, family name, inviter, leader
                    // name, captainABLv, member count, family level.
                    data.familyId = (uint)(double)_t[index++];
                    data.szFamilyName = (string)_t[index++];
                    data.szInviterName = (string)_t[index++];
                    
                    data.leaderName = (string)_t[index++];
                    data.captainABLv = (int)(double)_t[index++];
                    data.curMemberCnt = (int)(double)_t[index++];
                    data.familyLevel = (int)(double)_t[index++];

                    _mData.Add(data);
                }
            }

            Messenger.Broadcast("FamilyMsg_ShowInvitedList");
            // Subscribers such as UIFamilyListPage receive the size of the refreshed cache.
            Messenger<int>.Broadcast("FamilyMsg_NotifyInvited", _mData.Count);
        }
    }

    public static void NotifyGroupInvite(int inviterMemberId)
    {
        Family _f = FendeDex.FamilyManager.Instance.SelfFamily;
        if (_f != null)
        {
            FamilyMember _m = _f.GetMember(inviterMemberId);
            if (_m != null)
            {
                string _s = StringsMgr.GetString("UIFamily_InviteGroupMember");
                // GroupIdx is 1-based, so group 1 reads GroupTitles[0].
                _s = string.Format(_s, _m.Name, _f.GroupTitles[_m.GroupIdx - 1]);
                UIMsgBoxTips.Show(
                    _s
                    , () =>
                    {
                        // Accepting replies 1 and declining replies 0, both addressed to the
                        // inviting member.
                        FendeDex.FamilyManager.Instance.ReplyGroupInvite(inviterMemberId, 1);
                    }
                    ,() =>
                    {
                        FendeDex.FamilyManager.Instance.ReplyGroupInvite(inviterMemberId, 0);
                    });
            }
        }
    }

    public static void FamilyDataChange ()
    {
        if (UIPageIsOpening())
        {
            Messenger.Broadcast("FamilyMsg_FamilyDataChange");
        }
    }

    public static void QuitFamily() 
    {
        UIManager.Instance.PushScreenTip(StringsMgr.GetString("C_STR_CLAN_QUITSUC"));

        if (UIPageIsOpening())
        {
            Messenger.Broadcast("FamilyMsg_QuitFamily");
        }
    }

    public static void PublishAnnouncement(int result)
    {
        // Only a result of 1 counts as success, and it is announced even with the page closed; any
        // other result refreshes the page only when it is open.
        if (result != 1 && UIPageIsOpening())
        {
            Messenger.Broadcast("FamilyMsg_PublishAnnounce");
        }
        else if( result == 1 )
        {
            Messenger.Broadcast("FamilyAnnounceSuccess");
        }
    }


    public static void FamilyPositionChange(int rMemberID , int rPosition)
    {
        // An unknown member id sends nothing; otherwise the member's name and position text go to
        // the family chat channel.
        FamilyMember _mb =  FamilyManager.Instance.SelfFamily.GetMember(rMemberID);
        if (_mb != null)
        {
            UIManager.Instance.SendChat(ChannelType.Family, string.Empty, string.Format(StringsMgr.GetString("FamilyPositionChange"),_mb.Name,FamilyHelper.GetFamilyPostionDesc ( (FamilyPosition)rPosition)),null );
        }
    }

    public static void ShowHistory(object obj)
    {
        if (UIPageIsOpening() == false)
            return;
        LuaTable _tbl = (LuaTable)obj;
        if (_tbl != null && _tbl.Count > 0)
        {
            System.Text.StringBuilder _sb = new System.Text.StringBuilder();
            // Lines are appended from the highest index down, so the last Lua entry comes first;
            // e.g. {"a", "b", "c"} yields c, b, a.
            for (int i = _tbl.Count; i >= 1; i--)
            {
                _sb.AppendLine( (string)_tbl[i]);
            }

            Messenger<string>.Broadcast("FamilyMsg_ShowHistory",_sb.ToString());
        }
    }

    public static void ShowFamilyBattleProgress(object rObj)
    {
        LuaTable _tbl = (LuaTable)rObj;
        if (_tbl != null && _tbl.Count > 0)
        {
            FamilyBattleProgressInfo _Info = new FamilyBattleProgressInfo();
            _Info.mCamp = (string)_tbl["szCamp"];
            _Info.mFlagOwner = (string)_tbl["szFlagOwner"];
            _Info.mFlagHp = (int)(double)_tbl["nFlagHp"];
            _Info.mScore = (int)(double)_tbl["nScore"];
            // nRemainTime is narrowed to float and stored as mEndTime.
            _Info.mEndTime = (float)(double)_tbl["nRemainTime"];

            Messenger<FamilyBattleProgressInfo>.Broadcast("FamilyMsg_FamilyBattleProgress", _Info);

        }
    }

    public static void SendFamilyMail()
    {
        if (UIPageIsOpening())
        {
            Messenger.Broadcast("FamilyMsg_SendFamilyMail");

        }
    }

    #region 个人捐献

    /// <summary>
    /// 显示个人家族捐献
    /// </summary>
	public static void ShowDonateInfo(object donateInfo)
	{
        // Uses as instead of a cast, so a non-table argument is skipped rather than throwing.
        LuaTable _tbl = donateInfo as LuaTable;
        if (_tbl != null)
        {
            FamilyDonateData data = new FamilyDonateData();
            LuaTable rTable = (LuaTable)_tbl["tbHistory"];
            
            if (rTable != null) {
                System.Text.StringBuilder _sb = new System.Text.StringBuilder();
                // History lines are reversed the same way as in ShowHistory.
                for (int i = rTable.Count; i >= 1; i--)
                {
                    _sb.AppendLine((string)rTable[i]);
                }
                data.history = _sb.ToString();
            }

            data.currentCnt = (int)(double)_tbl["nCurrentCount"];
            data.maxCnt = (int)(double)_tbl["nMaxCount"];
            data.currentContr = (int)(double)_tbl["nFamilyCurrency"];
            data.currentMoney = (int)(double)_tbl["nFamilyMoney"];
            data.getMoney = (int)(double)_tbl["nMoney"];
            data.getContri = (int)(double)_tbl["nCurrency"];
            data.moneyCost = (int)(double)_tbl["nMoneyCost"];

            // Detail and data-change messages need the open page, but the donate count below is
            // broadcast every time.
            if (UIPageIsOpening())
            {
                Messenger<FamilyDonateData>.Broadcast("FamilyMsg_ShowDonateInfo", data);
                FamilyDataChange();
            }
            Messenger<int>.Broadcast("FamilyMsg_NotifyDonateCount", data.currentCnt);
        }
    }
    /// <summary>
    /// 家族捐献
    /// </summary>
	public static void Donate()
	{
        // Both messages go out without checking whether the page is open.
        Messenger.Broadcast("FamilyMsg_Donate");
        Messenger.Broadcast("FamilyMsg_FamilyDataChange");
    }
    /// <summary>
    /// 广播家族召唤
    /// </summary>
	public static void SummonMembers(uint nPlayerId, int nMapId)
	{
		UIMsgBoxTips.Show(StringsMgr.GetString("UITONG_SUMMONTIP"),StringsMgr.GetString("UITONG_SUMMONCONTENT") , delegate(){
			// Accepting passes the summoning player's id back to FamilyManager.
			FamilyManager.Instance.AcceptSummon(nPlayerId);
		} );
	}
    #endregion

    #region 家族成员建筑操作

    /// <summary>
    /// 处理家族成员基本信息
    /// </summary>
    public static void ProcessFamilyBaseInfo(object obj)
    {
        FamilyManager.Instance.ProcessFamilyBase(obj);
    }

    /// <summary>
    /// 显示分红信息
    /// </summary>
    /// <param name="obj"></param>
    public static void ShowBankBonusInfo(object obj)
    {
        // With the page closed the bonus reply is discarded unparsed.
        if (UIPageIsOpening())
        {
            LuaTable _t = (LuaTable)obj;
            if (_t != null)
            {
                FamilyBonusData _tbl = new FamilyBonusData();
                _tbl.bankLevel = (int)(double)_t["nBankLevel"];
                _tbl.money = (int)(double)_t["nMoney"];
                _tbl.maxBonusPercent = (int)(double)_t["nMaxBonusPercent"];
                _tbl.bonusPercent = (int)(double)_t["nBonusPercent"];
                _tbl.bonusWeeklyContributionNeed = (int)(double)_t["nBonusWeeklyContributionNeed"];
                _tbl.lastWeekBonus = (int)(double)_t["nLastWeekBonus"];
                _tbl.lastWeekMoney = (int)(double)_t["nLastWeekMoney"];
                _tbl.lastWeekBonusMemberCount = (int)(double)_t["nLastWeekBonusMemberCount"];
                _tbl.lastWeekBonusPerMember = (int)(double)_t["nLastWeekBonusPerMember"];
                _tbl.bonus = (int)(double)_t["nBonus"];
                _tbl.bonusMemberCount = (int)(double)_t["nBonusMemberCount"];
                _tbl.bonusPerMember = (int)(double)_t["nBonusPerMember"];
                // Sent through GameMessage keyed on FamilyBonusData instead of a named Messenger
                // event.
                GameMessage<FamilyBonusData>.Call(_tbl);
            }
        }
    }
    /// <summary>
    /// 分红设置成功
    /// </summary>
    public static void OnSetBankBonusSuccess()
    {
        if (UIPageIsOpening())
        {
            // Re-requests the bonus info so the page shows the new setting.
            FamilyManager.Instance.ShowBankBonusInfo( );
        }
    }
    /// <summary>
    /// 分红领取成功
    /// </summary>
    public static void OnGetBonusSuccess()
    {
        if (UIPageIsOpening())
        {
            FamilyManager.Instance.ShowBankBonusInfo( );
            FamilyDataChange();
        }
    }
    /// <summary>
    /// 家族秘籍修炼
    /// </summary>
    public static void OnCultivate(int nSkillId ,bool state)
    {
        if( UIPageIsOpening() )
        {
            // The shared counter drops by one per reply and, while it stays above zero and the
            // last attempt succeeded, the next attempt is requested at once. E.g. starting at 3,
            // the first reply leaves 2 and the second leaves 1, each triggering another request;
            // the third leaves 0 and the info is shown. Replies that arrive while the page is
            // closed do not touch the counter.
            if(( -- FamilyManager.CultivateTimes) > 0 )
            {
                //还有修炼次数
                if( state )
                {
                    FamilyManager.Instance.Cultivate( nSkillId , false , FamilyManager.CultivateTimes);
                    return;
                }
            }
            FamilyManager.Instance.ShowCultivateInfo( nSkillId );
            Messenger.Broadcast("FamilyMsg_FamilyDataChange");
        }
    }
    /// <summary>
    /// 家族秘籍显示
    /// </summary>
    /// <param name="obj"></param>
    public static void OnShowCultivateInfo(object obj)
    {
        LuaTable _tab = (LuaTable)obj;
        // Parsing also refreshes mHaveUpgradeSkill, which GetCanUpgradeSkillID reads next, so
        // these two calls must stay in this order.
        Dictionary<int, FamilyMilitarySkillData> _skillInfoDic = InitCultivateInfo(_tab);
        FamilyProxy.GetCanUpgradeSkillID(_skillInfoDic); 

        if( UIPageIsOpening() )
        {
            Messenger<Dictionary<int ,FendeDex.FamilyMilitarySkillData>>.Broadcast("FamilyMsg_ShowCultivateInfo" ,_skillInfoDic);
        }
        // The notice goes out even with the page closed, after the upgradable list has been
        // rebuilt.
        Messenger.Broadcast("FamilyMsg_CultivateNotice");
    }
    #endregion

    #region 家族争夺战
    public static FamilyBattleCityInfomation GetFamilyBattleCityInfo(int rCityID)
    {
        // Returns null when no cached city has that id.
        return mFamilyBattleCityInfo.Find((FamilyBattleCityInfomation city) => {return city.mCityID == rCityID; } );
    }
    public static FamilyBattleCityInfomation GetMyFamilyBattleCityInfo( )
    {
        // Returns null when the player's family owns none of the cached cities.
        return mFamilyBattleCityInfo.Find((FamilyBattleCityInfomation city) => { return city.mOwnerFamilyID == FamilyManager.Instance.SelfFamily.Id; });
    }
    public static int FindMyFamilyCompeteInfo ()
    {
        // Returns the id of the first cached city whose competitor list contains the player's
        // family; 0 signals that no match was found.
        for (int i = 0; i < mFamilyBattleCityInfo.Count; i++)
        {
            if (mFamilyBattleCityInfo[i].mRelativeFamily != null )
            {
                for (int j = 0; j < mFamilyBattleCityInfo[i].mRelativeFamily.Count; j++)
                {
                    if (mFamilyBattleCityInfo[i].mRelativeFamily[j].mFamilyID == FamilyManager.Instance.SelfFamily.Id)
                    {
                        return mFamilyBattleCityInfo[i].mCityID;
                    }
                }
            }           
        }

        return 0;
    }
    #endregion

    #region  私有方法

    /// <summary>
    /// Walks every skill group in the settings map and records at most one level entry the player
    /// can take next, judged by player level, military house level and, for learned skills, the
    /// current skill level.
    /// </summary>
    static void GetCanUpgradeSkillID( Dictionary<int, FendeDex.FamilyMilitarySkillData> rSkillInfoDic )
    {
        mCanUpgradeSkillIds.Clear();    

        FamilyMilitarySkillData _skillInfo;
        foreach (KeyValuePair<int, Dictionary<int, FamilyMilitarySettingData.MilitaryHouseSkillData>> kv in FendeDex.FamilyMilitarySettingData._mSkillDataMap)
        {
            #region 已有技能
            if (mHaveUpgradeSkill.TryGetValue(kv.Key,out _skillInfo))
            {
                foreach (KeyValuePair<int, FamilyMilitarySettingData.MilitaryHouseSkillData> kvd in kv.Value)
                {
                    // For a learned skill the entry must also match the current level, e.g. a
                    // skill at level 2 picks the level-2 entry only if its player-level and
                    // house-level needs are met.
                    if (kvd.Value.playerLevel <= Player.me.GetLevel() && kvd.Value.militaryHouseLevel <= FamilyManager.Instance.SelfFamily.BuildingLv[(int)FamilyBuildingIdx.FamilyMilitaryHouse] && kvd.Value.level == _skillInfo.skillLevel)
                    {
                        mCanUpgradeSkillIds.Add(kvd.Key);
                        // Stops at the first match; which entry that is depends on the
                        // dictionary's enumeration order.
                        break;
                    }
                }
            }
            #endregion
            #region 无技能
            else
            {
                foreach (KeyValuePair<int, FamilyMilitarySettingData.MilitaryHouseSkillData> kvd in kv.Value)
                {
                    // For an unlearned skill, the first entry whose requirements are met is taken.
                    if (kvd.Value.playerLevel <= Player.me.GetLevel() && kvd.Value.militaryHouseLevel <= FamilyManager.Instance.SelfFamily.BuildingLv[(int)FamilyBuildingIdx.FamilyMilitaryHouse])
                    {
                        mCanUpgradeSkillIds.Add(kvd.Key);
                        break;
                    }
                }
            }
            #endregion
        }
    }

    /// <summary>
    /// 家族秘籍显示
    /// </summary>
    /// <param name="tab"></param>
    static Dictionary<int, FamilyMilitarySkillData> InitCultivateInfo(LuaTable tab)
    {
        Dictionary<int, FamilyMilitarySkillData> dic = new Dictionary<int, FamilyMilitarySkillData>();
        if( tab != null && tab.Count > 0)
        {
            foreach (DictionaryEntry d in tab)
            {
                FamilyMilitarySkillData skillInfo = new FamilyMilitarySkillData();
                // Keys are skill ids; each value table holds nCurrentExp and nSkillLevel.
                skillInfo.skillId = (int)(double)d.Key;
                LuaTable tbInfo = (LuaTable)d.Value;
                skillInfo.skillExp = (int)(double)tbInfo["nCurrentExp"];
                skillInfo.skillLevel = (int)(double)tbInfo["nSkillLevel"];
                dic.Add(skillInfo.skillId , skillInfo);

                // Updates the shared learned-skill cache as well as the returned dictionary.
                if( FamilyProxy.mHaveUpgradeSkill.ContainsKey( skillInfo.skillId ))
                {
                    FamilyProxy.mHaveUpgradeSkill[skillInfo.skillId] = skillInfo;
                }
                else
                {
                    FamilyProxy.mHaveUpgradeSkill.Add(skillInfo.skillId , skillInfo);
                }
            }
        }

        return dic;
    }

	#endregion
	public static void OnNotifyDonateCount(int cnt)
	{
		// Forwards a donate count that arrives separately from the full donate info.
		Messenger<int>.Broadcast("FamilyMsg_NotifyDonateCount",cnt);
	}

    /// <summary>
    /// 家族提升时间
    /// </summary>
    public static void ShowFamilyUpgradeTime(int rTime)
    {

        // 先屏显
        UIScreenTips.Instance.AddScreenMsg( string.Format("距離家族下次可以升級還有{0}小時{1}分鐘", rTime/3600, rTime/60%60), 0);
    }
    
    
    private static bool UIPageIsOpening()
    {
        // The page counts as open only when UIManager has its info and the UI instance exists.
        UIInfo _info = UIManager.Instance.GetUIInfo(FamilyProxy.UINAME);
        return _info != null && _info.mUI != null;
    }

    /// <summary>
    /// 收到城主信息
    /// </summary>
    /// <param name="obj"></param>
    public static void ShowLordInfoS2c(object obj)
    {
        LuaTable tbl = (LuaTable)obj;
        FamilyBattleLordInfo info = new FamilyBattleLordInfo();
        // nFamilyId is read before the check, so the table must carry it even when the lord has no
        // family.
        int nFamilyID = (int)(double)tbl["nFamilyId"];
        info.nFamilyId = nFamilyID;

        // 家族ID == 0 表示城主没有家族
        if (nFamilyID != 0)
        {
            string szFamilyName = (string)tbl["szFamily"];
            string szLordName = (string)tbl["szLordName"];
            int nLordFaction = (int)(double)tbl["nLordFaction"];
            info.strLordName = szLordName;
            info.strFamilyName = szFamilyName;
            // The faction number is cast directly to Job.
            info.lordJob = (Job)nLordFaction;
        }
        

        Messenger<FamilyBattleLordInfo>.Broadcast("FamilyMsg_ShowLordInfo", info);
    }
}
