/*
 * Keeps the local player's titles, grouped in lists under a genre/detail key, and tracks which one
 * is current. It applies or removes each title's magic attributes on the player's NPC.
 * ProtocolProcess parses each incoming title packet and routes it to the add, remove, activate or
 * set-current handler. It then broadcasts the packet so the HUD can update. ApplySetCurTitle and
 * ApplyActiveTitle only send requests and leave local state unchanged.
 */
using LuaInterface;
using Networking;
using System;
using System.Collections.Generic;
///////////////////////////////////////////////////////////////////////////////


public class PlayerTitle
{
    #region 成员变量

    /// <summary>
    /// Values below emTITLE_SUBPROTOCOL_BOUNDARY (128) are server-to-client and values above it are
    /// client-to-server.
    /// </summary>
    public enum KE_TITLE_SUBPROTOCOL
    {
        emTITLE_SUBPROTOCOL_S2C_ADD_TITLE        = 0,
        emTITLE_SUBPROTOCOL_S2C_REMOVE_TITLE     = 1,
        emTITLE_SUBPROTOCOL_S2C_SET_CURRENT      = 2,
        emTITLE_SUBPROTOCOL_S2C_SET_EXPIRE       = 3,
        emTITLE_SUBPROTOCOL_S2C_SET_SIBTITLE     = 4,
        emTITLE_SUBPROTOCOL_S2C_ACTIVE_TITLE     = 5,
        emTITLE_SUBPROTOCOL_BOUNDARY             = 128,
        emTITLE_SUBPROTOCOL_C2S_SET_CURRENT      = 129,
        emTITLE_SUBPROTOCOL_C2S_REMOVE_TITLE     = 130,
        emTITLE_SUBPROTOCOL_C2S_ACTIVE_TITLE     = 131,
    }

    public enum KE_TITLE_STATUS
    {
        emTITLE_UNACTIVE    = 0,
        emTITLE_ACTIVE      = 1,
        emTITLE_CURRENT     = 2,
        emTITLE_EXPIRED     = 3,
    }

    // 称号的
    private TitleSetting.TitleFullData mCurTitle = null;

    public string m_curTitlePicName = "";

    /// <summary>
    /// Key is genre &lt;&lt; 8 | detail, e.g. genre 3, detail 5 gives 0x0305. Each list holds that
    /// pair's entries at their different levels.
    /// </summary>
    private Dictionary<UInt16, List<TitleSetting.TitleFullData> > mDicTitleFullData
        = new Dictionary<UInt16, List<TitleSetting.TitleFullData> >();

    public TitleSetting.TitleFullData GetCurTitleData()
    {
        return mCurTitle;
    }

    #endregion
    #region title的协议解析相关代码

    /// <summary>
    /// Only sub-protocols 0, 1, 2 and 5 change state here; other values go straight to the
    /// broadcast. The broadcast runs after the handler, so listeners see the updated titles.
    /// </summary>
    public static void ProtocolProcess(byte[] packet, int startIndex)
    {
        SubVariableLengthKgProtocol pHead = Protocol.Parse<SubVariableLengthKgProtocol>(packet, startIndex);
        switch ((KE_TITLE_SUBPROTOCOL)pHead.SubProto)
        {
            case KE_TITLE_SUBPROTOCOL.emTITLE_SUBPROTOCOL_S2C_ADD_TITLE:
                {
                    ProtocolS2CAddTitle(packet, startIndex);
                }
                break;
            case KE_TITLE_SUBPROTOCOL.emTITLE_SUBPROTOCOL_S2C_SET_CURRENT:
                {
                    ProtocolS2CSetCurTitle(packet, startIndex);
                }
                break;
            case KE_TITLE_SUBPROTOCOL.emTITLE_SUBPROTOCOL_S2C_ACTIVE_TITLE:
                {
                    ProtocolS2CActiveTitle(packet, startIndex);
                }
                break;
            case KE_TITLE_SUBPROTOCOL.emTITLE_SUBPROTOCOL_S2C_REMOVE_TITLE:
                {
                    ProtocolS2CRemoveTitle(packet, startIndex);
                }
                break;
        }

        
        TITLE_CORE_DATA_PROTOCOL pCoreHead = Protocol.Parse<TITLE_CORE_DATA_PROTOCOL>(packet, startIndex);
        Messenger<TITLE_CORE_DATA_PROTOCOL, KE_TITLE_SUBPROTOCOL>.Broadcast("Key_UpdateHUDTitle", pCoreHead, (KE_TITLE_SUBPROTOCOL)pHead.SubProto);
    }

    /// <summary>
    /// Remove, activate and add always act on the local player's titles, unlike set-current, which
    /// looks up the player by NPC id.
    /// </summary>
    static void ProtocolS2CRemoveTitle(byte[] packet, int startIndex)// 删除称号
    {
        TITLE_CORE_DATA_ID_PROTOCOL pCoreHead = Protocol.Parse<TITLE_CORE_DATA_ID_PROTOCOL>(packet, startIndex);
        Player.me.mTitle.RemoveTitle(
            pCoreHead.byTitleGenre,
            pCoreHead.byTitleDetailType,
            pCoreHead.byTitleLevel,
            pCoreHead.dwTitleParam
            );
    }

    static void ProtocolS2CActiveTitle(byte[] packet, int startIndex)// 激活称号
    {
        TITLE_CORE_DATA_ID_PROTOCOL pCoreHead = Protocol.Parse<TITLE_CORE_DATA_ID_PROTOCOL>(packet, startIndex);
        Player.me.mTitle.ActiveTitle(
            pCoreHead.byTitleGenre,
            pCoreHead.byTitleDetailType,
            pCoreHead.byTitleLevel,
            pCoreHead.dwTitleParam
            );
    }

    static void ProtocolS2CAddTitle(byte[] packet, int startIndex) // 新增称号
    {
            
        TITLE_CORE_DATA_PROTOCOL pCoreHead = Protocol.Parse<TITLE_CORE_DATA_PROTOCOL>(packet, startIndex);        
        Player.me.mTitle.AddTitle(
                pCoreHead.byTitleGenre,
                pCoreHead.byTitleDetailType,
                pCoreHead.byTitleLevel,
                pCoreHead.dwTitleParam,
                pCoreHead.tTitleEndTime,
                pCoreHead.byTitleStatus
                );
    }

    static void ProtocolS2CSetCurTitle(byte[] packet, int startIndex) // 同步称号
    {
        TITLE_CORE_DATA_ID_PROTOCOL pCoreHead = Protocol.Parse<TITLE_CORE_DATA_ID_PROTOCOL>(packet, startIndex);

        // dwNpcId selects the player, so another visible player's current title can be set. If no
        // player is found, the packet is ignored.
        int npcidx = PlayerManager.Instance.SearchInNpcId((int)pCoreHead.dwNpcId);
        Player pPlayer = PlayerManager.Instance.GetPlayer(npcidx);
        if (pPlayer == null) 
        {
            return;
        }

        pPlayer.SetCurTitle(
            pCoreHead.byTitleGenre,
            pCoreHead.byTitleDetailType,
            pCoreHead.byTitleLevel,
            pCoreHead.dwTitleParam
            );
    }



    static void ProtocolS2CSetExpire(byte[] packet, int startIndex) // 同步称号
    {
        TITLE_CORE_DATA_ID_PROTOCOL pCoreHead = Protocol.Parse<TITLE_CORE_DATA_ID_PROTOCOL>(packet, startIndex);

        Player.me.mTitle.SetTitleExpire(
            pCoreHead.byTitleGenre,
            pCoreHead.byTitleDetailType,
            pCoreHead.byTitleLevel,
            pCoreHead.dwTitleParam
            );
    }
    #endregion

    #region title lua的接口
    public bool HaveTitle(byte byGenre, byte byDetail, byte byLevel, uint dwParam)
    {
        var title = GetTitle(byGenre, byDetail, byLevel, dwParam);
        return title != null;
    }

    /// <summary>
    /// The match is on genre, detail and level only; dwParam takes no part. If a level appears
    /// twice, the first one added is returned.
    /// </summary>
    public TitleSetting.TitleFullData GetTitle(byte byGenre, byte byDetail, byte byLevel, uint dwParam)
    {
        ushort index = byGenre;
        index = (ushort)((index << 8) | byDetail);

        if (!mDicTitleFullData.ContainsKey(index))
        {
            return null;
        }
        var list = mDicTitleFullData[index];
        foreach (var data in list)
        {
            if (data.sTitleCoreData.byTitleLevel == byLevel)
            {
                return data;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns false only when no list exists for the genre/detail key. A missing level still
    /// returns true, with nothing removed. Effects are taken off before the entry leaves the list.
    /// </summary>
    public bool RemoveTitle(byte byGenre, byte byDetail, byte byLevel, uint dwParam)
    {
        ushort index = byGenre;
        index = (ushort)((index << 8) | byDetail);

        if (!mDicTitleFullData.ContainsKey(index))
        {
            return false;
        }
        var data = GetTitle(byGenre, byDetail, byLevel, dwParam);
        if (data != null)
        {
            UnApplyTitleEffect(data);
        }

        // Removes only this level's entry; the genre/detail list goes once it is empty.
        var list = mDicTitleFullData[index];
        list.Remove(data);
        if (list.Count == 0)
        {
            mDicTitleFullData.Remove(index);
        }
        return true;
    }
    /// <summary>
    /// Fails without storing anything unless the genre, detail and level settings all exist. Adding
    /// the same level again appends a second entry. Attribute effects are applied only when the
    /// starting status is ACTIVE or CURRENT.
    /// </summary>
    public bool AddTitle(byte byGenre, byte byDetail, byte byLevel, uint dwParam, 
        Int64 nEndTime = 0, byte byTitleStatus = (byte)PlayerTitle.KE_TITLE_STATUS.emTITLE_UNACTIVE)
    {
        var gPtr = TitleSetting.GetTitleGenreAttr(byGenre);
        var dPtr = TitleSetting.GetTitleDetailTypeAttr(byGenre, byDetail);
        var lPtr = TitleSetting.GetTitleLevelAttr(byGenre, byDetail, byLevel);
        if (gPtr == null || dPtr == null || lPtr == null )
        {
            return false;
        }
        var data = new TitleSetting.TitleFullData();
        data.sTitleGenreAttr = gPtr;
        data.sTitleDetailTypeAttr = dPtr;
        data.sTitleLevelAttr = lPtr;
        data.sTitleCoreData.byTitleGenre = byGenre;
        data.sTitleCoreData.byTitleDetailType = byDetail;
        data.sTitleCoreData.byTitleLevel = byLevel;
        data.sTitleCoreData.dwTitleParam = dwParam;
        data.sTitleCoreData.byTitleStatus = byTitleStatus;
        // An end time of 0 leaves lTitleEndTime at whatever the new data object holds.
        if (nEndTime != 0)
        {
            data.sTitleCoreData.lTitleEndTime = nEndTime;
        }
        ushort index = byGenre;
        index = (ushort)((index << 8) | byDetail);

        if (!mDicTitleFullData.ContainsKey(index))
        {
            mDicTitleFullData[index] = new List<TitleSetting.TitleFullData>();
        }
        mDicTitleFullData[index].Add(data);

        if (byTitleStatus == (byte)KE_TITLE_STATUS.emTITLE_ACTIVE || byTitleStatus == (byte)KE_TITLE_STATUS.emTITLE_CURRENT)
        {
            ApplyTitleEffect(data);
        }

        return true;
    }

    // 把所有称号都提取出来
    public Dictionary<UInt16, List<TitleSetting.TitleFullData> > GetTitleFullData()
    {
        return mDicTitleFullData;
    }

    /// <summary>
    /// The previous current title is set back to ACTIVE first. If the new title is expired, the
    /// call returns false and mCurTitle stays on that previous title. A title the player does not
    /// hold sets mCurTitle to null and returns true.
    /// </summary>
    public bool SetCurTitle(byte byGenre, byte byDetail, byte byLevel, uint dwParam)
    {
        var data = GetTitle(byGenre, byDetail, byLevel, dwParam);

        if (mCurTitle != null)
        { 
            // 置换当前称号
            ChangeTitleState(mCurTitle, (byte)KE_TITLE_STATUS.emTITLE_ACTIVE);        
        }
        if (data != null)
        {
            // Expired means either the EXPIRED status, or a positive end time that is earlier than
            // GameUtils.GetTime().
            if (data.sTitleCoreData.byTitleStatus == (byte)KE_TITLE_STATUS.emTITLE_EXPIRED ||
                (data.sTitleCoreData.lTitleEndTime > 0 && 
                data.sTitleCoreData.lTitleEndTime < GameUtils.GetTime()))
            {
                // 称号过期了                
                return false;
            }
            // 切换为当前称号
            ChangeTitleState(data, (byte)KE_TITLE_STATUS.emTITLE_CURRENT);
        }

        mCurTitle = data;
        return true;
    }

    /// <summary>
    /// Changes only the status byte; attribute effects are left as they are.
    /// </summary>
    public bool SetTitleExpire(byte byGenre, byte byDetail, byte byLevel, uint dwParam)
    {
        var data = GetTitle(byGenre, byDetail, byLevel, dwParam);
        if (data == null)
        {
            return false;
        }
        data.sTitleCoreData.byTitleStatus = (byte)KE_TITLE_STATUS.emTITLE_EXPIRED;
        return true;
    }

    /// <summary>
    /// Sets ACTIVE and applies the attributes on each call, even if the title was already active.
    /// </summary>
    public bool ActiveTitle(byte byGenre, byte byDetail, byte byLevel, uint dwParam)
    {
        var data = GetTitle(byGenre, byDetail, byLevel, dwParam);
        if (data == null)
        {
            return false;
        }
        data.sTitleCoreData.byTitleStatus = (byte)KE_TITLE_STATUS.emTITLE_ACTIVE;
        ApplyTitleEffect(data);
        return true;
    }

    /// <summary>
    /// A graph id of 0 or below means the title has no attributes, so the call succeeds without
    /// doing anything. A missing attribute list returns false.
    /// </summary>
    public bool ApplyTitleEffect(TitleSetting.TitleFullData data)
    {
        if (data.sTitleLevelAttr.dwTitleGraphId <= 0)
        {
            return true;
        }
        var magicAttrsLst = TitleSetting.GetTitleMagicAttrb(data.sTitleLevelAttr.dwTitleGraphId);
        if (magicAttrsLst == null)
            return false;
        foreach (var attrib in magicAttrsLst)
        {
            Player.me.GetNpc().ApplyMagicAttrib(attrib, false);
        }
        return true;
        
    }


    /// <summary>
    /// Mirrors ApplyTitleEffect, removing the same attribute list from the local player's NPC.
    /// </summary>
    public bool UnApplyTitleEffect(TitleSetting.TitleFullData data)
    {
        if (data.sTitleLevelAttr.dwTitleGraphId <= 0)
        {
            return true;
        }
        var magicAttrsLst = TitleSetting.GetTitleMagicAttrb(data.sTitleLevelAttr.dwTitleGraphId);
        if (magicAttrsLst == null)
            return false;
        foreach (var attrib in magicAttrsLst)
        {
            Player.me.GetNpc().RemoveMagicAttrib(attrib, false);
        }
        return true;
        
    }



    /// <summary>
    /// Sends a request built from the current-title sub-protocol and always returns true; this call
    /// does not change local title state.
    /// </summary>
    public bool ApplySetCurTitle(byte byGenre, byte byDetail, byte byLevel, uint dwParam)
    {
        TITLE_CORE_DATA_PROTOCOL pHead = new TITLE_CORE_DATA_PROTOCOL();
        pHead.ProtocolType = (byte)EMPLAYERSTATE.emPLAYERSTATE_TITLE;    // 0xA5;
        pHead.SubProto = (byte)KE_TITLE_SUBPROTOCOL.emTITLE_SUBPROTOCOL_C2S_SET_CURRENT; // 0x81
        pHead.byTitleGenre = byGenre;
        pHead.byTitleDetailType = byDetail;
        pHead.byTitleLevel = byLevel;
        pHead.dwTitleParam = dwParam;
        
        KgNetAgent.Instance.Send(pHead);        
        return true;
    }

    /// <summary>
    /// Entries are found by reference, so setting the status on titleData already changes the
    /// stored entry.
    /// </summary>
    public void ChangeTitleState(TitleSetting.TitleFullData titleData, byte state)
    {
        List<TitleSetting.TitleFullData> lst = null;
        foreach (var valuePair in mDicTitleFullData)
        {
            if (valuePair.Value.Contains(titleData))
            {
                lst = valuePair.Value;
                for (int i = 0; i < lst.Count; i++)
                {
                    if (lst[i] == titleData)
                    {
                        titleData.sTitleCoreData.byTitleStatus = state;
                        lst[i] = titleData;
                        break;
                    }
                }
                break;
            }
        }
        // The key tested here is genre << 8 | detail. The list was already
        // changed in place above.
        UInt16 key = (UInt16)((titleData.sTitleCoreData.byTitleGenre << 8) | titleData.sTitleCoreData.byTitleDetailType);
        if (lst != null && mDicTitleFullData.ContainsKey(key))
        {
            mDicTitleFullData[key] = lst;
        }
    }

    /// <summary>
    /// Same as ApplySetCurTitle, but with the activate-title sub-protocol.
    /// </summary>
    public bool ApplyActiveTitle(byte byGenre, byte byDetail, byte byLevel, uint dwParam)
    {
        TITLE_CORE_DATA_PROTOCOL pHead = new TITLE_CORE_DATA_PROTOCOL();
        pHead.ProtocolType = (byte)EMPLAYERSTATE.emPLAYERSTATE_TITLE;    // 0xA5;
        pHead.SubProto = (byte)KE_TITLE_SUBPROTOCOL.emTITLE_SUBPROTOCOL_C2S_ACTIVE_TITLE; // 0x83
        pHead.byTitleGenre = byGenre;
        pHead.byTitleDetailType = byDetail;
        pHead.byTitleLevel = byLevel;
        pHead.dwTitleParam = dwParam;

        KgNetAgent.Instance.Send(pHead);
        return true;
    }

    /// <summary>
    /// The red point shows when the title system is open and either some title is UNACTIVE, or some
    /// title is ACTIVE while no current title is set.
    /// </summary>
    public bool CheckTitleRedPointState()
    {
        if (!OpenSystemManager.Instance.IsOpened("UIHUDTitle"))
        {
            return false;// 系统未开启 什么都不要提示
        }
        foreach (var valuePair in mDicTitleFullData)
        {
            var titleList = valuePair.Value;
            for (int i = 0; i < titleList.Count; ++i)
            {
                var title = titleList[i];
                if (title != null)
                {
                    KE_TITLE_STATUS status = (KE_TITLE_STATUS)title.sTitleCoreData.byTitleStatus;
                    if (status == KE_TITLE_STATUS.emTITLE_UNACTIVE)
                    {
                        return true;
                    }else if (status == KE_TITLE_STATUS.emTITLE_ACTIVE && mCurTitle == null)
                    {
                        return true;
                    }
                }

            }
        }
        return false;
    }

    #endregion
}
