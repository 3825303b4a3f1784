/*
 * Builds and runs the action menu shown when the local player interacts with another player. Each
 * calling screen registers its allowed buttons through AddCullInfo, and a target's menu is that
 * list filtered by CanDisplayInteractBtn against team, relation, family and level state.
 * OpenPlayerInteractUI queries the server and records the calling screen, which
 * CreatePlayerInteractInfo copies into the PlayerInteractInfo built from the reply. DoBtnEvent
 * runs a clicked button, either at once or through a confirmation box. The box's answer comes back
 * to a listener registered in the constructor, which acts on the name kept in mTargetName.
 */
using System.Collections.Generic;
using UnityEngine;
using Networking;
using FendeDex;
using Relations;

public class InteractBtnManager
{
    private static InteractBtnManager _Instance;
    /// <summary>
    /// Creates the single manager lazily on first access; since the constructor is private, this
    /// getter is the only path to an instance and so to the listener registration it performs.
    /// </summary>
    public static InteractBtnManager Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new InteractBtnManager();
            }
            return _Instance;
        }
    }

    //用于标记button响应的UI类型
    private eInteractCallUI mCurRequestUI;

    //保存不同UI类型所对象的button列表
    private Dictionary<eInteractCallUI, List<eInteractBtnType>> mDisplayBtns = new Dictionary<eInteractCallUI, List<eInteractBtnType>>();

    /// <summary>
    /// Name of the player a confirmation box is waiting on; DoBtnEvent sets it when it shows a box
    /// and the box callbacks read it, so a newer request replaces the name of an older unanswered
    /// one. An empty name is ignored by OnBlockListCallBack.
    /// </summary>
    private string mTargetName = "";

    /// <summary>
    /// Each confirmation box shown in DoBtnEvent names one of these three keys, which pairs the box
    /// with the handler registered here.
    /// </summary>
    private InteractBtnManager()
    {
        UIManager.Instance.AddMessageBoxListener("OnBlockListCallBack", OnBlockListCallBack);
        UIManager.Instance.AddMessageBoxListener("FamilyMsg_RemoveMember", FamilyRemoveMember);
        UIManager.Instance.AddMessageBoxListener("FamilyMsg_MoveFamilyCaptain", MoveFamilyCaptain);
    }

    /// <summary>
    /// Unregisters the same three keys and handlers that the constructor added.
    /// </summary>
    ~InteractBtnManager()
    {
        UIManager.Instance.RemoveMessageBoxListener("OnBlockListCallBack", OnBlockListCallBack);
        UIManager.Instance.RemoveMessageBoxListener("FamilyMsg_RemoveMember", FamilyRemoveMember);
        UIManager.Instance.RemoveMessageBoxListener("FamilyMsg_MoveFamilyCaptain", MoveFamilyCaptain);
    }

    /// <summary>
    /// 检查传功条件
    /// </summary>
    /// <param name="rOtherLevel"></param>
    /// <param name="rFamilyID"></param>
    /// <returns></returns>
    public static TransmitType CheckTransmitPowerCondition(int rOtherLevel, uint rFamilyID)
    {
        //强制寻路中不可使用这个功能
        if (AutoForcePath.instance.IsForcePath)
        {
            UIScreenTips.Instance.AddScreenMsg(StringsMgr.GetString("ForceAutoPathCanTransmitPower"));
            return TransmitType.ConditionNotEnough;
        }
        // Checks run in a fixed order, and the first failure returns ConditionNotEnough: forced
        // pathing, then a missing map setting (no tip), then either the branch where the other
        // player is higher or the branch where the local player is higher or equal. Only the
        // second branch checks the cooldown and the local player's minimum giving level.
        FamilyTransmitInfo lInfo = FamilySettingMgr.Instance.mFamilyTransmitInfo;
        MapSettingInfo mapInfo = MapManager.Instance.GetMapSettingInfo(LevelManager.currentMapId);
        if (mapInfo == null)
        {
            return TransmitType.ConditionNotEnough;
        }
        // This branch is entered only when the other player is strictly higher: the gap must be at
        // least mLevelDifference and the own level at least mTransmitedLevel. For example, with
        // mLevelDifference 5, levels 40 and 48 give a gap of 8 and go on to the level check, while
        // 40 and 43 fail. Equal levels fall to the branch below with a gap of 0.
        if (Player.me.GetLevel() < rOtherLevel)
        {
            //自己的等级比交流人的等级小
            if (rOtherLevel - Player.me.GetLevel() < lInfo.mLevelDifference)
            {
                string lMessage = StringsMgr.GetString("TransmitLevelDifference");
                UIScreenTips.Instance.AddScreenMsg(string.Format(lMessage, lInfo.mLevelDifference));
                return TransmitType.ConditionNotEnough;
            }
            if (Player.me.GetLevel() < lInfo.mTransmitedLevel)
            {
                string lMessage = StringsMgr.GetString("AcceptTransmitLevel");
                UIScreenTips.Instance.AddScreenMsg(string.Format(lMessage, lInfo.mTransmitedLevel));
                return TransmitType.ConditionNotEnough;
            }
            // Result for the lower-level side; the higher-or-equal side returns CanTransmit at the
            // end instead.
            return TransmitType.CanTransmited;
        }
        //自己的等级比交流人的等级大
        if (Player.me.GetLevel() - rOtherLevel < lInfo.mLevelDifference)
        {
            // The same minimum gap applies with the sign reversed, so equal levels fail whenever
            // mLevelDifference is above 0.
            string lMessage = StringsMgr.GetString("TransmitLevelDifference");
            UIScreenTips.Instance.AddScreenMsg(string.Format(lMessage, lInfo.mLevelDifference));
            return TransmitType.ConditionNotEnough;
        }
        //剩余CD的时间
        long lSpaceTime = ServerTime.GetCurTime();
        // A timestamp read from a task value with fixed keys; added to mTransmitCD, it gives the
        // time when the cooldown ends.
        int lCDTime = (Player.me.GetTaskValue(4166, 4));
        // Remaining cooldown = stored time + mTransmitCD - server time; for example, stored 1000,
        // mTransmitCD 600 and now 1450 leave 150, so the check fails.
        float lCDSpace = (lCDTime + FamilySettingMgr.Instance.mFamilyTransmitInfo.mTransmitCD - lSpaceTime);
        if (lCDSpace > 0)
        {
            // The remaining value is divided by 60 and truncated for the message, so 150 shows as
            // 2 and anything below 60 shows as 0.
            int lSpace = (int)(lCDSpace / 60);
            string lMessage = StringsMgr.GetString("TransmitMeInCD");
            UIScreenTips.Instance.AddScreenMsg(string.Format(lMessage, lSpace));
            return TransmitType.ConditionNotEnough;
        }
        // The local player must reach mTransmitLevel and the other player mTransmitedLevel; both
        // are checked only after the cooldown has passed.
        if (Player.me.GetLevel() < lInfo.mTransmitLevel)
        {
            string lMessage = StringsMgr.GetString("TransmitLevelInsufficient");
            UIScreenTips.Instance.AddScreenMsg(string.Format(lMessage, lInfo.mTransmitLevel));
            return TransmitType.ConditionNotEnough;
        }
        if (rOtherLevel < lInfo.mTransmitedLevel)
        {
            string lMessage = StringsMgr.GetString("AcceptTransmitLevel");
            UIScreenTips.Instance.AddScreenMsg(string.Format(lMessage, lInfo.mTransmitedLevel));
            return TransmitType.ConditionNotEnough;
        }
        return TransmitType.CanTransmit;
    }

    /// <summary>
    /// Answer to the block-list confirmation opened by DoBtnEvent: on confirm it sends the request
    /// for the name stored in mTargetName, and it does nothing when cancelled or when that name is
    /// null or empty.
    /// </summary>
    private void OnBlockListCallBack(bool isOk)
    {
        if (isOk)
        {
            if (!string.IsNullOrEmpty(mTargetName))
            {
                //发送拉黑消息
                RelationsManager.Instance.RequestAddBlockList(mTargetName);
            }
        }
    }

    #region funcs

    /// <summary>
    /// Stores, for one calling screen, every button of all that is not in cull, keeping the order
    /// of all; duplicates in all are kept, and a later call for the same screen replaces the
    /// earlier list. For example, all [Chat, Profile, Group] with cull [Profile] stores [Chat,
    /// Group]. MakeInteractBtnList and GetTeamBtnList filter these lists.
    /// </summary>
    public void AddCullInfo(eInteractCallUI callUI, List<eInteractBtnType> all, List<eInteractBtnType> cull)
    {
        List<eInteractBtnType> lst = new List<eInteractBtnType>();
        for (int i = 0; i < all.Count; i++)
        {
            if (!cull.Contains(all[i]))
            {
                lst.Add(all[i]);
            }
        }

        mDisplayBtns[callUI] = lst;
    }

    /// <summary>
    /// Answer to the remove-member confirmation: on confirm it looks up the stored name in the own
    /// family and expels that member by id, sending nothing if the name is no longer a member.
    /// </summary>
    private void FamilyRemoveMember(bool isOk)
    {
        if (isOk)
        {
            FamilyMember lMember = GetFamilyMember(mTargetName);
            if (lMember != null)
            {
                FamilyManager.Instance.ExpelMember(lMember.Id);
            }
        }
    }

    /// <summary>
    /// Answer to the hand-over confirmation: resolves the stored name to a family member the same
    /// way and assigns that member as captain, skipping when the member is not found.
    /// </summary>
    private void MoveFamilyCaptain(bool isOk)
    {
        if (isOk)
        {
            FamilyMember lMember = GetFamilyMember(mTargetName);
            if (lMember != null)
            {
                FamilyManager.Instance.AssignCaptain(lMember.Id);
            }
        }
    }

    /// <summary>
    /// Maps a button type to the text that UIInteractBase.SetBtns writes on its button.
    /// </summary>
    public string GetBtnLabelDesName(eInteractBtnType btnType)
    {
        switch (btnType)
        {
            case eInteractBtnType.Chat:
                return "密    聊";
            case eInteractBtnType.Channel_World:
                return "世    界";
            case eInteractBtnType.Channel_Near:
                return "附    近";
            case eInteractBtnType.Channel_Clan:
                return "家    族";
            case eInteractBtnType.Channel_Bang:
                return "幫    會";
            case eInteractBtnType.Channel_ForceName:
                return "陣    營";
            case eInteractBtnType.Profile:
                return "查看屬性";
            case eInteractBtnType.Group:
                return "組    隊";
            case eInteractBtnType.Rotetion_Invite:
                return "申請入隊";
            case eInteractBtnType.InviteTeam:
                return "邀請入隊";
            case eInteractBtnType.FriendAddRelation:
                return "添加好友";
            case eInteractBtnType.FriendDelRelation:
                return "刪除好友";
            case eInteractBtnType.FriendPresent:
                return "贈送禮物";
            case eInteractBtnType.FamilyInvite:
                return "家族邀請";
            case eInteractBtnType.FamilyApply:
                return "申請家族";
            case eInteractBtnType.JoinedBang:
                return "邀請入幫";
            case eInteractBtnType.ApplyJoinBang:
                return "申請入幫";
            case eInteractBtnType.TransmitBuga:
                return "請求傳功";
            case eInteractBtnType.Transmit:
                return "對其傳功";
            case eInteractBtnType.Train:
                return "拜    師";
            case eInteractBtnType.Recruit:
                return "收    徒";
            case eInteractBtnType.Compete:
                return "切    磋";
            case eInteractBtnType.AddBlockList:
                return "拉    黑";
            case eInteractBtnType.TeamRemoveMem:
                return "請離隊伍";
            case eInteractBtnType.TeamMoveCaptain:
                return "移交隊長";
            case eInteractBtnType.TeamShareCoordinate:
                return "發送座標";
            case eInteractBtnType.TeamApplyCaptain:
                return "申請隊長";
            case eInteractBtnType.RemovedFromBlockList:
                return "解除拉黑";
            case eInteractBtnType.MoveSectCaptain:
                return "移交族長";
            case eInteractBtnType.FamilyRemoveMember:
                return "開除成員";
            case eInteractBtnType.DelFromEnemyList:
                return "解除仇人";
            case eInteractBtnType.eIBT_Publicity:
                return "宣    傳";
            case eInteractBtnType.eIBT_Talk:
                return "聊    天";
        }

        // Any type without a case gets an empty label.
        return string.Empty;
    }

    /// <summary>
    /// Runs a clicked button. data[0] is the target: a name string for most types, a
    /// RelationContactData for Chat from UIInteract, a Teammate in the team cases and a
    /// FamilyTransmitData for transmits. UIInteract also passes the target's family id as data[1]
    /// and its calling screen name as data[2], while UIChatInteractBtn passes only the name.
    /// Returns true on every path, including types with no case.
    /// </summary>
    public bool DoBtnEvent(eInteractBtnType btnType, params object[] data)
    {
        switch (btnType)
        {
            case eInteractBtnType.Chat:
                {
                    UIRelations.ShowPage(UIRelationsData.RelationState.Friends_RecentContacts, data[0]);
                    break;
                }
            case eInteractBtnType.InviteTeam:
            case eInteractBtnType.Group:
                {
                    // Group and InviteTeam both send an invite-type join request for the named
                    // player; Rotetion_Invite below sends the join-type request instead.
                    string targetName = (string)data[0];
                    ProtocolFuns.JoinTeam(targetName, (byte)JOINTEAM_TYPE.JOINTEAM_TYPE_INVITE);
                    break;
                }
            case eInteractBtnType.Rotetion_Invite:
                {
                    string targetName = (string)data[0];
                    ProtocolFuns.JoinTeam(targetName, (byte)JOINTEAM_TYPE.JOINTEAM_TYPE_JOIN);
                    break;
                }
            case eInteractBtnType.FriendAddRelation:
                {
                    string targetName = (string)data[0];
                    RelationsManager.Instance.RequestAddFriend(targetName);
                    break;
                }
            case eInteractBtnType.FriendDelRelation:
                {
                    string targetName = (string)data[0];
                    RelationsManager.Instance.DelRelation(targetName, KEPLAYERRELATION_TYPE.emKPLAYERRELATION_TYPE_BINDFRIEND);
                    break;
                }
            case eInteractBtnType.AddBlockList:
                {
                    // The name is stored before the box opens so OnBlockListCallBack can act on it
                    // when the player confirms; no request is sent until then.
                    mTargetName = (string)data[0];
                    string content = string.Format("確認要將玩家[00fffc]{0}[-]拉入黑名單？\n\n(拉入黑名單，他的發言將被遮罩)", mTargetName);
                    UIManager.Instance.ShowMessageBox(content, "OnBlockListCallBack",eBtnType.Both, "確定", "取消", "提 示");
                    break;
                }
            case eInteractBtnType.RemovedFromBlockList:
                {
                    string targetName = (string)data[0];
                    RelationsManager.Instance.DelRelation(targetName, KEPLAYERRELATION_TYPE.emKPLAYERRELATION_TYPE_BLACKLIST);
                    break;
                }
            case eInteractBtnType.DelFromEnemyList:
                {
                    string targetName = (string)data[0];
                    RelationsManager.Instance.DelRelation(targetName, KEPLAYERRELATION_TYPE.emKPLAYERRELATION_TYPE_ENEMEY);
                    break;
                }
            case eInteractBtnType.TeamRemoveMem:
                {
                    Teammate targetInfo = (Teammate)data[0];
                    // Only the captain can kick; the passed Teammate is looked up again by name in
                    // the current team, so a player who has already left is skipped.
                    if (TeamMgr.Instance.IsCaptain() && targetInfo != null)
                    {
                        targetInfo = TeamMgr.Instance.GetTeammate(targetInfo.mPlayerName);
                        //判断队伍中是否含有该玩家
                        if (targetInfo != null)
                        {
                            uint targetPlayerId = targetInfo.mPlayerId;
                            ProtocolFuns.KickTeammate(targetPlayerId);
                        }
                    }
                    break;
                }
            case eInteractBtnType.TeamMoveCaptain:
                {
                    Teammate targetInfo = (Teammate)data[0];
                    // Uses the same captain and membership checks as removal, then hands the
                    // captaincy to the resolved player id.
                    if (TeamMgr.Instance.IsCaptain() && targetInfo != null)
                    {
                        targetInfo = TeamMgr.Instance.GetTeammate(targetInfo.mPlayerName);
                        //判断队伍中是否含有该玩家
                        if (targetInfo != null)
                        {
                            uint targetPlayerId = targetInfo.mPlayerId;
                            TeamMgr.Instance.MoveCaptain(targetPlayerId);
                        }
                    }
                    break;
                }
            case eInteractBtnType.TeamShareCoordinate:
                {
                    // Sends the local player's coordinates to the team channel through the main
                    // chat panel, skipping when the main UI is absent.
                    if (UIManager.Instance.mUIMain)
                    {
                        UIManager.Instance.mUIMain.mChat.QuickSendCoordinate(ChannelType.Team);
                    }
                    break;
                }
            case eInteractBtnType.Profile:
                {
                    string str = "";
                    // A third data value, when present, is passed to ShowProfile as the calling
                    // screen's name; UIChatInteractBtn passes only the name, so str stays empty in
                    // that case.
                    if (data.Length > 2)
                    {
                        str = (string)data[2];
                    }
                    UIProfile.ShowProfile((string)data[0], false, str);
                    break;
                }
            case eInteractBtnType.TeamApplyCaptain:
                {
                    // Requests the captaincy only when in a team and not already its captain.
                    if (TeamMgr.Instance.IsInTheTeam() && !TeamMgr.Instance.IsCaptain())
                    {
                        TeamMgr.Instance.C2SApplyCaptain();
                    }
                    break;
                }
            case eInteractBtnType.FamilyInvite:
                {
                    // Invites only when the local player belongs to a family (FamilyId above 0).
                    if (Player.me.GetNpc() != null && Player.me.GetNpc().FamilyId > 0)
                    {
                        FamilyManager.Instance.InvitePlayer((string)data[0]);
                    }
                    break;
                }
            case eInteractBtnType.FamilyApply:
                {
                    if (Player.me.GetNpc() != null && Player.me.GetNpc().FamilyId == 0)
                    {
                        // Applies to the family id passed as data[1], which UIInteract supplies as
                        // the target's familyId; the local player must have no family.
                        FamilyManager.Instance.ApplyFamily((uint)data[1]);
                    }
                    break;
                }
            case eInteractBtnType.FriendPresent:
                {
                    string playerName = (string)data[0];
                    // Opens the present page only if the target is a bound friend; otherwise
                    // nothing happens.
                    if (KRelationList.Instance.HasRelation(KEPLAYERRELATION_TYPE.emKPLAYERRELATION_TYPE_BINDFRIEND, playerName))
                    {
                        UIRelations.ShowPage(UIRelationsData.RelationState.Friends_Present, null);
                    }
                    break;
                }
            case eInteractBtnType.MoveSectCaptain:
                {
                    // Stores the target before opening the confirmation; MoveFamilyCaptain reads
                    // it on confirm.
                    mTargetName = (string)data[0];
                    string content = StringsMgr.GetString("C_STR_CLAN_MOVEFAMILYCAPTAIN");
                    UIManager.Instance.ShowMessageBox(content, "FamilyMsg_MoveFamilyCaptain", eBtnType.Both, "確定", "取消", "提 示");
                    break;
                }
            case eInteractBtnType.FamilyRemoveMember:
                {
                    string content = StringsMgr.GetString("C_STR_CLAN_REMOVEMEMBER");
                    UIManager.Instance.ShowMessageBox(content, "FamilyMsg_RemoveMember", eBtnType.Both, "確定", "取消", "提 示");
                    // mTargetName is set here after ShowMessageBox; FamilyRemoveMember reads it
                    // once the player confirms.
                    mTargetName = (string)data[0];
                    break;
                }
            case eInteractBtnType.TransmitBuga:
            case eInteractBtnType.Transmit:
                {
                    // data[0] must be a FamilyTransmitData; both transmit types send the same
                    // request.
                    SendTransmitProtocol(data[0]);
                    break;
                }
            case eInteractBtnType.ApplyJoinBang:
            case eInteractBtnType.Train:
            case eInteractBtnType.Recruit:
            case eInteractBtnType.Compete:
            case eInteractBtnType.Channel_ForceName:
                {
                    // These types only show a screen tip and perform no action.
                    UIManager.Instance.PushScreenTip("功能暫未開放");
                    break;
                }
            case eInteractBtnType.Channel_Near:
            case eInteractBtnType.Channel_Clan:
            case eInteractBtnType.Channel_Bang:
            case eInteractBtnType.Channel_World:
            case eInteractBtnType.eIBT_Publicity:
            case eInteractBtnType.eIBT_Talk:
                { 
                    // Maps the button to a chat channel and passes all of data on; SendChat acts
                    // only when data holds exactly two values.
                    SendChat(GetChatChannelType(btnType),data);
                    break;
                }
        }
            
        return true;
    }

    /// <summary>
    /// Reads the target level and id from the FamilyTransmitData built in UIInteract.OnClickEvent
    /// and sends the transmit request.
    /// </summary>
    private void SendTransmitProtocol(object data)
    {
        FamilyTransmitData rData = data as FamilyTransmitData;

        FamilyManager.Instance.CallRequestTrans(rData.mPlayerLevel, rData.mPlayerID);
    }

    private void SendChat(ChannelType channel, params object[] data)
    {
        // Expects data as [content text, link item or null]; any other count sends nothing. The
        // link type picks the label shown in the tip, and the tip appears only when ChatManager
        // accepts the message.
        if (data.Length == 2)
        {
            string content = (string)data[0];
            string checkStr = "";
            ChatInputLinkInfo item = (ChatInputLinkInfo)data[1];
            List<ChatInputLinkInfo> items = new List<ChatInputLinkInfo>();

            if (item != null)
            {
                items.Add(item);
                // Only item links and team-info links get a label; other link types leave it
                // empty.
                if (item.linkType == eChatLinkType.item)
                {
                    checkStr = "道具";
                }
                else if (item.linkType == eChatLinkType.teamInfo)
                {
                    checkStr = "組隊";
                }
            }

            string typeStr = "";
            // Fills typeStr with the channel's display name for the tip.
            UIChat.getChannelInfo(channel,out typeStr);

            if (ChatManager.instance.SendChat(channel, "", content, items))
            {
                // The format puts the link label ({1}) before the channel name ({0}), although the
                // arguments are passed in the opposite order.
                UIManager.Instance.PushScreenTip(string.Format("{1}資訊已發送到{0}頻道", typeStr, checkStr));
            }
        }
    }

    /// <summary>
    /// Picks the channel for a chat-type button: Channel_Near and eIBT_Talk go to Screen,
    /// Channel_Clan and Channel_Bang go to Family, and everything else, including eIBT_Publicity,
    /// goes to World.
    /// </summary>
    private ChannelType GetChatChannelType(eInteractBtnType doChat)
    {
        switch (doChat)
        { 
            case eInteractBtnType.Channel_Near:
            case eInteractBtnType.eIBT_Talk:
                return ChannelType.Screen;
            case eInteractBtnType.Channel_Clan:
                return ChannelType.Family;
            case eInteractBtnType.Channel_Bang:
                return ChannelType.Family;
            case eInteractBtnType.Channel_ForceName:
                return ChannelType.World;
            case eInteractBtnType.Channel_World:
                return ChannelType.World;
        }
        return ChannelType.World;
    }
    #endregion funcs

    #region button

    /// <summary>
    /// 获取队伍chat按键按钮列表
    /// </summary>
    /// <param name="playerName"></param>
    /// <returns></returns>
    public List<eInteractBtnType> GetTeamBtnList(string playerName)
    {
        // Builds the menu for a player clicked in the team panel; the list stays empty unless the
        // target is in the local team, a UITeam list has been registered through AddCullInfo and
        // the local NPC exists.
        List<eInteractBtnType> curShowBtn = new List<eInteractBtnType>();
        if (TeamMgr.Instance.IsInTheTeam(playerName))//被点击者在队伍里
        {
            List<eInteractBtnType> lst = null;
            if (mDisplayBtns.TryGetValue(eInteractCallUI.UITeam, out lst) && Player.me.GetNpc() != null)
            {
                PlayerInteractInfo info = new PlayerInteractInfo();
                // The first entry of Teammates is treated as the captain: a matching name marks
                // the target as captain and any other name as a member, and this state feeds the
                // team checks in CanDisplayInteractBtn.
                info.teamState = TeamMgr.Instance.Teammates[0].mPlayerName.Equals(playerName) ? enumPLAYER_TEAM_STATE.emPLAYER_TEAM_STATE_CAPTAIN : enumPLAYER_TEAM_STATE.emPLAYER_TEAM_STATE_MEMBER;
                info.playerName = playerName;
                for (int i = 0; i < lst.Count; i++)
                {
                    if (CanDisplayInteractBtn(lst[i], info))
                    {
                        curShowBtn.Add(lst[i]);
                    }
                }
            }
        }
        return curShowBtn;
    }
    /// <summary>
    /// 获取聊天框快捷按键按钮列表
    /// </summary>
    /// <param name="targetName"></param>
    /// <returns></returns>
    public List<eInteractBtnType> GetChatBtnList(string targetName)
    {
        // Quick menu for a name clicked in chat; its contents are fixed by the rules here and do
        // not use the lists registered through AddCullInfo.
        List<eInteractBtnType> curShowBtn = new List<eInteractBtnType>();
        // A null or empty name yields an empty list, which makes UIChatInteractBtn hide itself.
        if (string.IsNullOrEmpty(targetName)) { return curShowBtn; }
        curShowBtn.Add(eInteractBtnType.Chat);
        curShowBtn.Add(eInteractBtnType.Profile);
        // Group is offered when the local player is a captain and the target is not in the team,
        // or when the local player is in no team at all.
        if ((TeamMgr.Instance.IsCaptain() && !TeamMgr.Instance.IsInTheTeam(targetName)) || !TeamMgr.Instance.IsInTheTeam())
        {
            curShowBtn.Add(eInteractBtnType.Group);
        }
        curShowBtn.Add(eInteractBtnType.FriendAddRelation);
        // FamilyInvite depends only on the local player's KinTongCall being set, not on the
        // target's family.
        if (!string.IsNullOrEmpty(Player.me.GetNpc().KinTongCall))
        {
            curShowBtn.Add(eInteractBtnType.FamilyInvite);
        }
        curShowBtn.Add(eInteractBtnType.AddBlockList);

        return curShowBtn;
    }

    /// <summary>
    /// 点击聊天框Chat按钮
    /// </summary>
    /// <returns></returns>
    public List<eInteractBtnType> GetUITeamChatBtnList()
    {
        // Channel choices for sharing from the team panel. Channel_World and Channel_Near are
        // added directly here, so the CanDisplayInteractBtn rule that hides them does not apply.
        List<eInteractBtnType> curShowBtn = new List<eInteractBtnType>();
        curShowBtn.Add(eInteractBtnType.Channel_World);
        curShowBtn.Add(eInteractBtnType.Channel_Near);

        Npc npc = Player.me.GetNpc();
        // Channel_Clan is offered only to a player whose family id is above 0.
        if (npc != null && npc.FamilyId > 0) 
        { 
            curShowBtn.Add(eInteractBtnType.Channel_Clan); 
        }

        return curShowBtn;
    }

    /// <summary>
    /// 根据交互信息判断菜单
    /// </summary>
    /// <param name="info"></param>
    /// <returns></returns>
    public List<eInteractBtnType> MakeInteractBtnList(PlayerInteractInfo info)
    {
        // Filters the list registered for info.callUI; a screen with no registered list gets an
        // empty menu, so UIInteract stays hidden.
        List<eInteractBtnType> curShowBtn = new List<eInteractBtnType>();

        List<eInteractBtnType> lst = null;
        if (mDisplayBtns.TryGetValue(info.callUI, out lst))
        {
            for (int i = 0; i < lst.Count; i++)
            {
                if (CanDisplayInteractBtn(lst[i], info))
                {
                    curShowBtn.Add(lst[i]);
                }
            }
        }
        
        return curShowBtn;
    }

    /// <summary>
    /// 某按钮是否满足显示条件
    /// </summary>
    /// <param name="btnType"></param>
    /// <param name="info"></param>
    /// <returns></returns>
    private bool CanDisplayInteractBtn(eInteractBtnType btnType, PlayerInteractInfo info)
    {
        // Returns false to hide a button and true to show it; a type with no case, or a case whose
        // checks pass, is shown.
        switch (btnType)
        {
            case eInteractBtnType.InviteTeam:
                {
                    // By operator precedence this reads (in a team and (not captain or team full))
                    // or the target is already in a team. So inviting is offered when the local
                    // player is in no team, or is captain of a team with room, and the target has
                    // no team.
                    if (TeamMgr.Instance.IsInTheTeam() && (!TeamMgr.Instance.IsCaptain() || TeamMgr.Instance.IsTeamFull()) || info.teamState != enumPLAYER_TEAM_STATE.emPLAYER_TEAM_STATE_NONE)
                    {
                        return false;
                    }
                    break;
                }
            case eInteractBtnType.Rotetion_Invite:
                {
                    // Asking to join is offered only when the local player is in no team and the
                    // target is in one.
                    if (TeamMgr.Instance.IsInTheTeam() || info.teamState == enumPLAYER_TEAM_STATE.emPLAYER_TEAM_STATE_NONE)
                    {
                        return false;
                    }
                    break;
                }
            case eInteractBtnType.TeamRemoveMem:
            case eInteractBtnType.TeamMoveCaptain:
                {
                    // Kick and hand-over need the local player to be captain and the target to be
                    // found among the teammates by name.
                    if (!TeamMgr.Instance.IsCaptain() || TeamMgr.Instance.GetTeammate(info.playerName) == null) 
                    {
                        return false;
                    }
                    break;
                }
            case eInteractBtnType.Transmit:
                {
                    // Transmit is never shown; TransmitBuga below is shown when the local player
                    // is the lower-level one.
                    return false;
                }
            case eInteractBtnType.TransmitBuga:
                {
                    // Shown only when the target's level is strictly higher and both players share
                    // the same family id above 0. For example, own level 30 and target 45 in
                    // family 12 show it, while equal levels or different families hide it.
                    if (Player.me.GetLevel() >= info.level || Player.me.GetNpc().FamilyId != info.familyId || info.familyId <= 0)
                    {
                        return false;
                    }
                    break;
                }
            case eInteractBtnType.TeamApplyCaptain:
                {
                    // Shown only when in a team and the target is the first teammate, the entry
                    // that GetTeamBtnList treats as captain.
                    if (!TeamMgr.Instance.IsInTheTeam() || !TeamMgr.Instance.Teammates[0].mPlayerName.Equals(info.playerName))
                    {
                        return false;
                    }
                    break;
                }
            case eInteractBtnType.FriendAddRelation:
                {
                    // Add-friend is shown only when GetRelation returns
                    // emKPLAYERRELATION_TYPE_COUNT for the name; any other returned type hides it.
                    if (KRelationList.Instance.GetRelation(info.playerName) != KEPLAYERRELATION_TYPE.emKPLAYERRELATION_TYPE_COUNT)
                    {
                        return false;
                    }
                    break;
                }
            case eInteractBtnType.FriendDelRelation:
                {
                    if (!KRelationList.Instance.HasRelation(KEPLAYERRELATION_TYPE.emKPLAYERRELATION_TYPE_BINDFRIEND, info.playerName))
                    {
                        return false;
                    }
                    break;
                }
            case eInteractBtnType.DelFromEnemyList:
                {
                    if (!KRelationList.Instance.HasRelation(KEPLAYERRELATION_TYPE.emKPLAYERRELATION_TYPE_ENEMEY, info.playerName))
                    {
                        return false;
                    }
                    break;
                }
            case eInteractBtnType.FamilyInvite:
                {
                    // Family invite needs the local player to be in a family and the target to be
                    // in none (familyId 0).
                    if (Player.me.GetNpc().FamilyId <= 0 || info.familyId != 0)
                    {
                        return false;
                    }
                    break;
                }
            case eInteractBtnType.FamilyApply:
                {
                    // The reverse of FamilyInvite: the local player has no family and the target
                    // has one.
                    if (Player.me.GetNpc().FamilyId != 0 || info.familyId <= 0)
                    {
                        return false;
                    }
                    break;
                }
            case eInteractBtnType.JoinedBang:
            case eInteractBtnType.ApplyJoinBang:
            case eInteractBtnType.Recruit:
            case eInteractBtnType.Compete:
                {
                    // These four are always hidden; ApplyJoinBang, Recruit and Compete also only
                    // show a tip in DoBtnEvent.
                    return false;
                }
            case eInteractBtnType.AddBlockList:
                {
                    // Same relation rule as FriendAddRelation: blocking is offered only when
                    // GetRelation returns the COUNT value.
                    if (KRelationList.Instance.GetRelation(info.playerName) != KEPLAYERRELATION_TYPE.emKPLAYERRELATION_TYPE_COUNT)
                    {
                        return false;
                    }
                    break;
                }
            case eInteractBtnType.RemovedFromBlockList:
                {
                    if (!KRelationList.Instance.HasRelation(KEPLAYERRELATION_TYPE.emKPLAYERRELATION_TYPE_BLACKLIST, info.playerName))
                    {
                        return false;
                    }
                    break;
                }
            case eInteractBtnType.MoveSectCaptain:
                {
                    // The local player needs the IM_DEMISE right, and the target, found by name in
                    // the own family, must then pass the IM_BECOMECHEIF_1 check.
                    if (!FamilyHelper.CheckSelfMemberRight(FamilyFuns.IM_DEMISE))
                    {
                        return false;
                    }
                    FamilyMember lMember = GetFamilyMember(info.playerName);
                    return FamilyHelper.CheckMemberRight(lMember, FamilyFuns.IM_BECOMECHEIF_1);
                }
            case eInteractBtnType.FamilyRemoveMember:
                {
                    // SelfMember is read before the right check and used only when the target is
                    // found.
                    FamilyMember lSelfMember = FamilyManager.Instance.SelfMember;

                    if (!FamilyHelper.CheckSelfMemberRight(FamilyFuns.IM_DISBAND_KIN))
                    {
                        return false;
                    }
                    FamilyMember lMember = GetFamilyMember(info.playerName);
                    if (lMember != null)
                    {
                        // Removal needs the IM_DISBAND_KIN right and a target whose Position value
                        // is strictly greater than the local player's; equal positions, or a
                        // target outside the family, hide the button.
                        if (lMember.Position > lSelfMember.Position)
                        {
                            return true;
                        }
                    }
                    return false;
                }
            case eInteractBtnType.Channel_Near:
            case eInteractBtnType.Channel_Bang:
            case eInteractBtnType.Channel_ForceName:
            case eInteractBtnType.Channel_World:
                {
                    // These channel types are always hidden in filtered menus;
                    // GetUITeamChatBtnList adds some of them without this filter.
                    return false;
                }
            case eInteractBtnType.FriendPresent:
                {
                    // Shown only for bound friends, the same check that DoBtnEvent repeats before
                    // opening the present page.
                    return KRelationList.Instance.HasRelation(KEPLAYERRELATION_TYPE.emKPLAYERRELATION_TYPE_BINDFRIEND, info.playerName);
                }
        }

        // Default for types without a case, such as Chat, Profile, Group and Channel_Clan.
        return true;
    }

    //获取家族的指定名字的成员信息
    private FamilyMember GetFamilyMember(string playerName)
    {
        // Searches the own family's members by exact name, fetching each id from GetMemberIdLst.
        // Returns null when the local player has no family (Id 0 or less) or when no member
        // matches, and skips ids whose member lookup returns null.
        if (FamilyManager.Instance.SelfFamily.Id > 0)
        {
            List<int> lFamilyMemberIds = FamilyManager.Instance.SelfFamily.GetMemberIdLst();
            for (int i = 0; i < lFamilyMemberIds.Count; i++)
            {
                FamilyMember lMember = FamilyManager.Instance.SelfFamily.GetMember(lFamilyMemberIds[i]);
                if (lMember != null)
                {
                    if (lMember.Name.Equals(playerName))
                    {
                        return lMember;
                    }
                }
            }
        }

        return null;
    }

    public void OpenPlayerInteractUI(string playerName, eInteractCallUI callUI)
    {
        // Clicking one's own name does nothing and sends no query.
        if (Player.me.GetNpc() != null && Player.me.GetNpc().name.Equals(playerName)) return;
        // The calling screen is kept until the server's reply arrives, and
        // CreatePlayerInteractInfo then copies it into the result.
        mCurRequestUI = callUI;

        KQueryInteractionInfo request = new KQueryInteractionInfo();
        request.ProtocolType = (int)GameProtocal.GP_QUERY_INTERACTION_INFO;
        request.szTargetName = playerName;

        // The menu is not opened here; it is built later from the query result.
        KgNetAgent.Instance.Send(request);
    }

    public PlayerInteractInfo CreatePlayerInteractInfo(KQueryInteractionInfoResult result)
    {
        PlayerInteractInfo info = new PlayerInteractInfo();
        info.playerId = result.nPlayerId;
        info.playerName = result.szTargetPlayer;
        info.faction = result.byFactionId;
        info.level = result.nLevel;
        info.camp = result.byCampId;
        info.familyId = result.dwFamilyId;
        info.familyStr = result.szFamilyName;
        info.honorLevel = result.byAbilityTitle;
        // A team id above 0 marks the target as a member; this path never produces the captain
        // state.
        info.teamState = result.nTeamId > 0 ? enumPLAYER_TEAM_STATE.emPLAYER_TEAM_STATE_MEMBER : enumPLAYER_TEAM_STATE.emPLAYER_TEAM_STATE_NONE;
        info.callUI = mCurRequestUI;
        // Reset after use, so a reply that arrives without a new request is tagged UIMain.
        mCurRequestUI = eInteractCallUI.UIMain;

        return info;
    }
    #endregion
}

/// <summary>
/// Target-player data shared by the menu filters, UIInteract's header and the click handlers; it is
/// filled either from a local Npc in UIInteract.Open or from a server reply in
/// CreatePlayerInteractInfo.
/// </summary>
public class PlayerInteractInfo
{
    public int playerId;
    public string playerName;
    public int faction;
    public int level;
    public int camp;
    /// <summary>
    /// 0 means no family; CanDisplayInteractBtn compares it with the local player's FamilyId.
    /// </summary>
    public uint familyId;
    public string familyStr;
    public int honorLevel;
    /// <summary>
    /// InviteTeam and Rotetion_Invite depend on whether this is NONE, and the team filters on
    /// whether it is CAPTAIN.
    /// </summary>
    public enumPLAYER_TEAM_STATE teamState;
    //传功
    public bool canBeTeacher;
    public bool canBeStudent;
    public int abLevel;

    /// <summary>
    /// Screen that asked for the menu; it selects the registered button list and is passed to
    /// DoBtnEvent as a name.
    /// </summary>
    public eInteractCallUI callUI;

    public PlayerInteractInfo()
    {
    }
}
