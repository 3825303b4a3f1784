/*
 * Client-side data for teams and timed activities: a packet that carries raw team bytes after its
 * header, team-target and team-message tables loaded from tab files, the ready state of the
 * current team, and per-class activity opening times. TeamSetting and TeamMessageDataMgr are
 * filled once from table bytes and then only read. TeamMessage holds one ready/time record per
 * player, which the team UI reads. TimeFrameProxy builds its time-frame table from batched Lua
 * tables. Once the last batch sets the server start time, it derives and caches each class's open
 * state from that time.
 */
using Networking;
using System;
using System.Collections.Generic;

// ------------------------------ 组队系统 -----------------------------------
internal class TeamProtoBuff : SteamKgProtocolHead
{
    public byte[] data;

    public TeamProtoBuff()
    {
    }

    /// <summary>
    /// wLength is raised by the payload size before base.Encode writes the header, so the length
    /// sent already counts the data bytes packed after it.
    /// </summary>
    protected override void Encode(PacketEncoder pe)
    {
        wLength += (ushort)data.Length;
        base.Encode(pe);
        if (data.Length > 0)
            pe.Pack(data, -1);
    }

    /// <summary>
    /// Whatever wLength counts beyond its first three bytes is read as payload: wLength 10 gives a
    /// 7-byte array. A value of 3 or less gives an empty array, never null.
    /// </summary>
    protected override void Decode(PacketDecoder pd)
    {
        base.Decode(pd);
        if (wLength > 3)
            data = pd.UnpackByteArray(wLength - 2 - 1);
        else
            data = new byte[0];
    }
}
// ------------------------------ 组队系统 -----------------------------------
public class TeamSetting : Singleton<TeamSetting>
{
    /// <summary>
    /// Keyed by activity id (mActId). Each list holds every target of that activity in load order,
    /// including the two custom entries under -1 and 0.
    /// </summary>
    Dictionary<int, List<TeamTargetInfo>> mTeamTargets = new Dictionary<int, List<TeamTargetInfo>>();  //按周期id索引
    /// <summary>
    /// Keyed by mTargetId. If a later row repeats a target id, it replaces the earlier entry here,
    /// though both stay in the per-activity list.
    /// </summary>
    Dictionary<int, TeamTargetInfo> mTeamTargetOfTargetId = new Dictionary<int, TeamTargetInfo>();//按targetid索引
    List<string> mPredefinedTeamTargets = new List<string>();

    /// <summary>
    /// The two custom entries are added first, so table rows with mActId -1 or 0 are appended after
    /// them in the same list. Row 1 of the tab file is skipped and rows 2..rows are read.
    /// </summary>
    public void LoadTargetSetting(byte[] data)
    {
        //自定义
        AddCustom(-1, StringsMgr.GetString("TeamSetting_0"));
        AddCustom(0, StringsMgr.GetString("TeamSetting_1"));

        TabFileEx tabFile = new TabFileEx(data);
        for (int i = 2; i <= tabFile.rows; i++)
        {
            TeamTargetInfo info = new TeamTargetInfo();
            info.mTargetId = tabFile.GetInteger(i, "nTargetId");
            info.mLevelRange.nMin = tabFile.GetInteger(i, "nLevelFloor");
            info.mLevelRange.nMax = tabFile.GetInteger(i, "nLevelCeiling");
            info.mActId = tabFile.GetInteger(i, "nActId");
            info.mActDes = tabFile.GetString(i, "szActDes");
            info.mSubActDes = tabFile.GetString(i, "szSubActDes");

            List<TeamTargetInfo> targetList = null;
            if (!mTeamTargets.TryGetValue(info.mActId,out targetList))
            {
                targetList = new List<TeamTargetInfo>();
                mTeamTargets[info.mActId] = targetList;
            }
            targetList.Add(info);

            mTeamTargetOfTargetId[info.mTargetId] = info;
        }
    }

    /// <summary>
    /// Creates a fresh single-entry list for the id, replacing any list already stored under it.
    /// The id is used as both activity id and target id.
    /// </summary>
    void AddCustom(int id, string des)
    {
        TeamTargetInfo info = new TeamTargetInfo();
        info.mActId = id;
        info.mTargetId = id;
        info.mActDes = des;
        mTeamTargets[info.mActId] = new List<TeamTargetInfo>();
        mTeamTargets[info.mActId].Add(info);

        mTeamTargetOfTargetId[info.mTargetId] = info;
    }

    /// <summary>
    /// Returns the stored list itself, so callers see and can change the shared data. An unknown
    /// activity id gives null.
    /// </summary>
    public List<TeamTargetInfo> GetTeamTargetInfos(int actId)
    {
        if (mTeamTargets.ContainsKey(actId))
            return mTeamTargets[actId];
        return null;
    }

    public TeamTargetInfo GetTeamTargetInfo(int targetId)
    {
        if (mTeamTargetOfTargetId.ContainsKey(targetId))
            return mTeamTargetOfTargetId[targetId];
        return null;
    }

    /// <summary>
    /// Appends one string per row from row 2 onward. Nothing is cleared first, so a second load
    /// adds to the earlier entries.
    /// </summary>
    public void LoadPredefinedTeamTarget(byte[] data)
    {
        TabFileEx tabFile = new TabFileEx(data);
        for (int i = 2; i <= tabFile.rows; i++)
        {
            mPredefinedTeamTargets.Add(tabFile.GetString(i, "PredefinedTeamTarget"));
        }
    }

    public List<string> PredefinedTeamTargets
    {
        get { return mPredefinedTeamTargets; }
    }
}

//组队目标设置
public class TeamTargetInfo
{
    public int mTargetId;
    /// <summary>
    /// Filled from the nLevelFloor and nLevelCeiling columns. Custom entries leave it at its
    /// default.
    /// </summary>
    public ItemSetting.BPT_RANGE mLevelRange;
    public int mActId;
    public string mActDes;
    public string mSubActDes;
}

// ------------------------------ 组队系统 -----------------------------------
public class TeamMessage
{
    public static readonly TeamMessage Instance = new TeamMessage();

    public readonly int TASK_GROUP = 4424;          // 定到整个团队消息的任务变量基类
    public readonly int TASK_ISOK = 1;              // 玩家是否确认,0为未确认,1为确认
    public readonly int TASK_TEAMTIME = 2;          // 组队持续时间

    /// <summary>
    /// The ordinals match the codes UpDataUI handles: 0 open, 1 close, 2 update, 3 join.
    /// </summary>
    public enum WinTpye
    {
        Open,
        Close,
        UpData,
        Join,
    }

    /// <summary>
    /// Keyed by player id, one record per player. AddTeamList overwrites an existing record rather
    /// than adding a second one.
    /// </summary>
    private Dictionary<int, TeamData> TeamList = new Dictionary<int, TeamData>();
    public WinTpye mWinTpye;
    public string mFBName;

    public class TeamData
    {
        public int nPlayerID;
        public int nIsOk;
        public int nTime;
    }   
    
    /// <summary>
    /// 清空链表
    /// </summary>
    public void ClearTeamList()
    {
        TeamList.Clear();
    }

    /// <summary>
    /// set队员到链表
    /// </summary>
    public void AddTeamList(int nPlayerID, int IsOK, int nTime)
    {
        TeamData _InData = new TeamData();
        _InData.nPlayerID = nPlayerID;
        _InData.nIsOk = IsOK;
        _InData.nTime = nTime;

        TeamList[nPlayerID] = _InData;
    }

    /// <summary>
    /// get 团队数据
    /// </summary>
    /// <returns></returns>
    public Dictionary<int, TeamData> GetData()
    {
        return TeamList;
    }

    /// <summary>
    /// get指定PlayerID到队员数据
    /// </summary>
    /// <returns></returns>
    public TeamData Get(int nPlayerID)
    {
        if (!TeamList.ContainsKey(nPlayerID))
        {
            return null;
        }
        return TeamList[nPlayerID];
    }

    // 同步到lua
    public void UpDataUI(int tpye, string FBName)
    {
        mFBName = FBName;
        if (tpye == 0)
        {
            UIManager.Instance.OpenUI("UITeamMessage", null, "");
        }
        else if (tpye == 1)
        {
            UIManager.Instance.CloseUI("UITeamMessage", true);
        }
        else if (tpye == 2)
        {
            Messenger.Broadcast("Key_UITeamMessageUpdata");
        }
        else if (tpye == 3)
        {
            Messenger.Broadcast("Key_UITeamMessageJoin");
        }
    }

    // 是否都准备好了
    public bool IsOk()
    {

        foreach (KeyValuePair<int, TeamData> _Info in TeamList)
        {
            TeamData _info = _Info.Value;
            if (_info.nIsOk == 0)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// check队长按钮状态
    /// </summary>
    /// <returns></returns>
    public bool IsActive()
    {
        Teammate _Info = TeamMgr.Instance.GetCaptain();
        if (_Info == null)
        {
            return false;
        }

        TeamData _TeamData = Get((int)_Info.mPlayerId);
        if (_TeamData == null)
        {
            return false;
        }

        if (_TeamData.nIsOk != 1)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 设置队长按钮状态
    /// </summary>
    /// <returns></returns>
    public void SetActive(int nActive)
    {
        Teammate _Info = TeamMgr.Instance.GetCaptain();
        if (_Info == null)
        {
            return;
        }

        TeamData _TeamData = Get((int)_Info.mPlayerId);
        if(_TeamData == null)
        {
            return;
        }
        _TeamData.nIsOk = nActive;
    }
}

// ------------------------------  组队系统client存表读取 -----------------------------------
public class TeamMessageData
{
    public string FBName;
    public string TilteText;
    public string FBUTitle;
}

public class TeamMessageDataMgr
{
    /// <summary>
    /// Static, keyed by FBName and shared by all callers. A later row with the same name replaces
    /// the earlier one.
    /// </summary>
    private static Dictionary<string, TeamMessageData> _mDict = new Dictionary<string, TeamMessageData>();

    // 读表
    public static void Load(byte[] bytes)
    {
        // Reads rows 2 through GetHeight(), so row 1 is skipped.
        TabFileEx tabFile = new TabFileEx(bytes);
        int nEndRow = tabFile.GetHeight();
        for (int nRowIndex = 2; nRowIndex <= nEndRow; nRowIndex++)
        {
            TeamMessageData nData = new TeamMessageData();
            nData.FBName = tabFile.GetString(nRowIndex, "FBName");
            nData.TilteText = tabFile.GetString(nRowIndex, "TilteText");
            // The FBUTitle field is filled from the column named FBTitle.
            nData.FBUTitle = tabFile.GetString(nRowIndex, "FBTitle");
            _mDict[nData.FBName] = nData;

        }
    }

    // 根据FBName获取属性数据
    public static TeamMessageData Get(string name)
    {
        if(_mDict.ContainsKey(name))
        {
            return _mDict[name];
        }

        return null;
    }
}

// ------------------------------ 招募系统，活动，招募系统 -----------------------------------
/// <summary>
/// 周期活动掌控类
/// </summary>
public class TimeFrameProxy
{
    #region save
    /// <summary>
    /// Server start time in the same seconds as GameUtils.GetTime(). Every opening time is offset
    /// from it, and while it is 0 GetState cannot settle a dated class.
    /// </summary>
    private static int mStarServerTime;

    /// <summary>
    /// Keyed by nId, built up across OnReceive batches.
    /// </summary>
    private static Dictionary<int, TIMEFRAME> mDicTimeFrame;

    /// <summary>
    /// Built only when the last batch (nNum -1) arrives, so it is null before then.
    /// </summary>
    private static Dictionary<string, TIMEFRAME_CLASS> mDicTimeFrameClass;

    #endregion


    #region class

    private class TIMEFRAME
    {
        public int nId;
        public string szName;
        public int nTimeFrame;
        public int nTimeFrameTime;
        public string szClassName;
        public int nPriority;
        public int nShow;
        public String szDesc;
        public string TexName;
    }

    /// <summary>
    /// Per-class cache for GetState. Once nOpenState becomes -1 or 1 it is returned as is; 0 makes
    /// GetState recompute on each call.
    /// </summary>
    private class TIMEFRAME_CLASS
    {
        public int nOpenState;     //如果配置读为-1时,不开启活动;如果为0,则正常开启[nTimeFame, nTimeFrameTime,nEndTimeFrame,nEndTimeFrameTime)都是服务器返回来的值].
        public int nTimeFame;
        public int nTimeFrameTime;
    }

    #endregion


    #region function

    /// <summary>
    /// 获得活动状态
    /// </summary>
    /// <param name="szClass"></param>
    /// <returns></returns>
    public static int GetState(string szClass)
    {
        if (mDicTimeFrameClass == null)
        {
            return 0;
        }

        if (!mDicTimeFrameClass.ContainsKey(szClass))
        {
            return -1;
        }

        int TimeFame = mDicTimeFrameClass[szClass].nTimeFame;
        int TimeFrameTime = mDicTimeFrameClass[szClass].nTimeFrameTime;
        if (mDicTimeFrameClass[szClass].nOpenState < 0 || mDicTimeFrameClass[szClass].nOpenState > 0)
        {
            return mDicTimeFrameClass[szClass].nOpenState;
        }
        if (TimeFame < 0)
        {
            mDicTimeFrameClass[szClass].nOpenState = -1;
            return -1;
        }
        else if (TimeFame == 0)
        {
            mDicTimeFrameClass[szClass].nOpenState = 1;
            return 1;
        }

        // Opening time = start + (nTimeFame - 1) days + HHMM taken from nTimeFrameTime. For
        // nTimeFame 3 and 1030, that is start + 2*86400 + 10*3600 + 30*60 = start + 210600
        // seconds.
        int nNowTime = (int)GameUtils.GetTime();
        // Returns without caching, so the state is recomputed once the start time is set.
        if (mStarServerTime == 0)
           	return 0;
        int nHour = TimeFrameTime / 100;
        int nMin = TimeFrameTime % 100;
        if (nNowTime >= (mStarServerTime + (TimeFame - 1) * 24 * 3600 + (nHour * 3600 + nMin * 60)))
        {
            mDicTimeFrameClass[szClass].nOpenState = 1;
        }
        else
        {
            mDicTimeFrameClass[szClass].nOpenState = 0;
        }

        return mDicTimeFrameClass[szClass].nOpenState;
    }
   
    /// <summary>
    /// Uses the same formula as GetState. Unknown classes, and nTimeFame 0, give the start time
    /// itself.
    /// </summary>
    public static int GetTime(string szClass)
    {
        if (mDicTimeFrameClass == null || !mDicTimeFrameClass.ContainsKey(szClass))
            return mStarServerTime;
        
        int TimeFame = mDicTimeFrameClass[szClass].nTimeFame;
        int TimeFrameTime = mDicTimeFrameClass[szClass].nTimeFrameTime;

        int nHour = TimeFrameTime / 100;
        int nMin = TimeFrameTime % 100;
        int seconds = 0;
        if (TimeFame == 0)
        {
            seconds = mStarServerTime;
        }
        else
        {
            seconds = mStarServerTime + (TimeFame - 1) * 24 * 3600 + (nHour * 3600 + nMin * 60);
        }
        return seconds;
    }


    /// <summary>
    /// 获取开服时间
    /// </summary>
    /// <returns></returns>
    public static int GetStartServerTime()
    {
        return mStarServerTime;
    }

    /// <summary>
    /// 设置开服时间
    /// </summary>
    /// <returns></returns>
    public static void SetStartServerTime(int nStarServerTime)
    {
        mStarServerTime = nStarServerTime;
    }

    /// <summary>
    /// 得到等级限制
    /// </summary>
    /// <returns></returns>
    public static int GetMaxLevelLimit()
    {
        int nRes = -1;

        string szPrefix = "OpenLevel";
        if (mDicTimeFrameClass != null)
        foreach (KeyValuePair<string, TIMEFRAME_CLASS> valuePair in mDicTimeFrameClass)
        {
            if (valuePair.Key.StartsWith(szPrefix))
            {
                // GetState may update the cached open state here, but that changes a value object,
                // not the dictionary being enumerated.
                if (GetState(valuePair.Key) == 1)
                {
                    int nTmp = 0;
                    if (int.TryParse(valuePair.Key.Replace(szPrefix, ""), out nTmp))
                    {
                        if (nRes < nTmp)
                        {
                            nRes = nTmp;
                        }
                    }
                }
            }
        }

        if (nRes == -1)
        {
            return 150;
        }
        return nRes;
    }

    #endregion

    /// <summary>
    /// 封装config数据,以class名字做为key索引
    /// </summary>
    private static void Create()
    {
        foreach(var valuePair in mDicTimeFrame)
        {
            if (!string.IsNullOrEmpty(valuePair.Value.szClassName))
            {
                TIMEFRAME_CLASS pstTFClass = new TIMEFRAME_CLASS();

                pstTFClass.nOpenState = 0;
                pstTFClass.nTimeFame = valuePair.Value.nTimeFrame;
                pstTFClass.nTimeFrameTime = valuePair.Value.nTimeFrameTime;
                mDicTimeFrameClass.Add(valuePair.Value.szClassName, pstTFClass);
                GetState(valuePair.Value.szClassName);
            }
        }
    }

    /// <summary>
    /// 收到timeframe config表消息处理逻辑
    /// </summary>
    /// <param name="tbConfig"></param>
    /// <param name="nNum"></param>
    public static void OnReceive(object tbConfig, int nNum, int nServerStartSec)
    {
        // 消息分批发过来,第一批消息处理
        if (nNum == 1)
        {
            mDicTimeFrame = new Dictionary<int, TIMEFRAME>();
        }

        LuaInterface.LuaTable tbResult = (LuaInterface.LuaTable)tbConfig;
        foreach (object key in tbResult.Keys)
        {
            LuaInterface.LuaTable tbFrame = (LuaInterface.LuaTable)tbResult[key];

            TIMEFRAME tF = new TIMEFRAME();

            // Lua numbers come through LuaInterface as double, hence the double unbox before the
            // int cast.
            tF.nId = (int)(double)tbFrame["nId"];
            tF.szName = (string)tbFrame["szName"];
            tF.TexName = (string)tbFrame["szTexName"];
            tF.nTimeFrame = (int)(double)tbFrame["nTimeFrame"];
            tF.nTimeFrameTime = (int)(double)tbFrame["nTimeFrameTime"];
            tF.szClassName = (string)tbFrame["szClassName"];
            tF.szDesc = (string)tbFrame["szDesc"];

            tF.nShow = (int)(double)tbFrame["nShow"];
            tF.nPriority = (int)(double)tbFrame["nPriority"];
            mDicTimeFrame.Add(tF.nId, tF);
        }

        // 全部配置处理完毕最后一批消息处理
        if (nNum == -1)
        {
            // The start time is set before Create so that the states computed there use the new
            // start time.
            SetStartServerTime(nServerStartSec);

            // 封装一份以class名字做key的数据结构
            mDicTimeFrameClass = new Dictionary<string, TIMEFRAME_CLASS>();
            Create();
        }
    }


    /// <summary>
    /// Returns a new list of frames with nShow above 0. TimeFrame is computed as start +
    /// (nTimeFrame - 1) days + HHMM, with no special case for nTimeFrame 0 or below.
    /// </summary>
    public static List<ActTimeFrameDisplayData> GetAllDisplayTimeFrame()
    {
        List<ActTimeFrameDisplayData> listDisplayTimeFrame = new List<ActTimeFrameDisplayData>();
        if (mDicTimeFrame != null)
        {
            foreach (var valuePair in mDicTimeFrame)
            {
                TIMEFRAME tF = valuePair.Value;
                if (tF.nShow > 0)
                {
                    ActTimeFrameDisplayData actData = new ActTimeFrameDisplayData();
                    actData.Id = tF.nId;
                    actData.Name = tF.szName;
                    actData.Descrip = tF.szDesc;
                    actData.TexName = tF.TexName;

                    int TimeFame = tF.nTimeFrame;
                    int TimeFrameTime = tF.nTimeFrameTime;

                    int nHour = TimeFrameTime / 100;
                    int nMin = TimeFrameTime % 100;
                    actData.TimeFrame = mStarServerTime + (TimeFame - 1) * 24 * 3600 + (nHour * 3600 + nMin * 60);

                    listDisplayTimeFrame.Add(actData);
                }
            }
        }    
        return listDisplayTimeFrame;
    }
}

public class ActTimeFrameDisplayData
{
    public int Id;
    public string Name;
    public string Descrip;
    /// <summary>
    /// Seconds on the same clock as the server start time.
    /// </summary>
    public int TimeFrame;
    public string TexName;
}
