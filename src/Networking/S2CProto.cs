/*
 * Numeric ids for messages sent from server to client, plus smaller enums that number the
 * sub-commands or kinds used with some of them: team sync, notices, spectator, team platform, team
 * commands and wardrobe sync. S2CProto holds the top-level ids: a few low values from 32 to 38 and
 * 48, then an unbroken run from 65 to 253, closed by s2c_end. Most of the other enums count up
 * implicitly from 0, and several end in a NUM or COUNT marker that follows their real members.
 * Where values are implicit, inserting or removing a member shifts every later number in that
 * enum.
 */
namespace Networking
{
    #region Enum S2CProto

    /// <summary>
    /// Internal, so only this assembly can name it. Every member except s2c_end has an explicit
    /// value, so reordering lines changes no number, but a new id needs a number no other member
    /// already uses.
    /// </summary>
    internal enum S2CProto
    {
        /// <summary>
        /// Listed before s2c_clientbegin but numerically higher (48 against 32). In this enum no
        /// member takes 39 to 47 or 49 to 64.
        /// </summary>
        s2c_multiserverbegin = 48,
        /// <summary>
        /// TEAM_PLATFORM_PROTOCOL takes its begin marker from this value, so its seven members are
        /// numbered 33 to 39.
        /// </summary>
        s2c_clientbegin      = 32,

        s2c_team_platform    = 33,  // 发给client的组队平台数据

        s2c_player_fakeinfo  = 34,  // 玩家假数据同步
        s2c_npc_anim         = 35,  // NPC动作
        s2c_syncplayertaskbuf= 36,  // 同步玩家任务进度
        s2c_recasteequip	 = 37,  // 重新装备 
        s2c_sync_npc_scale   = 38,  // NPC缩放

        // login
        s2c_login = 65,

        // syncplayer for old
        s2c_notifyplayerexchange = 66,
        s2c_syncplayerend        = 67,
        s2c_synccurplayer        = 68,
        s2c_synccurplayerskill   = 69,
        s2c_synccurplayernormal  = 70,
        s2c_newplayer            = 71,
        s2c_removeplayer         = 72,
        s2c_syncworld            = 73,
        s2c_syncplayer           = 74,
        s2c_syncplayermin        = 75,
        s2c_syncplayermin2       = 76,
        s2c_syncplayermin3		 = 77,

        // SyncNpc for old
        s2c_syncnpc       = 78,
        s2c_syncnpcmin    = 79,
        s2c_syncnpcmin2   = 80,
        s2c_syncnpcminplayer = 81,
        s2c_npcremove     = 82,
        s2c_npcwalk       = 83,
        s2c_npcrun        = 84,
        s2c_syncextrepstate  = 85,
        s2c_npcspecialstate  = 86,
        s2c_npcjump       = 87,
        s2c_lockcode      = 88,
        s2c_npcnetcmd     = 89,	// Npc网络命令,p.p1=ID,p.p2=Cmd,p.p3=param1...
        s2c_npcdeath      = 90,
        s2c_npcchgcurcamp = 91,
        s2c_npcchgcamp    = 92,

        // skill for skill
        s2c_skillcast       = 93,
        s2c_playertalk      = 94,
        s2c_playerexp       = 95,
        s2c_playerassignpotential     = 96,
        s2c_playerskilllevel = 97,

        // for game
        s2c_syncitem 			= 98,
        s2c_removeitem			= 99,
        s2c_syncmoney 			= 100,
        s2c_syncjbcoin    		= 101,
        s2c_npcattrib				= 102,
        s2c_playeruiscript	= 103,

        // for SceneObj
        s2c_objadd			= 104,
        s2c_syncobjstate 	= 105,
        s2c_syncobjdir		= 106,
        s2c_objremove			= 107,
        s2c_objTrapAct      = 108,

        // team
        s2c_team            = 109,

        // gem
        s2c_gem				= 110,

        // add friend lan
        s2c_chataddfriend = 111,
        s2c_chatrefusefriend = 112,
        s2c_chataddfriendfail = 113,
        s2c_chatloginfriendnoname = 114,
        s2c_chatloginfriendname = 115,
        s2c_chatonefrienddata = 116,
        s2c_chatfriendonline = 117,
        s2c_chatdeletefriend = 118,
        s2c_chatfriendoffline = 119,
        s2c_syncrolelist = 120,
        s2c_npcsetmenustate = 121,

        s2c_chatscreensingleerror = 122,

        s2c_syncnpcstate = 123,
        s2c_playerfactiondata = 124,
        s2c_itemride		  = 125,
        s2c_switchitem		  = 126,
        s2c_roomresize		  = 127,
        s2c_playersendchat	  = 128,

        s2c_playerlevelup	  = 129,   // 玩家升级

        s2c_playerseries	  = 130,
        s2c_ping			  = 131,   // Ping

        s2c_npcsit			= 132,	// NPC坐下
        s2c_opensalebox		= 133,	// 打开交易箱
        s2c_castskilldirectly = 134,	// 直接掷技能
        s2c_msgshow			= 135,	// 屏幕通告

        s2c_syncstateeffect = 136,	// 状态特效
        s2c_openrepository	= 137,	// 打开百宝箱

        s2c_playerrevive	= 138,	// 玩家复活

        s2c_requestnpcfail = 139,	// 客户端向服务器请求NPC信息失败，通知客户端

        /// <summary>
        /// Carries an as2c prefix unlike its neighbours but sits in the same explicit sequence at
        /// 140.
        /// </summary>
        as2c_rolenewdelresponse = 140,

        s2c_useitem_result	= 141,	// 使用道具结果

        s2c_switchitem_end = 142, 

        s2c_changeweather = 143,		// 天气改变

        s2c_pksyncnormalflag = 144,

        s2c_pksyncenmitystate = 145,

        s2c_pksyncexercisestate = 146,

        s2c_pksyncpkvalue = 147,

		s2c_npcsleepmode  = 148,	// 怪物睡眠状态

        s2c_viewequip = 149, // 观察装备

        s2c_ladderresult = 150, // 获得称号
        s2c_ladderlist = 151,   // 英雄榜排名

        /// <summary>
        /// Shares the "Ping" label with s2c_ping but is a separate id, 152 against 131, so matching
        /// on one value never matches the other.
        /// </summary>
        s2c_replyclientping = 152, // Ping

        s2c_npcgoldchange = 153, // 怪物的金币掉落
        s2c_itemdurabilitychange = 154, // 装备的耐久度发生变化

        s2c_playerstall = 155,   // 玩家摆摊相关协议

        s2c_give = 156,

        s2c_notify = 157,

        s2c_updatebook = 158,
        s2c_npc_flychar = 159,	//将Player 加入到NPC

        s2c_enhance_result = 160,

        s2c_citywarextend = 161,	// 战场扩展数据

        s2c_syncplayerdisabledflag = 162, //同步玩家状态信息

        s2c_prepare_itemrepair = 163,

        s2c_syncplayertaskvalue = 164,

        s2c_itemcountsync	= 165,	//物品数量同步

        s2c_playerloginend = 166,	//玩家同步完成

        s2c_playerlogindelayend = 167,	// 玩家同步完成延迟发送

        s2c_autoattacknpc = 168,

        s2c_sendcityownerdata = 169,
        s2c_npcfeaturesync = 170,
        s2c_playerfeaturesync = 171,

        s2c_sync_botsigncode = 172,	// 机器人验签名信息
        s2c_bot_clientcheck	= 173,	// 客户端检测机器人
        s2c_npcskillrun = 174,

        s2c_adventure = 175,
        s2c_offline_kickout_ask = 176,

        s2c_daytime_res		= 177,

        s2c_minimap_obj_sync = 178,
        s2c_syncplayeralltaskvalue = 179,	//同步玩家所有任务值

        s2c_sendtaskorder = 180,	//任务系列排序值
        s2c_bishop_shutdowngodess = 181,

        s2c_queryroleinfo = 182,
        s2c_deliver_statdata = 183,		// 响应Free Fight Stat Data

        s2c_send_dbdata = 184,    // 服务器下发玩家数据

        s2c_spectator = 185, // 观战(SPECTATOR_S2C_CMD)

        s2c_partnerextend  = 186,    // 请求伙伴扩展数据

        s2c_tiredwarning_time = 187,    // 防沉迷劳累时间通知
        
        s2c_queryrolename_result    = 188,  // 查询玩家账号返回

        s2c_lockaccount_result      = 189,  // 玩家加/解锁返回

        s2c_changerolename_result   = 190,  // 玩家更名返回

        s2c_breakup_result          = 191,  // 玩家解绑结果

        s2c_chatroom                = 192,  // 聊天室协议

        s2c_tongexextend = 193, // 帮会扩展数据协议

        s2c_mixprotocol = 194,  // 聚合协议

        s2c_npcpos = 195,       // 客户端查询周围怪物或传送点坐标
        s2c_synclock = 196,     // 同步玩家锁定信息

        s2c_taskextend = 197,   // 任务扩展数据

        s2c_syncplayergatherpoint = 198,    // 同步玩家采集点数
        s2c_syncplayermakepoint = 199,      // 同步玩家炼药点数
        s2c_syncplayermakeexpoint = 200,    // 同步玩家炼药经验
        s2c_syncplayerenergypoint = 201,    // 同步玩家精力点数

        /// <summary>
        /// Each ex id sits exactly four above the plain id with the same label: gather 198 to 202,
        /// make 199 to 203, make-exp 200 to 204, energy 201 to 205.
        /// </summary>
        s2c_syncplayergatherpointex = 202,    // 同步玩家采集点数
        s2c_syncplayermakepointex = 203,      // 同步玩家炼药点数
        s2c_syncplayermakeexpointex = 204,    // 同步玩家炼药经验
        s2c_syncplayerenergypointex = 205,    // 同步玩家精力点数

        s2c_playertitle_extend	= 206,	//玩家称号扩展数据
        s2c_playerrepute_extend = 207,	//玩家声望扩展数据
        s2c_playerpk_extend		= 208,	//玩家PK值扩展数据
        s2c_chatlist                = 209, // 好友群组列表协议
        s2c_playerrelation          = 210, // 玩家关系协议
        s2c_scriptcall 				= 211, //调用LUA脚本
        s2c_gamecenter_loginok		= 212, //GmaeCenter登录信息
        s2c_mail					= 213,
        s2c_playertrade				= 214, //玩家交易协议
        s2c_family					= 215,

        s2c_mall = 216,

        s2c_stoplogout              = 217, // 阻止客户端登出

        s2c_ibshop                  = 218,

        s2c_gamestate = 219,

        s2c_lifeskill_extend = 220,

        s2c_npcchat = 221,//npc聊天

        s2c_jbexchange = 222,

        s2c_ladder = 223,

        s2c_fightskill_extend = 224,

        s2c_waititemstate = 225,

        s2c_askgamecode = 226,

        s2c_accountlock = 227,

        s2c_replyreuniondata = 228,

        s2c_protectedstate = 229, // 市场活动的回炉重造

        s2c_synplayer_extend = 230, // 同步玩家扩展属性

        s2c_synplayer_prestige = 231,   // 同步玩家威望值

        s2c_playerprofile = 232,

        s2c_auction = 233,

        s2c_rangedamageflag = 234, // 远程伤害标记

        s2c_virtualrelation = 235,

        s2c_view_npc_skill_level = 236, // 同步视野内的npc的技能等级
        s2c_syncofficiallevel = 237,

        s2c_npcdefensestate = 238,  // 怪物的抗拒技能状态
        s2c_format_msg = 239,   // 格式化的时间消息

        s2c_league			= 240,	// 联盟消息
        s2c_group			= 241,	// 师门信息
        s2c_relationskill	= 242,	// 师门传授技能
        
        s2c_SyncPlayer_Value = 243,	// 同步玩家特殊数值的协议

        s2c_syncitem_state = 244,     //同步玩家物品状态

        /// <summary>
        /// Shares the aggregate-protocol label of s2c_mixprotocol (194) but is its own id, 245.
        /// </summary>
        s2c_multippl = 245,     // 聚合协议

        s2c_viewbasicinfo = 246,    //  请求查看对方的基础数据
        s2c_syncobjname = 247,

        s2c_syncnpcvalue = 248,

        s2c_queryinteractioninfo = 249,

        s2c_extend = 250,           // 扩展协议

        s2c_extendchat = 251,
        /// <summary>
        /// The leading underscores do not take these two out of the sequence; they still hold 252
        /// and 253.
        /// </summary>
        _s2c_extendfriend = 252,
        _s2c_extendtong = 253,

        /// <summary>
        /// Has no explicit value, so it becomes 254, one past _s2c_extendtong, and every id in this
        /// enum fits in a byte. Adding a member above it with value 254 moves s2c_end to 255, the
        /// last value a byte can hold.
        /// </summary>
        s2c_end
    }

    #endregion Enum S2CProto
    #region Enum S2CTeamMsgId

    /// <summary>
    /// Numbered implicitly from 0. enumTEAM_SYNC_BEGIN is 0, the 33 sync ids run 1 to 33, and
    /// enumTEAM_SYNC_NUM is 34, one past the highest real id.
    /// </summary>
    public enum S2CTeamMsgId
    {
        enumTEAM_SYNC_BEGIN,
        enumTEAM_SYNC_INFO,   	// 同步自己队伍信息给自己 CMD_TEAM_SYNC_INFO
        enumTEAM_SYNC_SELF_INFO,// 同步自己信息给队伍 CMD_TEAM_SYNC_SELF_INFO
        enumTEAM_SYNC_APPLY_INFO_FALSE, // 同步申请队伍信息不成功 CMD_TEAM_SYNC_APPLY_INFO_FALSE
        enumTEAM_SYNC_CREATE_SUCCESS,	// 创建队伍成功  CMD_TEAM_SYNC_CREATE_SUCCESS
        enumTEAM_SYNC_CREATE_FALSE,		// 创建队伍不成功 CMD_TEAM_SYNC_CREATE_FALSE
        enumTEAM_SYNC_OPEN_CLOSE,		// 通知开闭状态 CMD_TEAM_SYNC_OPEN_CLOSE
        enumTEAM_SYNC_GET_APPLY,    // 通知队长别人请求加入 CMD_TEAM_SYNC_GET_APPLY
        enumTEAM_SYNC_ADD_MEMBER,      // 通知队友增加新队员 CMD_TEAM_SYNC_ADD_MEMBER
        enumTEAM_SYNC_SELF_ADD,    // 通知新队员已经批准加入 CMD_TEAM_SYNC_SELF_ADD
        enumTEAM_SYNC_LEAVE,    // 通知队员离开队伍 CMD_TEAM_SYNC_LEAVE
        enumTEAM_SYNC_CHANGE_CAPTAIN,    // 通知队伍换队长 CMD_TEAM_SYNC_CHANGE_CAPTAIN
        enumTEAM_SYNC_TEAMMATE_LEVEL,    // 通知队友等级改变 CMD_TEAM_SYNC_TEAMMATE_LEVEL
        enumTEAM_SYNC_INVITE_ADD,       // 被邀请方收到队伍邀请 CMD_TEAM_SYNC_INVITE_ADD
        enumTEAM_SYNC_UPDATE_SEARCH_INFO,       // 通知队长刷新过寻信息 CMD_TEAM_SYNC_UPDATE
        enumTEAM_SYNC_RESIST_CHANGE,       // 通知队友阵营改变 CMD_TEAM_SYNC_RESIST_CHANGE
        enumTEAM_SYNC_ITEMSHARED,       // 通知队长物品分享属性 CMD_TEAM_SYNC_ITEMSHARE
        enumTEAM_SYNC_SELF_SEARCH_INFO,       // 通知队长刷新请求方寻信息 CMD_TEAM_SYNC_SELF_SEARCH_INFO
        enumTEAM_SYNC_MEMBER_STATE,       // 通知玩家队友状态改变 CMD_TEAM_SYNC_MEMBER_STATE
        enumTEAM_SYNC_ANNOUNCE,       // 通知队员参加团队 CMD_TEAM_SYNC_ANNOUNCE
        enumTEAM_SYNC_FLAG_ADD,       // 通知队员追加的旗子信息 CMD_TEAM_SYNC_FLAG_ADD
        enumTEAM_SYNC_FLAG_DEL,       // 通知队员删除的旗子信息 CMD_TEAM_SYNC_FLAG_DEL
        enumTEAM_SYNC_FLAG_QUERY,       // 通知所有旗子信息 CMD_TEAM_SYNC_FLAG_QUERY
        enumTEAM_SYNC_FLAG_RET_QUERY,       // 返回队长旗子值 CMD_TEAM_SYNC_FLAG_RET_QUERY
        enumTEAM_SYNC_TARGET,       // 通知队友目标 CMD_TEAM_SYNC_TARGET
        enumTEAM_SYNC_SOMEPLAYER_FEATURE,       // 同步玩家报名状态 CMD_TEAM_SYNC_SOMEPLAYER_FEATURE
        enumTEAM_SYNC_KICK_SOMEONE,		// 通知队员自己申请队长踢出队员 CMD_TEAM_SYNC_KICK_SOMEONE
        enumTEAM_SYNC_CLEAR_KICK,		// 通知队员清除队长踢出队员请求 enumTeam_SYNC_CLEAR_KICK
        enumTEAM_SYNC_TEAM_TARGET,		// 通知更新队伍目的 enumTEAM_SYNC_TEAM_TARGET
        enumTEAM_SYNC_TEAM_QUERY_RESULT,		//通知本次查询的结果 enumTEAM_SYNC_TEAM_QUERY_RESULT
        enumTEAM_SYNC_NOTIFY_APPLY_CHANGE_CAPTAIN,    // 通知队长自己收到别的队员请求队长 enumTEAM_SYNC_NOTIFY_APPLY_CHANGE_CAPTAIN
        enumTEAM_SYNC_NOTIFY_APPLY_CAPTAIN,   // 通知投票队伍成员，有某人申请队长职位 enumTEAM_SYNC_NOTIFY_APPLY_CAPTAIN
        enumTEAM_SYNC_NOTIFY_CAPTAIN_APPLICATION_RESULT,  // 通知申请队长人申请结果 enumTEAM_SYNC_NOTIFY_CAPTAIN_APPLICATION_RESULT
        enumTEAM_SYNC_NOTIFY_FOLLOWSTATE,   // 通知队员成员跟随战斗状态，是否正在战斗等 CMD_TEAM_SYNC_NOTIFY_FOLLOWSTATE
        /// <summary>
        /// Count marker. A new sync id must go above this line so NUM stays last and still equals
        /// the highest id plus one.
        /// </summary>
        enumTEAM_SYNC_NUM
    }

    #endregion Enum S2CTeamMsgId
    #region Enum S2C_NOTIFY_TYPE

    /// <summary>
    /// Ten notice kinds numbered 0 to 9 with no begin or count marker, so 0 is a real member
    /// (someone accepted your deliver) and not a sentinel.
    /// </summary>
    internal enum S2C_NOTIFY_TYPE
    {
        enumSNT_THE_PEOPLE_ACCEPT_YOUR_DELIVER, // 别人接受你的交付
        enumSNT_THE_PEOPLE_REJECT_YOUR_DELIVER, // 别人拒绝你的交付
        enumSNT_SOMEONE_WANT_TO_GIVE_YOU_SOMETHING, // 通知别人有人要给你东西
        enumSNT_OTHERS_GIVE_YOU_MONEY,  // 别人给你者钱
        enumSNT_GIVE_MONEY_TO_OTHER, // 你给别人钱  简言之就是交易
        enumSNT_YOU_SET_YOUR_PORTRAIT, // 你设置了你的头像
        enumSNT_YOU_SIT_DOWN,		// 你坐下
        enumSNT_COLORATION_RESULT,
        enumSNT_CHANGEABILITY,	//洗连击
        enumSNT_CURABILITY,		//洗发光
    }

    #endregion Enum S2C_NOTIFY_TYPE
    #region Enum SPECTATOR_S2C_CMD

    // 观战(SPECTATOR_S2C_CMD)
    public enum SPECTATOR_S2C_CMD
    {
        /// <summary>
        /// Value 0 is a real command here, because this enum has no BEGIN marker.
        /// </summary>
        SPECTATOR_S2C_CMD_SPECRES,    // 通知客户端观战是否成功
        SPECTATOR_S2C_CMD_ATTRVAL,    // 同步观战者属性值
        SPECTATOR_S2C_CMD_AI,         // 同步观战者AI状态
        /// <summary>
        /// Equals 3, the number of commands declared above it.
        /// </summary>
        SPECTATOR_S2C_CMD_COUNT,      
    };

    #endregion Enum SPECTATOR_S2C_CMD
    #region Enum TEAM_PLATFORM_PROTOCOL

    /// <summary>
    /// The begin marker copies S2CProto.s2c_clientbegin through an int cast, because C# needs a
    /// member of another enum type converted before it can serve as this enum's value.
    /// </summary>
    public enum TEAM_PLATFORM_PROTOCOL
    {
        /// <summary>
        /// Equals 32, and the members below follow implicitly, so Add_Player is 33 and Search_Team
        /// is 39. Changing s2c_clientbegin renumbers all of them.
        /// </summary>
        emKTEAMPMPTC_BEGIN = (int)S2CProto.s2c_clientbegin,

        emKTEAMPMPTC_Add_Player,					// 增加玩家到组队平台
        emKTEAMPMPTC_Del_Player,					// 删除玩家
        emKTEAMPMPTC_Search_Player,              // 查询玩家
        emKTEAMPMPTC_Add_Team,					// 增加队伍到组队平台
        emKTEAMPMPTC_Del_Team,					// 删除队伍
        emKTEAMPMPTC_Del_Team_by_TeamId,		// 按TeamId删除队伍
        emKTEAMPMPTC_Search_Team,                // 查询队伍
    }

    #endregion Enum TEAM_PLATFORM_PROTOCOL
    #region Enum TeamMsgId

    /// <summary>
    /// Team commands counted implicitly from 0. enumTEAM_COMMAND_BEGIN is 0 and
    /// enumTEAM_COMMAND_NUM is 35.
    /// </summary>
    public enum TeamMsgId
    {
        enumTEAM_COMMAND_BEGIN,
        enumTEAM_COMMAND_APPLY_INFO,   // 同步信息  CMD_TEAM_APPLY_INFO
        enumTEAM_COMMAND_CREATE,    // 创建队伍 CMD_TEAM_CREATE
        enumTEAM_COMMAND_OPEN_CLOSE,    // 开闭   CMD_TEAM_OPEN_CLOSE
        enumTEAM_COMMAND_MAKE_TEAM,    // 申请加入组队  CMD_TEAM_MAKE_TEAM
        enumTEAM_COMMAND_MAKE_TEAM_BY_NAME, //通过Name申请加入组队  CMD_TEAM_MAKE_TEAM_BY_NAME
        enumTEAM_COMMAND_ACCEPT_MEMBER,    //队长批复组队 CMD_TEAM_ACCEPT_MEMBER
        enumTEAM_COMMAND_LEAVE,        //离开、拒绝批复   CMD_TEAM_LEAVE
        enumTEAM_COMMAND_KICK_MEMBER,  //踢人 CMD_TEAM_KICK_MEMBER
        enumTEAM_COMMAND_CHANGE_CAPTAIN,//换队长  CMD_TEAM_CHANGE_CAPTAIN
        enumTEAM_COMMAND_DISMISS,   //解散队伍  CMD_TEAM_DISMISS
        enumTEAM_COMMAND_REPLY_INVITE, // 发出队伍邀请的回复 CMD_TEAM_REPLY_INVITE
        enumTEAM_COMMAND_ITEMSHARED, // 更新队伍的物品分配属性
        enumTEAM_COMMAND_UPDATE_SEARCH_INFO, //刷新寻伍信息
        enumTEAM_COMMAND_APPLY_SEARCH_INFO, //请求队长刷新寻互信息
        enumTEAM_COMMAND_APPLY_SELF_SEARCH_INFO, //请求自己刷新寻伍信息
        enumTEAM_COMMAND_CHANGEIMAGE, // 取消申请入队
        enumTEAM_COMMAND_CHANGEZHENFA, // 请求变阵
        enumTEAM_COMMAND_FLAG_ADD, // 追加队伍的旗子CMD_TEAM_FLAG_ADD
        enumTEAM_COMMAND_FLAG_DEL,// 通知队员删除的旗子信息 CMD_TEAM_FLAG_DEL
        enumTEAM_COMMAND_FLAG_QUERY,// 通知所有旗子信息 CMD_TEAM_FLAG_QUERY
        enumTEAM_COMMAND_FLAG_RET_QUERY,// 返回队长旗子值 CMD_TEAM_FLAG_RET_QUERY
        enumTEAM_COMMAND_SOMEPLAYER_FEATURE,
        enumTEAM_COMMAND_APPLY_KICK_SOMEONE,		// 队员请求队长踢出某成员 enumTEAM_COMMAND_APPLY_KICK_SOMEONE
        enumTEAM_COMMAND_ANSWER_KICK_SOMEONE,	// 被请求队员回复银队同意/拒绝将队长踢出队伍 enumTEAM_COMMAND_ANSWER_KICK_SOMEONE
        enumTEAM_COMMAND_CANCLE_KICK_SOMEONE,	// 队员取消请求队长踢出某成员 enumTEAM_COMMAND_CANCLE_KICK_SOMEONE
        /// <summary>
        /// Names switch to PascalCase here but numbering carries on, so SetTeamTarget is 26 and
        /// FollowBattleState is 34.
        /// </summary>
        SetTeamTarget,
        SetQuickMatchState,
        QueryTeams,
        QuickMatch,
        ApplyCaptain,
        ReplyCaptainApplication,
        ApplyChangeCaptain,
        ReplyChangeCaptainApplication,
        FollowBattleState,
        /// <summary>
        /// Count marker at 35. New commands belong above it so it stays last.
        /// </summary>
        enumTEAM_COMMAND_NUM
    }

    #endregion Enum TeamMsgId
    #region Enum TeamplatformMsgId

    /// <summary>
    /// One enum covers both directions. S2C results take 1 to 7, between eTPM_s2c_begin (0) and
    /// eTPM_s2c_end (8). C2S requests take 10 to 15, between eTPM_c2s_begin (9) and eTPM_c2s_end
    /// (16).
    /// </summary>
    public enum TeamplatformMsgId
    {
        eTPM_s2c_begin,                //  S2C begin
        eTPM_s2c_PlayerJoinResult,    //  行会成员加入结果
        eTPM_s2c_PlayerQuitResult,    //  行会成员退出结果
        eTPM_s2c_PlayerSearchResult,  //  行会成员查询
        eTPM_s2c_TeamJoinResult,      //  行会加入结果
        eTPM_s2c_TeamQuitResult,      //  行会退出结果
        eTPM_s2c_TeamSearchResult,    //  行会查询结果
        /// <summary>
        /// Value 7, the only S2C entry with no same-named request in the C2S block.
        /// </summary>
        eTPM_s2c_SendWorld,            //  回应发消息结果
        eTPM_s2c_end,                  //  S2C end

        eTPM_c2s_begin,                // C2S begin
        /// <summary>
        /// The explicit 10 equals the value implicit numbering would give after eTPM_c2s_begin (9),
        /// so it pins the number without moving it. Each of the six requests sits nine above its
        /// same-named result, for example PlayerJoin 10 and PlayerJoinResult 1.
        /// </summary>
        eTPM_c2s_PlayerJoin = 10,         //  行会成员加入
        eTPM_c2s_PlayerQuit,          //  行会成员退出
        eTPM_c2s_PlayerSearch,        //  行会成员查询
        eTPM_c2s_TeamJoin,            //  行会加入
        eTPM_c2s_TeamQuit,            //  行会退出
        eTPM_c2s_TeamSearch,          //  行会查询
        eTPM_c2s_end,                  //  C2S end
    };

    #endregion Enum TeamplatformMsgId
    #region Enum WARDROBE_SYNC_TYPE

    /// <summary>
    /// Nine sync kinds, 0 to 8, each set explicitly, so reordering keeps their numbers. No count
    /// marker follows them.
    /// </summary>
    public enum WARDROBE_SYNC_TYPE
    {
        emWARDROBE_SYNC_ITEM_DATA         = 0,
        emWARDROBE_SYNC_ACTIVATION        = 1,
        emWARDROBE_SYNC_EQUIP             = 2,
        emWARDROBE_SYNC_UNEQUIP           = 3,
        emWARDROBE_SYNC_COLORATION        = 4,
        emWARDROBE_SYNC_TIMEOUT           = 5,
        emWARDROBE_SYNC_EXPIRED           = 6,
        emWARDROBE_SYNC_OLDLEVEL          = 7,
        emWARDROBE_SYNC_LEVEL             = 8,
    }

    #endregion Enum WARDROBE_SYNC_TYPE
}
