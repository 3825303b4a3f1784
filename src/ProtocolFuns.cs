/*
 * Client-side helpers that each build one outgoing protocol object from gameplay values and pass
 * it to KgNetAgent.Instance.Send. The movement calls convert Unity positions into server
 * coordinates for the current map. MoveTo and SkillMoveTo share one static timestamp that
 * throttles them together, while the stop calls bypass it. Most other methods copy their arguments
 * into message fields, narrowing ints to byte, short or ushort widths. Some methods wrap the work
 * in try/catch, so a failure is logged rather than thrown to the caller.
 */
using UnityEngine;
using System.Collections.Generic;
using Networking;
using FendeDex;

public class ProtocolFuns
{
    /// <summary>
    /// Time.time of the last throttled movement send. MoveTo and SkillMoveTo both read and update
    /// it, so a send from either one blocks the other for 0.1 seconds.
    /// </summary>
    static float mLastSendRunTime;

    public static void Send(Protocol proto)
    {
    }


    /// <summary>
    /// Sends only when more than 0.1 seconds have passed since the last throttled send, or when
    /// forceSendProtocol is true. A send at 1.00 s makes a call at 1.05 s do nothing, and a call at
    /// 1.11 s sends again. A skipped call still returns true; false means an exception was caught
    /// and logged.
    /// </summary>
    public static bool MoveTo(Vector3 curPos, Vector3 moveToPos, bool forceSendProtocol, float _time = 0f)
    {
        try
        {
            if (Time.time - mLastSendRunTime > 0.1f || forceSendProtocol)
            {
                // Updated before the packet is built, so a send that later throws still counts
                // toward the throttle window.
                mLastSendRunTime = Time.time;

                // Holds the converted origin first, then the converted destination.
                int orgX, orgY;

                NPC_RUN_COMMAND ai2sPacket;

                ai2sPacket = new NPC_RUN_COMMAND();
                // MoveTo and StopMove use this protocol type; the skill variants use SkillRun with
                // the same packet layout.
                ai2sPacket.ProtocolType = (byte)ProtocolEnum.s2cCheckTime;


                // The origin must be copied into the packet before the second conversion
                // overwrites orgX and orgY.
                GameUtils.UnityToServerPosition(LevelManager.currentMapId, curPos, out orgX, out orgY);


                ai2sPacket.nOrgX = orgX;
                ai2sPacket.nOrgY = orgY;
                GameUtils.UnityToServerPosition(LevelManager.currentMapId, moveToPos, out orgX, out orgY);
                ai2sPacket.nMpsX = orgX;
                ai2sPacket.nMpsY = orgY;
                KgNetAgent.Instance.Send(ai2sPacket);
            }
            return true;
        }
        catch (System.Exception e)
        {
            Debug.LogException(e);
            return false;
        }
    }



    /// <summary>
    /// Uses the same throttle and shared timestamp as MoveTo but is tagged SkillRun. A MoveTo send
    /// within the last 0.1 seconds suppresses this call unless it is forced, and the reverse also
    /// holds.
    /// </summary>
    public static bool SkillMoveTo(Vector3 curPos, Vector3 moveToPos, bool forceSendProtocol)
    {
        try
        {
            if (Time.time - mLastSendRunTime > 0.1f || forceSendProtocol)
            {
                mLastSendRunTime = Time.time;

                int orgX, orgY;

                NPC_RUN_COMMAND ai2sPacket;

                ai2sPacket = new NPC_RUN_COMMAND();
                ai2sPacket.ProtocolType = (byte)ProtocolEnum.SkillRun;


                GameUtils.UnityToServerPosition(LevelManager.currentMapId, curPos, out orgX, out orgY);
                ai2sPacket.nOrgX = orgX;
                ai2sPacket.nOrgY = orgY;
                GameUtils.UnityToServerPosition(LevelManager.currentMapId, moveToPos, out orgX, out orgY);
                ai2sPacket.nMpsX = orgX;
                ai2sPacket.nMpsY = orgY;
                KgNetAgent.Instance.Send(ai2sPacket);
            }
            return true;
        }
        catch (System.Exception e)
        {
            Debug.LogException(e);
            return false;
        }
    }

    /// <summary>
    /// Sends without reading or updating the throttle timestamp. curPos is used as both origin and
    /// destination, so the packet describes a move of zero length. Returns false only when an
    /// exception was caught and logged.
    /// </summary>
    public static bool StopMove(Vector3 curPos)
    {
        try
        {

            int orgX, orgY;

            NPC_RUN_COMMAND ai2sPacket;

            ai2sPacket = new NPC_RUN_COMMAND();
            ai2sPacket.ProtocolType = (byte)ProtocolEnum.s2cCheckTime;


            GameUtils.UnityToServerPosition(LevelManager.currentMapId, curPos, out orgX, out orgY);


            ai2sPacket.nOrgX = orgX;
            ai2sPacket.nOrgY = orgY;
            GameUtils.UnityToServerPosition(LevelManager.currentMapId, curPos, out orgX, out orgY);
            ai2sPacket.nMpsX = orgX;
            ai2sPacket.nMpsY = orgY;
            KgNetAgent.Instance.Send(ai2sPacket);

            return true;
        }
        catch (System.Exception e)
        {
            Debug.LogException(e);
            return false;
        }
    }


    /// <summary>
    /// Stop counterpart for skill movement: SkillRun type, curPos as both origin and destination,
    /// and no throttle.
    /// </summary>
    public static bool StopSkillMove(Vector3 curPos)
    {
        try
        {

            int orgX, orgY;

            NPC_RUN_COMMAND ai2sPacket;

            ai2sPacket = new NPC_RUN_COMMAND();
            ai2sPacket.ProtocolType = (byte)ProtocolEnum.SkillRun;


            GameUtils.UnityToServerPosition(LevelManager.currentMapId, curPos, out orgX, out orgY);


            ai2sPacket.nOrgX = orgX;
            ai2sPacket.nOrgY = orgY;
            GameUtils.UnityToServerPosition(LevelManager.currentMapId, curPos, out orgX, out orgY);
            ai2sPacket.nMpsX = orgX;
            ai2sPacket.nMpsY = orgY;
            KgNetAgent.Instance.Send(ai2sPacket);

            return true;
        }
        catch (System.Exception e)
        {
            Debug.LogException(e);
            return false;
        }
    }

    /// <summary>
    /// Bag materials fill the first entries of aryBagMat and shop materials follow them;
    /// nBagMatCount and nShopMatCount mark where one group ends. With 2 bag entries and 1 shop
    /// entry, indices 0 and 1 come from rBagGems and index 2 from rShopGems[0]. rGemP and rGemL are
    /// narrowed to bytes.
    /// </summary>
    public static void GemCompose(int rGemP, int rGemL, List<ItemAndCount> rBagGems, List<MarketItemAndCount> rShopGems)
    {
        DirectCompose request = new DirectCompose();
        request.nTargetP = (byte)rGemP;
        request.nTargetL = (byte)rGemL;
        request.nBagMatCount = (uint)rBagGems.Count;
        request.nShopMatCount = (uint)rShopGems.Count;
        request.aryBagMat = new DirectComposeItem[rBagGems.Count + rShopGems.Count];
        for (int i = 0; i < rBagGems.Count + rShopGems.Count; ++i)
        {
            // Past the bag entries, the index is shifted back by rBagGems.Count to read from the
            // shop list.
            if (i >= rBagGems.Count)
            {
                DirectComposeItem item = new DirectComposeItem();
                // Shop entries carry the commodity id and its listed price.
                item.nIdx = (uint)rShopGems[i - rBagGems.Count].mMarketItem.mCommdityID;
                item.nCount = (uint)rShopGems[i - rBagGems.Count].mNeedCount;
                item.nPrice = rShopGems[i - rBagGems.Count].mMarketItem.mCommdityData.Price;
                request.aryBagMat[i] = item;
            }
            else
            {
                DirectComposeItem item = new DirectComposeItem();
                // Bag entries carry the item's level in nIdx and a price of zero.
                item.nIdx = (uint)rBagGems[i].mItem.info.nLevel;
                item.nCount = (uint)rBagGems[i].mNeedCount;
                item.nPrice = 0;
                request.aryBagMat[i] = item;
            }
        }

        KgNetAgent.Instance.Send(request);
    }

    /// <summary>
    /// Equipment position, slot, gem count and price are sent as the caller gives them.
    /// </summary>
    public static void QuickGemCompose(int equipPos, int slotIndex, int gemCount, int price)
    {
        QuickDirectCompose cmd = new QuickDirectCompose();
        cmd.EquipPos = equipPos;
        cmd.SlotIndex = slotIndex;
        cmd.NeedGemCount = gemCount;
        cmd.GemPrice = price;
        KgNetAgent.Instance.Send(cmd);
    }

    /// <summary>
    /// Carries only the equipment position and slot index.
    /// </summary>
    public static void QuickGemComposePrice(int equipPos, int slotIndex)
    {
        QuickUpgradePrice cmd = new QuickUpgradePrice();
        cmd.EquipPos = equipPos;
        cmd.SlotIndex = slotIndex;
        KgNetAgent.Instance.Send(cmd);
    }

    /// <summary>
    /// Any failure while building or sending is logged and not rethrown, so the caller gets no
    /// signal.
    /// </summary>
    public static void RequestNpcData(uint id)
    {
        try
        {
            NPC_REQUEST_COMMAND npc_request = new NPC_REQUEST_COMMAND();
            npc_request.ProtocolType = (byte)ProtocolEnum.NpcRequest;
            npc_request.ID = id;

            KgNetAgent.Instance.Send(npc_request);
        }
        catch (System.Exception e)
        {
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// Position-target form: the skill id plus a target point already in server coordinates.
    /// </summary>
    public static void CastSkill(int skillID, int posX, int posY)
    {
        try
        {
            NPC_SKILL_COMMAND npc_skill = new NPC_SKILL_COMMAND();
            npc_skill.ProtocolType = (byte)ProtocolEnum.NpcSkillCommand;
            npc_skill.nSkillID = skillID;
            npc_skill.nMpsX = posX;
            npc_skill.nMpsY = posY;
            KgNetAgent.Instance.Send(npc_skill);
        }
        catch (System.Exception e)
        {
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// Npc-target form that reuses the position fields: nMpsX is set to -1 and nMpsY holds the npc
    /// id. The packet is therefore identical to a position cast at x = -1, y = npcID.
    /// </summary>
    public static void CastSkill(int skillID, int npcID)
    {
        try
        {
            NPC_SKILL_COMMAND npc_skill = new NPC_SKILL_COMMAND();
            npc_skill.ProtocolType = (byte)ProtocolEnum.NpcSkillCommand;
            npc_skill.nSkillID = skillID;
            npc_skill.nMpsX = -1;
            npc_skill.nMpsY = npcID;
            KgNetAgent.Instance.Send(npc_skill);
        }
        catch (System.Exception e)
        {
            Debug.LogException(e);
        }
    }
    /// <summary>
    /// Failures are logged and swallowed.
    /// </summary>
    public static void SyncTaskValueToServer(uint taskId, int taskValue)
    {
        try
        {
            PLAYER_TASKVALUE_SYNC task = new PLAYER_TASKVALUE_SYNC();
            task.ProtocolType = (byte)ProtocolEnum.PlayerTaskValueSync;
            task.dwTaskID = taskId;
            task.nTaskValue = taskValue;
            KgNetAgent.Instance.Send(task);
        }
        catch (System.Exception e)
        {
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// Text form: the message goes in msg and no prefix is added.
    /// </summary>
    public static void SendToChannel(string chatContent, ChatManager.ChatChannel chatChannel)
    {
        SCHAT_CHANNELCHAT_CMD proto = new SCHAT_CHANNELCHAT_CMD();
        proto.subProtocol = (byte)ChatSubProtocol.CHAT_TO_CHANNEL;
        proto.channelType = (byte)chatChannel;
        proto.msg = chatContent;
        KgNetAgent.Instance.Send(proto);
    }

    /// <summary>
    /// Byte form: msg stays empty and the payload goes in data, behind a prefix chosen by channel.
    /// On the family channel, one byte holding the player's own family position comes first, so 10
    /// content bytes become 11. On any other channel, the server-index link data from ChatManager
    /// is prepended.
    /// </summary>
    public static void SendToChannel(byte[] chatContent, ChatManager.ChatChannel chatChannel)
    {
        SCHAT_CHANNELCHAT_CMD proto = new SCHAT_CHANNELCHAT_CMD();
        proto.subProtocol = (byte)ChatSubProtocol.CHAT_TO_CHANNEL;
        proto.channelType = (byte)chatChannel;
        proto.msg = string.Empty;
        if (chatChannel == ChatManager.ChatChannel.Family)
        {
            proto.data = new byte[chatContent.Length + 1];
            proto.data[0] = (byte)FamilyManager.Instance.SelfPosition;
            chatContent.CopyTo(proto.data, 1);
        }
        else
        {
            byte[] serverIndexData = ChatManager.GetLinkData(eChatLinkType.serverIndex, null);
            byte[] allData = new byte[chatContent.Length + serverIndexData.Length];
            serverIndexData.CopyTo(allData, 0);
            chatContent.CopyTo(allData, serverIndexData.Length);
            proto.data = allData;
        }
        KgNetAgent.Instance.Send(proto);
    }

    public static void SomeoneChat(string someone, string chatContent)
    {
        PrivateChat proto = new PrivateChat();
        proto.Init(someone, chatContent);
        KgNetAgent.Instance.Send(proto);
    }

    public static void SomeoneChat(string someone, byte[] chatContent)
    {
        PrivateChat proto = new PrivateChat();
        proto.Init(someone, chatContent);
        KgNetAgent.Instance.Send(proto);
    }

    /// <summary>
    /// Builds an ordinary private chat, then replaces its protocol type with the advertisement
    /// command. The assignment comes after Init, so any type Init set is replaced.
    /// </summary>
    public static void SendAds(string someone, string chatContent)
    {
        PrivateChat proto = new PrivateChat();
        proto.Init(someone, chatContent);
        proto.mChatData.ProtocolType = (int)enumGameCmdType.enumCMD_PLAYERADVERTI;
        KgNetAgent.Instance.Send(proto);
    }

    /// <summary>
    /// Byte-payload version of the advertisement send, with the same type override after Init.
    /// </summary>
    public static void SendAds(string someone, byte[] chatContent)
    {
        PrivateChat proto = new PrivateChat();
        proto.Init(someone, chatContent);
        proto.mChatData.ProtocolType = (int)enumGameCmdType.enumCMD_PLAYERADVERTI;
        KgNetAgent.Instance.Send(proto);
    }

    /// <summary>
    /// Room and grid coordinates of both positions are narrowed to bytes, so values above 255 wrap.
    /// </summary>
    public static void ItemSwitch(ItemPos from, ItemPos to)
    {
        ItemSwitch proto = new ItemSwitch();
        proto.cSwitch = new Switch();
        proto.cSwitch.byPickRoom = (byte)from.room;
        proto.cSwitch.byPickX = (byte)from.x;
        proto.cSwitch.byPickY = (byte)from.y;

        proto.cSwitch.byDropRoom = (byte)to.room;
        proto.cSwitch.byDropX = (byte)to.x;
        proto.cSwitch.byDropY = (byte)to.y;
        KgNetAgent.Instance.Send(proto);
    }

    public static void RoomSize(int nRoom, int nExtendCount)
    {
        RoomSize proto = new RoomSize();
        proto.nRoom = nRoom;
        proto.nExtendCount = nExtendCount;
        KgNetAgent.Instance.Send(proto);
    }

    /// <summary>
    /// 发送原地复活、回城复活协议
    /// </summary>
    /// <param name="reviveType">0为回到出生点，1为在死亡的位置复活</param>
    public static void SendClientCmdRevive(int reviveType)
    {
        // reviveType is narrowed to a byte before sending.
        NPC_REVIVE_COMMAND proto = new NPC_REVIVE_COMMAND();
        proto.ProtocolType = (byte)ProtocolEnum.NpcRevive;
        proto.reviveType = (byte)reviveType;
        KgNetAgent.Instance.Send(proto);
    }

    /// <summary>
    /// 飞行动画
    /// </summary>
    public static void SendFlyAnim(int animId)
    {
        NPC_FLYANIM_COMMAND proto = new NPC_FLYANIM_COMMAND();
        proto.ProtocolType = (byte)ProtocolEnum.NpcFlyAnim;
        proto.nParam = animId;
        KgNetAgent.Instance.Send(proto);
    }

    /// <summary>
    /// 发送IProcessCmdDoRecipe
    /// </summary>
    /// <param name="recipeId">配方ID</param>
    /// <param name="isBatch">是否批量进行</param>
    public static void SendDoRecipe(int recipeId, bool isBatch = false)
    {
        PLAYER_DO_RECIPE proto = new PLAYER_DO_RECIPE();
        proto.ProtocolType = (byte)ProtocolEnum.PlayerDoRecipe;
        proto.wRecipeId = (ushort)recipeId;
        // Batch mode travels in nResev as 1, single mode as 0.
        proto.nResev = isBatch ? (ushort)1 : (ushort)0;
        KgNetAgent.Instance.Send(proto);
    }

    /// <summary>
    /// 潜能分配数据发送
    /// </summary>
    /// <param name="strengthAssign">力量分配</param>
    /// <param name="dexterityAssign">敏捷分配</param>
    /// <param name="vitalityAssign">活力分配</param>
    /// <param name="energyAssign">精力分配</param>
    public static void SendPotentialAssign(int strengthAssign, int dexterityAssign, int vitalityAssign, int energyAssign)
    {
        // Each amount is narrowed to a 16-bit short, so values outside -32768..32767 wrap.
        PLAYER_POTENTIAL_ASSIGN proto = new PLAYER_POTENTIAL_ASSIGN();
        proto.ProtocolType = (byte)ProtocolEnum.PlayerPotentialAssign;
        proto.nStrengthAssign = (short)strengthAssign;
        proto.nDexterityAssign = (short)dexterityAssign;
        proto.nVitalityAssign = (short)vitalityAssign;
        proto.nEnergyAssign = (short)energyAssign;
        KgNetAgent.Instance.Send(proto);
    }

    public static void CreateTeam()
    {
        C2S_APPLY_CREATE_TEAM proto = new C2S_APPLY_CREATE_TEAM();
        // The main player's npc id goes in the parameter field.
        proto.dwParam = GameClient.Instance.mainPlayerNpc.id;
        KgNetAgent.Instance.Send(proto);
    }

    public static void RefreshTeamSearch()
    {
        C2S_TEAM_SEARCH_INFO proto = new C2S_TEAM_SEARCH_INFO();
    }

    public static void SearchTeam()
    {
        TpmKgC2STeamSearch proto = new TpmKgC2STeamSearch();
        proto.info = new tagTPM_Search_Team();
        proto.info.nFaction = 0;
        proto.info.nLevel = 0;
        proto.info.nPage = 1;
        proto.info.nTarget = -1;
    }

    public static void TeamJoinSearch()
    {
        TpmKgC2STeamJoin proto = new TpmKgC2STeamJoin();
        proto.nFaction = Player.me.GetNpc().factionId;
        proto.nLevel = Player.me.GetLevel();
        proto.nTarget = -1;
        proto.szMessage = "test";
        proto.bSendWorld = false;
    }

    public static void TeamQuitSearch()
    {
        TpmKgProtocolHeader proto = new TpmKgProtocolHeader();
        proto.nSubProtocol = 14;
    }

    public static void PlayerJoinSearch()
    {
        TpmKgC2SPlayerJoin proto = new TpmKgC2SPlayerJoin();
        proto.nTarget = -1;
        proto.szMessage = "test";
    }

    public static void PlayerQuitSearch()
    {
        TpmKgProtocolHeader proto = new TpmKgProtocolHeader();
        proto.nSubProtocol = 11;
    }

    /// <summary>
    /// After sending, records a local team system message: byType 2 records ApplyTeam, and any
    /// other value records InviteTeam. The message is added right after the send, before any reply
    /// from the server.
    /// </summary>
    public static void JoinTeam(string teamName, byte byType = 0)
    {
        C2S_TEAM_MAKE_TEAM_BY_NAME proto = new C2S_TEAM_MAKE_TEAM_BY_NAME();
        proto.szName = teamName;
        proto.byType = byType;
        KgNetAgent.Instance.Send(proto);
        if (byType == 2)
        {
            TeamMgr.Instance.AddSystemMsg(TeamMgr.eChatMsgType.ApplyTeam);
        }
        else
        {
            TeamMgr.Instance.AddSystemMsg(TeamMgr.eChatMsgType.InviteTeam);
        }
    }

    /// <summary>
    /// Id-based form; unlike the name form, it adds no local system message.
    /// </summary>
    public static void JoinTeam(int playerId, byte byType = 0)
    {
        C2S_TEAM_MAKE_TEAM proto = new C2S_TEAM_MAKE_TEAM();
        proto.nPlayerId = playerId;
        proto.byType = byType;
        KgNetAgent.Instance.Send(proto);
    }

    /// <summary>
    /// 离开小队
    /// </summary>
    public static void LeaveTeam()
    {
        C2S_APPLY_LEAVE_TEAM proto = new C2S_APPLY_LEAVE_TEAM();
        proto.dwParam = 0;
        KgNetAgent.Instance.Send(proto);
    }

    //同意加入小队
    public static void AcceptMember(uint playerid, bool accept = true)
    {
        // accept defaults to true, so a caller must pass false to decline.
        C2S_ACCEPT_TEAM_MEMBER proto = new C2S_ACCEPT_TEAM_MEMBER();
        proto.dwPlayerID = playerid;
        proto.bAccept = accept;
        KgNetAgent.Instance.Send(proto);
    }

    /// <summary>
    /// 请求将小队队长身份转让给指定pid
    /// </summary>
    /// <param name="captainId">指定pid</param>
    public static void ChangeCaptain(uint captainId)
    {
        C2S_TEAM_CHANGE_CAPTAIN proto = new C2S_TEAM_CHANGE_CAPTAIN();
        proto.dwPlayerID = captainId;
        KgNetAgent.Instance.Send(proto);
    }

    public static void KickTeammate(uint member)
    {
        C2S_TEAM_KICK_MEMBER proto = new C2S_TEAM_KICK_MEMBER();
        proto.dwPlayerID = member;
        KgNetAgent.Instance.Send(proto);
    }

    public static void SearchPlayer()
    {
        // The search filters are fixed: faction 0, level 0, page 1, target -1.
        TpmKgC2SPlayerSearch proto = new TpmKgC2SPlayerSearch();
        proto.info = new tagTPM_Search_Player();
        proto.info.nFaction = 0;
        proto.info.nLevel = 0;
        proto.info.nPage = 1;
        proto.info.nTarget = -1;
        KgNetAgent.Instance.Send(proto);
    }

    public static void ReplyInvite(uint playerId, bool agree)
    {
        C2S_TEAM_REPLY_INVITE proto = new C2S_TEAM_REPLY_INVITE();
        // Agreement travels as byte 1 and refusal as 0; the unsigned player id is cast to int.
        proto.btResult = agree == true ? (byte)1 : (byte)0;
        proto.nPlayerID = (int)playerId;
        KgNetAgent.Instance.Send(proto);
    }

    public static void SellItemToNpc(uint id, ushort count)
    {
        PLAYER_SELL_ITEM_SYNC proto = new PLAYER_SELL_ITEM_SYNC();
        proto.dwId = id;
        proto.wCount = count;
        KgNetAgent.Instance.Send(proto);
    }

    /// <summary>
    /// 玩家对物品的使用协议
    /// </summary>
    /// <param name="pos">使用物品所在的背包位置</param>
    /// <param name="target">被使用物品的背包位置</param>
    public static void UseItem(ItemPos pos, uint target, byte useCnt = 1)
    {
        // The used item's bag position is narrowed to bytes. useCnt defaults to 1, and target
        // fills the target npc id field.
        UseItem proto = new UseItem();
        proto.byRoom = (byte)pos.room;
        proto.byX = (byte)pos.x;
        proto.byY = (byte)pos.y;
        proto.byUseCnt = useCnt;
        proto.dwTargetNpcID = target;
        KgNetAgent.Instance.Send(proto);
    }

    public static void ApplyWareList(int zoneType, int wareType, int firstID = 0, int pageNo = 0, int wantCount = 8)
    {
        // zoneType, wareType and wantCount are narrowed to bytes, and pageNo is sent in nParam.
        // With the defaults, 8 wares are requested for page 0, starting from id 0.
        IBSHOP_C2S_GETWARELIST proto = new IBSHOP_C2S_GETWARELIST();
        proto.ProtocolType = (byte)enumGameCmdType.enumCMD_IBSHOP;
        proto.nCmd = (byte)emKIBSHOPCMD.IBSHOP_CMD_GETWARELIST;
        proto.byZoneType = (byte)zoneType;
        proto.byWareType = (byte)wareType;
        proto.nFirstID = firstID;
        proto.nParam = pageNo;
        proto.byWantCount = (byte)wantCount;
        KgNetAgent.Instance.Send(proto);
    }

    public static void ApplyBuy(int wareId, int count, int currencyType)
    {
        // Builds a single-entry cart: byCount is 1 to match the one IBSHOP_CARTITEM. count is
        // narrowed to ushort, so values above 65535 wrap.
        IBSHOP_C2S_BUY proto = new IBSHOP_C2S_BUY();
        proto.ProtocolType = (byte)enumGameCmdType.enumCMD_IBSHOP;
        proto.nCmd = (byte)emKIBSHOPCMD.IBSHOP_CMD_BUY;
        proto.byCount = 1;
        proto.byCurrencyType = (byte)currencyType;
        proto.aItem = new IBSHOP_CARTITEM[1];
        proto.aItem[0] = new IBSHOP_CARTITEM();
        proto.aItem[0].nID = wareId;
        proto.aItem[0].wCount = (ushort)count;
        KgNetAgent.Instance.Send(proto);
    }

    public static void SwitchFightMode(FightModeType mode)
    {
        PK_APPLY_NORMAL_FLAG_COMMAND proto = new PK_APPLY_NORMAL_FLAG_COMMAND();
        proto.fightModeType = mode;
        KgNetAgent.Instance.Send(proto);
    }

    public static void GiveItem(List<uint> items)
    {
        // Items are laid out row by row on a grid six wide and four high: item i goes to x = i %
        // 6, y = i / 6. With 8 items, the first six fill row 0, and items 6 and 7 sit at (0,1) and
        // (1,1). byOption is 1 when items are submitted and 0 for an empty list, which sends an
        // empty array.
        KUISCRIPT_SUBMITGIFT proto = new KUISCRIPT_SUBMITGIFT();
        proto.asItem = new KITEM[items.Count];
        proto.byCount = (byte)items.Count;
        int i = 0;
        bool allPlaced = false;
        if (items.Count > 0)
        {
            for (int y = 0; y < 4; ++y)
            {
                for (int x = 0; x < 6; ++x)
                {
                    proto.asItem[i] = new KITEM();
                    proto.asItem[i].byX = (ushort)x;
                    proto.asItem[i].byY = (ushort)y;
                    proto.asItem[i].dwId = items[i];
                    ++i;
                    // Both loops stop once the last item is placed, so no index past the list is
                    // read.
                    if (i >= items.Count) { allPlaced = true; break; }
                }
                if (allPlaced) break;
            }
            proto.byOption = 1;
        }
        else
        {
            proto.byOption = 0;
        }

        KgNetAgent.Instance.Send(proto);
    }

    /// <summary>
    /// 骑乘请求协议
    /// </summary>
    public static void ApplyItemRide(emRIDEMODE rideMode)
    {
        ITEM_RIDE proto = new ITEM_RIDE();
        proto.ProtocolType = (byte)ProtocolEnum.ItemRide;
        proto.eRideMode = rideMode;
        KgNetAgent.Instance.Send(proto);
    }

    /// <summary>
    /// 物品修复协议
    /// </summary>
    /// <param name="itemId">物品id</param>
    /// <param name="emType">修复类型</param>
    public static void ItemRepair(uint itemId, emKEREPAIRTYPE emType)
    {
        ITEM_REPAIR proto = new ITEM_REPAIR();
        proto.ProtocolType = (byte)ProtocolEnum.ItemRepair;
        proto.dwItemId = itemId;
        proto.eRepairMode = emType;
        KgNetAgent.Instance.Send(proto);
    }

    /// <summary>
    /// 获得玩家详细信息协议
    /// </summary>
    /// <param name="szName">玩家的姓名</param>
    public static void PlayerProfile(string szName)
    {
        PlayerProfile proto = new PlayerProfile();
        proto.ProtocolType = (byte)ProtocolEnum.PlayerProfile;
        // Asks for the named player's profile using sub-protocol 1.
        proto.nSubProtocol = 1;
        proto.szName = szName;
        KgNetAgent.Instance.Send(proto);
    }

    public static void SendClientCmdJump(int nMpsX, int nMpsY, int nTimeFrame)
    {
        // Jump target in server coordinates plus the time frame, sent as given.
        NPC_JUMP_COMMAND proto = new NPC_JUMP_COMMAND();
        proto.nMpsX = nMpsX;
        proto.nMpsY = nMpsY;
        proto.nTimeFrame = nTimeFrame;
        proto.ProtocolType = (byte)ProtocolEnum.NpcJump;
        KgNetAgent.Instance.Send(proto);
    }

    public static void SendQuitGame()
    {
        // The packet carries only its protocol type and no body.
        KgProtocol proto = new KgProtocol();
        proto.ProtocolType = (byte)ProtocolEnum.s2cPlayerRequestQuit;
        KgNetAgent.Instance.Send(proto);
    }

    public static void RequestRoleData()
    {
        // Also a bodyless packet, identified by its type alone.
        KgProtocol proto = new KgProtocol();
        proto.ProtocolType = (byte)ProtocolEnum.s2cRequestRoleData;

        KgNetAgent.Instance.Send(proto);
    }
}
