/**
 * 处理服务器传入的ui消息
 */
using UnityEngine;
using Networking;
using ManyMgrs;
using System;
using System.Text;

public class UIProtocol
{
    // 回调数组
    private static Action<PLAYER_UISCRIPT_SYNC>[] mUIScriptFun = new Action<PLAYER_UISCRIPT_SYNC>[28];

    /// <summary>
    /// Runs once, before the class is first used. It fills the table so that OnSync can dispatch by
    /// casting each enumUISCRIPT_NOTIFY value to its slot index.
    /// </summary>
    static UIProtocol()
    {
         mUIScriptFun[(int)enumUISCRIPT_NOTIFY.UISCRIPT_SELECT] = OnSelect;
         mUIScriptFun[(int)enumUISCRIPT_NOTIFY.UISCRIPT_NEWS] = OnNews;
         mUIScriptFun[(int)enumUISCRIPT_NOTIFY.UISCRIPT_FACE] = OnFaceTalk;
         mUIScriptFun[(int)enumUISCRIPT_NOTIFY.UISCRIPT_INPUT] = OnInput;
		
		mUIScriptFun[(int)enumUISCRIPT_NOTIFY.UISCRIPT_PROGRESSBAR] = OnProcessBar;
		// Both stop notifications map to handlers that send the same end message.
		mUIScriptFun[(int)enumUISCRIPT_NOTIFY.UISCRIPT_STOP_GENERAL_PROCESS] = OnStopGeneralProcess;
		mUIScriptFun[(int)enumUISCRIPT_NOTIFY.UISCRIPT_STOP_PROCESS_TAG] = OnStopProcessTag;
		
		mUIScriptFun[(int)enumUISCRIPT_NOTIFY.UISCRIPT_GIFT] = OnGift;
		
		mUIScriptFun[(int)enumUISCRIPT_NOTIFY.UISCRIPT_SYNC_SERVER_TIME] = OnSyncServerTime;
	}

    public static void OnGift(PLAYER_UISCRIPT_SYNC info)
    {
        string szPicOKLink = "Task.GiveItemTag.tbGiveForm";
		// Only content that begins with this prefix counts as a give-item form, and only then is
		// m_nParam passed to the task manager.
		if (info.m_pContent.StartsWith(szPicOKLink))
		{
			TaskManager.Instance.OnTaskGiveItem(info.m_nParam);
		}
    }

    /// <summary>
    /// 系统界面同步方法id：1014
    /// </summary>
    /// <param name="packet"></param>
    public static void OnSync(byte[] packet, int startIndex)
    {
        // Each Parse is paired with EndParse. The finally block makes EndParse run even when a
        // handler throws.
        PLAYER_UISCRIPT_SYNC info = Networking.Protocol.Parse<PLAYER_UISCRIPT_SYNC>(packet, startIndex);
        try
        {
            // m_bUIId indexes the table directly. A null slot means the notification is dropped.
            if (null != mUIScriptFun[info.m_bUIId])
            {
                mUIScriptFun[info.m_bUIId](info);
            }
        }
        finally
        {
            Networking.Protocol.EndParse<PLAYER_UISCRIPT_SYNC>(info);
        }
    }

    public static void OnMsgShow(byte[] packet, int startIndex)
    {
        SHOW_MSG_SYNC info = Networking.Protocol.Parse<SHOW_MSG_SYNC>(packet, startIndex);
        try
        {
            // The message id selects the case. Ids without a case are only logged.
            enumMSG_ID nUsedID = (enumMSG_ID)info.wMsgID;
            string strUsedID = nUsedID.ToString();
            Debug.Log(strUsedID);
            switch (nUsedID)
            {
            case enumMSG_ID.MSG_GET_ITEM:
                {
                    // byParam layout for an item gain: a 4-byte item id at offset 0, a 2-byte
                    // count at offset 4, and a 2-byte flag at offset 6.
                    int nPos = 0;
                    uint nItemID = BitConverter.ToUInt32(info.byParam, nPos);
                    nPos += 4;
                    ushort wItemNum = BitConverter.ToUInt16(info.byParam, nPos);
                    nPos += sizeof(ushort);
                    ushort wNetChangeflag = BitConverter.ToUInt16(info.byParam, nPos);
                    nPos += sizeof(ushort);
                    Item item = ItemManager.instance.GetItemByID(nItemID);
                    if (item != null)
                    {
                        SCHAT_CHANNELCHAT_SYNC chatsync = new SCHAT_CHANNELCHAT_SYNC();
                        chatsync.packageID = uint.MaxValue;
                        // Fills the localized MSG_ADD_ITEM format with the count, a color string
                        // for the item's quality and the item name. The chat line and the
                        // broadcast happen only if the item is known locally.
                        chatsync.msg = string.Format(StringsMgr.GetString("MSG_ADD_ITEM"), wItemNum, ItemManager.GetColorStr(item.info.mPropQuality, false), item.info.szName);
                        ChatManager.instance.AddChat(chatsync, nItemID);
                        Messenger<Item>.Broadcast("Key_NewbieGuideAddItem", item);
                    }
                    //获得物品
                }
                break;
            case enumMSG_ID.MSG_TEAMATE_GET_ITEM:
                {
                    int nPos = 0;
                    // byParam layout for a teammate's gain: a 4-byte player id at offset 0, then
                    // the rest of the buffer is the item name as UTF-8 text.
                    uint nPlayerID = BitConverter.ToUInt32(info.byParam, nPos);
                    nPos += 4;
                    string itemName = Encoding.UTF8.GetString(info.byParam, nPos, info.byParam.Length - nPos);
                    //去掉结尾的\0
                    itemName = Utils.Trim(itemName);
                    // If the id does not match a current teammate, no chat line is added.
                    Teammate mate = TeamMgr.Instance.GetTeammate(nPlayerID);
                    if (mate != null)
                    {
                        SCHAT_CHANNELCHAT_SYNC chatsync = new SCHAT_CHANNELCHAT_SYNC();
                        chatsync.packageID = uint.MaxValue;
                        chatsync.msg = string.Format(StringsMgr.GetString("MSG_TEAMATE_ADD_ITEM"), mate.mPlayerName, itemName );
                        ChatManager.instance.AddChat(chatsync, 0);
                    }
                }
                break;
            case enumMSG_ID.MSG_TARGET_CANNOT_ADD_TEAM:
                {
                    // The first 4 bytes are read as a team result. A result without a case below
                    // shows no tip.
                    TEAM_RESULT teamRes = (TEAM_RESULT)BitConverter.ToInt32(info.byParam, 0);
                    switch (teamRes)
                    {
                        case TEAM_RESULT.emKTEAM_RESULT_FULL:
                            UIManager.Instance.PushScreenTip("隊伍已滿");
                            break;
                        case TEAM_RESULT.emKTEAM_RESULT_INTEAM:
                            UIManager.Instance.PushScreenTip("玩家已經有隊伍了");
                            break;
                        case TEAM_RESULT.emKTEAM_RESULT_NOT_FOUND:
                            UIManager.Instance.PushScreenTip("沒有找到玩家");
                            break;
                        case TEAM_RESULT.emKTEAM_RESULT_NOT_ONLINE:
                            UIManager.Instance.PushScreenTip("玩家不線上");
                            break;
                        case TEAM_RESULT.emKTEAM_RESULT_CAMP_NOT_FIT:
                            UIManager.Instance.PushScreenTip("玩家陣營不匹配");
                            break;
                    }
                }
                break;
            case enumMSG_ID.MSG_OBJ_TOO_FAR:
                UIManager.Instance.PushScreenTip("拾取的道具太遠了");
                break;
                    
            }
        }
        finally
        {
            Networking.Protocol.EndParse<SHOW_MSG_SYNC>(info);
        }
   }

    /// <summary>
    /// 选择框
    /// </summary>
    /// <param name="info"></param>
    private static void OnSelect(PLAYER_UISCRIPT_SYNC info)
    {
        // A valid payload has exactly one more '|'-separated part than m_bOptionNum. For example,
        // 2 options with "a|b|c" gives 3 parts and opens the dialog, while any other count only
        // logs an error.
        string[] wwwo = info.m_pContent.Split(new char[]{'|'});
        if (wwwo.Length == info.m_bOptionNum + 1)
        {
            UIManager.Instance.ShowDialog(eDialogType.Dialog, wwwo);
        }
        else
        { 
            Debug.LogError("Option Num error!");
        }
    }

    /// <summary>
    /// 公告
    /// </summary>
    /// <param name="info"></param>
    private static void OnNews(PLAYER_UISCRIPT_SYNC info)
    {
        // A buffer length of zero or less means there is no text, so nothing is shown.
        if (info.m_nBufferLen <= 0)
        {
            return;
        }
        // m_bOptionNum is reused here as the news type. NORMAL shows the text with 1, COUNT passes
        // m_Count, TIMEEND passes m_Time, and WITHLOCATION passes the map id and coordinates.
        // Other types show nothing.
        switch ((NEWS_MESSAGE_TYPE)info.m_bOptionNum)
        {
            case NEWS_MESSAGE_TYPE.NEWSMESSAGE_NORMAL:
                UIManager.Instance.ShowHorseMsg(info.m_pContent, 1);
                break;
            case NEWS_MESSAGE_TYPE.NEWSMESSAGE_COUNT:
                UIManager.Instance.ShowHorseMsg(info.m_pContent, info.m_Count);
                break;
            case NEWS_MESSAGE_TYPE.NEWSMESSAGE_TIMEEND:
                UIManager.Instance.ShowHorseMsg(info.m_pContent, info.m_Time);
                break;
            case NEWS_MESSAGE_TYPE.NEWSMESSAGE_WITHLOCATION:
                UIManager.Instance.ShowHorseMsg(info.m_pContent, info.m_mapId, info.m_mapX, info.m_mapY);
                break;
        }
    }
    

	private static void OnFaceTalk(PLAYER_UISCRIPT_SYNC info)
	{
		// Needs a positive m_bOptionNum. The content holds NUL-separated lines, and all of them
		// are handed to the plot dialog as one array.
		if (info.m_bOptionNum <= 0) 
		{
			return;
		}
		string[] talkStrings = info.m_pContent.Split('\0');
		if (talkStrings.Length <= 0) 
		{
			return;
		}
		TaskPlotManager.Instance.StartDialog(talkStrings);
	}
	
	private static void OnInput(PLAYER_UISCRIPT_SYNC info)
	{
        Debug.Log("OnInput(KINFOPARAM refParam)");
		UIInputBoxData base_data = new UIInputBoxData();
		base_data.tips = "Input Tips";
		base_data.value = "0";
		// The entered text is parsed with int.Parse and sent to the server script DlgCmd as the
		// InputNum argument.
		base_data.callback = input => 
        {
            RemoteProcedureCall.CallServerScript("DlgCmd", "InputNum", int.Parse(input));
        };
		UIManager.Instance.OpenUI("UIInputBox", base_data, "");
	}
	
	private static void OnProcessBar(PLAYER_UISCRIPT_SYNC info)
	{
	    // Starts the progress tip. The action name becomes the title, and the server interval is
	    // converted to client time by GameUtils.ServerToUnityTime.
	    GameMessage<MSG_ProgressTips>.Call(new MSG_ProgressTips() { type = MSG_ProgressTips.ProgressType.begin,
	        tipsTitle = info.m_progressbBar.szActionName,
	        totalTime = GameUtils.ServerToUnityTime((int)info.m_progressbBar.dwInterVal)

	    });
	}

	private static void OnStopProcessTag(PLAYER_UISCRIPT_SYNC info)
	{
	    GameMessage<MSG_ProgressTips>.Call(new MSG_ProgressTips() { type = MSG_ProgressTips.ProgressType.end});
	    Debug.Log("OnStopProcessTag");
	}

	private static void OnStopGeneralProcess(PLAYER_UISCRIPT_SYNC info)
	{
	    GameMessage<MSG_ProgressTips>.Call(new MSG_ProgressTips() { type = MSG_ProgressTips.ProgressType.end });
	    Debug.Log("OnStopGeneralProcess");
	}
	
		
	private static void OnSyncServerTime(PLAYER_UISCRIPT_SYNC info)
	{
        Debug.Log("OnSyncServerTime");
		// ServerTime.Init runs before GameUtils.GetTime is read. The 1000L factor makes the
		// product a long for integer results.
		ServerTime.Init(info.m_Number);
        AlarmManager.Instance.SetSystemTime(GameUtils.GetTime() * 1000L);
	}
}
