/// <summary>
/// Implicit from MSG_NONE = 0, so each id depends on its place in the list; inserting a line
/// renumbers everything after it.
/// </summary>
enum enumMSG_ID
{
	MSG_NONE							= 0,	// 没有消息ID

	/// 以下为：队伍聊天框相关
	MSG_TEAM_KICK_One							,		//将该玩家移除队伍
	MSG_TEAM_DISMISS							,		//队伍已解散
	MSG_TEAM_LEAVE								,		//你离开了队伍
	MSG_TEAM_REFUSE_INVITE						,		//大侠，[XXX]拒绝了你的组队邀请。
	MSG_TEAM_REFUSE_APPLYJOIN					,		//大侠，[XXX]拒绝你加入队伍。
	MSG_TEAM_REFUSE_DISABLETEAM					,		//大侠，[XXX]不允许组队加入。
	MSG_TEAM_CANNOT_ADDHIM						,		//大侠，对方无法加入队伍。
	MSG_TEAM_SELF_ADD							,		//已加入队伍
	MSG_TEAM_CHANGE_CAPTAIN_FAIL				,		//移交队长失败，队长已在目标面前
	MSG_TEAM_CHANGE_CAPTAIN_FAIL2				,		//移交队长失败，队长距离目标太远
	/// 以下为：系统聊天框相关
	MSG_OBJ_CANNOT_PICKUP						,		//该物品已不存在，拾取失败。
	MSG_OBJ_TOO_FAR								,		//目标距离太远，拾取失败。
	MSG_DEC_MONEY								,		//[XXX]减少了XX文钱表情，如需要显示金额图标加怒表情，这样玩家看到的是XX文钱金额也是有图标的
	MSG_GET_ITEM								,		//获得XXXXXXXX，[道具]
	MSG_TEAMATE_GET_ITEM						,		//获得XXXXXXXX，[道具]
	MSG_MONEY_CANNOT_PICKUP						,		//该金币已不存在，拾取失败。
	MSG_CANNOT_ADD_TEAM							,		//玩家当前处于隐藏状态，无法申请加入队伍
	MSG_TARGET_CANNOT_ADD_TEAM					,		//对方处于美人计护送中，无法加入队伍
	MSG_PK_REFUSE_EXERCISE						,		//大侠，[玩家名称]拒绝切磋，请联系对方降低阵法等级再来切磋
	MSG_PK_ACCETP_EXERCISE						,		//大侠，[玩家名称]接受切磋，[切磋剩余时间](此行为手机协议带入消息)
	MSG_PK_READY_EXERCISE						,		//切磋开始（将双方信息删除）
	MSG_PK_EXERCISE_WIN							,		//[玩家名称]获得了本次胜利！
	MSG_PK_EXERCISE_LOSE						,		//[玩家名称]取得了本次胜利！战斗结束！
	MSG_PK_ERROR_1								,		//大侠，对方已处于切磋状态，无法申请
	MSG_PK_ERROR_2								,		//大侠，对方无法和万重楼主切磋
	MSG_PK_ERROR_3								,		//双方都已处于切磋状态，无法申请
	MSG_PK_ERROR_4								,		//大侠，对方无阵法，无法进行切磋
	MSG_PK_ERROR_5								,		//大侠，目标不在，切磋申请发送失败
	MSG_PK_ERROR_6								,		//大侠，对方距离太远，切磋申请发送失败
	MSG_PK_ERROR_7								,		//大侠，该战场阵法不同，无法切磋
	MSG_PK_ERROR_8								,		//大侠，不可切磋状态下进行挑战
	MSG_PK_ERROR_9								,		//不在线 4
	MSG_PK_ERROR_10								,		//大侠，对方阵法等级与自己不符，无法切磋
	MSG_PK_ERROR_11								,		//大侠，阵法无法变化，无法进行切磋
	MSG_PK_ERROR_12								,		//大侠，该地图无法切磋
	MSG_PK_ERROR_13								,		//大侠，对方当前无法切磋
	MSG_PK_ERROR_14								,		//大侠，您当前无法切磋
	MSG_PK_ERROR_15								,		//大侠，您的阵法等级低于15级，无法切磋
	MSG_PK_ERROR_16								,		//大侠，对方阵法等级低于15级，无法切磋
	MSG_PK_ERROR_17								,		//大侠，对方阵法等级与自己不符，无法切磋
	MSG_PK_ERROR_18								,		//大侠，对方等级低于30级，无法切磋
	MSG_PK_ERROR_19								,		//大侠，您等级低于30级，无法切磋
	MSG_PK_ERROR_20								,		//大侠，您的等级与对方不符，无法切磋
	MSG_PK_ERROR_21								,		//大侠，对方目前不在正门内，无法申请PK
	MSG_PK_ERROR_22								,		//大侠，您目前不在正门内，无法申请PK
	MSG_PK_ERROR_23								,		//大侠，切磋处于取消状态无法继续申请切磋。
	MSG_PK_ERROR_24								,		//切磋申请发送后30秒内未收到切磋申请，比武切磋状态解除
	MSG_PK_ERROR_25								,		//切磋时忽略对方
	MSG_PK_ERROR_26								,		//大侠，登陆后10分钟内不可进行好友切磋。
	MSG_PK_ERROR_27								,		//大侠，对方登陆后10分钟内不可进行好友切磋。
	MSG_PK_ERROR_28								,		//您拒绝了对方的切磋请求
	/// 以下为：死亡
	MSG_DEATH_LOSE_ITEM 						,		//死亡后丢失X个任务物品或活动物品
	MSG_TONG_REFUSE_ADD							,		//大侠，[XXX]拒绝了你的入帮邀请。
	MSG_TONG_BE_KICK							,		//您已被帮主踢出帮派。
	MSG_TONG_LEAVE_SUCCESS							,	//您成功的脱离了帮派
	MSG_TONG_LEAVE_FAIL							,		//脱离帮派失败，[错误码]
	MSG_TONG_CHANGE_AS_MASTER					,		//XXX委任您为新的帮会帮主！
	MSG_TONG_CHANGE_AS_MEMBER					,		//XXX任命XXX为新的帮主！
	MSG_TONG_DISMISS							,		//帮派已解散
	MSG_TEAM_ERROR01							,		//大侠，对方不可组队加入[9]
	MSG_TEAM_ERROR02							,		//大侠，您输入的数据范围不正确，无法邀请！[9]
	MSG_TEAM_ERROR03							,		//大侠，您输入的玩家不存在，无法邀请！[9]
	MSG_TEAM_ERROR04							,		//大侠，对方目前不在正门内，无法进行组队邀请！[9]
	MSG_TEAM_ERROR05							,		//大侠，您目前不在正门内，无法进行组队邀请！[9]
	MSG_TONG_MONEY								,		//您尚未贡献帮派建设[9]
	MSG_ITEM_USINGTIMES_END						,		//该物品已经达到上限，不能再继续使用了[2]
	MSG_CANNOT_PK_WHEN_USEEXTBOX				,		//正在使用神机匣，无法进行PK行为
	MSG_CANNOT_MOVEORTRADE_ITEM					,		//该道具无法交易
	MSG_PARTNER_DEATH_NOT_CALLOUT				,		//你的同伴遭受重创，现在无法召唤。
	MSG_PARTNER_INTERVAL_NOT_CALLOUT			,		//你的同伴充满怒气，需稍后才能召唤。
	MSG_PARTNER_FORBID_CALLOUT					,		//当前地图无法召唤同伴。
	MSG_PARTNER_FORBID_REMOVE					,		//你的同伴正在战斗，现在无法召回。
	MSG_PARTNER_FORBID_REMOVE2					,		//你的同伴正陪伴在社交对象身旁！
	MSG_BANTIME_CANNOT_ACCESS					,		//封禁期间，无法访问
	MSG_PASSWORD_FAILED_TIMES					,		//解锁密码不正确 剩余下次输错密码会被禁止游戏10分钟
	MSG_LIFESKILL_FORBIDSTATE					,		//动作被打断
	MSG_PEER_FORBITPLAYERTRADE					,		//找他交易[自己系统提示]不需要服务器下发消息
	MSG_TRADE_SELF_ACCOUNT_LOCK					,		//由于交易使用的账号被锁定善心无法交易
	MSG_TRADE_TARGET_ACCOUNT_LOCK				,		//由于交易对象使用的账号被锁定无法交易
	MSG_TRADE_COSUMEINFO						,		//消耗金钱值
	MSG_RSKILL_REFUSE							,		//[变量]拒绝进行[技能名称]
	MSG_RSKILL_AGREE							,		//开始[技能名称]
	MSG_RSKILL_ERROR_1							,		//大侠，对方已处于催力状态，无法进行[催杀]
	MSG_RSKILL_ERROR_2							,		//大侠，双方已处于催力状态，无法进行[催杀]
	MSG_RSKILL_ERROR_3							,		//大侠，您无法对自己使用[催杀]
	MSG_RSKILL_ERROR_4							,		//大侠，对方已处于擂台状态，无法进行[催杀]
	MSG_RSKILL_ERROR_5							,		//大侠，双方已处于擂台状态，无法进行[催杀]
	MSG_RSKILL_ERROR_6							,		//大侠，对方已处于催力状态，无法进行[擂台]
	/// <summary>
	/// There is no MSG_RSKILL_ERROR_7, so the numbers in these names stop matching their positions
	/// from here on.
	/// </summary>
	MSG_RSKILL_ERROR_8							,		//大侠，您已处于催力状态，无法进行[催杀]
	MSG_RSKILL_ERROR_9							,		//大侠，双方已处于催力状态，无法进行[擂台]
	MSG_RSKILL_ERROR_10							,		//大侠，对方与您共享正门内的化身，无法进行[催杀]
	MSG_RSKILL_ERROR_11							,		//大侠，对方不可接受催力攻击，无法进行[催杀]
	MSG_RSKILL_ERROR_12							,		//大侠，您不可催力，无法进行[催杀]
	MSG_RSKILL_PK								,		//§FF79fF[XXX]09§FFFFFF§61a1b0对大侠发出邀请，希望和你公平决斗但是你的内心不允许被杀还是PK模式
	MSG_RSKILL_STALL							,		//§FF79fF[XXX]09§FFFFFF§61a1b0对大侠发出邀请，希望和你擂台比剑但是你的内心不允许
	MSG_RSKILL_DISGUISE							,		//大侠，您已处于假扮物体或NPC无法进行[催杀]
	MSG_MP_LEAVE								,		//大侠，[XXX]悄然离队，不知所踪
	MSG_MP_ENTER								,		//大侠，发现[XXX]的踪迹
	MSG_TARGET_CANNOT_ADD_MP					,		//大侠，对方当前无法接受留影邀请
	MSG_MP_REFUSE_DISABLE						,		//大侠，[XXX]不允许加入留影
	MSG_MP_REFUSE_INVITE_ADD					,		//大侠，[XXX]拒绝了你的留影邀请
	MSG_MP_REFUSE_APPLYJOIN						,		//大侠，[XXX]拒绝了你的留影邀请
	MSG_MP_TOO_FAR								,		//大侠，只有周围20步之内的武林侠士才能申请加入
	MSG_MP_FAVOR_NOT_ENOUGH						,		//大侠，与当前访问的武林侠士亲密度不足，无法加入
	MSG_MP_IN_RIDEHORSE							,		//大侠，[XXX]已处于骑乘状态，无法加入
	MSG_MP_IN_DISGUISE							,		//大侠，[XXX]已处于假扮状态，无法加入
	MSG_MP_IN_SOMEWROUG							,		//大侠，[XXX]已处于时间会客状态，请在活动区域集合【9】
	MSG_TEAM_REFUSE_KICK_MEMBER					,		//[XXX]拒绝了您的队伍移除请求。
	/// <summary>
	/// MSG_NUM counts the messages and must stay last.
	/// </summary>
	MSG_NUM										,	// 消息总数
};
