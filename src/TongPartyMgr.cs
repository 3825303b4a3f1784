/*
 * A lazily created singleton that routes tong party server replies. OnTextProtocol_TongParty
 * dispatches on the msgType string: some messages go to Lua table functions and others to C#
 * events that UI panels subscribe to. ShowRightTipInfo converts a Lua table of numbers into
 * PartyRightTipsInfo and raises OnShowPartyRight, while dice results pass through OnShowRandomInfo
 * unchanged. Whether OnShowPartyRight currently has a subscriber also decides how "partybase"
 * replies are handled, so the panel's subscription state steers that branch.
 */
using UnityEngine;
using LuaInterface;

public class TongPartyMgr
{
    public delegate void PShowRightTipInfo(PartyRightTipsInfo info);
    public event PShowRightTipInfo OnShowPartyRight;

    public delegate void PShowRandomInfo(object tbRetdata);
    public event PShowRandomInfo OnShowRandomInfo;

    static TongPartyMgr mInstance;
    public static TongPartyMgr Instance 
    {
        get 
        {
            if(mInstance ==null )
            {
                mInstance = new TongPartyMgr();
            }
            return mInstance;
        }
    }

    /// <summary>
    /// Private, so instances come only from Instance.
    /// </summary>
    TongPartyMgr()
    {
        OnShowPartyRight = null;
        OnShowRandomInfo = null;
    }
    #region AutoPath
    public void GetMapInfo(int desMapId, int posX, int posY)
    {
        int mapID = desMapId;
        // The position is converted for the destination map desMapId.
        Vector3 _pos = GameUtils.ServerToUnityPosition(mapID, posX, posY);

        MapPos _mpos = new MapPos();
        // Unity x and z become the map posX and posY, truncated to int.
        _mpos.mapId = mapID; _mpos.posX = (int)_pos.x; _mpos.posY = (int)_pos.z;
        // The completion callback only logs, so arrival triggers nothing further here.
        AutoPath.GotoPos(_mpos, new AutoPathCallBack(OnAutoPathCallBack, 0, eAutoPathTargetType.pos));
    }

    void OnAutoPathCallBack(int param)
    {
        Debug.Log("TongPartyMgr.cs:OnAutoPathCallBack");
    }
    #endregion

    //显示右侧帮派宴菜单Info面板：右侧帮派宴倒计时: 
    public void ShowRightTipInfo(object obj)
    {
        Debug.LogWarning("TongPartyMgr : ShowRightTipInfo:"+obj.ToString());

        LuaTable tab = obj as LuaTable;
        if(tab!=null)
        {
            Debug.Log("tab=" + tab["nLTime"]);
            PartyRightTipsInfo _info = new PartyRightTipsInfo();
            // Lua numbers arrive boxed as double, so each value is unboxed as double and then
            // truncated to int. Every one of these keys must be present in the table.
            _info.leftTime = (int)(double)tab["nLTime"];
            _info.partyNum = (int)(double)tab["nPNum"];
            _info.partyLevel = (int)(double)tab["nJLevel"];
            _info.expRate = (int)(double)tab["nRate"];
            _info.answerProgress = (int)(double)tab["nProces"];
            _info.answerBeginLeftTime = (int)(double)tab["nLGTime"];
            _info.showRandom = (int)(double)tab["nDNum"];
            if(OnShowPartyRight !=null)
            {
                OnShowPartyRight(_info);
            }
        }
    }

    public void OnTextProtocol_TongParty(object tbRetdata)
    {
        LuaTable tbData = tbRetdata as LuaTable;
        Debug.Log("OnTextProtocol_TongParty:" +tbData["msgType"].ToString());

        // "npcpos" and "addwood" share one Lua handler. Types not listed here, and "dice", do
        // nothing.
        switch (tbData["msgType"].ToString())
        {
            case "baseinfo"://返回基础信息
                CallLua("uiTongParty","S2CSC_TongParty", tbRetdata);
                break;
            case "npcpos"://寻路: npcpos
            case "addwood":
                CallLua("tongPartyMgr", "S2CSC_TongParty", tbRetdata);
                break;
            case "partybase"://返回宴会基础数据
                // No subscriber means the right panel is not listening. Lua GetMapInfo is then
                // called without the reply data instead of refreshing the panel.
                if (OnShowPartyRight == null)
                {//帮派宴会右侧菜单没打开状态
                    Debug.Log("run!!");
                    CallLua("tongPartyMgr", "GetMapInfo");
                }
                else 
                {//刷新
                    CallLua("tongPartyMgr", "S2CSC_TongParty", tbRetdata);
                }
                break;
            case "question"://答题
                // The first question only opens the answer UI, and its data is not passed on.
                // Questions that arrive while the UI is open go to that UI's Lua table.
                if (!UIManager.Instance.IsOpen("UITongPartyAnswerGame"))
                {
                    UIManager.Instance.OpenUI("UITongPartyAnswerGame");
                }
                else
                {
                    CallLua("uiTongPartyAnswerGame", "S2CSC_TongParty", tbRetdata);
                }
                break;
            case "option"://选择答案信息
                CallLua("uiTongPartyAnswerGame", "S2CSC_TongParty", tbRetdata);
                break;
            case "dodice"://骰子
                // Dice results reach the UI only while the dice panel is subscribed; otherwise
                // they are dropped.
                if (OnShowRandomInfo != null)
                {
                    OnShowRandomInfo(tbRetdata);
                }
                break;
            case "dice":
                break;

        }
    }

    /// <summary>
    /// tbData defaults to null for calls that pass no data, such as GetMapInfo.
    /// </summary>
    void CallLua(string tabName, string mothodName,object tbData=null)
    {
        LuaScriptMgr.Instance.CallTableFunction(tabName, mothodName, tbData);
    }

    public void OnSceneLoaded(string mapType)
    {
    }
}

/// <summary>
/// Filled by ShowRightTipInfo from the Lua keys nLTime, nPNum, nJLevel, nRate, nProces, nLGTime and
/// nDNum, in that field order.
/// </summary>
public class  PartyRightTipsInfo
{
    public int leftTime;
    public int partyNum;
    public int partyLevel;
    public int expRate;
    public int answerProgress;
    public int answerBeginLeftTime;
    public int showRandom;

}
