/*
 * Defines the string values used as message keys, grouped by feature area: tasks, login, skills,
 * player stats, mail, items, teams, pets, families, events and the trading house. The class has no
 * state and no methods, and no call order applies. Code that sends or listens for a message
 * matches on the string value, not on the field name, so the exact text is what has to agree. Most
 * keys are compile-time constants. The relationship keys at the end are static readonly fields,
 * which the compiler treats differently.
 */
using System;

/// <summary>
/// The class is public and neither static nor sealed, but every member is static. Callers reach the
/// keys through the type name, as in MessengerKeyDefine.Key_CompleteTask, and never need an
/// instance.
/// </summary>
public class MessengerKeyDefine
{
	/// <summary>
	/// A const string is copied by value into every place that uses it when that code is compiled.
	/// If a value here changes, every assembly that refers to it must be rebuilt, or the old text
	/// stays in use there. A const can also serve as a switch case label.
	/// </summary>
	public const string Key_BeginDoTask = "Key_BeginDoTask";
	public const string Key_CompleteTask = "Key_CompleteTask";

	/// <summary>
	/// These two keys have no Key_ prefix in either the name or the value. Code that matches on the
	/// literal text must use "PlayerCreateRole" and "PlayerLoginEnd" exactly as written.
	/// </summary>
	public const string PlayerCreateRole = "PlayerCreateRole";
	public const string PlayerLoginEnd = "PlayerLoginEnd";
	
	/// <summary>
	/// Each of the lighting keys below has its own value. A handler registered for
	/// Key_ChangeLightmap does not receive messages sent with Key_StartChangeLightmap or
	/// Key_EndChangeLightmap.
	/// </summary>
	public const string Key_EnablePlayerView = "Key_EnablePlayerView";
	public const string Key_FlyAnimationOver = "Key_FlyAnimationOver";
	public const string Key_StartChangeLightmap = "Key_StartChangeLightmap";
	public const string Key_ChangeLightmap = "Key_ChangeLightmap";
	public const string Key_EndChangeLightmap = "Key_EndChangeLightmap";
	public const string Key_OnSyncCurPlayer = "Key_OnSyncCurPlayer";
	public const string Key_OnSeverCloseTheConnect = "Key_OnSeverCloseTheConnect";
    public const string Key_OnSceneLoaded = "Key_OnSceneLoaded";
	/// <summary>
	/// 技能CD 技能的通用cd
	/// </summary>
	public const string Key_SkillCommonCD = "Key_SkillCommonCD";
    /// <summary>
    /// Key_OnSkillChange has a value separate from the cooldown keys around it, so a skill-change
    /// listener is not triggered by cooldown messages.
    /// </summary>
    public const string Key_OnSkillChange = "Key_OnSkillChange";
	/// <summary>
	/// 监听技能按钮点击
	/// </summary>
	public const string Key_OnClickSklBtn = "Key_OnClickSklBtn";
    /// <summary>
    /// 技能释放的CD
    /// </summary>
    public const string Key_SklCooldown = "Key_SklCooldown";
    /// <summary>
    /// The value of Key_SklCooldownskillfx ends in a lowercase "skillfx". The text must match
    /// exactly as written, so "Key_SklCooldownSkillFx" is a different string under ordinary
    /// case-sensitive string equality.
    /// </summary>
    public const string Key_SklCooldownDec = "Key_SklCooldownDec";
    public const string Key_SklCooldownskillfx = "Key_SklCooldownskillfx";
	/// <summary>
	/// The four keys from here through Key_CheckBySysNameOpen each carry their own value.
	/// Key_PlayerLevelUp and Key_PlayerUpdateLevel are two separate keys, not alternate spellings
	/// of one.
	/// </summary>
	public const string Key_LoadingSceneActive = "Key_LoadingSceneActive";
	public const string Key_PlayerLevelUp = "Key_PlayerLevelUp";
	public const string Key_PlayerUpdateLevel = "Key_PlayerUpdateLevel";
    /// <summary>
    /// 玩家升级提示界面提示完成的时候发出的消息
    /// </summary>
    public const string Key_PlayerLevelUpShowTipsEnd = "Key_PlayerLevelUpShowTipsEnd";
    /// <summary>
    /// 监听玩家的系统开发
    /// </summary>
    public const string Key_CheckBySysNameOpen = "Key_CheckBySysNameOpen";

	//战斗界面新手引导按钮显示
	public const string Key_BattleNewBieGuid = "Key_BattleNewBieGuid";

	/// <summary>
	/// 玩家数据信息修改时通知
	/// </summary>
	public const string Key_PlayerExp = "Key_PlayerExp";
	/// <summary>
	/// The player-stat keys from here through KEY_PlayerAngerChange share no value. Each stat
	/// change is routed on its own key, and a listener has to register for every key it needs.
	/// </summary>
	public const string Key_PlayerMoneyChange = "Key_PlayerMoneyChange";
	public const string Key_PlayerDeadChange = "Key_PlayerDeadChange";
	public const string Key_PlayerLifeChange = "Key_PlayerLifeChange";
	public const string Key_PlayerChangeCurMap = "Key_PlayerChangeCurMap";
	public const string Key_PlayerChangePos = "Key_PlayerChangePos";
	public const string Key_PlayerStaminaChange = "Key_PlayerStaminaChange";
	public const string Key_PlayerServerIdChange = "Key_PlayerServerIdChange";
	public const string Key_PlayerFightModeType = "Key_PlayerFightModeType";
	/// <summary>
	/// These two use an uppercase "KEY_" prefix in both name and value. Under case-sensitive
	/// comparison they would not match a "Key_"-prefixed spelling of the same words.
	/// </summary>
	public const string KEY_PlayerDomainChangeState = "KEY_PlayerDomainChangeState";
	public const string KEY_PlayerAngerChange = "KEY_PlayerAngerChange";

	/// <summary>
	/// Key_ExchangeServer and Key_ExchangeServerOver are distinct strings, so the start and the end
	/// of a server change can be handled by different listeners.
	/// </summary>
	public const string Key_ExchangeServer = "Key_ExchangeServer";
	public const string Key_ExchangeServerOver = "Key_ExchangeServerOver";
	public const string Key_CharmValueChange = "Key_CharmValueChange";
	public const string Key_CharmLevelChange = "Key_CharmLevelChange";
	public const string Key_VIPExpChange = "Key_VIPExpChange";
	public const string Key_VIPLevelChange = "Key_VIPLevelChange";
	public const string Key_RefreshFightMode = "Key_RefreshFightMode";
	public const string Key_PlayerMkpChange = "Key_PlayerMkpChange";
	public const string Key_ActListUpdate = "Key_ActListUpdate";
    //装备锻造属性更新通知
    public const string Key_EquipDevelop = "Key_EquipDevelop";
    //装备锻造成功Tips跳转的通知
    public const string Key_EquipDevelopTips = "Key_EquipDevelopTips";
    //装备分解成功通知
    public const string Key_EquipBreakUpResult = "Key_EquipBreakUpResult";
    //任务值修改
    public const string Key_TaskValueChange = "Key_TaskValueChange";
    //服务器列表
    public const string Key_GetServerList = "Key_GetServerList";

    /// <summary>
    /// The mail keys each have their own value, from the full list sync through single-mail,
    /// new-mail, delete and send-result updates.
    /// </summary>
    public const string Key_SyncMailList = "Key_SyncMailList";
    public const string Key_SyncMail = "Key_SyncMail";
    public const string Key_SyncNewMail = "Key_SyncNewMail";
    public const string Key_SyncDelMail = "Key_SyncDelMail";
    public const string Key_SyncNewMailText = "Key_SyncNewMailText";
    public const string Key_SyncSendMailResult = "Key_SyncSendMailResult";
    public const string Key_SyncPullDown = "Key_SyncPullDown"; // 发送UpdateListData事件之前发送，给UIMail2，显示邮箱按钮

    /// <summary>
    /// Key_UpdateABTitle and Key_UpdateHUDTitle are separate keys with separate values.
    /// </summary>
    public const string Key_UpdateABTitle = "Key_UpdateABTitle";
	public const string Key_UpdateHUDTitle = "Key_UpdateHUDTitle";

	public const string Key_ProduceResult = "Key_ProduceResult";
	public const string Key_AssignPotentialResult = "Key_AssignPotentialResult";
	public const string Key_SetTitelCharText = "Key_SetTitelCharText";

	public const string Key_SetIsMailSP = "Key_SetIsMailSP";

	/// <summary>
	/// Names and values are used exactly as written. Code that matches on text must use
	/// "Key_RideHorseSucess" as it is spelled here.
	/// </summary>
	public const string Key_RideHorseSucess = "Key_RideHorseSucess";

	public const string Key_PlayerBaseInfoReset = "Key_PlayerBaseInfoReset";

	/// <summary>
	/// Each key from here through Key_LeaveDodge stands alone. Key_NPCBloodChange is separate from
	/// Key_SyncNpcLife further down, so the two reach different listeners.
	/// </summary>
	public const string Key_PlayerReconnectSuccess = "Key_PlayerReconnectSuccess";
	public const string Key_NPCBloodChange = "Key_NPCBloodChange"; // NPC 血量变化
	public const string Key_GridMapLoaded = "Key_GridMapLoaded"; // 外层网格地图是否加载完毕
	public const string Key_BattlePointChange = "Key_BattlePointChange"; // 对战值变化（ref 当前战斗力）
	public const string Key_LeaveJump = "Key_LeaveJump"; // 离开跳跃按钮(显示跳跃按钮)
	public const string Key_LeaveDodge = "Key_LeaveDodge"; // 离开翻滚按钮(显示翻滚按钮)

	/// <summary>
	/// The skill-point and skill-level keys from here through Key_ResetSkillPoint each carry their
	/// own value.
	/// </summary>
	public const string Key_RemainFightSkillPoint = "Key_RemainFightSkillPoint";
	public const string Key_RefreshSklLvInfo = "Key_RefreshSklLvInfo";
	public const string Key_ChangeSkillLv = "Key_ChangeSkillLv";

	public const string Key_UpgradeLvItem = "Key_UpgradeLvItem";
	public const string Key_ResetSkillPoint = "Key_ResetSkillPoint";

	/// <summary>
	/// Key_UpdatePlayerUseSkill and Key_UpdatePlayerSkillSetting are different strings, even though
	/// their names differ by only one word.
	/// </summary>
	public const string Key_UpdatePlayerUseSkill = "Key_UpdatePlayerUseSkill";
    public const string Key_UpdatePlayerSkillSetting = "Key_UpdatePlayerSkillSetting";

    public const string Key_OnSelectSklPos = "Key_OnSelectSklPos";
	/// <summary>
	/// Key_NetDisconnect and Key_NetConnect are two distinct values. A listener for one is not
	/// notified of the other.
	/// </summary>
	public const string Key_NetDisconnect = "Key_NetDisconnect";
	public const string Key_NetConnect = "Key_NetConnect";

	/// <summary>
	/// There is one shortage key per currency, with the currency named in each trailing comment. A
	/// sender has to pick the key that matches the currency that fell short.
	/// </summary>
	public const string Key_MainBGNotEnough = "Key_MainBGNotEnough"; // 金券
	public const string Key_MoneyNotEnough = "Key_MoneyNotEnough"; // 游戏币
	public const string Key_BindMoneyNotEnough = "Key_BindMoneyNotEnough"; // 绑定游戏币
	public const string Key_GoldNotEnough = "Key_GoldNotEnough"; // 钻石
	public const string Key_BindGoldNotEnough = "Key_BindGoldNotEnough"; // 绑定钻石
	public const string Key_ECNumNotEnough = "Key_ECNumNotEnough"; // 欧服 EC币
	/// <summary>
	/// Names are used exactly as written here. The literal text is "Key_AccpetDailyTask".
	/// </summary>
	public const string Key_AccpetDailyTask = "Key_AccpetDailyTask";//接取跨天任务

	public const string Key_MapToolbarExit = "Key_MapToolbarExit";

	#region Ibshop
	/// <summary>
	/// These three keys carry a "Key_UIIBSHOP_" prefix. They are separate from the "IBShopMsg_"
	/// keys further down, which use different values.
	/// </summary>
	public const string Key_UIIBSHOP_RefreshItem = "Key_UIIBSHOP_RefreshItem";
	public const string Key_UIIBSHOP_OnClickItem = "Key_UIIBSHOP_OnClickItem";
	public const string Key_UIIBSHOP_BuyItemSuccess = "Key_UIIBSHOP_BuyItemSuccess";
	#endregion
    #region 帮派
    /// <summary>
    /// These fields are typed with String rather than the keyword string. String is System.String,
    /// and naming it that way is what needs the using System directive at the top. Both spellings
    /// give the same type.
    /// </summary>
    public const String Key_TongMsg_ShowTongList = "Key_TongMsg_ShowTongList";
	public const String Key_TongMsg_NewTong = "Key_TongMsg_NewTong";
	public const String Key_TongMsg_ApplyMemberData = "Key_TongMsg_ApplyMemberData";
    public const String Key_TongMsg_ShowTongApplyList = "Key_TongMsg_ShowTongApplyList";
    public const String Key_TongMsg_AcceptAllApplication = "Key_TongMsg_AcceptAllApplication";
    public const String Key_TongMsg_RefuseAllApplication = "Key_TongMsg_RefuseAllApplication";
    public const String Key_TongMsg_ReplyApplication = "Key_TongMsg_ReplyApplication";

    /// <summary>
    /// The remaining Key_TongMsg_ keys each hold their own value. They do not overlap with the
    /// "FamilyMsg_" keys further down, whose text is different.
    /// </summary>
    public const String Key_TongMsg_ShowInvitedKinList = "Key_TongMsg_ShowInvitedKinList";
    public const String Key_TongMsg_ReplyInvitedKin = "Key_TongMsg_ReplyInvitedKin";
    public const String Key_TongMsg_ShowInvitations = "Key_TongMsg_ShowInvitations";
    public const String Key_TongMsg_PublishAnnouce = "Key_TongMsg_PublishAnnouce";
    public const String Key_TongMsg_SendTongMail = "Key_TongMsg_SendTongMail";
    public const String Key_TongMsg_ShowDonateInfo = "Key_TongMsg_ShowDonateInfo";
    public const String Key_TongMsg_NotifyApplyTong = "Key_TongMsg_NotifyApplyTong";
    public const String Key_TongMsg_NotifyInvitedKin = "Key_TongMsg_NotifyInvitedKin";
    public const String Key_TongMsg_TongBaseInfo = "Key_TongMsg_TongBaseInfo";
    public const String Key_TongMsg_QuitTong = "Key_TongMsg_QuitTong";
    #endregion 帮派
	#region 物品与道具
	public const string Key_SyncItemCount = "Key_SyncItemCount";//更新物品时间
	public const string Key_CDTypeTimeBegin = "Key_CDTypeTimeBegin";//服务器时间CD开始
	public const string Key_CDTypeTimeOver = "Key_CDTypeTimeOver";//服务器时间CD结束消息


    /// <summary>
    /// The value is "AddItem", without the Key_ prefix that the field name has. Anything that
    /// matches on the literal string has to use "AddItem".
    /// </summary>
    public const string Key_AddItem = "AddItem";//增加道具
    public const string Key_RemoveItem = "RemoveItem";//删除道具    
    public const string Key_DurabilityChange = "Key_DurabilityChange";//装备道具耐久度改变
    /// <summary>
    /// Key_SetItemTrackBtnType and Key_UpdateItemRoom also drop the "Key_" prefix in their values,
    /// so their literal text is "SetItemTrackBtnType" and "UpdateItemRoom".
    /// </summary>
    public const string Key_SetItemTrackBtnType = "SetItemTrackBtnType";//设置追踪按钮类型
    public const string Key_UpdateItemRoom = "UpdateItemRoom";//更新背包可用数量
	/// <summary>
	/// The field is named Key_EquipItemGC, but its value is "Key_EquipGC". Only the value is passed
	/// along.
	/// </summary>
	public const string Key_EquipItemGC = "Key_EquipGC";
    /// <summary>
    /// This field name starts with a lowercase "key_", and so does its value,
    /// "key_OpenGemSynthesis".
    /// </summary>
    public const string key_OpenGemSynthesis = "key_OpenGemSynthesis"; //打开宝石合成界面
    public const string Key_EquipInheritOpt = "Key_EquipInheritOpt"; //装备传承成功刷新快速面板
    #endregion 物品与道具
    
    #region 组队
    /// <summary>
    /// Most of the team keys in this region have values without the "Key_" prefix. The exception is
    /// Key_UpdateTeamTargetInfo, whose value keeps the prefix.
    /// </summary>
    public const string Key_UpdateTeammateInfo = "UpdateTeammateInfo";
    public const string Key_UpdateTeammateMiniInfo = "UpdateTeammateMiniInfo";
    public const string Key_UpdateTeamSearch = "UpdateTeamSearch";
    public const string Key_UpdateSearchPlayer = "UpdateSearchPlayer";
    public const string Key_NewTeammateApplyInfo = "NewTeammateApplyInfo";
    public const string Key_OnTeamStateChange = "OnTeamStateChange";

    public const string Key_UpdateTeamTargetInfo = "Key_UpdateTeamTargetInfo";
    #endregion

    #region 宠物 相关
    /// <summary>
    /// Key_GetOhterPlayerPetAllInfo and Key_GetOnePetInfo are distinct keys, so the full pet list
    /// and a single pet's details go to different listeners.
    /// </summary>
    public const string Key_GetOhterPlayerPetAllInfo = "Key_GetOhterPlayerPetAllInfo";   //GetPetList
	public const string Key_GetOnePetInfo = "Key_GetOnePetInfo";            //GetPetInfo
	public const string Key_GetPetBattleQueue = "Key_GetPetBattleQueue";
	public const string Key_PutPetInBattleQueue = "Key_PutPetInBattleQueue";
	public const string Key_RemovePetFromBattleQueue = "Key_RemovePetFromBattleQueue";
	public const string Key_ChangePetAIMode = "Key_ChangePetAIMode";
	public const string Key_AddPetExperence = "Key_AddPetExperence";
	/// <summary>
	/// The field is named Key_PetUseItem, but its value is "Key_AddPetLife". Any code that matches
	/// on text must use the value, not the name.
	/// </summary>
	public const string Key_PetUseItem = "Key_AddPetLife";
	public const string Key_PetDead = "Key_PetDead";
	public const string Key_AddPetPotency = "Key_AddPetPotency";
	public const string Key_ResetPetPotency = "Key_ResetPetPotency";
	public const string Key_PetGetSkillLearnInfo = "Key_PetGetSkillLearnInfo";
	public const string Key_PetLearnSkill = "Key_PetLearnSkill";
	public const string Key_PetGetRefreshInfo = "Key_PetGetRefreshInfo";
	public const string Key_PetDoRefresh = "Key_PetDoRefresh";
	public const string Key_PetSaveRefreshInfo = "Key_PetSaveRefreshInfo";
	public const string Key_PetSetSommon = "Key_PetSetSommon";
	public const string Key_PetDelete = "Key_PetDelete";
	#endregion

	#region 成就系统
	public const string Key_UIAchieveComplete = "Key_UIAchieveComplete"; //成就完成
	public const string Key_UIAchieve_getReward = "Key_UIAchieve_getReward";// 领取成就奖励
	#endregion
	public const string Key_BraveEVERankInfo = "Key_BraveEVERankInfo";
	#region 聊天
	public const string Key_UpdateChatChannel = "Key_UpdateChatChannel";//更新聊天频道
	public const string Key_MoneySetGoRechargeUI = "Key_MoneySetGoRechargeUI";//充值界面
	public const string Key_NewChatMsg = "Key_NewChatMsg";//收到新的消息
	public const string Key_QuickChatMsgHandle = "Key_QuickChatMsgHandle"; // 发送快捷聊天
    #endregion
	#region 衣橱
	public const string Key_WardrobeActive = "Key_WardrobeActive";
	public const string Key_WardrobeEquip = "Key_WardrobeEquip";
	public const string Key_WardrobeUnequip = "Key_WardrobeUnequip";
	public const string Key_WardrobeContinueTime = "Key_WardrobeContinueTime";
	public const string Key_WardrobeDoColor = "Key_WardrobeDoColor";
	public const string Key_WardrobeSetLevel = "Key_WardrobeSetLevel";
	public const string Key_WardrobeLevelChange = "Key_WardrobeLevelChange";
	#endregion
	#region 角色属性
	public const string Key_UIPropertyPanelUpdata = "Key_UIPropertyPanelUpdata";
	public const string Key_UIPropertyPanelTipsUpdata = "Key_UIPropertyPanelTipsUpdata";
	/// <summary>
	/// The four bag and depot keys from here on are named Update..., but their values read
	/// Reset.... For example, Key_UpdateBag carries "Key_ResetBag" and Key_UpdateShowDepot carries
	/// "Key_ShowResetDepot".
	/// </summary>
	public const string Key_UpdateDepot = "Key_ResetDepot";
	public const string Key_UpdateBag = "Key_ResetBag";
	public const string Key_UpdateShowBag = "Key_ShowResetBag";
	public const string Key_UpdateShowDepot = "Key_ShowResetDepot";
	#endregion
	//独家存钱活动相关
	#region 独家存钱活动
	public const string Key_DepositWealUpdata = "Key_DepositWealUpdata";
	/// <summary>
	/// Key_DepositWealUpdata and Key_DepositWealUseItemOK are separate values, so data refreshes
	/// and item-use confirmations arrive on different keys.
	/// </summary>
	public const string Key_DepositWealUseItemOK = "Key_DepositWealUseItemOK";
    #endregion
    #region 活动提示
    public const string Key_Msg_ActivityNotice = "Key_Msg_ActivityNotice";
	#endregion
    #region 家族
    public const string Key_UIFamilyBoite = "Key_UIFamilyBoite";
	/// <summary>
	/// Several family keys have values that differ from their names. Key_UIFamilyAnswer carries
	/// "Key_UIFamilyAnswe" and Key_UIFamilyIsAnswer carries "Key_UIFamilyIsAns".
	/// </summary>
	public const string Key_UIFamilyAnswer = "Key_UIFamilyAnswe";
	public const string Key_UIFamilyIsAnswer = "Key_UIFamilyIsAns";

	/// <summary>
	/// The dice and drink keys also differ from their names. Key_OnDice is "Key_OnDicer",
	/// Key_DrinkNul is "Key_DrinkNum", Key_UIFamDice is "Key_UIFamilyDice", and Key_ParamChangeFam
	/// is "Key_ParamChange".
	/// </summary>
	public const string Key_OnDice = "Key_OnDicer";
	public const string Key_Drink = "Key_Drink";
	public const string Key_Dice = "Key_Dice";
	public const string Key_DrinkNul = "Key_DrinkNum";
	public const string Key_UIFamDice = "Key_UIFamilyDice";
	public const string Key_ParamChangeFam = "Key_ParamChange";
	#endregion
	#region 家族城战活动提示
	public const string Key_UIFamilyActiveRemind = "Key_UIFamilyActiveRemind";
	#endregion

	#region 功能开发
	/// <summary>
	/// The keys in this region each carry their own value. Key_CheckEquipEndurance is separate from
	/// Key_DurabilityChange in the item region.
	/// </summary>
	public const string Key_CheckEquipEndurance = "Key_CheckEquipEndurance";//装备属性
	public const string Key_NewbieGuideKeyWord = "Key_NewbieGuideKeyWord";
	public const string Key_NewbieGuideAddItem = "Key_NewbieGuideAddItem";
	public const string Key_NewbieGuideShowTopRightFunc = "Key_NewbieGuideShowTopRightFunc";
	public const string Key_CheckBagIsFilled = "Key_CheckBagIsFilled";
	public const string Key_CheckPlayerMakePoint = "Key_CheckPlayerMakePoint";
	public const string Key_CheckAutoMedicineCount = "Key_CheckAutoMedicineCount";
	public const string Key_CheckPetCurLife = "Key_CheckPetCurLife";//宠物寿元
	#endregion

	#region 活动事件
	/// <summary>
	/// 活动事件个数提示Key
	/// </summary>
	public const string ActiveEvent_ActiveEventCountNotice = "ActiveEvent_ActiveEventCountNotice";
	/// <summary>
	/// 增加活动事件提示Key
	/// </summary>
	public const string ActiveEvent_AddActiveEventNotice = "ActiveEvent_AddActiveEventNotice";
	/// <summary>
	/// 移除活动事件提示Key
	/// </summary>
	public const string ActiveEvent_RemoveActiveEventNotice = "ActiveEvent_RemoveActiveEventNotice";
	/// <summary>
	/// 新活动事件提示Key
	/// </summary>
	public const string ActiveEvent_NewActiveEventNotice = "ActiveEvent_NewActiveEventNotice";
    #endregion

    #region 灵兽轮回相关
    /// <summary>
    /// This key uses a "Pets_" prefix in both name and value, unlike the "Key_Pet..." keys above.
    /// </summary>
    public const string Pets_LotteryPetsShow = "Pets_LotteryPetsShow";
    #endregion
    #region 主界面
    public const string Key_UIScreeningUpdata = "Key_UIScreeningUpdata";
    //福利界面奖励显示
    public const string Key_UIWealTrue = "Key_True";
    public const string Key_UIWealTime = "Key_Time";
    public const string Key_SetIsWealSP = "Key_SetIsWealSP";
    public const string Key_UIWealIsFull = "Key_IsFull";
    public const string Key_UIWealShowMessgeBox = "Key_UIWealShowMessgeBox";
    public const string Key_UIWealNoticeToWealBtn = "Key_UIWealNoticeToWealBtn";
    //判断世界BOSS 等级是否满足 
    public const string Key_GetWorldBossRedTipsState = "Key_GetWorldBossRedTipsState";
    /// <summary>
    /// 当请求玩家等级是否满足世界boss时显示状态
    /// </summary>
    public const string Key_GetWorldBossStateInfo = "Key_GetWorldBossStateInfo";
    /// <summary>
    /// Each world boss status query has its own key. Key_GetSmallWorldBossStateInfo,
    /// Key_GetHomeWorldBossStateInfo and Key_GetHomeWorldBossGlbStateInfo are routed separately
    /// from Key_GetWorldBossStateInfo.
    /// </summary>
    public const string Key_GetSmallWorldBossStateInfo = "Key_GetSmallWorldBossStateInfo";
    public const string Key_GetHomeWorldBossStateInfo = "Key_GetHomeWorldBossStateInfo";
    public const string Key_GetHomeWorldBossGlbStateInfo = "Key_GetHomeWorldBossGlbStateInfo";
    #region 屏蔽跟踪进入系统
    /// <summary>
    /// 当接收到跟踪点击之后关闭其他所有主界面
    /// </summary>
    public const string Key_Msg_NotifyUIClosedByTrack = "Key_Msg_NotifyUIClosedByTips";
    #endregion
    #endregion

    #region 背包
    //道具管理已经准备好了可以读取道具信息的数据
    public const string Key_PropManagerPrepared = "Key_PropManagerPrepared";
    public const string Key_GemUpdateSlider = "Key_GemUpdateSlider";
    public const string Key_GemFastPanelUpdate = "Key_GemFastPanelUpdate";
    /// <summary>
    /// The field is named Key_UIPropertyPanelTipsUpdataRed, but its value is
    /// "Key_UIPropertyPanelTipsRed". That value is also distinct from the value of
    /// Key_UIPropertyPanelTipsUpdata.
    /// </summary>
    public const string Key_UIPropertyPanelTipsUpdataRed = "Key_UIPropertyPanelTipsRed";
    public const string Key_PhotoOption = "Key_PhotoOption";
    #endregion
    #region 角色
    //剩余属性点
    public const string Key_RemainPotentialTip = "Key_RemainPotentialTipRed";
    public const string Key_RemainPotentialTipUp = "Key_RemainPotentialTipRedUp";
    #endregion
    #region 福利
    public const string Key_MsgNotifyUIWealItem = "Key_MsgNotifyUIWealItem";
    #endregion
    #region 福利兑换道具成功通知主界面锁定符批量使用界面数量更新
    public const string Key_UIMainBatchUse = "Key_UIMainBatchUse";
    #endregion
    #region 关闭与偶遇进行切磋所有界面
    /// <summary>
    /// The three keys in this region are distinct. Key_CloseAllUI and Key_CloseDialog reach
    /// different listeners.
    /// </summary>
    public const string Key_EnterActiveEvent = "Key_EnterActiveEvent";
	public const string Key_CloseAllUI = "Key_CloseAllUI";
    public const string Key_CloseDialog = "Key_CloseDialog";
    #endregion

    /// <summary>
    /// Key_PlayerDead is separate from Key_PlayerDeadChange in the player-stat group, so a listener
    /// has to register for the one it expects.
    /// </summary>
    public const string Key_PlayerDead = "Key_PlayerDead";
    public const string Key_SetMyTarget = "Key_SetMyTarget";
    public const string Key_BackToLogin = "Key_BackToLogin";
    //首冲
    public const string Key_FirstPay = "Key_FirstPay";
    //VIP
    public const string Key_VipGiftBag = "Key_VipGiftBag";

	#region 物品拍卖
	public const string Key_AuctionGoodList = "Key_AuctionGoodList";
    public const string Key_AuctionCompeteResult = "Key_AuctionCompeteResult";
	/// <summary>
	/// Unlike the other auction keys, this value starts with a lowercase "key_":
	/// "key_AuctionOneTimeResult".
	/// </summary>
	public const string Key_AuctionOneTimeResult = "key_AuctionOneTimeResult";
	public const string Key_AuctionDetailOpenFirstGood = "Key_AuctionDetailOpenFirstGood";
	public const string Key_AuctionNewGoodNotify = "Key_AuctionNewGoodNotify";
    public const string Key_AuctionGroupRedTip = "Key_AuctionGroupRedTip";
	#endregion
	#region 帮派战
	public const string Key_UpdateFactionBattleData = "Key_UpdateFactionBattleData";
	public const string Key_UpdateFactionBattleDamage = "Key_UpdateFactionBattleDamage";
	#endregion
    #region BOSS伤害排行榜前三绑定姓名
    public const string Key_FamilyBossDamageRanfendeDexData = "Key_FamilyBossDamageRanfendeDexData";
    public const string Key_FamilyBossDamageRankMemberData = "Key_FamilyBossDamageRankMemberData";
    #endregion
	#region 红包相关消息
	public const string Key_OpenRedPacketSendUI = "Key_OpenRedPacketSendUI";
	public const string Key_NewRedPacketArrived = "Key_NewRedPacketArrived";
	public const string Key_RefreshPacketList = "Key_RefreshPacketList";
	public const string Key_RedPacketGotInfo = "Key_RedPacketGotInfo";
	public const string Key_RedPacketRecordArrived = "Key_RedPacketRecordArrived";
	public const string Key_RedPacketTips = "Key_RedPacketTips";
	#endregion
	#region 家族BOSS
	/// <summary>
	/// The family boss values spell "Upadte" for the data keys and "Update" for the load, close and
	/// open keys. Key_FamilyBossUILoad is "Key_UpadteFamilyLoad", while Key_FamilyBossUIClose is
	/// "Key_UpdateFamilyClose".
	/// </summary>
	public const string Key_FamilyBossUI = "Key_UpadteFamilyBossData";
	public const string Key_FamilyBossUIOne = "Key_UpadteFamilyBossDataOne";
	public const string Key_FamilyBossUITwo = "Key_UpadteFamilyBossDataTwo";
	public const string Key_FamilyBossUIThree = "Key_UpadteFamilyBossDataThree";
	public const string Key_FamilyBossUILoad = "Key_UpadteFamilyLoad";
	public const string Key_FamilyBossUIClose = "Key_UpdateFamilyClose";
	public const string Key_FamilyBossUIOpen = "Key_UpdateFamilyOpen";
	#endregion
	#region 帮派赏金
	public const string Key_FamilyBountyTaskList = "Key_FamilyBountyTaskList";
	public const string Key_FamilyBountyUpdateTask = "Key_FamilyBountyUpdateTask";
	public const string Key_FamilyBountyGetReward = "Key_FamilyBountyGetReward";
	public const string Key_FamilyBountySeekList = "Key_FamilyBountySeekList";
	public const string Key_FamilyBountyForHelp = "Key_FamilyBountyForHelp";//发布求助
	public const string Key_FamilyBountySeekSucceed = "Key_FamilyBountySeekSucceed";//帮助成功
	public const string Key_FamilyBountySurePost = "Key_FamilyBountySurePost";//是否发布
	#endregion
    #region IM用户信息
    public const string Key_GetIMUserInfo = "Key_GetIMUserInfo";
    #endregion
	#region 物品点击展示信息
	/// <summary>
	/// This key sits under a different region heading, but its value, "Key_UpdateFamilyShow",
	/// follows the family boss pattern above.
	/// </summary>
	public const string Key_FamilyBossUIShow = "Key_UpdateFamilyShow";
	#endregion

	#region 集字消息
	public const string Key_CardImgLoadOver = "Key_CardImgLoadOver";
	public const string Key_CardDataUpdate = "Key_CardDataUpdate";
	public const string Key_CardTips = "Key_CardTips";
    public const string Key_CardShopDataRefresh = "Key_CardShopDataRefresh";
    #endregion

    #region 限时活动消息
    /// <summary>
    /// The values add suffixes to the names. Key_ActiveNotice carries "Key_ActiveNoticeTime" and
    /// Key_TheBrave carries "Key_TheBraveTxt".
    /// </summary>
    public const string Key_ActiveNotice = "Key_ActiveNoticeTime";
    public const string Key_TheBrave = "Key_TheBraveTxt";

    public const string Key_ChangeReChargeRBM = "Key_ChangeReChargeRBM";
    #endregion

	#region 组队消息
	public const string Key_UITeamMessageUpdata = "Key_UITeamMessageUpdata";
	public const string Key_UITeamMessageJoin = "Key_UITeamMessageJoin";
	#endregion

	#region 玄武台消息
	public const string Key_XuanWuTaiNoticeUpdate = "Key_XuanWuTaiNoticeUpdate";
	/// <summary>
	/// The material keys all use a lowercase "key_MaterialInfo" stem in their values, here and in
	/// the later material regions. Each full value is still a different string, such as
	/// "key_MaterialInfo" versus "key_MaterialInfoall".
	/// </summary>
	public const string Key_Material = "key_MaterialInfo";
    public const string Key_Materialall = "key_MaterialInfoall";
	public const string Key_CountryGuarding = "Key_CountryGuarding";
	#endregion
	#region 副本通知
	public const string Key_GrandSP = "Key_GrandSP";
	#endregion
	#region 兑换金币消息
	public const string Key_MoneyExchangeSuccess = "Key_MoneyExchangeSuccess";
	#endregion
	#region VIP充值
	public const string Key_VIPRedChangeRed = "Key_VIPRedChangeRed";
	#endregion
	#region 奇骥相关
	public const string Key_WingUpgradeResult = "Key_WingUpgradeResult";
	#endregion
    #region 神星武器相关
    public const string Key_GodWeaponUpgradeResult = "Key_GodWeaponUpgradeResult";
    #endregion
    #region 材料消息
    /// <summary>
    /// Key_MaterialBuff, Key_MaterialFb and Key_MaterialFbBuy extend the same stem as
    /// "key_MaterialInfoBuff", "key_MaterialInfoFb" and "key_MaterialInfoFbBuy".
    /// </summary>
    public const string Key_MaterialBuff = "key_MaterialInfoBuff";
	public const string Key_MaterialFb = "key_MaterialInfoFb";
	public const string Key_MaterialFbBuy = "key_MaterialInfoFbBuy";
	#endregion
	#region 宠物批量删除
	/// <summary>
	/// The value of Key_PetBatchDelete is "HideParentUIPetModel", which shares no text with the
	/// field name.
	/// </summary>
	public const string Key_PetBatchDelete = "HideParentUIPetModel";
    #endregion 宠物批量删除
    #region 材料数量
    public const string Key_MaterialNum = "key_MaterialInfoNum";
	#endregion
	#region 奇骥红点请求
	public const string Key_WingRedPoint = "Key_WingRedPoint";
	#endregion
	#region 武器红点请求
	public const string Key_WeaponRedPoint = "Key_WeaponRedPoint";
    #endregion
    #region 聊天出战宠物宠物信息
    public const string Key_ChatPetTips = "Key_ChatPetTips";
    #endregion
    #region 同步Npc
    /// <summary>
    /// Key_SyncNpc and Key_SyncNpcLife are distinct, and both are separate from Key_NPCBloodChange,
    /// so each reaches only its own listeners.
    /// </summary>
    public const string Key_SyncNpc = "Key_SyncNpc";
    public const string Key_SyncNpcLife = "Key_SyncNpcLife";
    #endregion
    #region 同步玩家至此结束
    public const string Key_SyncPlayerEnd = "Key_SyncPlayerEnd";
    #endregion
    #region 嘉年华任务数据
    public const string Key_CarnivalTaskProgessChanged = "Key_CarnivalTaskProgessChanged";
    #endregion
    #region 嘉年华阶段奖励领取状态
    public const string Key_CarnivalStepRewardStateChanged = "Key_CarnivalStepRewardStateChanged";
    #endregion
    #region 嘉年华主界面红点提示
    public const string Key_CarnivalMainRedTips = "Key_CarnivalMainRedTips";
    #endregion
    #region 嘉年华后台请求数据
    public const string Key_BranchData = "Key_BranchData";
    #endregion
    #region 飞行道具播放完毕
    public const string Key_FlyBookOver = "Key_FlyBookOver";
    #endregion

    #region 玩家Profile同步
    /// <summary>
    /// This key uses a "ProfileMsg_" prefix in both name and value.
    /// </summary>
    public const string ProfileMsg_UpdateCustomTitle = "ProfileMsg_UpdateCustomTitle";
    #endregion

    public const string Key_HudTitleImgLoadOver = "Key_HudTitleImgLoadOver";
	#region 提升战力卷
	public const string Key_MakePointItemIdForUse = "Key_MakePointItemIdForUse";
    #endregion
    /// <summary>
    /// 充值界面同步vip奖励已领取信息
    /// </summary>
    public const string Key_RechargeWealTipChange = "Key_RechargeWealTipChange";//vip奖励已领取信息
    public const string Key_SystemRedTips = "Key_SystemRedTips";
    /// <summary>
    /// 伤害榜同步的数据已经装置到列表，请刷新界面
    /// </summary>
    public const string Key_RefreshBossDamageRankUI = "Key_RefreshBossDamageRankUI";
    /// <summary>
    /// 开服第30天才会开放的数据同步
    /// </summary>
    public const string Key_OpenSystem = "Key_OpenSystem";

    /// <summary>
    /// 装置发生更改刷新目标奖励界面
    /// </summary>
    public const string Key_TargetReward = "Key_TargetReward";
    /// <summary>
    /// 角色炼化同步玩家炼化装置 发送提示
    /// </summary>
    public const string Key_RoleRefineTipsNotice = "Key_RoleRefineTipsNotice";
    /// <summary>
    /// 刷新上周福利数据
    /// </summary>
    public const string Key_RefreshRankWealTips = "Key_RefreshRankWealTips";
    public const string Key_GameGuessInfo = "Key_GameGuessInfo";
    /// <summary>
    /// 当答题之后收到的数据
    /// </summary>
    public const string Key_GameGuessAnswer = "Key_GameGuessAnswer";
    /// <summary>
    /// 当领取收任务宝箱之后发送的消息
    /// </summary>
    public const string Key_GameGuessBoxAward = "Key_GameGuessBoxAward";
    /// <summary>
    /// 当请求排名数据之后返回过来的排名数据消息
    /// </summary>
    public const string Key_GameGuessRankInfo = "Key_GameGuessRankInfo";
    /// <summary>
    /// 当请求宝石快速升级之后返回的价格
    /// </summary>
    public const string Key_GemQuickUpgradePrice = "Key_GemQuickUpgradePrice";

    /// <summary>
    /// 推送玩家受到npc的伤害
    /// </summary>
    public const string Key_NpcHurtMainPlayer = "Key_NpcHurtMainPlayer";
    /// <summary>
    /// 请求下一阶段的装置洗炼属性数值
    /// </summary>
    public const string Key_GodEquipmentRollId = "Key_GodEquipmentRollId";
    /// <summary>
    /// 装置升阶数据已经返回
    /// </summary>
    public const string Key_GodEquipmentUpgradeResult = "Key_GodEquipmentUpgradeResult";
    /// <summary>
    /// 当请求装置洗炼时显示的消息推送，洗炼属性显示
    /// </summary>
    public const string Key_GodEquipmentNoticeTips = "Key_GodEquipmentNoticeTips";
    /// <summary>
    /// 当端午七日签到领取成功
    /// </summary>
    public const string Key_SkytowerGetReward = "Key_SkytowerGetReward";
    /// <summary>
    /// 推送结婚系统已经被请求洗炼后的数值，此时需要显示到tips中去
    /// </summary>
    public const string Key_CoupleRingNoticeTips = "Key_CoupleRingNoticeTips";

    /// <summary>
    /// 当神兽升阶数据已经返回
    /// </summary>
    public const string Key_GodRideUpgradeResult = "Key_GodRideUpgradeResult";
    /// <summary>
    /// 当请求神兽洗炼时显示的消息推送，洗炼属性显示
    /// </summary>
    public const string Key_GodRideNoticeTips = "Key_GodRideNoticeTips";

    /// <summary>
    /// Key_ApplyAwardResult and Key_ApplyTreasureRecordList each carry their own value. They are
    /// separate from the Key_GoldSilverTower... keys further down.
    /// </summary>
    public const string Key_ApplyAwardResult = "Key_ApplyAwardResult";
    public const string Key_ApplyTreasureRecordList = "Key_ApplyTreasureRecordList";

    /// <summary>
    /// 收到消息刷新单笔充值
    /// </summary>
    public const string Key_SingleRechargeRefresh = "Key_SingleRechargeRefresh";

    /// <summary>
    /// 开始下载分包资源
    /// </summary>
    public const string Key_SubPackageDownloadBegin = "Key_SubPackageDownloadBegin";
    /// <summary>
    /// 分包资源下载完成
    /// </summary>
    public const string Key_SubPackageDownloadOver = "Key_SubPackageDownloadOver";

    public const string Key_DisplayChangeJobMainIcon = "Key_DisplayChangeJobMainIcon";

    /// <summary>
    /// The callback keys from here through Key_TurnTableGetAwardCallBack each carry their own
    /// value. Names are used exactly as written, including "CallBack" versus "Callback".
    /// </summary>
    public const string Key_DoFundCallback = "Key_DoFundCallback";
    public const string Key_GetProfitCallback = "Key_GetProfitCallback";
    public const string Key_GetFreeVipRewardCallback = "Key_GetFreeVipRewardCallback";
    public const string Key_TurnTableDrawCallBack = "Key_TurnTableDrawCallBack";

    public const string Key_TurnTableGetTicketCallBack = "Key_TurnTableGetTicketCallBack";

    public const string Key_TurnTableGetAwardCallBack = "Key_TurnTableGetAwardCallBack";

    public const string Key_UpdateSuitRuneAttrib = "Key_UpdateSuitRuneAttrib";

    public const string Key_GoldSilverTowerApplyAwardId = "Key_GoldSilverTowerApplyAwardId";
    public const string Key_GoldSilverTowerRecordList = "Key_GoldSilverTowerRecordList";
    public const string Key_GoldSilverTowerNoticePrize = "Key_GoldSilverTowerNoticePrize";

    public const string Key_WordCollectDataRefresh = "Key_WordCollectDataRefresh";

    /// <summary>
    /// Each pet flag operation, whether activate, weapon upgrade, deactivate, grade up or combine,
    /// has its own value. A listener has to register for each one it handles.
    /// </summary>
    public const string Key_PetFlagActive = "Key_PetFlagActive";
    public const string Key_PetFlagWeaponUpgrade = "Key_PetFlagWeaponUpgrade";

    public const string Key_PetFlagUnActive = "Key_PetFlagUnActive";
    public const string Key_PetFlagUpGrade = "Key_PetFlagUpGrade";

    public const string Key_PetFlagCombine = "Key_PetFlagCombine";

    //天命经脉长度或是系列字段改变，刷新天命界面系列
    public const string Key_MeridianRefreshSeries = "Key_MeridianRefreshSeries";
    //天命经脉更改地心，如果是运气不好洗到一样的不需要发送消息,刷新界面
    public const string Key_MeridianRefreshBook = "Key_MeridianRefreshBook";
    //天命经脉更改地心 刷新Tips界面
    public const string Key_MeridianRefreshTips = "Key_MeridianRefreshTips";

    public const string Key_AuthSuccess = "Key_AuthSuccess";

    /// <summary>
    /// 同步武林秘籍的数据
    /// </summary>
    public const string Key_WulinRefreshData = "Key_WulinRefreshData";
    /// <summary>
    /// 武林秘籍上周奖励
    /// </summary>
    public const string Key_RefreshWulinWealTips = "Key_RefreshWulinWealTips";

    /// <summary>
    /// 百里寻宝数据刷新
    /// </summary>
    public const string Key_ActTreasureRefreshData = "Key_ActTreasureRefreshData";
    /// <summary>
    /// 红点与向下方向数据
    /// </summary>
    public const string Key_RefreshActTreasureTips = "Key_RefreshActTreasureTips";

    /// <summary>
    /// 怒气变身按钮红点提示刷新
    /// </summary>
    public const string Key_RefreshAngerTransformTips = "Key_RefreshAngerTransformTips";

    #region 秘宫寻宝
    /// <summary>
    /// Names and values are used as written. The first two keys spell "XuBao" and the last three
    /// spell "XunBao", so the literal text differs between them.
    /// </summary>
    public const string Key_ActMiGongXuBaoRefreshData = "Key_ActMiGongXuBaoRefreshData";
    public const string Key_ActMiGongXuBaoReward = "Key_ActMiGongXuBaoReward";
    /// <summary>
    /// The extra spaces before the equals sign only align the source; they do not change the value.
    /// </summary>
    public const string Key_ActMiGongXunBaoStep   = "Key_ActMiGongXunBaoStep";
    public const string Key_ActMiGongXunBaoContents = "Key_ActMiGongXunBaoContents";
    public const string Key_ActMiGongXunBaoTips   = "Key_ActMiGongXunBaoTips";
    #endregion

    #region 砸金蛋 临时活动
    public const string Key_SmashEggGetInfo = "Key_SmashEggGetInfo";

    public const string Key_SmashEggGetRecordInfo = "Key_SmashEggGetRecordInfo";
    public const string Key_ActGoldenEggTips = "Key_ActGoldenEggTips";
    public const string Key_ApplySmashingEgg = "Key_ApplySmashingEgg";
    public const string Key_SmashingEggApplyGetRewards = "Key_SmashingEggApplyGetRewards";

    #endregion

    #region 帮派
    /// <summary>
    /// All family keys here use a "FamilyMsg_" prefix in their values. They are separate from the
    /// "Key_TongMsg_" keys in the earlier gang region.
    /// </summary>
    public const string FamilyMsg_NewFamily = "FamilyMsg_NewFamily";
    public const string FamilyMsg_RefreshMainPage = "FamilyMsg_RefreshMainPage";
    public const string FamilyMsg_NotifyInvited = "FamilyMsg_NotifyInvited";
    public const string FamilyMsg_NotifyApplication = "FamilyMsg_NotifyApplication";
    public const string FamilyMsg_ShowFamilyList = "FamilyMsg_ShowFamilyList";
    public const string FamilyMsg_ShowApplications = "FamilyMsg_ShowApplications";
    public const string FamilyMsg_ShowInvitedList = "FamilyMsg_ShowInvitedList";
    public const string FamilyMsg_PublishAnnounce = "FamilyMsg_PublishAnnounce";
    public const string FamilyMsg_ShowHistory = "FamilyMsg_ShowHistory";
    public const string FamilyMsg_RemoveMember = "FamilyMsg_RemoveMember";
    public const string FamilyMsg_FamilyDataChange = "FamilyMsg_FamilyDataChange";
    public const string FamilyMsg_MoveFamilyCaptain = "FamilyMsg_MoveFamilyCaptain";
    public const string FamilyMsg_AcceptAllApplication = "FamilyMsg_AcceptAllApplication";
    public const string FamilyMsg_RefuseAllApplication = "FamilyMsg_RefuseAllApplication";
    public const string FamilyMsg_SendFamilyMail = "FamilyMsg_SendFamilyMail";
    public const string FamilyMsg_ShowDonateInfo = "FamilyMsg_ShowDonateInfo";
    public const string FamilyMsg_Donate = "FamilyMsg_Donate";
    public const string FamilyMsg_NotifyDonateCount = "FamilyMsg_NotifyDonateCount";
    public const string FamilyMsg_QuitFamily = "FamilyMsg_QuitFamily";
    public const string FamilyMsg_ShowLordInfo = "FamilyMsg_ShowLordInfo";
    public const string FamilyMsg_BuildSuccess = "FamilyMsg_BuildSuccess";
    public const string FamilyMsg_ShowCultivateInfo = "FamilyMsg_ShowCultivateInfo";
    public const string FamilyMsg_CultivateSucc = "FamilyMsg_CultivateSucc";
    /// <summary>
    /// This name and its value use "FamilyMag_" as written, not "FamilyMsg_".
    /// </summary>
    public const string FamilyMag_UpdateCultivateSkillItem = "FamilyMag_UpdateCultivateSkillItem";
    public const string FamilyMsg_CultivateNotice = "FamilyMsg_CultivateNotice";
    public const string FamilyMsg_OpenSinglePage = "FamilyMsg_OpenSinglePage";
    public const string FamilyMsg_EditGroupMember = "FamilyMsg_EditGroupMember";
    public const string FamilyMsg_UpgradeBuildNotice = "FamilyMsg_UpgradeBuildNotice";
    public const string FamilyMsg_ShowFamilyBattleCity = "FamilyMsg_ShowFamilyBattleCity";
    public const string FamilyMsg_FamilyCompeteResult = "FamilyMsg_FamilyCompeteResult";
    public const string FamilyMsg_FamilyBattleActivityTime = "FamilyMsg_FamilyBattleActivityTime";
    public const string FamilyMsg_FamilyBattleProgress = "FamilyMsg_FamilyBattleProgress";
    public const string FamilyMsg_CanGetBankBouns = "FamilyMsg_CanGetBankBouns";
    public const string FamilyMsg_MsgBox_QuitFamily = "FamilyMsg_MsgBox_QuitFamily";
    public const string FamilyMsg_MsgBox_DissloveFamily = "FamilyMsg_MsgBox_DissloveFamily";
    public const string FamilyMsg_MsgBox_DissmissGroupLeader = "FamilyMsg_MsgBox_DissmissGroupLeader";
    /// <summary>
    /// The field is named FamilyMsg_MsgBox_ExpelGroupMember, but its value is
    /// "FamilyMsg_MsgBox_DissmissGroupMember".
    /// </summary>
    public const string FamilyMsg_MsgBox_ExpelGroupMember = "FamilyMsg_MsgBox_DissmissGroupMember";
    public const string FamilyMsg_MsgBox_DissmissViceCaptain = "FamilyMsg_MsgBox_DissmissViceCaptain";
    #endregion


    #region 交易行消息
    /// <summary>
    /// Each trading-house query or action has its own key, from the seller's own listings through
    /// buying, revoking, favorites and search history.
    /// </summary>
    public const string Key_ExchangeQuerySelfCommodities = "Key_ExchangeQuerySelfCommodities";
    public const string Key_ExchangeQueryPublishCommodityInfo = "Key_ExchangeQueryPublishCommodityInfo";
    public const string Key_ExchangeQuerySelfFavorite = "Key_ExchangeQuerySelfFavorite";
    public const string Key_ExchangeQueryCommodities = "Key_ExchangeQueryCommodities";
    public const string Key_ExchangeQueryCommodity = "Key_ExchangeQueryCommodity";
    public const string Key_ExchangeFavoriteOperation = "Key_ExchangeFavoriteOperation";
    public const string Key_ExchangePublishCommodity = "Key_ExchangePublishCommodity";
    public const string Key_ExchangeRevokeCommodity = "Key_ExchangeRevokeCommodity";
    public const string Key_ExchangeBuyCommodity = "Key_ExchangeBuyCommodity";
    public const string Key_ExchangeCallBuyTips = "Key_ExchangeCallBuyTips";
    public const string Key_ExchangeQuerySelfTransactions = "Key_ExchangeQuerySelfTransactions";
    public const string Key_ExchangeUpdateSearchHistoryList = "Key_ExchangeUpdateSearchHistoryList";
    #endregion

    #region IBShopMsg

    /// <summary>
    /// These keys use an "IBShopMsg_" prefix and are separate from the Key_UIIBSHOP_ keys near the
    /// top.
    /// </summary>
    public const string IBShopMsg_GetWareItemData = "IBShopMsg_GetWareItemData";
    public const string IBShopMsg_OnServerWareData = "IBShopMsg_OnServerWareData";
    public const string IBShopMsg_OnGetServerWareData = "IBShopMsg_OnGetServerWareData";
    #endregion

    #region 关系人消息
    /// <summary>
    /// These relationship keys are static readonly, not const. Their values are read from this
    /// class at run time instead of being copied into callers. They therefore cannot serve as
    /// switch case labels, attribute arguments or default parameter values. The value of
    /// RelationNotify ends in "RequestAddFriend", not in its field name.
    /// </summary>
    public static readonly string RelationNotify = "RelationMessages.RequestAddFriend";
    public static readonly string DelRelation = "RelationMessages.DelRelation";
    public static readonly string AddRelation = "RelationMessages.AddRelation";
    /// <summary>
    /// Every relationship value shares the "RelationMessages." prefix. Each full string is still
    /// distinct, such as "RelationMessages.UpdateRelation" versus "RelationMessages.NewRelation".
    /// </summary>
    public static readonly string UpdateRelation = "RelationMessages.UpdateRelation";
    public static readonly string FindFriendResult = "RelationMessages.FindFriendResult";
    public static readonly string FriendRecommends = "RelationMessages.FriendRecommends";
    public static readonly string NotifyOnline = "RelationMessages.NotifyOnline";
    public static readonly string NoneFriendApplications = "RelationMessages.NoneFriendApplications";
    public static readonly string NotifyChatTips = "RelationMessages.NotifyChatTips";
    public static readonly string UpdateRecentContacts = "RelationMessages.UpdateRecentContacts";
    public static readonly string PrivateChatNumChange = "RelationMessages.PrivateChatNumChange";
    public static readonly string NewRelation = "RelationMessages.NewRelation";
    #endregion
}
