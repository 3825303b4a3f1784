using Networking;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Registry of players keyed by player id, with a parallel player id to NPC id map. It also
/// forwards input and tutorial cues to the local player and drives the data monitor every frame.
/// </summary>
public class PlayerManager : IManager
{
    private static PlayerManager instance_;
    /// <summary>
    /// PlayerManager的单实例
    /// </summary>
    public static PlayerManager Instance
    {
        get { return PlayerManager.instance_; }
    }

    /// <summary>
    /// Each construction replaces the static instance, so only the most recently created manager is
    /// reachable through Instance.
    /// </summary>
    public PlayerManager()
    {
        PlayerManager.instance_ = this;
    }

    private Dictionary<int, Player> dicPlayers = new Dictionary<int, Player>();
    //玩家ID查找NPCID
    private Dictionary<int, int> dicPlayerId2NpcId = new Dictionary<int, int>();
    //玩家人物数据监控类
    private PlayerDataMonitor mDaraMonitor = new PlayerDataMonitor();

    public string GetName()
    {
        return "PlayerManager";
    }

    public bool Init()
    {
        GameMessage<MSG_PlayerJoinStick>.msgHandlers += OnPlayerJoinStick;
        GameMessage<MSG_PlayerBtnInput>.msgHandlers += OnPlayerBtnInput;

        Messenger<Actor>.AddListener("Key_LeaveJump", OnLeaveJump);
        Messenger<bool>.AddListener("StopMainPlayerAI", OnStopMainPlayerAI);
        Messenger.AddListener("StopAutoPath", OnStopAutoPath);
        Messenger.AddListener("Key_ExchangeServer", OnExchangeServer);
        Messenger<string>.AddListener("Key_BattleNewBieGuid", OnBattleNewBieGuid);

        return true;
    }

    public void UnInit()
    {
        GameMessage<MSG_PlayerJoinStick>.msgHandlers -= OnPlayerJoinStick;
        GameMessage<MSG_PlayerBtnInput>.msgHandlers -= OnPlayerBtnInput;

        Messenger<Actor>.RemoveListener("Key_LeaveJump", OnLeaveJump);
        Messenger<bool>.RemoveListener("StopMainPlayerAI", OnStopMainPlayerAI);
        Messenger.RemoveListener("StopAutoPath", OnStopAutoPath);
        Messenger.RemoveListener("Key_ExchangeServer", OnExchangeServer);
        Messenger<string>.RemoveListener("Key_BattleNewBieGuid", OnBattleNewBieGuid);
    }

    public void Update()
    {
		// Runs once per Update, despite the monitor method's name.
		mDaraMonitor.FixedUpdate();
		Player.me.FixedUpdate();
    }

    public void OnLoginOver()
    {

    }

    /// <summary>
    /// Clears both maps and the monitor snapshot together so that no lookup or stale comparison
    /// outlives the session.
    /// </summary>
    public void OnLogout()
    {
        dicPlayers.Clear();
        dicPlayerId2NpcId.Clear();
        Player.me.SetNpc(null);
        mDaraMonitor.Clear();
    }

    public void OnSwitchServer()
    {

    }

    public void OnSwitchServerOver()
    {

    }

    public int GetPlayerCount()
    {
        return dicPlayers.Count;
    }

    /// <summary>
    /// Throws KeyNotFoundException if the id was never attached.
    /// </summary>
    public void SetMe(int nPlayerId)
    {
        Player.me = dicPlayers[nPlayerId];
    }

    /// <summary>
    /// Re-attaching an existing player id replaces its Player object and NPC mapping rather than
    /// adding a duplicate.
    /// </summary>
    public void AttachPlayer(int nNpcId, int nPlayerId, Npc npc)
    {
        dicPlayerId2NpcId[nPlayerId] = nNpcId;
        dicPlayers[nPlayerId] = new Player(nPlayerId);
        dicPlayers[nPlayerId].SetNpc(npc);
    }

    /// <summary>
    /// Returns 0 when the player id is unknown, so 0 cannot be told apart from a real NPC id of 0.
    /// </summary>
    public int SearchInPlayerID(int nPlayerId)
    {
        if (dicPlayerId2NpcId.ContainsKey(nPlayerId))
        {
            return dicPlayerId2NpcId[nPlayerId];
        }
        return 0;
    }

    /// <summary>
    /// Linear scan that returns the first player mapped to this NPC id, or 0 when none is. The
    /// result depends on dictionary order if several players share an NPC id.
    /// </summary>
    public int SearchInNpcId(int nNpcId)
    {
        foreach (KeyValuePair<int, int> pair in dicPlayerId2NpcId)
        {
            if (pair.Value == nNpcId)
            {
                return pair.Key;
            }
        }
        return 0;
    }

    public Player GetPlayer(int nPlayerId)
    {
        if (!dicPlayers.ContainsKey(nPlayerId))
        {
            return null;
        }
        return dicPlayers[nPlayerId];
    }

    //切断自动打怪和任务
    public void OnClickStopMainPlayerAI()
    {
        AutoTask.StopTask(false);
        AutoFight.instance.StopFight();
        UIManager.Instance.mUIMain.SwitchFight(false);
        TeamFollowBattle.Instance.CancelFollowingBattle();
        Player.me.StopAutoPath("User");
    }

    /// <summary>
    /// Only a jump that ends for the local player's actor resets the jump step and recalculates the
    /// path. Other actors' jumps are ignored.
    /// </summary>
    private void OnLeaveJump(Actor actor)
    {
        Npc source = Player.me.GetNpc();
        if (actor != source.GetActor())
        {
            return;
        }
        source.jumpStep = 0;

        Player.me.ReCalcPath();
    }

    /// <summary>
    /// Stick input is ignored during cutscenes. Outside them, any deflection above 0.1 cancels the
    /// local player's current animation.
    /// </summary>
    private void OnPlayerJoinStick(MSG_PlayerJoinStick msg)
    {
        if (ResourceManager<GameObject, CutSceneMgr>.GetInstance().IsPlaying)
        {
            return;
        }

        if (msg.axis0.magnitude > 0.1f)
        {
            Player.me.GetNpc().EndAnim(true);
        }
    }

    private void OnPlayerBtnInput(MSG_PlayerBtnInput msg)
    {
    }

    /// <summary>
    /// When the argument is false, fighting and the dungeon task keep running, and only collecting,
    /// tasks, transmit and riding stop.
    /// </summary>
    private void OnStopMainPlayerAI(bool bIsStopFight = true)
    {
        if (bIsStopFight)
        {
            AutoFight.instance.StopFight();
            AutoTask.StopDngTask(true);
        }
        AutoCollect.instance.StopCollect();
        AutoTask.StopTask(false);
        AutoPath.StopTransmit();
        AutoPath.StopRiding();
    }
    void OnStopAutoPath()
    {
        Player.me.StopAutoPath("User");
        Player.me.InterruptMoveSkill();
    }

    void OnExchangeServer()
    {
        Player.me.Release();
    }

    /// <summary>
    /// Every jump cue first tells the server about a move at the current position, then starts the
    /// jump locally. The four jump cases are identical.
    /// </summary>
    void OnBattleNewBieGuid(string keyWord)
    {
        switch (keyWord)
        {
            case "zero_guidBeginJump":
                {
                    Player.me.isNewBieJump = true;
                    KPlayerNoticeClientToDoCmd cmd1 = new KPlayerNoticeClientToDoCmd()
                    {
                        type_ = (byte)enumC2S_DO_ACTION.enumACTION_TYPE_MOVE,
                        controlType_ = (byte)enumKCLIENT_CONTROLL_TYPE.enumKCLIENT_CONTROLL_TYPE_JOIN_ANG_NULL,
                        functype = 0
                    };
                    // The current position is serialised as the command's physical-state payload.
                    CByteStream cs = new CByteStream();
                    cs.WriteVector3(Player.me.GetNpc().GetPosition());
                    cmd1.phyStateParam_ = cs.GetFullStream().ToArray();
                    KgNetAgent.Instance.Send(cmd1);
                    Player.me.DoJump();
                }
                break;
            case "zero_guidBeginJump1":
                {
                    Player.me.isNewBieJump = true;
                    KPlayerNoticeClientToDoCmd cmd1 = new KPlayerNoticeClientToDoCmd()
                    {
                        type_ = (byte)enumC2S_DO_ACTION.enumACTION_TYPE_MOVE,
                        controlType_ = (byte)enumKCLIENT_CONTROLL_TYPE.enumKCLIENT_CONTROLL_TYPE_JOIN_ANG_NULL,
                        functype = 0
                    };
                    CByteStream cs = new CByteStream();
                    cs.WriteVector3(Player.me.GetNpc().GetPosition());
                    cmd1.phyStateParam_ = cs.GetFullStream().ToArray();
                    KgNetAgent.Instance.Send(cmd1);
                    Player.me.DoJump();
                }
                break;
            case "zero_guidBeginJump2":
                {
                    Player.me.isNewBieJump = true;
                    KPlayerNoticeClientToDoCmd cmd1 = new KPlayerNoticeClientToDoCmd()
                    {
                        type_ = (byte)enumC2S_DO_ACTION.enumACTION_TYPE_MOVE,
                        controlType_ = (byte)enumKCLIENT_CONTROLL_TYPE.enumKCLIENT_CONTROLL_TYPE_JOIN_ANG_NULL,
                        functype = 0
                    };
                    CByteStream cs = new CByteStream();
                    cs.WriteVector3(Player.me.GetNpc().GetPosition());
                    cmd1.phyStateParam_ = cs.GetFullStream().ToArray();
                    KgNetAgent.Instance.Send(cmd1);
                    Player.me.DoJump();
                }
                break;
            case "zero_guidBeginJump3":
                {
                    Player.me.isNewBieJump = true;
                    KPlayerNoticeClientToDoCmd cmd1 = new KPlayerNoticeClientToDoCmd()
                    {
                        type_ = (byte)enumC2S_DO_ACTION.enumACTION_TYPE_MOVE,
                        controlType_ = (byte)enumKCLIENT_CONTROLL_TYPE.enumKCLIENT_CONTROLL_TYPE_JOIN_ANG_NULL,
                        functype = 0
                    };
                    CByteStream cs = new CByteStream();
                    cs.WriteVector3(Player.me.GetNpc().GetPosition());
                    cmd1.phyStateParam_ = cs.GetFullStream().ToArray();
                    KgNetAgent.Instance.Send(cmd1);
                    Player.me.DoJump();
                }
                break;
            // All five dodge cues only set the dodge flag.
            case "zero_guid1":
            case "zero_guid2":
            case "zero_guid3":
            case "zero_guid4":
                Player.me.isNewBieDodge = true;
                break;
            case "zero_guid5":
                Player.me.isNewBieDodge = true;
                break;
        }
    }

	//Process Protocol
    public void ProtocolProcess(byte[] packet, int startIndex)
    {
        PLAYER_PROTOCOL_BASE sBase = Protocol.Parse<PLAYER_PROTOCOL_BASE>(packet, startIndex);
        try
        {
            switch ((KE_PLAYER_PROTOCOL)sBase.wProtocol)
            {
                case KE_PLAYER_PROTOCOL.emPLAYER_S2C_REMAINPOTENTIAL:
					Process_S2CRemainPotential(packet, startIndex);
                    break;
                case KE_PLAYER_PROTOCOL.emPLAYER_S2C_NPC_HONOR_LEVEL:
                    Process_S2CHonorLevel(packet, startIndex);
                    break;
                case KE_PLAYER_PROTOCOL.emPLAYER_S2C_NPC_MOVE_AREA:
                    Process_S2CMoveArea(packet, startIndex);
                    break;
                case KE_PLAYER_PROTOCOL.emPLAYER_S2C_WARDROBE:
                    Process_S2CWardrobeInfo(packet, startIndex);
                    break;
                case KE_PLAYER_PROTOCOL.emPLAYER_S2C_AUTOCASTSKILL:
                    Process_S2CAutoCastData(packet, startIndex);
                    break;
                case KE_PLAYER_PROTOCOL.emPLAYER_S2C_CARD:
                    Process_S2CCardInfo(packet, startIndex);
                    break;
                case KE_PLAYER_PROTOCOL.emPLAYER_S2C_PET:
                    Process_S2CPetInfo(packet, startIndex);
                    break;
                // These sub-protocols are parsed for the header and then ignored.
                case KE_PLAYER_PROTOCOL.emPLAYER_S2C_NPCBITSFLOT:
                    break;
                case KE_PLAYER_PROTOCOL.emPLAYER_S2C_PKINFO:
                    break;
                case KE_PLAYER_PROTOCOL.emPLAYER_S2C_FIGHTSOUL:
                    break;
                case KE_PLAYER_PROTOCOL.emPLAYER_S2C_RUNEEX:
                    break;
            }
        }
        finally
        {
            // The header is released in finally, so it is returned even if a handler throws.
            Protocol.EndParse(sBase);
        }
    }

    private void Process_S2CHonorLevel(byte[] packet, int startIndex)
    {
        PLAYER_SYNC_HONOR_LEVEL sHonorLevel = Protocol.Parse<PLAYER_SYNC_HONOR_LEVEL>(packet, startIndex);
        try
        {
            // Updates only an NPC already known to the client. Messages for unknown ids are
            // dropped.
            Npc owner = NpcSet.instance.GetNpc(sHonorLevel.dwNpcId);
            if (owner != null)
            {
                owner.honorLevel = sHonorLevel.byHonorLevel;

                if (ActorTitleShowMgr.Instance != null)
                {
                    ActorTitleShowMgr.Instance.RefreshActorTitle(owner);
                }
            }
        }
        finally
        {
            Protocol.EndParse(sHonorLevel);
        }
    }

	/// <summary>
	/// Forwards the remaining potential to the local player as-is.
	/// </summary>
	private void Process_S2CRemainPotential(byte[] packet, int startIndex)
	{
		PLAYER_SYNCREMAINPOTENTIAL sRemainPotential = Protocol.Parse<PLAYER_SYNCREMAINPOTENTIAL>(packet, startIndex);
		try
		{
			Player.me.SerRemainPotential(sRemainPotential.wRemainPotential);
        } 
		finally
		{
			Protocol.EndParse(sRemainPotential);
        }
	}

    private void Process_S2CMoveArea(byte[] packet, int startIndex)
    {
        PLAYER_SYNC_MOVE_AREA sMoveArea = Protocol.Parse<PLAYER_SYNC_MOVE_AREA>(packet, startIndex);
        try
        {
            Npc owner = NpcSet.instance.GetNpc(sMoveArea.dwNpcId);
            if (owner != null)
            {
                owner.SetMoveArea(sMoveArea.byMoveArea);
                owner.destFlyPosX = sMoveArea.nX;
                owner.destFlyPosY = sMoveArea.nY;
            }
        }
        finally
        {
            Protocol.EndParse(sMoveArea);
        }
    }

    /// <summary>
    /// Wardrobe, card and pet data are parsed by the local player's own components from the same
    /// packet offset.
    /// </summary>
    private void Process_S2CWardrobeInfo(byte[] packet, int startIndex)
    {
        Player.me.mWardrobe.ProtocolProcess(packet, startIndex);
    }

    private void Process_S2CAutoCastData(byte[] packet, int startIndex)
    {
        PLAYER_SYNCAUTOSKILLDATA sAutoCastdata = Protocol.Parse<PLAYER_SYNCAUTOSKILLDATA>(packet, startIndex);
        try
        {
            // The state graphic's time is passed for both of its duration arguments.
            Player.me.GetNpc().AddStateGraphicsNode(sAutoCastdata.wStateGraphicsId, sAutoCastdata.wTime, sAutoCastdata.wTime, 0);
        }
        finally
        {
            Protocol.EndParse(sAutoCastdata);
        }

    }

    private void Process_S2CCardInfo(byte[] packet, int startIndex)
    {
        Player.me.mCard.ProtocolProcess(packet, startIndex);
    }

    private void Process_S2CPetInfo(byte[] packet, int startIndex)
    {
        Player.me.mPets.ProtocolProcess(packet, startIndex);
    }
}
