/*
 * Turns a country progress response into cached state and pushes it to Lua scripts.
 * ShowCountryGuardingProgress records the state and copies the ranking fields of
 * response.source.origin into a fresh CountryGuardingData. It then passes response.remain to the
 * CountryGuardingMgr.mData script and asks that script to enter the recorded state. OnRefreshEnd
 * and OnUpdateTime only forward calls to Lua tables.
 */
using Proto;
using UnityEngine;
using LuaInterface;

//国家寻宝排行榜数据
[CustomLuaClass]
public class CountryGuardingData
{
    public int rank;
    public PbDunwei dunwei;
    public ItemIndex rwIcon;
    public string rwContent;
    public string country;
}

public class CountryGuardingProxy
{
    /// <summary>
    /// Replaced by a new instance for each parsed response, and null until the first one arrives.
    /// </summary>
    public static CountryGuardingData mCountryGuardingData;
    public static string mState;
    private static void ParseCountryGuardingData(ProActivityCountryProgressResp response)
    {
        // A new object is built rather than reused, so any reference Lua held to the previous data
        // keeps its old values.
        mCountryGuardingData = new CountryGuardingData();

        mCountryGuardingData.rank = response.source.origin.rank;

        mCountryGuardingData.dunwei = response.source.origin.dunwei;

        mCountryGuardingData.rwIcon = response.source.origin.rwIcon;

        mCountryGuardingData.rwContent = response.source.origin.rwContent;

        mCountryGuardingData.country = response.source.origin.country;                 

        LogMgr.Log(LogMgr.LogType.Protocol, SocketLogStyle.m_eRichTextColor,
            string.Format("ProActivityCountryProgressResp,eActivityName = {0}", response.source.eName));
    }

    /// <summary>
    /// 事件寻宝排行榜
    /// </summary>
    /// <param name="obj"></param>
    public static void ShowCountryGuardingProgress(object obj, string state)
    {
        // Stored before the null check, so a call whose object is not a
        // ProActivityCountryProgressResp still overwrites the state, even though nothing else
        // happens.
        mState = state;
        ProActivityCountryProgressResp response = obj as ProActivityCountryProgressResp;

        if(response == null)
        {
            return;
        }

        ParseCountryGuardingData(response);
        // The true flag and the remain object go to the script's update function; the cast throws
        // if the looked-up object is not a LuaTable.
        LuaScriptMgr.GetLuaTable("CountryGuardingMgr.mData").Invoke<bool, LuaTable>(
          "UpdateCountryGuardingData", true, (LuaTable)LuaScriptMgr.GetLuaObject(response.remain));
        EnterCountryGuardingMgr();

        LogMgr.Log(LogMgr.LogType.Protocol, SocketLogStyle.m_eRichTextColor,
            string.Format("ProActivityCountryProgressResp, EventDig Successful!,{0}", response.source.eName));

    }
    /// <summary>
    /// Hands the activity state that came with the progress to the activity script, which opens or
    /// refreshes its panel for it.
    /// </summary>
    private static void EnterCountryGuardingMgr()
    {
        LuaScriptMgr.GetLuaTable("CountryGuardingMgr.mData").Invoke("EnterCountryGuarding", mState);
    }

       public static void OnRefreshEnd()
       {
           LuaScriptMgr.GetLuaTable("CountryGuardingMgr.mData").Invoke("CountryGuarding");
       }

    /// <summary>
    /// 倒计时
    /// </summary>
    /// <param name="time"></param>
    public static void OnUpdateTime(float time)
        {
            LuaScriptMgr.GetLuaTable("ActivityMgr.mData").Invoke("UpdateActivityTime", time);
        }
}
