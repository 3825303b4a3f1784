/*
 * Static entry points that take server results, some packed as LuaTable objects, and turn them
 * into UI calls, Messenger broadcasts, screen effects or JSON events handed to
 * GameData.Instance.ntModule.handleExtraData. Most methods only forward data and keep nothing.
 * RMBBoxSetting.Instance.dicTimeList is shared state: ShowRmbBox rebuilds it, and SetRmbBoxTimeOut
 * and RmbBoxBuyS2c remove entries from it. Two other pieces of state gate events: the static
 * nSignInDay for DailyCheckCallBack, and a PlayerPrefs key built by StarKey that lets
 * SecondDayLogin fire once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;

public class ClientProxy
{
    /// <summary>
    /// Last sign-in day reported in this process. Because it starts at 0, a SignInDay of 0 is never
    /// reported.
    /// </summary>
    private static int nSignInDay = 0;
    /// <summary>
    /// Swaps title attributes by removing the previous level's basicProData and applying the
    /// current level's. For example, at level 3 the level 2 attributes come off and the level 3
    /// ones go on. At level 1 or below nothing is removed. Both broadcasts run whenever Player.me
    /// exists, even when no title data was found.
    /// </summary>
    public static void UpdateABTitle()
    {
        if (Player.me != null)
        {
            int nCurLevel = Player.me.GetNpc().GetCurABTitleLevel();
            AbilityTitle titleData = null;
            if (nCurLevel > 1)
            {
                titleData = AbilityTitleMgr.Get(nCurLevel - 1);
                if (titleData != null)
                {
                    foreach (var attrib in titleData.basicProData)
                    {
                        Player.me.GetNpc().RemoveMagicAttrib(attrib, false);
                    }
                }

            }
            titleData = AbilityTitleMgr.Get(nCurLevel);
            if (titleData != null)
            {
                foreach (var attrib in titleData.basicProData)
                {
                    Player.me.GetNpc().ApplyMagicAttrib(attrib, false);
                }
            }
            
        }
        if (Player.me != null)
        {
            Messenger<Npc>.Broadcast("Key_UpdateABTitle", Player.me.GetNpc());
            Messenger<int>.Broadcast("Key_UIPropertyPanelUpdata", 0);
        }
    }
    public static void NormalLogOut()
    {
        Messenger.Broadcast("Key_OnSeverCloseTheConnect");
    }
    public static void RefreshRankUI(object dataList)
    {
        UIManager.Instance.RefreshRankUI(dataList);
    }
    public static void OnNotifyActivityAward(int nState)
    {
        Messenger<bool>.Broadcast("Key_Msg_ActivityNotice", nState == 1);
    }
    
    public static void OnNotifyActEventTip(uint id, int leftTime)
    {
        ActiveEventTipsData.Instance.NoticeActiveEvent(id, leftTime);
    }

    public static void S2cWelfareItemNotify(object data)
    {
        LuaTable tableDefine = (LuaTable)data;
        string key = (string)tableDefine["msgtype"];
        // A msgtype other than the two cases below is ignored.
        switch (key)
        {
            case "openui":
                {
                    // Lua numbers arrive boxed as double, so each value is unboxed to double
                    // before narrowing to int. Unboxing straight to int would throw
                    // InvalidCastException.
                    int nId = (int)(double)tableDefine["nId"];
                    int nGenId = (int)(double)tableDefine["nGenId"];
                    UIManager.Instance.OpenUI("UIWealItem", new UIWealItemData(nId, nGenId));
                }
                break;
            case "randaward":
                {
                    int nAwardId = (int)(double)tableDefine["nAwardId"];
                    Messenger<int>.Broadcast("Key_MsgNotifyUIWealItem", nAwardId);
                }
                break;
        }
    }
    
    /// <summary>
    /// A result of 0 sends the gift through IMManager using the stored selectGiftId and msg with a
    /// count of 1. Any other result plays the gift screen effect instead.
    /// </summary>
    public static void GiftAnchorCallBack(int nResult)
    {
        if (0 == nResult)
        {
            IMManager.Instance.SendGiftToAnchor(IMManager.selectGiftId, 1, IMManager.msg);
        }
        else
        {
            PlayScreenVfxEffect.Instance.PlayVfx("effects/ui/gifteffect", "gifteffect");
        }
    }

    public static void ShowMarriageEffect()
    {
        PlayScreenVfxEffect.Instance.PlayVfx("effects/ui/quan_ping_hua_ban","quan_ping_hua_ban");   
    }

    public static void ExchangeSuccessCallback()
    {
        Messenger.Broadcast("Key_MoneyExchangeSuccess");
    }
    
    /// <summary>
    /// Only results 0, -1 and -2 show a tip, and 0 also sends the VIP broadcast. Any other value
    /// does nothing.
    /// </summary>
    public static void GetVipRewardCallBack(int nResult, int vip)
    { 
        if (nResult == 0)
        {
            UIManager.Instance.PushScreenTip(StringsMgr.GetString("ClientProxy_0"));
            Messenger.Broadcast("Key_VIPRedChangeRed");
        }
        else if (nResult == -1)
        {
            UIManager.Instance.PushScreenTip(StringsMgr.GetString("ClientProxy_1"));
        }
        else if(nResult == -2)
        {
            UIManager.Instance.PushScreenTip(StringsMgr.GetString("ClientProxy_2"));
        }
    }
    public static void RefreshRechargeWealTips()
    { 
        Messenger.Broadcast("Key_RechargeWealTipChange");
    }
    public static void ShowRmbBox(object dataList)
    {
        LuaTable tableList = (LuaTable)dataList;
        if (tableList != null && tableList.Count >= 0)
        {
            // The list is cleared first so it holds only the latest server data.
            RMBBoxSetting.Instance.dicTimeList.Clear();
            
            for (int i = 1; i <= tableList.Count; i++)
            {
                // Entries come from a 1-based Lua array, and each entry holds the time at index 1
                // and the packet id at index 2. A repeated packet id keeps its first time and logs
                // an error.
                LuaTable temp = (LuaTable)tableList[i];
                int nPacketID = (int)(double)temp[2];
                long nTime = (long)(double)temp[1];
                if (!RMBBoxSetting.Instance.dicTimeList.ContainsKey(nPacketID))
                {
                    RMBBoxSetting.Instance.dicTimeList.Add(nPacketID, nTime);
                }
                else
                {
                    Debug.LogError("RMbbox same key error!S");
                }

            }

            if (UIManager.Instance.mUIMain != null)
            {
                UIManager.Instance.mUIMain.ShowRmbBox(true);
            }
        }
    }
    /// <summary>
    /// Removes an expired box and hides the main UI box. An id not in the list changes nothing,
    /// including the UI.
    /// </summary>
    public static void SetRmbBoxTimeOut(int nid)
    {
        if (RMBBoxSetting.Instance.dicTimeList.ContainsKey(nid))
        {
            RMBBoxSetting.Instance.dicTimeList.Remove(nid);
            if (UIManager.Instance.mUIMain != null)
            {
                UIManager.Instance.mUIMain.ShowRmbBox(false);
            }
        }
    }
    /// <summary>
    /// On success the tip shows even if nId is not in the list, but the box is hidden only when the
    /// id was present.
    /// </summary>
    public static void RmbBoxBuyS2c(int nId,int nResult)
    {
        if (0 == nResult)
        {
            UIManager.Instance.PushScreenTip(StringsMgr.GetString("ClientProxy_3"));
            if (RMBBoxSetting.Instance.dicTimeList.ContainsKey(nId))
            {
                RMBBoxSetting.Instance.dicTimeList.Remove(nId);
                if (UIManager.Instance.mUIMain != null)
                {
                    UIManager.Instance.mUIMain.ShowRmbBox(false);
                }
            }
        }
        else
        {
            Debug.LogError("RmbBox buy failed! nresult=" + nResult);
        }

    }
    
    public static void S2cGetDailyAward(int result)
    {
        if(result == 0)
        {
            Messenger.Broadcast("Key_SkytowerGetReward");
        }
    }
    
    /// <summary>
    /// Sends the event only when the day differs from the last one seen, so calls with 1, 1, 2 send
    /// two events. The zoneId is read from the current server info, which must already be set.
    /// </summary>
    public static void DailyCheckCallBack(int SignInDay)
    {
        if (nSignInDay != SignInDay)
        {
            nSignInDay = SignInDay;
            JSONObject jo = new JSONObject();
            jo.AddField("zoneId", ServerLstMgr.Instance.mCurServerInfo.nSvrId.ToString());
            jo.AddField("step", "DailyCheck");
            GameData.Instance.ntModule.handleExtraData(jo.ToString());
        }
    }
    
    
    public static void FistPayEvent(int coin, int price )
    {
        JSONObject jo = new JSONObject();
        jo.AddField("step", "FistPayEvent");
        jo.AddField("Price", price);
        jo.AddField("Amount", coin);
        jo.AddField("zoneId", ServerLstMgr.Instance.mCurServerInfo.nSvrId.ToString());
        GameData.Instance.ntModule.handleExtraData(jo.ToString());
    }

    public static void ShowFiveStar()
    {
        Debug.Log("Hello,ShowFiveStar！");
        JSONObject jo = new JSONObject();
        jo.AddField("step", "FiveStar");
        jo.AddField("zoneId", ServerLstMgr.Instance.mCurServerInfo.nSvrId.ToString());
        // Needs Player.me to be set.
        jo.AddField("RoleID", Player.me.GetGuidString());
        GameData.Instance.ntModule.handleExtraData(jo.ToString());
    }


    /// <summary>
    /// Shows the five-star prompt at most once per StarKey value, because the PlayerPrefs flag is
    /// written right after it and nothing here clears it.
    /// </summary>
    public static void SecondDayLogin()
    {

        string key = StarKey("SecondDay");
        if (!PlayerPrefs.HasKey(key))
        {
            ShowFiveStar();
            PlayerPrefs.SetInt(key,1) ;
        }

    }

    public static  string StarKey(string key)
    {
        // The prefix is the identifyCode text before the first '|', or the whole code if there is
        // none. For example, "abc|x" with "SecondDay" gives "abcSecondDay".
        string ssid =   GameData.Instance.identifyCode.Split(new char[] { '|' })[0];

        return ssid  + key;
    }
}
