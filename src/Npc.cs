/*
 * Holds one game character's client-side state (identity, stats, combat states, appearance parts,
 * ride and fly modes) and drives it once per physics tick through FixedUpdate. Commands come in
 * two ways. SendCommand queues one per tick and ProcessNetCommand applies one at once.
 * ProcessCommand turns the queued command into a Do* call that sets doing, and ProcessDoing then
 * calls the matching On* handler each tick until the timer in mFrames runs out and the character
 * stands again. isProcessAI decides which queued commands may interrupt the current action.
 * Visuals go through an optional Actor: while none exists, position and direction are kept in
 * mActorPos and mActorDirc, and LoadModel applies them once an actor is created.
 */
using System;
using System.Collections.Generic;
using Networking;
using UnityEngine;

public class Npc : IPoolObjectInterface
{
	/// <summary>
	/// Set by Init, which also caches its decimal text in idString; ClearAllData resets both to 0
	/// and an empty string.
	/// </summary>
	public uint id 
	{
		get;
		private set;
	}
    public string idString
    {
        get;
        private set;
    }

	/// <summary>
	/// Template id given to Init. LoadModel treats 65534 and 65535 as player-style actors built
	/// from factionId rather than from templateData.
	/// </summary>
	public int tempID 
	{
		get;
		private set;
	}
    /// <summary>
    /// Also drives job and sex: job maps 0 to the Job value 1, and sex is looked up from it through
    /// ItemSetting.GetSexByFaction.
    /// </summary>
    public int factionId 
	{
		get;
		private set;
	}

	/// <summary>
	/// Created once in the constructor and re-initialised with the id by Init; IsBoss counts any
	/// gold type above 0 as a boss.
	/// </summary>
	public NpcGold npcGold
	{
		get;
		private set;
	}


	public NpcFeature npcFeature
	{
		get;
		private set;
	}

	/// <summary>
	/// Gets or sets 现在的状态
	/// </summary>
	/// <value>The doing.</value>
	public NPC_DOING doing
	{
		// Normally changed through SetDoing, which also ends animations and plays kill or revive
		// on the actor. OnSkill_Frames and SetDoAnim assign it directly and skip those side
		// effects. ProcessDoing dispatches on this value every tick.
		get;
		set;
	}

	/// <summary>
	/// Gets or sets 状态请求
	/// </summary>
	/// <value>The command.</value>
	public NPC_COMMAND commond;

	/// <summary>
	/// Gets or sets 骑乘信息
	/// </summary>
	/// <value>The rideMode.</value>
	private NPC_MultiRideData mMultiRideData;

    /// <summary>
    /// 是否是客户端生成
    /// </summary>
	public bool isClientOnly
	{
		get;
		set;
	}

	/// <summary>
	/// current nps kind
	/// </summary>
	public NpcKind kind
	{
		get;
		set;
	}

    /// <summary>
    /// 系别
    /// </summary>
    public SERIES_TYPE series;

	/// <summary>
	/// 当前所在地图
	/// </summary>
	public int mapId;

	/// <summary>
	/// Gets or sets the current camp.
	/// PVP阵营, 非战斗阵营, 用来区分npc的友好性
	/// PVE阵营,战斗阵营
	/// </summary>
	/// <value>The current camp.</value>
	public int currentCamp
	{
		// Changed through SetCurrentCamp, which refreshes the name title only when the value
		// actually differs.
		get;
		set;
	}

	public int curAllianceCamp
	{
		get;
		private set;
	}

	/// <summary>
	/// Derived from factionId on every read. The setter discards the value, so sex only changes
	/// when factionId does.
	/// </summary>
	public int sex
	{
		get
		{
            return ItemSetting.GetSexByFaction(this.factionId);
		}
		set
		{
		}
	}


	public int nSeries
	{
		get
		{
			return (int)this.series;
		}
	}

	public int nCamp
	{
		get
		{
			return this.camp;
		}
	}

	/// <summary>
	/// Gets or sets 修炼状态
	/// </summary>
	public int nPetId
	{
		get { return _nPetId; }
		set { _nPetId = value; }
	}
	private int _nPetId = -1;

	/// <summary>
	/// True only when a template is loaded and either its nNoBoss is 1 or npcGold reports a gold
	/// type above 0. Before Load has set templateData it reads false whatever the gold type, and
	/// the setter ignores writes.
	/// </summary>
	public bool IsBoss
	{
		get
		{
			return this.templateData != null && ( this.templateData.nNoBoss == 1
                || this.npcGold.GetGoldType() > 0);
		}
		private set
		{
		}
	}


    /// <summary>
    /// Like IsHideBlood below, reads the template flag and falls back to false while templateData
    /// is null.
    /// </summary>
    public bool IsHideName
    {
        get
        {
            return this.templateData != null && this.templateData.bIsHideName;
        }
    }

    public bool IsHideBlood
    {
        get
        {
            return this.templateData != null && this.templateData.bIsHideBlood;
        }
    }
	
	/// <summary>
	/// Plain camp value set by SetCamp and exposed again through nCamp. It is separate from
	/// currentCamp, which SetCurrentCamp uses to decide when to refresh the title.
	/// </summary>
	public int camp{ get; set; }

	/// <summary>
	/// 新模型({ClientMesh})
	/// </summary>
    public string name
    {
		get;
		set;
    }
	
	/// <summary>
	/// Part-to-mesh-name cache. checkDefaultMeshInfo fills parts 1 to 10 with the part's enum name
	/// before SetRoleMeshAndCacheMeshInfo records a real mesh name.
	/// </summary>
	public Dictionary<ePlayerActorEquipPart,string> mMeshInfo = new Dictionary<ePlayerActorEquipPart, string>();

    /// <summary>
    /// title for an actor
    /// </summary>
    public string title
    {
		get;
		set;
    }

	/// <summary>
	/// change to type
	/// </summary>
	public NpcTemplate changeTypeBackup
	{
		// Template of the current transformation. ProcessFeature re-applies it while
		// changeNpcNeedInit is set, and DoSkill takes its res as the control data key for a
		// transformed player. ChangeFeatureState stores null here when the new feature has no
		// template.
		get;
		set;
	}
	
	/// <summary>
	/// change type auto init for ai and model when set to zero.
	/// </summary>
	public bool changeNpcNeedInit{ get; set; }

	/// <summary>
	/// change feature count to force clear avatar and init new.
	/// </summary>
	public int changeFeatureCount{ get; set; }
	
	/// <summary>
	/// Gets or sets the name of the resource.
	/// </summary>
	/// <value>The name of the resource.</value>
    public string resName
    {
		get;
		set;
    }

	public string skillParam
	{
		get;
        set;
	}

	/// <summary>
	/// Casts factionId to Job, except that a factionId of 0 becomes 1. The setter does nothing, so
	/// the value always follows factionId.
	/// </summary>
	public Job job
    {
		get
        { 
            if(this.factionId!=0)
                return (Job)this.factionId;
            else
            {
                return (Job)( this.factionId + 1);
            }
        }
        set
        {
        }
    }
	
	/// <summary>
    /// Gets or sets 当前正在发放的技能
    /// 玩家在技能发放过程中，换技能不会中断剧情，只会显示UI的变化，而玩家缓存此技能表现当前powner的技能表现
    /// </summary>
    public int activeSkillId
    {
		// Set by SetActiveSkill from commands. WaitForFrame clears it to 0 whenever any action
		// timer completes, so handlers that call GetActiveSkill afterwards get null and treat the
		// skill as ended.
		get;
		set;
    }
	
	/// <summary>
	/// Gets or sets 当前正在发放的状态技能
	/// </summary>
    public int activeAuraId
    {
        // While positive, ProcessState recasts this aura each time the game clock passes one of
        // its 500 ms marks.
        get;
        set;
    }

	// The 500 ms mark on which ProcessState last cast the aura.
	int auraMark;
	
	int _level = 0;
    /// <summary>
    /// IsFreshPlayer treats players below 20 as new, and DomainChangeself falls back to this level
    /// when none is given.
    /// </summary>
    public int level
    {
        get
        {
            return this._level;
        }
        set
        {
            this._level = value;
        }
    }
	
	/// <summary>
    /// Gets or sets a value indicating 当前组队队长
    /// </summary>
	public enumPLAYER_TEAM_STATE teamState
    {
		get;
		set;
    }

    /// <summary>
    /// 所属队伍号(-1和0表示无队伍)
    /// </summary>
	public int teamId;

    /// <summary>
    /// Gets or sets 技能列表
    /// </summary>
    public NpcSkill skillList
	{
        // Created in the constructor with a back reference to this npc. ClearAllData resets it in
        // place rather than replacing it.
        get;
        private set;
    }
	

	/// <summary>
	/// May be null; ClearAllData resets it only when present.
	/// </summary>
	public SkillDataTransmit mTransmit;

    /// <summary>
    /// 生命值
    /// </summary>
    public long lifeMax;				// 生命上限基础值
	public int lifeMaxAddP;			// 生命上限加成比率
	/// <summary>
	/// ChangeLifeMax keeps this as lifeMax plus its percent bonus plus flat additions.
	/// DomainChangeself overwrites it with a template value while transformed and restores lifeMax
	/// on revert.
	/// </summary>
	public long currentLifeMax;		// 当前状态下的生命上限计算结果
	private long _currentLife;		// 当前生命值
	public long currentLife 
	{
		get{ return _currentLife;} 
		set
		{
            // Example: assigning -20 stores 0. The broadcast runs on every assignment, even when
            // the value is unchanged.
            _currentLife=value;
			// 验证数据，不允许血量为负数
			if (_currentLife < 0)
				_currentLife = 0;
            // 同步血量变化情况
            // The broadcast goes out after the new value is stored, so listeners see the new
            // life.
            Messenger<Npc>.Broadcast("Key_NPCBloodChange", this);
		} 
	}


	public int lifeReplenish;		// 生命恢复
	public int currentLifeReplenish; // 当前状态下的生命恢复计算结果
	/// <summary>
	/// Starts at 100, and ClearAllData restores 100 rather than 0 like the neighbouring fields.
	/// </summary>
	public int currentLifeReplenishPercent = 100; // 当前状态下的生命百分比恢复计算结果

	/// <summary>
    /// 内力
    /// </summary>
	public int manaMax;				// 内力上限基础值
	public int manaMaxAddP;			// 内力上限加成比率
	public int currentManaMax;		// 当前状态下的内力上限计算结果
	public int currentMana;			// 当前内力值
	public int manaReplenish;		// 内力回复
	public int currentManaReplenish;// 当前状态下的内力恢复计算结果
	
	/// <summary>
    /// 体力
    /// </summary>
	public int staminaMax;			// 体力上限基础值
	public int staminaMaxAddP;		// 体力上限加成比率
	public int currentStaminaMax;	// 当前状态下的体力上限计算结果
	public int currentStamina;		// 当前体力值
	public int staminaReplenish;	// 体力恢复
	public int currentStaminaReplenish; // 当前状态下的体力恢复计算结果
	
	/// <summary>
    /// 移动速度
    /// </summary>
	public int runSpeed;			// 速度基础值
	public int runSpeedBaseAddtion;	// 速度加成基础值
	public int runSpeedAddP;		// 速度加成基础值：百分比变化
	/// <summary>
	/// Kept as a running total and divided by 10 when ChangeRunSpeed folds it into currentRunSpeed,
	/// so a total of 50 contributes 5.
	/// </summary>
	public int runSpeedAddV;		// 速度加成基础值：数值变化
	/// <summary>
	/// Value last passed to SetMoveSpeed. The actor may receive a lower value when
	/// currentMaxRunSpeed caps it.
	/// </summary>
	public int currentRunSpeed;		// 当前状态下的速度计算结果
	/// <summary>
	/// Cap used only by SetMoveSpeed and only while positive. DoRunAttack and DoRushAttack set it
	/// to the active skill's value1.
	/// </summary>
	public int currentMaxRunSpeed;	// 当前状态下的最大速度
	


    /// <summary>
    /// These four start as magic_invalid with zero values, and ClearAllData resets them in place
    /// instead of allocating new ones.
    /// </summary>
    public MagicAttrib physicsDamage = new MagicAttrib(MAGIC_ATTRIB.magic_invalid, 0, 0, 0);		//物理伤害
	public MagicAttrib physicsMagic = new MagicAttrib(MAGIC_ATTRIB.magic_invalid, 0, 0, 0);			//物理伤害转魔法伤害
	public MagicAttrib magicDamage = new MagicAttrib(MAGIC_ATTRIB.magic_invalid, 0, 0, 0);			//魔法伤害
	public MagicAttrib magicPhysicsDamage = new MagicAttrib(MAGIC_ATTRIB.magic_invalid, 0, 0, 0);	//魔法伤害转物理伤害

	public int PKValue;				// PK值
	public int currentLifeStolen;	// 当前状态下的生命偷取计算结果
	
	/// <summary>
	/// Gate for ProcessCommand. When true, any queued command runs. When false, only death, revive,
	/// sit and a few jump or fly continuations do. ProcessCommand sets it back to true whenever
	/// doing is do_stand.
	/// </summary>
	public bool isProcessAI = true;	

	/// <summary>
	/// The owner identifier.
	/// 主人ID，与主人同组接收chatFlag=3的聊天消息
	/// </summary>
	public int ownerId;

	/// <summary>
	/// The total frame.
	/// 一次动作总时间帧数=总秒数/(1.0f/60)=总帧数/60,
	/// </summary>
	public float totalFrame = 0f;

	/// <summary>
	/// The reach frame hit scale.
	/// 到达hit点的最小帧数百分比
	/// </summary>
	public float reachFrameHitScale = 0f;

	/// <summary>
	/// The reach frame idle scale.
	/// 到达idle点的最小帧数百分比
	/// </summary>
	public float reachFrameIdleScale = 0f;

	/// <summary>
	/// The frame hit.
	/// 动作帧下属性，记录动作技能所在的帧
	/// </summary>
	public float FrameHit = 0f;

	/// <summary>
	/// The sync signal.
	/// 强制同步信号计时器
	/// - 0 不同步强制信号
	/// - !0 强制信号触发时间
	/// </summary> 
	public float syncSignal = 0f;

	/// <summary>
	/// The dest position x.
	/// 目标位置, 当强制同步发生时，用来限制服务器的错误强制同步位置
	/// - 0 不需要检查强制信号
	/// - 大于0 目标位置的真X坐标
	/// </summary>
	public float destPosX = 0f;
	

	/// <summary>
	/// The dest position x.
	/// 目标位置, 当强制同步发生时，用来限制服务器的错误强制同步位置
	/// - 0 不需要检查强制信号
	/// - 大于0 目标位置的真Y坐标
	/// </summary>
	public float destPosY = 0f;
	
	/// <summary>
	/// Destination DoFlyUp uses for npcs other than the local player, keeping the current height.
	/// Unlike destPosX, MoveTo never writes it.
	/// </summary>
	public float destFlyPosX = 0f;
	public float destFlyPosY = 0f;


	/// <summary>
    /// 当前技能
    /// </summary>
    public CMD_PARAM curParam;

	/// <summary>
    /// 是否防守模式,组队时进入防守状态
    /// </summary>
	public int fightMode;

	/// <summary>
	/// Changed through SetFightModeType, which broadcasts Key_RefreshFightMode for the main player
	/// only when the value changes.
	/// </summary>
	public FightModeType fightModeType = FightModeType.Unknown;

	/// <summary>
    /// 动作ｄｏａｎｉｍ时的帧限制
    /// 在ｓｋｉｌｌ状态或者ｍａｇｉｃ状态下，执行完相应的帧后，ｄｏｉｎｇ状态归结为ｄｏ＿ｓｔａｎｄ状态
    /// </summary>
	public int doAnimFrame;
	
	/// <summary>
    /// 不参与血量计算的攻击
    /// </summary>
	public bool probidSkill
	{
		get;
		set;
	}
	/// <summary>
	/// Keyed by effect id. ProcessState counts down leftTime for nodes not marked passive, restarts
	/// the effect when it has stopped, and removes the node once the time reaches 0.
	/// </summary>
	public Dictionary<int,StateGraphicsNode> dicStateGraphics = new Dictionary<int,StateGraphicsNode>();
	/// <summary>
	/// Keyed by skill id. Each node keeps the MagicAttrib list applied by SetStateSkillEffect, so
	/// RemoveStateSkillEffect can reverse exactly those values later.
	/// </summary>
	public Dictionary<int,StateNode> dicStates = new Dictionary<int,StateNode>();
	/// <summary>
	/// True when the running anim was started as a trigger. DoAnim and EndAnim switch off only bool
	/// anims, so trigger anims are left to reset themselves.
	/// </summary>
	public bool doAnimTrigger = false;

    /// <summary>
    /// 基础数据类
    /// </summary>
	public NpcTemplate templateData
	{
		get;
		private set;
	}
	public KNPC_IGNORERESIST ignoreResist;

	public KNPC_AMPLIFYDAMAGE amplifyDamage;
	public KNPC_ADDEDWITHENEMY addedWithEnemy = new KNPC_ADDEDWITHENEMY();

	/// <summary>
	/// Five entries, each created in the constructor so ClearAllData can reset them without null
	/// checks.
	/// </summary>
	public KNPC_DEADLYSTRIKE[] deadlyStrike = new KNPC_DEADLYSTRIKE[5];

	public int attackSpeed;
	public int currentAttackSpeed;
	public int attackRating;
	public int attackRatingAddP;
	public int currentAttackRating;
	public int defend;
	public int defendAddP;
	public int currentDefend;
	public int currentIgnoreDefense;
	public int currentIgnoreDefensePercent;

    //-----------------------------------------------------------------
    // GM此脚本种对应的属性   
    //-----------------------------------------------------------------
    public NpcAttribGroupState[] arrStates = new NpcAttribGroupState[(int)NPC_STATE.emSTATE_NUM];
    /// <summary>
    /// Sized by DAMAGE_TYPE.damage_num and indexed by the type value in the resist accessors;
    /// arrStates above is sized and indexed the same way by NPC_STATE.
    /// </summary>
    public NpcAttribGroupDamage[] arrDamages = new NpcAttribGroupDamage[(int)DAMAGE_TYPE.damage_num];
    /// <summary>
    /// These act as counters rather than flags: CheckCanMove, IsCanUse, IsCanSkill and CheckJump
    /// treat any value above 0 as forbidden.
    /// </summary>
    public int forbitMove;
    public int forbitSkill;
    public int forbitUse;
    public int forbitJump;
    public int forbitRide;
    public int enableFly;

    public int pkFlag;

    /// <summary>
    /// 附加物理伤害
    /// </summary>
	public int currentAddPhysicsDamage;
	public int addPhysicsDamage;

    /// <summary>
    /// 伤害算法需要用到的内容
    /// </summary>
    public int weaponBaseDamageTrim;
	
	/// <summary>
	/// 表情值改變時会带出战斗信息
	/// </summary>
	public NpcFightState fightState;
	/// <summary>
	/// Displayed combat state of non-players. UpdateFightState keeps it at fight until
	/// fightStateTimer passes, while fightState only carries a request for the current tick.
	/// </summary>
	public NpcFightState curFightState;
    public float fightStateTimer;

    /// <summary>
    /// 活动技能
    /// </summary>
    public int skillParam1;
    public int skillParam2;
    public int tempStateSkillId;
    /// <summary>
    /// Seconds elapsed in the current run attack, rush attack or move attack. DoRunAttack,
    /// DoRushAttack and DoMoveAndAttack reset it to 0.
    /// </summary>
    public float currentMeleeTime;
    public int currentMeleeSkill;

    /// <summary>
    /// 能力称号
    /// </summary>
    public int honorLevel;
    /// <summary>
    /// 显示在头上的数据
    /// </summary>
	public TitleSetting.TitleLevelAttr hudTitleData;

	/// <summary>
	/// need to sync client change to server.
	/// </summary>
	public bool needSyncFlyMode = false;

	/// <summary>
    /// ｎｏｄｅ的状态
    /// ９　＝　飘行
    /// １　＝　大地
    /// ０　＝　水面
    /// </summary>
	private int nMoveArea_;

	/// <summary>
	/// While true, ProcessMoveMode leaves a pending fly sync untouched and issues no fly commands.
	/// </summary>
	public bool playerInFlyState = false;

	/// <summary>
	/// True for any move area above 0. isFlying below also counts the fly-up and fly-down
	/// transitions and a sync still pending.
	/// </summary>
	public bool isFlyMode
	{
		get
		{
			return nMoveArea_ > 0;
		}
	}

	/// <summary>
	/// IsCanSkill and CheckJump both refuse while this is true, so skills and jumps are blocked
	/// during takeoff, landing and an unsynced move-area change.
	/// </summary>
	public bool isFlying
	{
		get
		{
			if (nMoveArea_ > 0 || doing == NPC_DOING.do_flyup || doing == NPC_DOING.do_flydown || needSyncFlyMode)
			{
				return true;
			}
			return false;
		}
	}

	public int nMoveArea
	{
		get
		{
			return nMoveArea_;
		}
	}
	
	public bool IsInit { get; private set;}
	/// <summary>
	/// Packed transformation request read by ProcessDomainState. -1 reverts, and any other non-zero
	/// value carries a template id in its low 16 bits and a level in its high 16 bits.
	/// </summary>
	public int nChangeSelf;					// 变形
    public bool isInDomainChangeState = false;						// 是否处于变形状态

	/// <summary>
	/// Starts true, so a new npc counts as optimized (no part updates in ProcessFeature, simulated
	/// movement in OnNoActorMoveTo) until UnOptimize runs.
	/// </summary>
	private bool mIsOptimize = true;

	/// <summary>
	/// Reused scratch list for ProcessState. Keys are collected here first because a Dictionary
	/// cannot be changed while it is being enumerated.
	/// </summary>
	private List<int> mDeleteKeys = new List<int>();

	/// <summary>
	/// 对话时不转向玩家的npc
	/// </summary>
	private static HashSet<string> mDontFaceToPlayerWhenDialog = new HashSet<string> { "withprocesstagnpc" };

	private string _familyName = "";

	public uint FamilyId
	{
		get;
		set;
	}

	public uint TongId
	{
		get;
		set;
	}

	/// <summary>
	/// An empty stored name reads back as the localized G_NOFIMILY string.
	/// </summary>
	public string FamilyName
	{
		get
		{
			if (_familyName == "")
			{
				return StringsMgr.GetString("G_NOFIMILY");
			}
			return _familyName;
		}
		set
		{
			_familyName = value;
		}
	}

	public string KinTongCall
	{
		get;
		set;
	}

	/// <summary>
	/// Fills every slot of arrStates, arrDamages and deadlyStrike so later code can index them
	/// without null checks. These objects live as long as the instance, and ClearAllData only
	/// resets them.
	/// </summary>
	public Npc()
	{
		skillList = new NpcSkill(this);
		npcGold = new NpcGold();
		npcFeature = new NpcFeature();
		for (int i = 0; i < arrStates.Length; i++)
		{
			arrStates[i] = new NpcAttribGroupState();
		}
		for (int i = 0; i < arrDamages.Length; i++)
		{
			arrDamages[i] = new NpcAttribGroupDamage();
		}
		for (int i = 0; i < deadlyStrike.Length; i++)
		{
			deadlyStrike[i] = new KNPC_DEADLYSTRIKE();
		}
	}

	~Npc()
	{
	}

	public void Destroy()
	{
	}

	/// <summary>
	/// Returns the instance to its defaults for reuse. It only drops the references to mActor and
	/// mRes and does not destroy them; Deinit is the method that releases them, and it needs those
	/// references still set.
	/// </summary>
	public void ClearAllData()
	{
        mMeshInfo.Clear();
		this.id = 0;
        this.idString = "";
		this.tempID = 0;
		this.factionId = 0;

		npcFeature.ResetAll();

		npcGold.Init(0);

		doing = NPC_DOING.do_none;
		commond.ResetAll();
		
		mMultiRideData.ResetAll();
		isClientOnly = false;
		kind = NpcKind.Unknown;
		

		currentCamp = 0;
		this.camp = 0;

		series = SERIES_TYPE.series_none;
		mapId = 0;

		this.pkFlag = 0;
		
		this.fightModeType = FightModeType.Unknown;
		
		mRideMode = emRIDEMODE.RM_NULL;
		mCurRideMode = emRIDEMODE.RM_NULL;
		rideModeBak = emRIDEMODE.RM_NULL;

		bRideMagic = false;
		this._nPetId = -1;

        curAllianceCamp = 0;
		
		this.name = string.Empty;

        this.changeTypeBackup = null;
        this.changeNpcNeedInit = false;
        this.changeFeatureCount = 0;
		this.resName = string.Empty;
		this.skillParam = string.Empty;
        this.job = Job.J_Unknown;

		this.activeSkillId = 0;
		this.activeAuraId = 0;

		this._level = 0;

		this.teamState = enumPLAYER_TEAM_STATE.emPLAYER_TEAM_STATE_NONE;
		this.teamId = 0;

		this.skillList.ResetAll();
		if (this.mTransmit != null)
		{
			this.mTransmit.ResetAll();
		}

		this.lifeMax = 0;
		this.lifeMaxAddP = 0;
		this.currentLifeMax = 0;
		// Writes the backing field, so resetting the life does not broadcast Key_NPCBloodChange.
		this._currentLife = 0;
		this.lifeReplenish = 0;
		this.currentLifeReplenish = 0;
        this.currentLifeReplenishPercent = 100;

        this.manaMax = 0;
		this.manaMaxAddP = 0;
		this.currentManaMax = 0;
		this.currentMana = 0;
		this.manaReplenish = 0;
		this.currentManaReplenish = 0;

		this.staminaMax = 0;
		this.staminaMaxAddP = 0;
		this.currentStaminaMax = 0;
		this.currentStamina = 0;
		this.staminaReplenish = 0;
		this.currentStaminaReplenish = 0;

		this.runSpeed = 0;
		this.runSpeedBaseAddtion = 0;
		this.runSpeedAddP = 0;
		this.runSpeedAddV = 0;
		this.currentRunSpeed = 0;
		this.currentMaxRunSpeed = 0;

		//物理伤害
		physicsDamage.ResetAll();
		//物理伤害转魔法伤害
		physicsMagic.ResetAll();
		//魔法伤害
		magicDamage.ResetAll();
		//魔法伤害转物理伤害
		magicPhysicsDamage.ResetAll();

		this.PKValue = 0;
		this.currentLifeStolen = 0;
	
		this.isProcessAI = true;

        this.ownerId = 0;

		this.totalFrame= 0f;
		this.reachFrameHitScale = 0f;
		this.reachFrameIdleScale = 0f;
	
		this.FrameHit = 0f;
	
		this.probidSkill = false;
        // From here until the next Load, IsBoss, IsHideName and IsHideBlood read false.
        this.templateData = null;

		this.syncSignal = 0;
		this.destPosX = 0;
		this.destPosY = 0;
		
		this.destFlyPosX = 0;
		this.destFlyPosY = 0;

		this.curParam.ResetAll();
		this.fightMode = 0;

		this.doAnimFrame = 0;
		this.doAnimName = string.Empty;
        this.isBreakAnim = true;

		this.doAnimTrigger = false;
		this.mIsOptimize = true;
        this.dicStateGraphics.Clear();
        this.dicStates.Clear();
		this.ignoreResist.ResetAll();

		this.amplifyDamage.ResetAll();
		this.addedWithEnemy.ResetAll();

		this.attackSpeed = 0;
		this.currentAttackSpeed = 0;
		this.attackRating = 0;
		this.attackRatingAddP = 0;
		this.currentAttackRating = 0;
		this.defend = 0;
		this.defendAddP = 0;
		this.currentDefend = 0;
		this.currentIgnoreDefense = 0;
        this.currentIgnoreDefensePercent = 0;
        for (int i = 0; i < this.deadlyStrike.Length; ++i)
		{
			this.deadlyStrike[i].ResetAll();
		}

		this.forbitMove = 0;
		this.forbitSkill = 0;
		this.forbitUse = 0;
		this.forbitJump = 0;
		this.forbitRide = 0;
        this.enableFly = 0;
		
		this.currentAddPhysicsDamage = 0;
		this.addPhysicsDamage = 0;
        this.weaponBaseDamageTrim = 0;
		this.fightState = NpcFightState.eNFS_PEACE;
		this.curFightState = NpcFightState.eNFS_PEACE;
        this.fightStateTimer = 0;

        this.honorLevel = 0;
        this.skillParam1 = 0;
        this.skillParam2 = 0;
        this.tempStateSkillId = 0;
        this.currentMeleeTime = 0;
        this.currentMeleeSkill = 0;
		this.hudTitleData = null;
		this.needSyncFlyMode = false;

		// Set directly rather than through SetMoveArea, so resetting the area does not request a
		// fly sync.
		this.nMoveArea_ = 0;
		this.playerInFlyState = false;
        this.nChangeSelf = 0;
        this.isInDomainChangeState = false;
		
		this.mForceSyncPos = 0;
		this.mForceRunPos = 0;
        this.mOldFaceRotation = Quaternion.identity;
        this.bFaceTo = false;
        this.jumpStep = 0;
        // A negative cooldown means the next jump is ready. ProcessJump stops counting once below
        // 0, and the jump methods refuse only while it is above 0.
        this.jumpElapsed = -1.0f;
        this.lastJumpPos = Vector3.zero;
		this.jumbackStartPos = Vector3.zero;
		this.jumbackEndPos = Vector3.zero;

		this.mActor = null;
        this.mRes = null;

		this.mActorPos = Vector3.zero;
        this.mTargetPos = Vector3.zero;
        this.mActorDirc = Quaternion.identity;
		this.mFrames.ResetAll();
		
		// With both scales at 1 and speed 0, ProcessScale does nothing until SetTargetScale is
		// called.
		this.mTargetScale = 1f;
        this.mCurScale = 1f;
        this.mScaleSpeed = 0.0f;
    }

	/// <summary>
	/// 从模板加载数据
	/// </summary>
	public bool Load(int nTemplateId, int nLevel, SERIES_TYPE eSeries)
	{
		// Template ids 65534 and 65535 succeed without loading a template, so templateData stays
		// null for them. LoadModel then builds their actor from factionId instead.
		if (nTemplateId != 65534 && nTemplateId != 65535 && !GetNpcCopyFromTemplate(nTemplateId, nLevel, eSeries))
		{
			return false;
		}
		return true;
	}

	public bool Init(uint _id, int _tempID, int _factionID, NpcKind _kind)
	{
		// Setting changeNpcNeedInit lets ProcessFeature apply a transformation template that was
		// stored before the model was ready.
		this.id = _id;
		this.idString = _id.ToString();
		this.tempID = _tempID;
		this.factionId = _factionID;
		// npcGold is keyed to the new id; ClearAllData had initialised it with 0.
		this.npcGold.Init(this.id);
		this.IsInit = true;
		changeNpcNeedInit = true;
		return true;
	}

	public void Deinit()
	{
		// The actor is handed to ClientActorMgr only when it has an avatar mesh; otherwise mActor
		// keeps its reference.
		if (mActor != null && mActor.GetAvatarMesh() != null)
		{
			ClientActorMgr.GetInstance().Remove(mActor);
			mActor = null;
		}
		if (ActorTitleShowMgr.Instance != null)
		{
			// Title entries are keyed by the id's decimal text.
			ActorTitleShowMgr.Instance.Release(id.ToString());
		}
		this.IsInit = false;
		// mRes is the server-position marker attached by SetNpcRes; only its GameObject is
		// destroyed here.
		if (mRes != null)
		{
			UnityEngine.Object.Destroy(mRes.gameObject);
		}
	}
	
	/// <summary>
	/// 调整角色大小
	/// </summary>
	/// <param name="nScale">目标值</param>
	/// <param name="nSpeed">调整速度</param>
	public void SetTargetScale(int nScale, int nSpeed)
	{
		// Both arguments are percentages. nScale 150 gives a target of 1.5, and nSpeed 50 gives
		// 0.5 * 18 = 9 for mScaleSpeed, which ProcessScale multiplies by fixedDeltaTime each tick.
		float rTargetScale = nScale / 100.0f;
		// Asking for the scale already targeted returns early and keeps the current speed.
		if (Mathf.Abs(rTargetScale - mTargetScale) <= float.Epsilon)
			return;
		
		mTargetScale = rTargetScale;
		mScaleSpeed  = nSpeed / 100.0f * 18.0f;

        // The name title is refreshed with false while scaling starts, and ProcessScale refreshes
        // it with true once the scale arrives.
        if (Mathf.Abs(mCurScale - mTargetScale) > float.Epsilon && ActorTitleShowMgr.Instance != null)
        {
            ActorTitleShowMgr.Instance.RefreshNameState(this, false);
        }
	} 
	
	/// <summary>
	/// 调整角色大小（立刻）
	/// </summary>
	/// <param name="nScale">大小</param>
	public void SetCurScale(int nScale)
	{
        // Only stores the value and does not call Zoom, so the actor changes size only when
        // ProcessScale next runs, which needs a non-zero speed and a target that differs.
        mCurScale = nScale / 100.0f;
	}

	public void SetMoveArea(int nMoveArea)
	{
		// needSyncFlyMode is raised only on a change. ProcessMoveMode then issues fly-up or
		// fly-down commands until the actor's nav layer matches the new area.
		if( nMoveArea_ != nMoveArea )
		{
			needSyncFlyMode = true;
			this.nMoveArea_ = nMoveArea;
		}
	}
	
	/////////////////////
	// 状态求值
	/////////////////////
    public bool IsCanSkill(int nSkillId)
    {
        // skillInCd is the requested skill and localSkill the one in progress. Example: during
        // do_attack with a normal, cancelable active skill and isProcessAI false, a non-normal
        // skill is allowed and another normal skill is not. Any forbitSkill above 0 or any flying
        // state always denies.
        FightSkill skillInCd = this.skillList.GetFightSkill(nSkillId, -1);
        //判断当前技能是否是允许fire的
        FightSkill localSkill = this.skillList.GetFightSkill(activeSkillId, -1); 

        bool result = (
                      this.forbitSkill <= 0 && 
                      (this.isProcessAI || ((this.doing == NPC_DOING.do_magic || this.doing == NPC_DOING.do_attack) &&
                        (localSkill == null || (localSkill.IsNormal() && !localSkill.IsForbitCancle())) &&
                        (skillInCd == null || !skillInCd.IsNormal()))) &&
                      !isFlying                     
                     );
        return result;
    }

    /// <summary>
    /// 能否跳跃
    /// 飞行中不能跳
    /// 战斗状态可以直接跳
    /// </summary>
    /// <returns></returns>
    public JumpLimitMsgType CheckJump()
    {
        // The first failing check decides the result, so a character without the jump skill gets
        // NoLearn even while flying.
        if (skillList.HasLearnSkill(513) == false)
            return JumpLimitMsgType.NoLearn;
        
        if (this.isFlying || ContainsForbidTranSkill())
        {
            return JumpLimitMsgType.Limited;           
        }

        // Outside combat the map type, the current action and the progress of the current jump are
        // also checked. In combat all three are skipped, so a fighting npc can jump even in the
        // middle of a skill.
        if (this.fightState != NpcFightState.eNFS_FIGHT)
        {
            MapSettingInfo curMapSettingInfo = MapManager.Instance.GetMapSettingInfo(LevelManager.currentMapId);
            if (curMapSettingInfo != null)
            {
                if (MapManager.Instance.CheckCanJump(curMapSettingInfo.mapType) == false)
                    return JumpLimitMsgType.LimitedByMap;//不可使用的tips由地图类型控制
            }

            if (this.doing != NPC_DOING.do_stand && this.doing != NPC_DOING.do_run && this.doing != NPC_DOING.do_jump)
            {
                return JumpLimitMsgType.Limited;  //处于使用技能等非运动或停止奔跑、跳跃状态
            }

            // Refuses a chained jump once the current jump has passed 80% of its travel.
            if (this.mActor.GetJumpTravelPercent() > 0.8f)
            {
                return JumpLimitMsgType.LimitedForCD;
            }
        }

        // Any jump that gets this far dismounts first, both locally and through a ride request to
        // the server; the forbitJump check follows.
        if (this.mRideMode != emRIDEMODE.RM_NULL)
        {
            this.SetRideHorse(emRIDEMODE.RM_NULL);
            ProtocolFuns.ApplyItemRide(emRIDEMODE.RM_NULL);
        }

        if (this.forbitJump > 0)
        {
            return JumpLimitMsgType.Limited;
        }
        return JumpLimitMsgType.Ok;
    }
	
	/// <summary>
    /// 是否可以移动
    /// </summary>
    /// <returns></returns>
    public bool CheckCanMove()
    {
        return (this.forbitMove <= 0);
    }
	
	/// <summary>
	/// 强制随机移动
	/// </summary>
	/// <returns></returns>
	public bool NeedRandMove()
	{
        if (IsDead())
            return false;
		// True only for a living npc that is confused and also has movement forbidden.
		// ProcessState then keeps the actor's canMove flag on so it can wander.
		return this.HaveState(NPC_STATE.emSTATE_CONFUSE) && !this.CheckCanMove();
	}
	
	
	/// <summary>
    /// 是否可以使用物品
    /// </summary>
    /// <returns></returns>
    public bool IsCanUse()
    {
        return (this.forbitUse <= 0);
    } 


    /// <summary>
    /// 强制同步位置
    /// </summary>
    /// <param name="force"></param>
    public void ForceSyncPos(bool force)
    {
        if (force)
        {
            // A counter, so repeated force requests stack, while a single false clears all of them
            // at once.
            ++this.mForceSyncPos;
        }
        else
        {
            this.mForceSyncPos = 0;
        }

    }

    public bool IsForceSyncPos()
    {
       
        return (this.mForceSyncPos != 0);
    }

	/// <summary>
	/// 强制位置补偿
	/// 告知服务器的reachpos有问题。
	/// </summary>
	/// <param name="force"></param>
    public void ForceRunPos(bool force, Vector3 pos)
    {
        if (force)
        {
            // Sets the correction flag and starts running to pos at once through DoRun, without
            // going through the command queue.
            this.mForceRunPos = 1;
            DoRun(pos);
        }
        else
        {
            this.mForceRunPos = 0;
        }
    }

    public bool IsForceRunPos()
    {

        return (this.mForceRunPos != 0);
    }

    public bool IsFreshPlayer()
    {
        // Npcs of other kinds never count as fresh, whatever their level.
        if (this.kind == NpcKind.Player && this.level < 20)
        {
            return true;
        }
        return false;
    }

    public bool IsDead()
    {
        // do_revive counts as dead because OnDeath moves a dying npc into do_revive, and
        // ProcessCommand then accepts only revive commands.
        return doing == NPC_DOING.do_death || doing == NPC_DOING.do_revive;
    }
    #region timeline版本的脚本
    /// <summary>
    /// Index of the next jump in a chain, bounded by JumpSetting.maxJumpCount; OnJump resets it to
    /// 0 after landing.
    /// </summary>
    public int jumpStep = 0;				// 跳跃的步骤
    /// <summary>
    /// Fallback destination for Jump when the actor finds no clear landing point. Vector3.zero
    /// means none is recorded.
    /// </summary>
    public Vector3 lastJumpPos = Vector3.zero;		// 上次跳跃的目的地
    public float jumpElapsed = -1f;			// 普通跳跃技能冷却时间
	// 回跳
    private Vector3 jumbackStartPos = Vector3.zero;
    private Vector3 jumbackEndPos = Vector3.zero;

	#region 基础状态编辑
	/// <summary>
	/// 编辑器角色对象脚本
	/// </summary>
	private Actor mActor;

    public bool showServerPos = false;
    /// <summary>
    /// Marker object for the server position. SetServerPos and SetServerDir move it without
    /// touching the actor.
    /// </summary>
    private GameObject mRes;
	
	/// <summary>
	/// 目标scale
	/// </summary>
	private float mTargetScale;
	
	/// <summary>
	/// 当前scale
	/// </summary>
    private float mCurScale;
	/// <summary>
	/// Scale change per second. ProcessScale sets it back to 0 once the target is reached.
	/// </summary>
	private float mScaleSpeed;

    /// <summary>
    /// Rotation UpdateLook turns back to when the npc is not facing the player.
    /// </summary>
    public Quaternion mOldFaceRotation;
    /// <summary>
    /// Set by FaceTo and cleared by FaceBack. UpdateLook then turns toward the local player's
    /// position, not toward the point passed to FaceTo.
    /// </summary>
    private bool bFaceTo;

    /// <summary>
    /// 帧时间编辑器
    /// </summary>
    private DOING_FRAME mFrames = new DOING_FRAME();

    /// <summary>
	/// 位置编辑器
	/// </summary>
	private Vector3 mActorPos;

    /// <summary>
    /// 目标位置
    /// </summary>
    private Vector3 mTargetPos;

	/// <summary>
	/// 方向编辑器
	/// </summary>
	private Quaternion mActorDirc;
	
	/// <summary>
	/// 强制同步坐标计数器
	/// 不等于０时，服务器下发的coordinate不进行位移，用于抵抗技能突进冲撞等位移行为，等到行为结束，强制坐标会解除，然后强制等于Server同步坐标
	/// </summary>
	protected int mForceSyncPos;
	
	/// <summary>
	/// 0 or 1, set by ForceRunPos and read by IsForceRunPos.
	/// </summary>
	protected int mForceRunPos;

	/// <summary>
	/// Reads the actor's local position when one exists, otherwise the stored mActorPos; MpsY and
	/// MpsZ follow the same rule. The Unity bool test also treats a destroyed actor as missing.
	/// </summary>
	public float MpsX
	{
		get
		{
			if (!mActor)
			{
				return mActorPos.x;
			}
			return mActor.transform.localPosition.x;
		}
	}

	public float MpsY
	{
		get
		{
			if (!mActor)
			{
				return mActorPos.y;
			}
			return mActor.transform.localPosition.y;
		}
	}

	public float MpsZ
	{
		get
		{
			if (!mActor)
			{
				return mActorPos.z;
			}
			return mActor.transform.localPosition.z;
		}
	}
              
    public void SetPosition(uint mpsX, uint mpsY)
	{
		// Converts server map coordinates with the current map's conversion before delegating to
		// the Vector3 overload.
		Vector3 v = GameUtils.ServerToUnityPosition(LevelManager.currentMapId, mpsX, mpsY);		
		this.SetPosition(v);
		
	}

	public void SetPosition(Vector3 v)
	{
        // Teleports the actor rather than moving it, and the local player's camera snaps to the
        // new point with it.
        if (mActor)
        {
            mActor.TeleportTo(v);

            if (IsMainPlayer() && PlayerView.GetLocal() != null)
            {
                PlayerView.GetLocal().GetCamController().DirectToTargetPos();
            }
        }
        // mTargetPos is set as well, so OnNoActorMoveTo does not walk back toward an older target.
        mTargetPos = v;
        this.mActorPos = v; 
        if (mRes)
        {
            mRes.transform.localPosition = v;
        }	
	}

    public Vector3 GetPosition()
	{		
		if (mActor != null)
		{
			return mActor.transform.localPosition;
		}
		else
		{
			return mActorPos;
		}        
	}

	/// <summary>
	/// 显示用坐标（扣除地图偏移）
	/// </summary>
	public Vector3 DisplayPos
	{
		get
		{
			// Example: position (1234.7, y, 560.2) with offsets 1000 and 500 gives (234, 0, 60).
			// Each coordinate is truncated before the offset is subtracted, and the world z goes
			// into the result's z. Without loaded map info the result is zero.
			if (LevelManager.loadMapInfo != null)
			{
				Vector3 pos = GetPosition();
				int x = (int)pos.x - LevelManager.loadMapInfo.offsetX;
				int y = (int)pos.z - LevelManager.loadMapInfo.offsetY;
				return new Vector3(x, 0f, y);
			}
			return Vector3.zero;
		}
	}

	public void FaceTo(Vector3 position)
	{
		bFaceTo = true;
	}

	/// <summary>
	/// Turns the actor at once. With no actor nothing is stored, unlike SetDirection, which keeps
	/// mActorDirc.
	/// </summary>
	public void FaceToImmediat(Vector3 position)
	{
		if (mActor)
		{
			mActor.FaceTo(position);
		}
	}

	public void FaceBack()
	{
		bFaceTo = false;
	}

    public Vector3 GetNpcServerPos()
    {
        // Returns mActorPos, which OnNoActorMoveTo keeps equal to the actor's position once its
        // model is ready and the npc is not optimized.
        return mActorPos;
    }

    public void SetDirection(Quaternion direction)
	{
		if (mActor)
		{
			// With an actor the rotation goes straight to it and mActorDirc keeps its old value.
			// LoadModel applies mActorDirc only to a newly created actor.
			mActor.transform.rotation = direction;
		}
		else
		{
			mActorDirc = direction;
		}
	}
	//把服务器的方向数据转化成unity里的方向数据
	public void SetDirection(int dir)
	{
		Quaternion q = GameUtils.ServerToUnityDirection(dir);
		SetDirection(q);
		
	}

	public Quaternion GetDirection()
	{		
		if (mActor != null)
		{
			return mActor.transform.rotation;
		}
		else
		{
			return mActorDirc;
		}
		
	}

	public void SetFightMode(int fightMode)
	{
		if (this.fightMode == fightMode)
		{
			return;
		}
		this.fightMode = fightMode;
	}

	public void SetFightModeType(FightModeType type, bool isMainPlayer)
	{
		if (this.fightModeType != type)
		{
			this.fightModeType = type;
			if (isMainPlayer)
			{
				Messenger.Broadcast("Key_RefreshFightMode");
			}
		}
	}

	public void MoveTo(Vector3 v)
	{
		// destPosX and destPosY hold the Unity x and z of the destination and are recorded only
		// when an actor exists. DoFlyDown reuses them as the landing point.
		if (mActor)
		{
			AIBaseController ai = mActor.AddOrRetrieveAIController();
			ai.OrderMoveTo(v);
			destPosX = v.x;
			destPosY = v.z;
		}
		mTargetPos = v;
	}

	public void RushTo(Vector3 v)
	{
		if (mActor)
		{
			// The target takes the actor's own height, so only the horizontal distance counts.
			// Beyond 0.5 units the AI rushes there, between 0.01 and 0.5 the actor teleports, and
			// closer than that nothing moves.
			v = new Vector3(v.x, mActor.transform.position.y, v.z);
			Vector3 dist = v - mActor.transform.position;
			dist.y = 0f;
			if (dist.magnitude > 0.5f)
			{
				AIBaseController ai = mActor.AddOrRetrieveAIController();
				ai.OrderRushTo(v);
			}
			else if (dist.magnitude > 0.01f)
			{
				mActor.TeleportTo(v);
			}
			destPosX = v.x;
			destPosY = v.z;
		}
		mTargetPos = v;
	}

	private void NoActorFixedHeight(bool smooth = true)
	{
		// Snaps mActorPos to the ground height found by GameUtils.ToFixPosition, with the same
		// arguments on every call.
		mActorPos = GameUtils.ToFixPosition(mActorPos, 1, 2f);
	}

	/// <summary>
	/// 没有角色模型（或模型未就绪）时模拟移动
	/// </summary>
	private void OnNoActorMoveTo()
	{
		// Movement is simulated while there is no actor, its mesh is not ready, or the npc is
		// optimized. Otherwise the actor is the source of truth, and both stored positions copy
		// it.
		if (!mActor || mActor.GetAvatarMesh() == null || !mActor.GetAvatarMesh().IsReady() || IsOptimize())
		{
			if (mTargetPos != mActorPos)
			{
				// The target is given the current height so the step is purely horizontal.
				mTargetPos = new Vector3(mTargetPos.x, mActorPos.y, mTargetPos.z);
				Vector3 delta = mTargetPos - mActorPos;
				float distance = delta.magnitude;
				// Example: if ServerToUnitySpeed gives 6 units per second and the fixed step is
				// 0.02 s, each tick moves 0.12 units toward the target. Within 0.5 units the
				// position snaps onto the target, and below 0.01 units nothing changes.
				if (distance > 0.5f)
				{
					float step = GameUtils.ServerToUnitySpeed(currentRunSpeed) * Time.fixedDeltaTime;
					mActorPos += delta.normalized * step;
					NoActorFixedHeight(true);
				}
				else if (distance > 0.01f)
				{
					mActorPos = mTargetPos;
					NoActorFixedHeight(true);
				}
				if (mActor)
				{
					mActor.transform.position = mActorPos;
				}
			}
			else if (mActorPos.y == 0f)
			{
				// While standing still with y exactly 0, the height fix runs again each tick;
				// CheckIsDisplayNpc also refuses to show an npc whose y is 0.
				NoActorFixedHeight(true);
			}
		}
		else
		{
			// Both stored positions copy the actor, so a later switch to simulation starts from
			// where the actor was.
			mActorPos = mActor.transform.position;
			mTargetPos = mActorPos;
		}
	}

    public void SetMainPlayer()
    {
        // Switches the actor from the ServerControl authority that LoadModel gave it to local
        // control on the player layer; an actor must already exist.
        mActor.SetAuthority(eActorAuthority.LocalControl);
        mActor.SetDefaultLayer(Layers.Player);
    }
    #endregion

    #region AI技能编辑
    /// <summary>
    /// While true, ProcessMoveMode sends no periodic landing request for the local player.
    /// </summary>
    public bool bRideMagic = false;
    public emRIDEMODE rideModeBak;

    /// <summary>
    /// Requested ride mode. mCurRideMode is the mode actually shown on the actor, and
    /// RefreshRideState moves the shown mode toward the requested one on each tick.
    /// </summary>
    private emRIDEMODE mRideMode;
    private emRIDEMODE mCurRideMode;

    public emRIDEMODE GetRideMode()
    {
        return mRideMode;
    }


    public void SetRideHorse( emRIDEMODE eRideMode )
    {
        mRideMode = eRideMode;
    }


    /// <summary>
    /// 是否骑马状态,
    /// </summary>
    /// <returns>true骑上马了</returns>
    public bool IsRideHorse()
    {
		return mRideMode != emRIDEMODE.RM_NULL;
    }
	
	/// <summary>
    /// 设置队伍骑乘信息
    /// </summary>
    /// <param name="pData"></param>
    /// <returns></returns>
    public bool SetMultiRideData(NPC_MultiRideData data)
    {
        // Copies only byPos and dwDriverPlayerId, and always returns true.
        mMultiRideData.byPos = data.byPos;
        mMultiRideData.dwDriverPlayerId = data.dwDriverPlayerId;
        return true;
    }
	
	public NPC_MultiRideData GetMutiRideData()
	{
		return mMultiRideData;
	}

    public void ClearMutiRideData()
    {
        mMultiRideData.byPos = 0;
        mMultiRideData.dwDriverPlayerId = 0;
    }
	
	
    /// <summary>
    /// 与Server对比用和debug用
    /// </summary>
    /// <param name="v"></param>
    /// <returns></returns>
    public Vector3 SetServerPos(Vector3 v)
    {
        // Keeps the npc's current height and moves only the marker; the returned vector is where
        // the marker was placed.
        Vector3 vPos = new Vector3(v.x, this.GetPosition().y, v.z);
        if (mRes)
        {
            mRes.transform.localPosition = vPos;
        }
        return vPos;
    }
	
    public void SetServerDir(Quaternion q)
    {
        if (mRes)
        {
            mRes.transform.rotation = q;
        }
    }
    public void AnimHurt()
    {
        if (mActor)
        {
            mActor.Damage();
        }
    }

    public void DoSit()
    {
        // With no ready mesh the sit is dropped entirely and doing is left unchanged.
        if( !OnPlaySitAction() )
            return;
        
        SetDoing(NPC_DOING.do_sit);


        if (mActor)
        {
            mActor.Sit();
        }

        // Only the local player has isProcessAI cleared. Until it stands, its queued commands
        // other than death, revive, sit and jump or fly continuations are dropped.
        if (IsMainPlayer())
        {
            ClearProcessAI();
        }

    }

    private bool OnPlaySitAction()
    {
        // Returns whether sitting could start, playing the sit on the actor when its mesh is
        // ready.
        var actor = GetActor();
        if (actor != null && actor.GetAvatarMesh().IsReady())
        {
            actor.Sit();
            return true;
        }
        return false;
    }

    public void DoStand() 
    {
        // Already standing is a no-op, so a repeated stand neither replays the animation nor sends
        // OrderStop again.
        if (this.doing == NPC_DOING.do_stand)
        {
            return;
        }

        SetDoing(NPC_DOING.do_stand);

        if (mActor)
        {
            mActor.Stand();
            mActor.AddOrRetrieveAIController().OrderStop();
        }
    }

    public void SetDoAnim(string aniName, int frame, bool force, int needHideWeapon,bool bTrigger = false)
    {
        // Negative frame counts are made positive. EndAnim(true) ends any running anim and stands
        // first. force then clears a lingering do_anim so that SetDoing in DoAnim is not skipped
        // as a repeat of the same state.
        this.doAnimFrame = System.Math.Abs(frame);

        this.EndAnim(true);

        if (force)
        {
            if (this.doing == NPC_DOING.do_anim)
            {
                this.doing = NPC_DOING.do_none;
            }
        }
        // Queued rather than applied. ProcessCommand later calls DoAnim with Param_X as the
        // trigger flag and Param_Z as the weapon-hide flag, where 1 means true.
        this.SendCommand(NPC_DOING.do_anim, bTrigger ? 1 : 0, 0,
                        needHideWeapon, Vector3.zero, aniName);
    }

    public string doAnimName = string.Empty;
    public bool isBreakAnim = true;
    public void DoAnim(bool needHideWeapon, string szAnim, bool bTrigger = false)
    {
        // The action length is doAnimFrame converted from server time, which SetDoAnim stored
        // earlier; OnAnim ends the anim once that time has passed.
        SetDoing(NPC_DOING.do_anim);
        this.mFrames.SetFrame(GameUtils.ServerToUnityTime(this.doAnimFrame));

        var actor = this.GetActor();
        if (actor != null)
        { 
            // A previous bool anim is switched off before the next starts, since an Animator bool
            // stays set until cleared; triggers reset themselves and need no clearing.
            if (!string.IsNullOrEmpty(this.doAnimName) && !this.doAnimTrigger)
            {
                actor.SetAnimBool(this.doAnimName, false);
            }

            this.doAnimName = szAnim;
            this.doAnimTrigger = bTrigger;
            if (this.doAnimTrigger)
                actor.SetAnimTrigger(this.doAnimName);
            else
                actor.SetAnimBool(this.doAnimName, true);
        }
    }

    public void EndAnim(bool forceStand = true) 
    {
        // SetDoing calls this with forceStand false while already switching state, which avoids a
        // nested DoStand. doAnimName is cleared only for a bool anim on an existing actor, so a
        // trigger's name stays recorded.
        if (!string.IsNullOrEmpty(this.doAnimName))
        {
            if (forceStand)
            {
                DoStand();
            }
            var actor = this.GetActor();
            if (actor != null && this.doAnimTrigger == false)
            {
                actor.SetAnimBool(this.doAnimName, false);
                this.doAnimName = string.Empty;
            }
        }
        
    }
    
    public void OnAnim()
    {
        // A zero nTotalFrame makes WaitForFrame succeed on every call, so the extra test keeps a
        // zero-length anim running instead of ending it on the first tick.
        if (this.WaitForFrame() && this.mFrames.nTotalFrame != 0)
        {
            EndAnim(true);
        }
    }

    /// <summary>
    /// 跳跃冷却计时
    /// </summary>
    private void ProcessJump()
    {
        if (this.jumpElapsed >= 0f)
        {
            this.jumpElapsed -= Time.fixedDeltaTime;
        }
    }

    public void JumpTarget(Vector3 jumpPos)
    {
        if (this.jumpStep >= JumpSetting.maxJumpCount) 
            return;
        if (this.jumpElapsed > 0f)
            return;

        var actor = GetActor();
        if (actor == null)
            return;

        // Example: a step height of 3, current y 10 and target y 12 give a peak of 15, and the
        // rise passed to GetTotalTime is 15 - 10 = 5.
        float maxHeight = JumpSetting.GetMaxJumpHeight(this.jumpStep);
        maxHeight += Mathf.Max(actor.transform.position.y, jumpPos.y);
        float duration = JumpSetting.GetTotalTime(this.jumpStep, maxHeight - actor.transform.position.y);
        // The cooldown starts before anything is sent, so a second call in the same tick is
        // refused.
        this.jumpElapsed = JumpSetting.jumpCommonCoolDown;
        if (IsMainPlayer())
        {
            int fixX,fixY;
            GameUtils.UnityToServerPosition(LevelManager.currentMapId, jumpPos, out fixX, out fixY); 
            // For a newbie jump every step except the last sends the fixed 64800. Otherwise the
            // duration times 18 is sent, truncated, so 0.75 s gives 13.
            if (Player.me.isNewBieJump && this.jumpStep != JumpSetting.maxJumpCount - 1)
            {
                ProtocolFuns.SendClientCmdJump( fixX,fixY, 64800);
            }
            else
            {
                ProtocolFuns.SendClientCmdJump( fixX,fixY, (int)(duration * 18f));
            }
        }
        // The local jump starts right after the request without waiting for any reply.
        this.JumpTo(jumpPos);
    }

    public void Jump( Vector3 dir )
    {
        if (this.jumpStep >= JumpSetting.maxJumpCount) return;
        if (this.jumpElapsed > 0f) return;

        var actor = GetActor();
        if (actor == null) return;

        // Asks the actor for a landing point up to this step's distance along dir. When none is
        // found it repeats the last jump destination, and with none recorded nothing happens.
        float jumpDis = JumpSetting.GetMaxJumpDistance(jumpStep);
        Vector3 dest;
        if (actor.GetJumPosIgnoreBarrier(dir, jumpDis, out dest))
        {
            JumpTarget(dest);
        }
        else
        {
            if(lastJumpPos != Vector3.zero)
                JumpTarget(lastJumpPos);
        }
    }

    public void DoJump()
    {
        // The effect is chosen from the local player's faction, not this npc's. A full-screen
        // effect is shown only for the local player, while other effects play on any actor.
        int fx = JumpSetting.GetEffect(jumpStep, Player.me.GetNpc().factionId);
        if( JumpSetting.IsFullScreen(jumpStep) )
        {
            if (IsMainPlayer() && GetActor() != null)
            {
                GetActor().AddOrRetrieveSpecialEffect().PlayVfx(fx, true, false);
            }
        }
        else
        {
            if (GetActor() != null)
            {
                GetActor().AddOrRetrieveSpecialEffect().PlayVfx(fx, true, false);
            }
        }
        // Counting the step after the effect for the current step makes the next JumpTarget use
        // the next step's height and distance.
        jumpStep++;
        if (jumpStep >= JumpSetting.maxJumpCount)
        {
            if (IsMainPlayer())
            {
                Player.me.isNewBieJump = false;
            }
        }
        SetDoing(NPC_DOING.do_jump);
        ClearProcessAI();
        // 0.2 s is the shortest time before OnJump may end the chain; OnJump also waits until the
        // animator has left the Jump tag.
        mFrames.SetFrame(0.2f);
    }

    public void OnJump()
    {
        var actor = GetActor();
        // Ends the chain only after the timer has run and the actor's action is no longer tagged
        // Jump. It then resets jumpStep and lastJumpPos so the next jump starts a fresh chain.
        if (this.WaitForFrame() && this.mFrames.nTotalFrame != 0 && actor != null
            && actor.GetCurrActionState() != null && actor.GetCurrActionState().tag != eActorAnimatorTag.Jump)
        {
            this.jumpStep = 0;
            this.lastJumpPos = Vector3.zero;
            if (IsMainPlayer())
            {
                Player.me.isNewBieJump = false;
            }
            this.DoStand();
            this.SetProcessAI();
        }
		return;
    }

    public void DoRunAttack()
    {
        if (!this.CheckCanMove())
			return;
        
        var skill = GetActiveSkill();
        if (skill == null)
            return;

        SetDoing(NPC_DOING.do_runattack);
		// Example: currentRunSpeed 100 and value1 200 give 300, which SetMoveSpeed caps to 200 on
		// the actor through currentMaxRunSpeed. OnRunAttack later subtracts 200, returning
		// currentRunSpeed to 100.
		this.currentMaxRunSpeed = skill.GetValue1();

        SetMoveSpeed(currentRunSpeed + skill.GetValue1());

		currentMeleeTime = 0f;

        // A curParam type of -1 means curParam.x is an npc id to rush toward; otherwise
        // curParam.pos is the destination.
        if (curParam.type == -1)
        {
            Npc target = NpcSet.instance.GetNpc((uint)curParam.x);
            if (target != null)
            {
                Vector3 dist = this.GetPosition() - target.GetPosition();

                float walkDistance = dist.sqrMagnitude;

                if (walkDistance < 0f)
                {
                    RushTo(this.GetPosition());
                }
                else
                {
                    RushTo(target.GetPosition());
                }
            }
        }
        else
        {
            float walkDistance = (GetPosition() - curParam.pos).sqrMagnitude;
            if (walkDistance < 0f)
            {
                //target is too close
                RushTo(this.GetPosition());
            }
            else
            {
                RushTo(curParam.pos);
            }
        }
    }

    /// <summary>
    /// True when the span from from to to passes a multiple of interval, found by comparing
    /// ceilings. With interval 0.5: 0.45 to 0.52 gives 1 and 2, so true; 0.52 to 0.9 gives 2 and 2,
    /// so false; 0 to 0.02 gives 0 and 1, so the very first tick fires. A non-positive interval
    /// never fires.
    /// </summary>
    private static bool CrossesInterval(float from, float to, float interval)
    {
        return interval > 0f && Mathf.CeilToInt(to / interval) > Mathf.CeilToInt(from / interval);
    }

    public void DoMoveAndAttack()
    {
        if (!this.CheckCanMove())
            return;
        
        var skill = GetActiveSkill();
        if (skill == null)
        {
            return;
        }

        // Hands the move-skill order to the actor's AI and leaves mFrames unchanged, so
        // OnMoveAndAttack ends on whatever timer is already running.
        SetDoing(NPC_DOING.do_moveattack);
        currentMeleeTime = 0f;
        if(mActor)
        {
            mActor.AddOrRetrieveAIController().OrderMoveSkill();
        }
    }
    /// <summary>
    /// 移动攻击
    /// </summary>
    public void OnMoveAndAttack()
    {
        if (!this.CheckCanMove())
            return;

        var skill = GetActiveSkill();
        if(skill == null)
        {
            DoStand();
            SetProcessAI();
            return;
        }
            
		// The interval is in server time. It is converted to seconds for the crossing test, and a
		// raw value of 0 or less disables the firing.
		int interval = skill.GetFlySkillCastInterval();
        float intervalStart = GameUtils.ServerToUnityTime(interval);

        // Fires when the elapsed time crosses a multiple of the interval during this tick.
        float prevMeleeTime = currentMeleeTime;
        currentMeleeTime += Time.deltaTime;
        if (interval>0 && CrossesInterval(prevMeleeTime, currentMeleeTime, intervalStart))
        {
            int flySkillId = skill.GetFlySkillId();
            int eventSkillLevel = skill.GetEventSkillLevel();
            // The fly skill is looked up at the active skill's event level and cast only if it is
            // a missile skill.
            FightSkill flySkill = skillList.GetFightSkill(flySkillId, eventSkillLevel);
            if (flySkill != null && flySkill.GetSkillType() == KE_SKILL_TYPE.emKSKILL_TYPE_MISSILE)
            {
                SkillCast.Cast(this.id, flySkillId, curParam, flySkill.GetLevel(), false);
            }
        }
		
		if (this.WaitForFrame() && this.mFrames.nTotalFrame != 0)
		{
			this.DoStand();
			this.SetProcessAI();
		}
    }

	
	/// <summary>
    /// 飞上天
    /// </summary>
    public void DoFlyUp()
    {

        // Does nothing when there is no actor or the actor is already on the Flying nav layer, so
        // a repeated fly-up command changes nothing.
        if (!this.CheckCanMove())
        {
            return;
        }
        if (this.mActor && !this.mActor.IsOnNavmeshLayer((int)enumNAVLAYER.Flying))
        {
            Debug.Log("DoFlyUp");
            SetDoing(NPC_DOING.do_flyup);      
            ClearProcessAI();
            this.mActor.ChangeNavLayer((int)enumNAVLAYER.Flying);

            if (!this.IsMainPlayer())
            {
                // Keeps the current height and moves to the stored fly destination.
                this.MoveTo(new Vector3(this.destFlyPosX, this.GetPosition().y, this.destFlyPosY));
            }
        }
    }


    /// <summary>
    /// 飞天动作过程
    /// </summary>
    public void OnFlyUp()
    {

        // Requests the Flying layer again each tick until the actor reports it, then stands,
        // unlocks commands and clears the sync flag raised by SetMoveArea.
        if (!this.CheckCanMove())
        {
            return;
        }
        if (this.mActor && this.mActor.IsOnNavmeshLayer((int)enumNAVLAYER.Flying))
        {
            this.DoStand();
            this.SetProcessAI();
            this.needSyncFlyMode = false;

        }
        else
        {
			if(this.mActor)
			{
            	this.mActor.ChangeNavLayer((int)enumNAVLAYER.Flying);
			}
            
        }
    }

	/// <summary>
    /// 飞下去
    /// </summary>
    public void DoFlyDown()
    {
        if (!this.CheckCanMove())
        {
            return;
        }
        // For other npcs the landing point is destPosX and destPosY from the last MoveTo; the
        // local player lands where it is.
        if (this.mActor && !this.mActor.IsOnNavmeshLayer((int)enumNAVLAYER.Default))
        {
            SetDoing(NPC_DOING.do_flydown);

            this.ClearProcessAI();

            this.mActor.ChangeNavLayer((int)enumNAVLAYER.Default);

            if (!this.IsMainPlayer())
            {
                this.MoveTo(new Vector3(this.destPosX, this.GetPosition().y, this.destPosY));
            }
        }
        
    }



    /// <summary>
    /// 飞地动作过程
    /// </summary>
    public void OnFlyDown()
    {
        
        if (!this.CheckCanMove())
        {
            return;
        }
        if (this.mActor && this.mActor.IsOnNavmeshLayer((int)enumNAVLAYER.Default))
        {
            this.DoStand();
            this.SetProcessAI();

            this.needSyncFlyMode = false;
            
        }
        else
        {
            if (this.mActor)
            {
                this.mActor.ChangeNavLayer((int)enumNAVLAYER.Default);
            }
            
        }
    }

	/// <summary>
    /// 冲击过程
    /// </summary>
    public void OnRunAttack()
    {
        if (!this.CheckCanMove())
			return;
        
        //--------------------------------

        FightSkill skill = GetActiveSkill();
        if (skill == null)
        {
            this.DoStand();
            this.SetProcessAI();
            return;
        }

        OnRun();
        
        // Until the skill's first missile time, converted from server time, has passed, the tick
        // only adds to currentMeleeTime. On the first tick past it, speed is restored, the npc
        // stands, and a missile child skill is cast at the current position.
        int interval = skill.GetMissileGenerateTime(0, this.id);

		if ((doing == NPC_DOING.do_runattack && currentMeleeTime < GameUtils.ServerToUnityTime(interval)))
        {
            this.currentMeleeTime += Time.deltaTime;
            return;
        }

        // Undoes the value1 added in DoRunAttack. The DoStand right after leaves do_runattack, so
        // the subtraction runs only once.
        SetMoveSpeed(currentRunSpeed - skill.GetValue1());

        DoStand();
        SetProcessAI();

        int childSkill = skill.GetChildSkillId();
        FightSkill childFightSkill = skillList.GetFightSkill(childSkill, skill.GetLevel());
        if (childFightSkill != null && childFightSkill.GetSkillType() == KE_SKILL_TYPE.emKSKILL_TYPE_MISSILE)
        {
            CMD_PARAM p;
            p = new CMD_PARAM();
            p.pos = GetPosition();
            SkillCast.Cast(this.id, childSkill, p, childFightSkill.GetLevel(), false);
        }

    }

    ///  过击                                 
    public void DoRushAttack()
    { 
        if (!this.CheckCanMove())
			return;
        
        var skill = GetActiveSkill();
        if (skill == null)
            return;

        // Same speed boost as DoRunAttack, but the rush always goes to curParam.pos.
        SetDoing(NPC_DOING.do_rushattack);
        this.currentMaxRunSpeed = skill.GetValue1();

        SetMoveSpeed(currentRunSpeed + skill.GetValue1());
        currentMeleeTime = 0f;
		
		RushTo(curParam.pos);
    }

    public void OnRushAttack()
    {
        if (!this.CheckCanMove())
			return;
        
        //--------------------------------

        var skill = GetActiveSkill();
        if (skill == null)
        {
            DoStand();
            SetProcessAI();
            return;
        }

        OnRun();

        int interval = skill.GetMissileGenerateTime(0, this.id);

        // During the rush, fly skills fire on each interval crossing. Afterwards speed is restored
        // and the child skill is cast at curParam rather than at the current position, looked up
        // with level -1 instead of the parent's level as OnRunAttack does.
        if (doing == NPC_DOING.do_rushattack && currentMeleeTime < GameUtils.ServerToUnityTime(interval))
        {
			int fireInterval = skill.GetFlySkillCastInterval();			
			float fireIntervalStart = GameUtils.ServerToUnityTime(fireInterval);
			
			// Same interval-crossing check as OnMoveAndAttack, over the time this tick adds.
			if (fireInterval > 0 && CrossesInterval(currentMeleeTime, currentMeleeTime + Time.deltaTime, fireIntervalStart))
	        {
				int flySkillId = skill.GetFlySkillId();
				
				int eventSkillLevel = skill.GetEventSkillLevel();
	            FightSkill flySkill = skillList.GetFightSkill(flySkillId, eventSkillLevel);
	            if (flySkill != null && flySkill.GetSkillType() == KE_SKILL_TYPE.emKSKILL_TYPE_MISSILE)
	            {
	                SkillCast.Cast(this.id, flySkillId, curParam, flySkill.GetLevel(), false);
	            }
				
			}
			
            // Time is added after the crossing test, so the test covers exactly the span this tick
            // adds.
            currentMeleeTime += Time.deltaTime;
        }
        else
        {
            SetMoveSpeed(currentRunSpeed - skill.GetValue1());

            DoStand();
            SetProcessAI();

            int deputySkillId = skill.GetChildSkillId();
            FightSkill deputySkill = skillList.GetFightSkill(deputySkillId, -1);
            if (deputySkill != null && deputySkill.GetSkillType() == KE_SKILL_TYPE.emKSKILL_TYPE_MISSILE)
            {
                SkillCast.Cast(this.id, deputySkillId, curParam, deputySkill.GetLevel(), false);
            }
        }
    }


    /// <summary>
    /// 瞬移
    /// </summary>
    public bool NewDodge(Vector3 jumpPos)
    {
        // With a nav agent the point is first snapped to the agent's area mask. The actor turns
        // toward the point only for horizontal moves over 1 unit, so short dodges keep their
        // facing. The result is true whether or not an actor exists.
        if (this.mActor != null)
        {
            UnityEngine.AI.NavMeshAgent agent = this.mActor.GetNavMeshAgent();
            if (agent)
            {
                jumpPos= GameUtils.ToFixPositionDodge(jumpPos, agent.areaMask);
            }
            

            Vector3 dist = jumpPos - GetPosition();
            dist.y = 0;

			// 移动距离较长情况下，闪现之后朝向目标点
			if (dist.magnitude > 1f)
			{
				Vector3 lookAtPos = new Vector3(jumpPos.x, this.GetActor().transform.position.y, jumpPos.z);
				this.GetActor().transform.LookAt(lookAtPos);
			}
            this.mActor.DodgeTo(jumpPos, 0);
        }
        return true;
    }

	/// <summary>
	/// DoDodge reads its destination from curParam.pos.
	/// </summary>
	public void DodgeTo(Vector3 pos)
	{
		DoDodge();
	}



    public void DoDodge()
    {

        if (!this.CheckCanMove())
        {
            return;
        }

        FightSkill skill = GetActiveSkill();
        if (skill == null)
        {
            return;
        }

        SetDoing(NPC_DOING.do_dodge);

        this.NewDodge(curParam.pos);
        // Dodge effects use step 0 of DodgeSetting, and as with jumps a full-screen effect is
        // shown only for the local player.
        int dfx = DodgeSetting.GetEffect(0);
        if (DodgeSetting.IsFullScreen(0))
        {
            if (IsMainPlayer() && GetActor() != null)
            {
                GetActor().AddOrRetrieveSpecialEffect().PlayVfx(dfx, true, false);
            }
        }
        else {
            if (GetActor() != null)
            {
                GetActor().AddOrRetrieveSpecialEffect().PlayVfx(dfx, true, false);
            }
        }

        ClearProcessAI();

        // The frame length comes from the actor, so it is set only when one exists.
        if (GetActor() != null)
        {
            this.mFrames.SetFrame(DodgeSetting.GetTotalTime(0, GetActor().GetDodgeH()));
        }
    }

    /// <summary>
    /// 闪现过程
    /// </summary>
    public void OnDodge()
    {
        
        if (!this.CheckCanMove())
        {
            return;
        }

        var actor = GetActor();
        // Ends once the timer set from the dodge height has run and the actor reports an action
        // state; without an actor the state does not end here.
        if (this.WaitForFrame() && this.mFrames.nTotalFrame != 0 && actor != null && actor.GetCurrActionState() != null)
        {
            this.DoStand();
            this.SetProcessAI();
			return;
        }
       

    }


    /// <summary>
    /// 回跳
    /// 点到点移动动作
    /// </summary>
    public void DoJumpBack()
    {

        if (!this.CheckCanMove())
        {
			return;
        }

        FightSkill skill = GetActiveSkill();
        if (skill == null)
        {
			return;
        }

        SetDoing(NPC_DOING.do_jumpback);

        // Records the two ends of the straight path; OnJumpBack moves along it by the share of
        // mFrames that has elapsed.
        jumbackStartPos = GetPosition();
        jumbackEndPos = curParam.pos;
		
    }

    public void OnJumpBack()
    {

        if (!this.CheckCanMove())
        {
			return;
        }

		FightSkill skill = GetActiveSkill();
        if (skill == null)
        {
            DoStand();
            SetProcessAI();
            return;
        }

        // Example: start (0,0,0), end (10,0,0) and 0.3 s into a 0.6 s timer give (5,0,0), where
        // SetPosition teleports the npc. The fraction is taken before WaitForFrame advances the
        // timer.
        Vector3 cur = Vector3.Lerp(jumbackStartPos, jumbackEndPos, this.mFrames.nCurrentFrame / this.mFrames.nTotalFrame);

        SetPosition(cur);

        if (this.WaitForFrame() && this.mFrames.nTotalFrame != 0)
        {
            DoStand();
            SetProcessAI();
        }

    }

    /// <summary>
    /// 行商
    /// </summary>
    public void DoMovePos()
    {
        SetDoing(NPC_DOING.do_movepos);

        ClearProcessAI();
        // Fixed one-second action; OnMovePos moves the npc once, at 40% of it.
        this.mFrames.SetFrame(1f);
    }

    /// <summary>
    /// 行商过程
    /// 暂时不让玩家动
    /// </summary>
    public void OnMovePos()
    {
        FightSkill skill = this.GetActiveSkill();

        if (skill == null)
        {
            DoStand();
            SetProcessAI();
            return;
        }

        // With the 1 s timer, IsReachFrame(0.4) is true on the single tick whose span passes 0.4
        // s.
        float ball = 0.4f;
        if (this.WaitForFrame() && this.mFrames.nTotalFrame != 0)
        {
            DoStand();
            SetProcessAI();
            return;
        }

        if (IsReachFrame(ball))
        {
            // The candidate point is 7.5 units ahead along the facing, snapped to its grid cell.
            // If a grid raycast from the current position reports a hit, the hit cell replaces it.
            // The nearest walkable cell is then used, and if there is none the npc stays where it
            // is.
            Vector3 oldPos = GetPosition() + GetDirection() * Vector3.forward * 7.5f;
            GridMapMgr gridMapMgr = GridMapMgr.GetInstance();
            GridMap gridMap = gridMapMgr.GetCurrGridMap();
            int lastX, lastY, hitX, hitY, preX, preY;

            Vector3 startPos = GetPosition();
            Vector3 outPos, newPos;

            gridMap.GetCellIndex(oldPos, out lastX, out lastY);
            outPos = newPos = gridMap.GetCellPos(lastX, lastY);

            if (gridMap.RaycastGrid(startPos, newPos, 1, out hitX, out hitY, out preX, out preY))
            {
                lastX = hitX;
                lastY = hitY;
            }

            int walkX, walkY;
            if (gridMap.GetNearestWalkable(lastX, lastY, out walkX, out walkY))
            {
                outPos = gridMap.GetCellPos(walkX, walkY);
            }
            else
            {
                outPos = startPos;
            }

            SetPosition(outPos);
        }

    }
    #endregion

    /// <summary>
    /// 获取GameObject.
    /// 该npc可控时，返回PlayerView和PlayerView；不可控时直接返回director上面的gameobject
    /// </summary>
    /// <returns></returns>
    public Actor GetActor()
    {

        return mActor;
    }

    public bool IsMainPlayer()
    {
        // Reference comparison with the client's main player npc.
        return this == GameClient.Instance.mainPlayerNpc;
    }

    public FightSkill GetActiveSkill()
    {
        // Returns null once WaitForFrame has cleared activeSkillId, which is how the rush and
        // move-attack handlers notice their skill has ended.
        return skillList.GetFightSkill(activeSkillId, -1);
    }

    public bool SetActiveSkill(int skillID)
    {
        activeSkillId = skillID;
        return true;
    }

    public void FixedUpdate()
    {
        // Order matters: ProcessCommand runs before ProcessDoing, so a new command's Do* call and
        // its first On* tick happen in the same update. Movement simulation and scaling run after
        // the state handlers.
        ProcessJump();
        ProcessCommand();
        ProcessDoing();
        ProcessFeature();
        ProcessMoveMode();
        ProcessDomainState();
        ProcessState();
        UpdateFightState();
        OnNoActorMoveTo();
        ProcessScale();
    }

    /// <summary>
    /// 对话时朝向玩家
    /// </summary>
    private void UpdateLook()
    {
        // Only npcs that can hold a dialog and are not collection npcs turn. Within 5 units of the
        // local player with bFaceTo set, the npc turns toward the player; otherwise it turns back
        // to mOldFaceRotation. The Slerp factor deltaTime * 20 reaches 1 at 0.05 s frames.
        if (!NpcHelper.NpcCanDialog(this))
            return;
        if (NpcHelper.IsCollectionNpc(this))
            return;

        if (bFaceTo && GameUtils.GetNpcDistance(this, Player.me.GetNpc()) < 5f)
        {
            Quaternion lookRotation = Quaternion.LookRotation(Player.me.GetNpc().GetPosition() - GetPosition());
            SetDirection(Quaternion.Slerp(GetDirection(), lookRotation, Time.deltaTime * 20f));
            return;
        }
        SetDirection(Quaternion.Slerp(GetDirection(), mOldFaceRotation, Time.deltaTime * 20f));
    }

    private delegate bool cost64Delegate(ref long value, string msg);
    private delegate bool costDelegate(ref int value, string msg);

    /// <summary>
    /// 消耗属性值（生命、内力、体力）
    /// </summary>
    public bool Cost(NPC_ATTRIB attribType, long cost, bool onlyCheck)
    {
        // onlyCheck true tests the cost without deducting it. Example for mana: 50 available and
        // cost 80 shows MSG_NPC_NO_MANA and returns false, while cost 30 leaves 20.
        costDelegate costInt = delegate(ref int value, string msg)
        {
            if (value < cost)
            {
                UIManager.Instance.PushScreenTip(msg);
                return false;
            }
            if (!onlyCheck)
            {
                value = value - (int)cost;
            }
            return true;
        };
        cost64Delegate costLong = delegate(ref long value, string msg)
        {
            if (value < cost)
            {
                UIManager.Instance.PushScreenTip(msg);
                return false;
            }
            if (!onlyCheck)
            {
                value = value - cost;
            }
            return true;
        };

        // Only the local player pays costs; for any other npc the result is false. Attributes
        // other than life, mana and stamina always pass.
        if (!IsMainPlayer())
            return false;

        switch (attribType)
        {
            case NPC_ATTRIB.life:
                long life = currentLife;
                return costLong(ref life, StringsMgr.GetString("MSG_NPC_NO_LIFE"));
            case NPC_ATTRIB.mana:
                return costInt(ref currentMana, StringsMgr.GetString("MSG_NPC_NO_MANA"));
            case NPC_ATTRIB.stamina:
                return costInt(ref currentStamina, StringsMgr.GetString("MSG_NPC_NO_STAMINA"));
            default:
                return true;
        }
    }

    public void ShowServerPos(bool show)
    {
        showServerPos = show;
        // Without a marker it asks NpcResManager to create one and returns; SetNpcRes applies
        // showServerPos to whichever marker is attached.
        if (mRes == null)
        {
            NpcResManager.instance.InitRes(this);
            return;
        }
        mRes.gameObject.SetActive(showServerPos);
    }

    public void SetNpcRes(GameObject obj)
    {
        mRes = obj;
        if (mRes != null)
        {
            mRes.gameObject.SetActive(showServerPos);
        }
    }

    public void SetActorHeightFix(bool fix)
    {
        if (mActor != null)
        {
            mActor.SetHeightFixed(fix);
        }
    }

    public void JumpTo(Vector3 pos)
    {
        // NewJump always returns true, so DoJump always follows.
        if (NewJump(pos))
        {
            DoJump();
        }
    }

    public bool NewJump(Vector3 jumpPos)
    {
        // The point is snapped to the nav agent's area with 2 as the third argument before
        // jumping. Without an actor nothing moves and lastJumpPos keeps its old value.
        if (this.mActor != null)
        {
            UnityEngine.AI.NavMeshAgent agent = this.mActor.GetNavMeshAgent();
            if (agent)
            {
                jumpPos = GameUtils.ToFixPosition(jumpPos, agent.areaMask, 2f);
            }

            Vector3 dist = jumpPos - GetPosition();
            dist.y = 0;

            if (dist.magnitude > 1f)
            {
                Vector3 lookAtPos = new Vector3(jumpPos.x, this.GetActor().transform.position.y, jumpPos.z);
                this.GetActor().transform.LookAt(lookAtPos);
            }
            this.mActor.JumpTo(jumpPos, jumpStep);
            lastJumpPos = jumpPos;
        }
        return true;
    }

    public void ClearCommand()
    {
        commond.CmdKind = NPC_DOING.do_none;
    }

    public void SendCommand(NPC_DOING cmd, int nParamX = 0, int nParamY = 0, int nParamZ = 0, Vector3 pos = default(Vector3), string szParam = null)
    {
        // A pending skill, anim or fly command is not replaced by a walk, run or stand sent later
        // in the same tick. Any other command overwrites whatever is pending, because there is
        // only one slot.
        if (commond.CmdKind == NPC_DOING.do_skill || commond.CmdKind == NPC_DOING.do_anim ||
            commond.CmdKind == NPC_DOING.do_flyup || commond.CmdKind == NPC_DOING.do_flydown)
        {
            if (cmd == NPC_DOING.do_walk || cmd == NPC_DOING.do_run || cmd == NPC_DOING.do_stand)
            {
                return;
            }
        }

        // Sit skips the queue and runs immediately.
        if (cmd == NPC_DOING.do_sit)
        {
            DoSit();
            return;
        }

        commond.CmdKind = cmd;
        commond.Param_X = nParamX;
        commond.Param_Y = nParamY;
        commond.Param_Z = nParamZ;
        commond.pos = pos;
        commond.szParam = szParam;
    }

    /// <summary>
    /// 处理服务器下发的命令
    /// </summary>
    public void ProcessNetCommand(NPC_DOING eCmd, int nX = 0, int nY = 0, int nParam1 = 0, int nParam2 = 0)
    {
        // Unlike the queue, these run at once and ignore isProcessAI. Dead non-players accept only
        // revive, and players are never filtered here.
        if (kind != NpcKind.Player && doing == NPC_DOING.do_death && eCmd != NPC_DOING.do_revive)
        {
            return;
        }

        switch (eCmd)
        {
            case NPC_DOING.do_stand:
                DoStand();
                SetProcessAI();
                break;
            case NPC_DOING.do_skill:
                SetActiveSkill(nParam1);
                DoSkill(nX, nY, Vector3.zero);
                // nY is the target id; when it is the local player, the local player is marked as
                // fighting too.
                if (Player.me.GetNpc() != null && nY == Player.me.GetNpc().id)
                {
                    Player.me.GetNpc().fightState = NpcFightState.eNFS_FIGHT;
                }
                fightState = NpcFightState.eNFS_FIGHT;
                break;
            case NPC_DOING.do_death:
                DoDeath();
                break;
            case NPC_DOING.do_revive:
                DoRevive();
                break;
            case NPC_DOING.do_flyanim:
                DoFlyAnim();
                FlyGenerator.Start((uint)nParam1, GetActor(), FlyGenerator.ActorType.Other, 0, 0);
                break;
            case NPC_DOING.do_sit:
                DoSit();
                break;
        }
    }

    public void ForceProcessCommand()
    {
        ProcessCommand();
    }

    private void ProcessCommand()
    {
        // A standing npc always regains command processing, even after ClearProcessAI.
        if (doing == NPC_DOING.do_stand)
        {
            isProcessAI = true;
        }

        if (commond.CmdKind == NPC_DOING.do_none)
            return;

        if (IsDead() && commond.CmdKind != NPC_DOING.do_revive)
            return;

        // A skill the npc is currently allowed to cast unlocks command processing, which is how a
        // normal attack gets cancelled into another skill.
        bool canSkill = IsCanSkill(commond.Param_X);
        if (canSkill && commond.CmdKind == NPC_DOING.do_skill)
        {
            SetProcessAI();
        }

        // The locked branch below accepts only commands that may interrupt an action: death and
        // revive always, sit, a jump only while already jumping, and a fly change only to reverse
        // one in progress.
        if (isProcessAI)
        {
            switch (commond.CmdKind)
            {
                case NPC_DOING.do_run:
                case NPC_DOING.do_walk:
                    if (kind == NpcKind.Partener && commond.CmdKind == NPC_DOING.do_run)
                    {
                        fightState = NpcFightState.eNFS_FIGHT;
                    }
                    DoRun(commond.pos);
                    break;
                case NPC_DOING.do_stand:
                    DoStand();
                    break;
                case NPC_DOING.do_sit:
                    DoSit();
                    break;
                case NPC_DOING.do_skill:
                case NPC_DOING.do_magic:
                    SetActiveSkill(commond.Param_X);
                    DoSkill(commond.Param_Y, commond.Param_Z, commond.pos);
                    break;
                case NPC_DOING.do_anim:
                    DoAnim(commond.Param_Z == 1, commond.szParam, commond.Param_X == 1);
                    break;
                case NPC_DOING.do_death:
                    DoDeath();
                    break;
                case NPC_DOING.do_revive:
                    DoRevive();
                    break;
                case NPC_DOING.do_moveattack:
                    DoMoveAndAttack();
                    break;
                case NPC_DOING.do_flyup:
                    DoFlyUp();
                    break;
                case NPC_DOING.do_flydown:
                    DoFlyDown();
                    break;
                case NPC_DOING.do_jump:
                    JumpTo(commond.pos);
                    break;
            }
        }
        else
        {
            switch (commond.CmdKind)
            {
                case NPC_DOING.do_revive:
                    DoRevive();
                    break;
                case NPC_DOING.do_death:
                    DoDeath();
                    break;
                case NPC_DOING.do_jump:
                    if (doing == NPC_DOING.do_jump)
                    {
                        JumpTo(commond.pos);
                    }
                    break;
                case NPC_DOING.do_sit:
                    DoSit();
                    break;
                case NPC_DOING.do_flyup:
                    if (doing == NPC_DOING.do_flydown)
                    {
                        DoFlyUp();
                    }
                    break;
                case NPC_DOING.do_flydown:
                    if (doing == NPC_DOING.do_flyup)
                    {
                        DoFlyDown();
                    }
                    break;
            }
        }

        // The slot is cleared even when the command was refused, so refused commands are dropped
        // rather than retried.
        commond.CmdKind = NPC_DOING.do_none;
    }

    private void ProcessDoing()
    {
        // States without a case here, such as do_walk and do_flyanim, have no per-tick handler and
        // stay until a command changes them.
        switch (doing)
        {
            case NPC_DOING.do_run:
                OnRun();
                break;
            case NPC_DOING.do_stand:
                OnStand();
                break;
            case NPC_DOING.do_skill:
            case NPC_DOING.do_magic:
            case NPC_DOING.do_attack:
                OnSkill_Frames();
                break;
            case NPC_DOING.do_sit:
                OnSit();
                break;
            case NPC_DOING.do_runattack:
                OnRunAttack();
                break;
            case NPC_DOING.do_death:
                OnDeath();
                break;
            case NPC_DOING.do_hurt:
                OnHurt();
                break;
            case NPC_DOING.do_movepos:
                OnMovePos();
                break;
            case NPC_DOING.do_jumpback:
                OnJumpBack();
                break;
            case NPC_DOING.do_anim:
                OnAnim();
                break;
            case NPC_DOING.do_knockback:
                OnKnockBack();
                break;
            case NPC_DOING.do_drag:
                OnDrag();
                break;
            case NPC_DOING.do_rushattack:
                OnRushAttack();
                break;
            case NPC_DOING.do_dodge:
                OnDodge();
                break;
            case NPC_DOING.do_moveattack:
                OnMoveAndAttack();
                break;
            case NPC_DOING.do_jump:
                OnJump();
                break;
            case NPC_DOING.do_revive:
                OnRevive();
                break;
            case NPC_DOING.do_flyup:
                OnFlyUp();
                break;
            case NPC_DOING.do_flydown:
                OnFlyDown();
                break;
        }
    }

    public void SetDoing(NPC_DOING eDoing)
    {
        // Repeating the current state does nothing, so kill and revive play only when the state is
        // entered.
        if (eDoing == doing)
            return;

        // The running anim is ended without standing because the caller is already switching to
        // another state.
        if (!string.IsNullOrEmpty(doAnimName) && doing != eDoing)
        {
            EndAnim(false);
        }

        if (eDoing == NPC_DOING.do_death && mActor != null)
        {
            mActor.Kill();
        }

        doing = eDoing;

        if (doing == NPC_DOING.do_revive)
        {
            if (mActor)
            {
                mActor.Revive();
            }
        }
    }

    public void DoRun(Vector3 pos)
    {
        SetDoing(NPC_DOING.do_run);
        MoveTo(pos);
    }

    private void DoDeath()
    {
        SetDoing(NPC_DOING.do_death);
        ClearProcessAI();
        // do_none overwrites the command slot, so no queued command survives the death.
        SendCommand(NPC_DOING.do_none);
        if (IsMainPlayer())
        {
            Messenger<bool>.Broadcast("StopMainPlayerAI", false);
            Messenger.Broadcast("StopAutoPath");
        }
    }

    public void DoRevive()
    {
        // Goes straight to standing rather than do_revive, and the 0.1 s timer below is the one
        // OnStand runs down.
        SetDoing(NPC_DOING.do_stand);
        if (mActor != null)
        {
            mActor.AddOrRetrieveAIController().OrderStop();
            mActor.Revive();
        }
        mFrames.SetFrame(0.1f);
    }

    public void DoFlyAnim()
    {
        SetDoing(NPC_DOING.do_flyanim);
        SetProcessAI();
    }

    /// <summary>
    /// 击退
    /// </summary>
    public void DoKnockBack(float time, int destX, int destY)
    {
        if (doing == NPC_DOING.do_knockback)
            return;

        SetDoing(NPC_DOING.do_knockback);
        // Only the local player is locked out of commands during the push; OnKnockBack stands and
        // unlocks once the time has passed.
        if (IsMainPlayer())
        {
            ClearProcessAI();
        }
        mFrames.SetFrame(time);

        Vector3 dest = GameUtils.ServerToUnityPosition(LevelManager.currentMapId, destX, destY);
        // A negative destX means destY is an npc id, and the push goes to that npc's position; if
        // the npc is not found, the converted coordinates are used.
        if (destX < 0)
        {
            Npc target = NpcSet.instance.GetNpc((uint)destY);
            if (target != null)
            {
                dest = target.GetPosition();
            }
        }
        if (GetActor() != null)
        {
            GetActor().KnockTo(dest, time);
        }
    }

    private void OnKnockBack()
    {
        if (WaitForFrame())
        {
            DoStand();
            SetProcessAI();
        }
    }

    /// <summary>
    /// 拉拽
    /// </summary>
    public void DoDrag(float time, int destX, int destY)
    {
        if (doing == NPC_DOING.do_drag)
            return;

        // Unlike knockback, commands are not locked, and OnDrag stands without calling
        // SetProcessAI.
        SetDoing(NPC_DOING.do_drag);
        mFrames.SetFrame(time);

        Vector3 dest = GameUtils.ServerToUnityPosition(LevelManager.currentMapId, destX, destY);
        if (GetActor() != null)
        {
            GetActor().DragTo(dest, time);
        }
    }

    public void OnDrag()
    {
        if (WaitForFrame())
        {
            DoStand();
        }
    }

    public void DoFloat(float time)
    {
        if (GetActor() != null)
        {
            GetActor().Float(time);
        }
    }

    private void DoSkill(int x, int y, Vector3 pos)
    {
        // A local player already in do_skill ignores the new cast. do_attack does not block it,
        // which lets a normal attack be replaced.
        if (IsMainPlayer() && doing == NPC_DOING.do_skill)
            return;

        FightSkill skill = null;
        // Only the local player checks cost and cooldown and sends the cast to the server. Other
        // npcs just play the cast using the level 1 skill data.
        if (IsMainPlayer())
        {
            skill = GetActiveSkill();
            if (skill == null)
                return;
            if (!skillList.CheckCastCost(activeSkillId))
                return;
            if (!skillList.CanCastOutSkill(activeSkillId, (uint)(Time.time * 1000f), 0, 0, false))
                return;

            // An x of -1 means y is a target npc id; otherwise pos is converted to server
            // coordinates.
            if (x == -1)
            {
                ProtocolFuns.CastSkill(skill.GetID(), y);
            }
            else
            {
                int serverX, serverY;
                GameUtils.UnityToServerPosition(LevelManager.currentMapId, pos, out serverX, out serverY);
                ProtocolFuns.CastSkill(skill.GetID(), serverX, serverY);
            }
        }
        else
        {
            skill = FightSkillManager.instance.GetSkill(activeSkillId, 1);
            if (skill == null)
                return;
        }

        if (!mActor)
            return;

        // A negative x other than -1 returns here, after any server request has already been sent.
        if (x < 0)
        {
            if (x != -1)
                return;

            Npc target = NpcSet.instance.GetNpc((uint)y);
            if (target == null)
                return;

            Vector3 targetPos = target.GetPosition();
            targetPos.y = GetActor().transform.position.y;
            GetActor().transform.LookAt(targetPos);
            curParam = new CMD_PARAM(y);
            curParam.pos = targetPos;
        }
        else
        {
            // A positive x or y replaces pos with the converted server point; with both at 0 the
            // given pos is kept.
            if (x > 0 || y > 0)
            {
                pos = GameUtils.ServerToUnityPosition(LevelManager.currentMapId, x, y);
            }
            // Melee jump-back and melee jump skills keep their facing; every other skill turns
            // toward the point.
            if (skill.GetSkillType() != KE_SKILL_TYPE.emKSKILL_TYPE_MELEE ||
                (skill.GetSkillForm() != KE_SKILL_FORM.Melle_JumpBack && skill.GetSkillForm() != KE_SKILL_FORM.Melee_Jump))
            {
                pos.y = GetActor().transform.position.y;
                GetActor().transform.LookAt(pos);
            }
            curParam = new CMD_PARAM(pos);
        }

        string actionName = string.Empty;
        FightSkillTemplate skillTemplate = FightSkillManager.instance.GetOriginalTemplate(activeSkillId);
        if (skillTemplate != null && !string.IsNullOrEmpty(skillTemplate.actionName))
        {
            actionName = skillTemplate.actionName;
        }

        // 0.3 s and zero hit and idle points are the defaults used when no control data exists for
        // this model and action.
        mFrames.SetFrame(0.3f);
        reachFrameHitScale = 0f;
        reachFrameIdleScale = 0f;

        NpcCtrlData ctrlData;
        string ctrlRes = string.Empty;
        if (kind == NpcKind.Player)
        {
            if (changeTypeBackup != null)
            {
                ctrlRes = changeTypeBackup.res;
            }
            else
            {
                // Example: a player whose job value is 3 uses the control data key player03.
                ctrlRes = string.Format("player{0:D2}", (int)job);
            }
        }
        else
        {
            ctrlRes = templateData.res;
        }

        // Control data supplies the action length given to mFrames and the hit and idle points as
        // fractions of it, which OnSkill_Frames reads.
        if (NpcCtrlManager.Instance.GetData(ctrlRes, actionName, out ctrlData))
        {
            totalFrame = ctrlData.totalFrame;
            mFrames.SetFrame(totalFrame);
            reachFrameHitScale = ctrlData.framePercentHit;
            reachFrameIdleScale = ctrlData.framePercentIdle;
            // skillTemplate may be null here, as the null check above allows.
            if (skillTemplate != null && skillTemplate.IsNormalAttack())
            {
                actionName = "Attack";
            }
        }

        if (skillTemplate != null && skillTemplate.IsNormalAttack())
        {
            SetDoing(NPC_DOING.do_attack);
        }
        else
        {
            SetDoing(NPC_DOING.do_skill);
        }

        // Command processing stays locked until OnSkill_Frames reaches the idle point.
        ClearProcessAI();
        mActor.AddOrRetrieveAIController().OrderSkill();
        mActor.SetTargetDir(Vector3.zero);
        mActor.SetAnimTrigger(actionName);
    }

    private void OnSit()
    {
    }

    private void OnRun()
    {
    }

    private void OnStand()
    {
        if (WaitForFrame() && mFrames.nTotalFrame != 0)
        {
            SetProcessAI();
        }

        if (mActor == null)
            return;

        // A standing npc whose actor is still in a Dead-tagged action has its actor revived.
        if (mActor.GetCurrActionState() != null && mActor.GetCurrActionState().tag == eActorAnimatorTag.Dead)
        {
            mActor.Revive();
        }
    }

    private void OnDeath()
    {
        if (WaitForFrame() && mFrames.nTotalFrame != 0)
        {
            OnDeathProcess();
        }
    }

    private void OnDeathProcess()
    {
        // After the death timer the npc moves to do_revive, which IsDead still counts as dead.
        SetDoing(NPC_DOING.do_revive);
    }

    private void OnRevive()
    {
        if (WaitForFrame() && mFrames.nTotalFrame != 0)
        {
            SetProcessAI();
        }

        if (mActor == null)
            return;

        // Kills the actor again on each tick its action is not tagged Dead, so the body stays down
        // while do_revive lasts.
        if (mActor.GetCurrActionState() == null || mActor.GetCurrActionState().tag != eActorAnimatorTag.Dead)
        {
            mActor.Kill();
        }
    }

    public void DoHurt()
    {
        if (doing == NPC_DOING.do_hurt)
            return;

        SetDoing(NPC_DOING.do_hurt);
        if (mActor != null)
        {
            mActor.Hurt();
        }
    }

    private void OnHurt()
    {
    }

    /// <summary>
    /// 等待当前动作帧结束
    /// </summary>
    private bool WaitForFrame()
    {
        // Advances the action timer by the frame time. On completion it resets to 0 and clears
        // activeSkillId, so every caller also ends the active skill. With nTotalFrame 0 it
        // completes on every call, which is why most callers also test nTotalFrame != 0.
        mFrames.nCurrentFrame += Time.deltaTime;
        if (mFrames.nCurrentFrame >= mFrames.nTotalFrame)
        {
            mFrames.nCurrentFrame = 0f;
            activeSkillId = 0;
            return true;
        }
        return false;
    }

    /// <summary>
    /// 本帧是否到达指定的帧百分比
    /// </summary>
    private bool IsReachFrame(float percent)
    {
        // True only on the tick whose span crosses the point. Example: total 1.0, percent 0.4,
        // current 0.38 and a 0.033 s frame give 0.413 >= 0.4 and 0.38 <= 0.4, so true; the next
        // tick starts at 0.413 and fails. It does not advance the timer, and with percent 0 it is
        // true only while the timer is exactly 0.
        bool reach = mFrames.nCurrentFrame + Time.deltaTime >= mFrames.nTotalFrame * percent;
        if (reach)
        {
            reach = mFrames.nCurrentFrame <= mFrames.nTotalFrame * percent;
        }
        return reach;
    }

    private void OnSkill_Frames()
    {
        // The reach tests run before WaitForFrame advances the timer, so they see this tick's
        // starting time. At the idle point commands are allowed again, so a new command can cut
        // the remaining recovery short.
        if (IsReachFrame(reachFrameIdleScale))
        {
            SetProcessAI();
            if (mActor)
            {
                mActor.AddOrRetrieveAIController().OrderStop();
            }
        }

        // The skill is cast at most once: reachFrameHitScale is then set to 0, and a percent of 0
        // matches only while the timer is exactly 0.
        if (IsReachFrame(reachFrameHitScale) && activeSkillId != 0)
        {
            FightSkill skill = skillList.GetFightSkill(activeSkillId, -1);
            if (skill != null)
            {
                SkillCast.Cast(id, activeSkillId, curParam, skill.GetLevel(), false);
                // The cooldown uses Time.time in milliseconds, the same clock DoSkill passes to
                // CanCastOutSkill.
                skillList.SetNextCastTime(activeSkillId, (uint)(Time.time * 1000f), (uint)skill.GetDelayPerCast(false));
                if (IsMainPlayer())
                {
                    if (Player.me.IsNormalSkill(activeSkillId))
                    {
                        Player.me.AjustNormalSkill();
                    }
                    Messenger<int, int>.Broadcast("Key_SklCooldown", activeSkillId, skill.GetDelayPerCast(false));
                }
            }
            reachFrameHitScale = 0f;
        }

        if (WaitForFrame() && mFrames.nTotalFrame != 0)
        {
            // Assigns doing directly, so SetDoing's anim ending is skipped.
            doing = NPC_DOING.do_stand;
            if (IsMainPlayer())
            {
                Player.me.ResetNormalSkill();
            }
        }
    }

    public void SetProcessAI()
    {
        isProcessAI = true;
    }

    public void ClearProcessAI()
    {
        isProcessAI = false;
    }

    public void LoadModel()
    {
        // Does nothing once an actor exists.
        if (mActor)
            return;

        // The two reserved template ids build a player actor from factionId. Other ids need
        // templateData and a configured NpcTypeInfo for its res, and without one no actor is
        // created.
        if (tempID == 65534 || tempID == 65535)
        {
            mActor = NpcResManager.instance.CreatePlayerActor((ePlayerDefId)factionId, Vector3.zero, Vector3.one, 0f, this);
        }
        else
        {
            NpcTypeInfo typeInfo = NpcSetting.GetNpcTypeInfo(templateData.res);
            if (typeInfo == null)
            {
                MyDebug.LogError(string.Format("npctype{0} is not config!!!", templateData.res));
                return;
            }
            Vector3 scale = new Vector3(typeInfo.scaleX, typeInfo.scaleY, typeInfo.scaleZ);
            mActor = NpcResManager.instance.CreateNpcActor(this, Vector3.zero, scale, 0f);
        }

        // An ActorAniState component is added only when the template asks for idle playback.
        if (templateData != null && templateData.bPlayIdleState)
        {
            mActor.gameObject.AddComponent<ActorAniState>().SetActor(mActor);
        }

        // New actors are server-controlled. The direction, position and speed stored before
        // loading are applied now, except that a stored position of zero is not applied.
        mActor.SetAuthority(eActorAuthority.ServerControl);
        SetDirection(mActorDirc);
        if (mActorPos != Vector3.zero)
        {
            SetPosition(mActorPos);
        }
        SetMoveSpeed(currentRunSpeed);
    }

    private bool GetNpcCopyFromTemplate(int nTemplateId, int nLevel, SERIES_TYPE eSeries)
    {
        // Accepts template ids 0 to 65534 and levels of at least 1; LoadDataFromTemplate then
        // rejects 0 as well.
        if (nTemplateId < 0 || nTemplateId >= 65535 || nLevel < 1)
        {
            Debug.LogError("nTemplateId < 0 || nTemplateId >= GameDefine.MAX_NPCSTYLE");
            return false;
        }
        return LoadDataFromTemplate(nTemplateId, nLevel, eSeries);
    }

    public bool LoadDataFromTemplate(int nTemplateId, int nLevel, SERIES_TYPE eSeries)
    {
        if (nTemplateId <= 0)
            return false;

        // Series values outside 0 to 5 fall back to series_none before the lookup.
        if ((int)eSeries >= 6 || (int)eSeries < 0)
        {
            eSeries = SERIES_TYPE.series_none;
        }

        NpcTemplate template = NpcSet.instance.GetNpcTemplate(nTemplateId, eSeries, nLevel);
        if (template == null)
        {
            Debug.LogError(string.Format("templateData == null, nTemplateId({0}), eSeries({1}), nLevel({2})", nTemplateId, (int)eSeries, nLevel));
            return false;
        }

        // Only these base values are copied; the current* results such as currentLifeMax are not
        // set here.
        templateData = template;
        name = template.szName;
        runSpeed = template.nRunSpeed;
        lifeMax = template.nLifeMax;
        attackRating = template.nAttackRating;
        defend = template.nDefend;
        kind = (NpcKind)template.byKind;
        resName = template.res;
        return true;
    }

    public void SetCamp(int camp)
    {
        this.camp = camp;
    }

    public void SetCurrentCamp(int camp)
    {
        bool changed = currentCamp != camp;
        currentCamp = camp;
        if (changed && ActorTitleShowMgr.Instance != null)
        {
            ActorTitleShowMgr.Instance.RefreshActorTitle(this);
        }
    }

    public void SetAlliance(int alliCamp)
    {
        curAllianceCamp = alliCamp;
    }
	
    public void OnNotifyPickUp(int objectId) 
	{
	}
	
#endregion
    #region 属性处理
	public void ChangeLifeMax(int baseChange, int addPChange = 0, int addVChange = 0)
	{
		// Keeps currentLifeMax as base plus percent bonus plus flat additions by removing the old
		// percent share and adding the new one. Example: lifeMax 1000, lifeMaxAddP 10 and
		// currentLifeMax 1100; ChangeLifeMax(200, 5) gives 1100 - 100 = 1000, then lifeMax 1200
		// and AddP 15, and 1000 + 180 + 200 = 1380, which is 1200 plus 15%. Each share is
		// truncated by integer division.
		this.currentLifeMax -= this.lifeMax*this.lifeMaxAddP/100;
		this.lifeMax += baseChange;
		this.lifeMaxAddP += addPChange;
		this.currentLifeMax += this.lifeMax*this.lifeMaxAddP/100 + baseChange + addVChange;
	}
	
	public void ChangeManaMax(int baseChange, int addPChange = 0, int addVChange = 0)
	{
		// Same bookkeeping as ChangeLifeMax, applied to mana; ChangeStaminaMax below does the same
		// for stamina.
		this.currentManaMax -= this.manaMax*this.manaMaxAddP/100;
		this.manaMax += baseChange;
		this.manaMaxAddP += addPChange;
		this.currentManaMax += this.manaMax*this.manaMaxAddP/100 + baseChange + addVChange;
	}
	
	public void ChangeStaminaMax(int baseChange, int addPChange = 0, int addVChange = 0)
	{
		this.currentStaminaMax -= this.staminaMax*this.staminaMaxAddP/100;
		this.staminaMax += baseChange;
		this.staminaMaxAddP += addPChange;
		this.currentStaminaMax += this.staminaMax*this.staminaMaxAddP/100 + baseChange + addVChange;
	}
	
	public void ChangeRunSpeed(int baseChange, int addPChange = 0, int addVChange = 0)
	{
		// Like ChangeLifeMax, but runSpeedAddV is a running total that enters divided by 10.
		// Example: runSpeed 100, AddP 20, AddV 50 and currentRunSpeed 125; ChangeRunSpeed(0, 0,
		// 30) removes 20 + 5 to reach 100, AddV becomes 80, and adding 20 + 0 + 8 gives 128, which
		// is then sent to the actor.
		this.currentRunSpeed -= this.runSpeed*this.runSpeedAddP/100 + this.runSpeedAddV/10;
		this.runSpeed += baseChange;
		this.runSpeedAddP += addPChange;
		this.runSpeedAddV += addVChange;
		this.currentRunSpeed += this.runSpeed*this.runSpeedAddP/100 + baseChange + this.runSpeedAddV/10;
		this.SetMoveSpeed(this.currentRunSpeed);
	}
	
	public void ChangeDefend(int nBaseChange, int nAddPChange = 0, int nAddVChange = 0)
	{
		// Same bookkeeping as ChangeLifeMax, applied to defend.
		this.currentDefend -= this.defend*this.defendAddP/100;
		this.defend += nBaseChange;
		this.defendAddP += nAddPChange;
		this.currentDefend += this.defend*this.defendAddP/100 + nBaseChange + nAddVChange;
	}
	
	public void ChangeMagicDamage(int nData)
	{
		// Shifts value[0] and value[2] together, clamps both at 0, and then keeps value[0] no
		// larger than value[2]. Example: 10 and 20 with nData -15 give -5 and 5, then 0 and 5.
		this.magicDamage.value[0] += nData;
		this.magicDamage.value[2] += nData;

		this.magicDamage.value[0] = Math.Max(0, this.magicDamage.value[0]);
		this.magicDamage.value[2] = Math.Max(0, this.magicDamage.value[2]);

		this.magicDamage.value[0] = Math.Min(this.magicDamage.value[0], this.magicDamage.value[2]);
	}
	
	public void ChangeAttackRating(int nBaseChange, int nAddPChange = 0, int nAddVChange = 0)
	{
		// Same bookkeeping as ChangeLifeMax, applied to attack rating.
		this.currentAttackRating -= this.attackRating*this.attackRatingAddP/100;
		this.attackRating += nBaseChange;
		this.attackRatingAddP += nAddPChange;
		this.currentAttackRating += this.attackRating*this.attackRatingAddP/100 + nBaseChange + nAddVChange;
	}	
	
	public bool ApplyMagicAttrib(MagicAttrib rcMagic, bool fromEquip=false)
	{
		// Attribs at or below magic_invalid are ignored.
		if (rcMagic.attribType <= MAGIC_ATTRIB.magic_invalid)
		{
			return false;
		}

		// While domain-transformed, equipment attribs are skipped and report false, while other
		// attribs still apply. RemoveMagicAttrib uses the same rule, so equipment changed during
		// the transformation is neither added nor removed.
		if(!isInDomainChangeState||!fromEquip)
		{
            this.ModifyAttrib(this, 0, rcMagic, false);
			return true;
		}
		return false;
	}
	
	public void RemoveMagicAttrib(MagicAttrib rcMagic, bool fromEquip=false)
	{
		if (rcMagic.attribType <= MAGIC_ATTRIB.magic_invalid)
		{
			return;
		}
		
		if(!isInDomainChangeState||!fromEquip)
		{
			this.ModifyAttrib(this, 0, rcMagic, true);
		}
	}
	
	
	/// <summary>
    /// 修改属性组
    /// </summary>
    /// <param name="attacker"></param>
    /// <param name="rcMagicList"></param>
    /// <param name="isEnd"></param>
    /// <returns></returns>
    public void ModifyAttribs(Npc attacker, int skillId, List<MagicAttrib> rcMagicList, bool isEnd)
    {
        // With isEnd true each attrib is reversed, which is how RemoveStateSkillEffect undoes a
        // state.
        foreach (MagicAttrib ma in rcMagicList)
        {
            ModifyAttrib(attacker, skillId, ma, isEnd);
        }
    }

    /// <summary>
    /// 修改单一属性公共接口
    /// </summary>
    /// <param name="attacker"></param>
    /// <param name="rcMagic"></param>
    /// <param name="isEndProcess"></param>
    public void ModifyAttrib(Npc attacker, int skillId, MagicAttrib rcMagic, bool isEndProcess = false)
    {
		MagicModifyHelper.ModifyAttrib(attacker, this, skillId, rcMagic, isEndProcess);
    }

    /// <summary>
    /// 乘法叠加
    /// </summary>
    /// <param name="stateMagicList"></param>
    /// <param name="times"></param>
    /// <returns></returns>
    public bool MutiplyMagic(List<MagicAttrib> stateMagicList, int times)
    {
        // Scales the list in place by a stack count. Example with times 3: a normal attrib of 5,
        // 0, 10 becomes 15, 0, 30. The three ignore and steal types scale only value[0], and the
        // five skilladdition types, including the superpose counter, are left unchanged.
        for (int i = 0; i < stateMagicList.Count; ++i)
        {
            // 乘法
            if (stateMagicList[i].attribType == MAGIC_ATTRIB.magic_ignoreskill || stateMagicList[i].attribType == MAGIC_ATTRIB.magic_steallifeenhance_p ||
                stateMagicList[i].attribType == MAGIC_ATTRIB.magic_stealmanaenhance_p)
            {
                // 乘法部分的数据为float类型的数据 value[0]
                stateMagicList[i].value[0] = stateMagicList[i].value[0] * times;
            }
            else if (stateMagicList[i].attribType == MAGIC_ATTRIB.magic_skilladdition_addstartskill|| stateMagicList[i].attribType == MAGIC_ATTRIB.magic_skilladdition_decautoskillcdtime || stateMagicList[i].attribType == MAGIC_ATTRIB.magic_skilladdition_addflyskill || stateMagicList[i].attribType == MAGIC_ATTRIB.magic_skilladdition_addvanishskill || 
                stateMagicList[i].attribType == MAGIC_ATTRIB.magic_skilladdition_superpose_magic)
            {
                //不处理
            }
            else
            {
                // 乘法部分的数据为int类型的数据 value[0], value[1], value[2]
                stateMagicList[i].value[0] = stateMagicList[i].value[0] * times;
                stateMagicList[i].value[1] = stateMagicList[i].value[1] * times;
                stateMagicList[i].value[2] = stateMagicList[i].value[2] * times;
            }
        }
        return true;
    }

	/// <summary>
	/// 获取当前抗性
	/// </summary>
	public int GetCurResist(DAMAGE_TYPE type)
	{
		// Indexes arrDamages by the type value, so type must be below damage_num.
		return this.arrDamages[(int)type].GetCurResist();
	}

	public int GetResist(DAMAGE_TYPE type)
	{
		return this.arrDamages[(int)type].GetResist();
	}
	
	/// <summary>
    /// 添加抗性当前值
    /// </summary>
    /// <param name="type"></param>
    /// <param name="add"></param>
	public void AddCurResist(DAMAGE_TYPE type, int add)
	{
		this.arrDamages[(int)type].AddCurResist(add);
	}

	public void AddResist(DAMAGE_TYPE type, int add)
	{
		this.arrDamages[(int)type].AddResist(add);
	}
	
	public bool IsInDisguise()
	{
        return npcFeature.m_eFeatureState == NpcFeature.FEATURE_STATE.feature_state_disguise;
	}

    public bool IsInCollect()
    {
        return npcFeature.m_eFeatureState == NpcFeature.FEATURE_STATE.feature_state_collect;
    }

    /// <summary>
    /// 更新非玩家的战斗状态
    /// </summary>
    private void UpdateFightState()
    {
        // Players are skipped. fightState acts as a one-tick request: it is set back to peace at
        // the end of every tick, and each tick it is found at fight pushes fightStateTimer
        // leaveFightTime seconds ahead. Example: a last fight tick at 10 s with leaveFightTime 5
        // keeps curFightState at fight until just after 15 s.
        if (kind == NpcKind.Player)
            return;

        if (fightState == NpcFightState.eNFS_FIGHT)
        {
            if (curFightState != fightState)
            {
                curFightState = fightState;
            }
            fightStateTimer = Time.time + GameData.Instance.leaveFightTime;
        }

        if (Time.time > fightStateTimer)
        {
            curFightState = NpcFightState.eNFS_PEACE;
        }
        fightState = NpcFightState.eNFS_PEACE;
    }
#endregion
    #region 状态处理
    private bool RefreshRideState(emRIDEMODE eRideMode, eNpcResPartLayer layer, int horseType, int _factionId)
    {
		// Called every tick from ProcessFeature; returns true only when it actually changed the
		// mount.
		if(mActor == null) return false;

        if (layer != eNpcResPartLayer.Layer_Base)
        {
            return false;
        }
        
        // During fly-up, with the requested mode already shown, the mount is refitted before the
        // checks below, which may return early.
        if (doing == NPC_DOING.do_flyup && mCurRideMode != emRIDEMODE.RM_NULL && eRideMode == mCurRideMode)
		{
			this.mActor.FixMount();
		}
		
		// No ride change while commands are locked or during a jump or dodge action;
		// ProcessFeature tries again on a later tick.
		if (isProcessAI == false || (mActor.GetCurrActionState() != null && (mActor.GetCurrActionState().tag == eActorAnimatorTag.Jump || mActor.GetCurrActionState().tag == eActorAnimatorTag.Dodge)))//造型技能时不支持换马
        {
            return false;
        }

        AvatarMesh avatarMesh = mActor.GetAvatarMesh();
		if (avatarMesh == null || !avatarMesh.IsReady())
		{
			return false;
		}

        // A negative horse id forces a dismount whatever mode was requested.
        if (horseType < 0)
            eRideMode = emRIDEMODE.RM_NULL;
		
		if (isProcessAI == true && mCurRideMode != emRIDEMODE.RM_NULL && eRideMode == mCurRideMode)
		{
			this.mActor.FixMount();
		}
		
		// Nothing to do when both the mode and the horse id already match what is shown.
		if(mCurRideMode == eRideMode && npcFeature.m_asCurPartInfo[(int)eNpcResPartLayer.Layer_Base, (int)ePlayerActorEquipPart.Horse].nResId == horseType)
		{
			return false;
		}

        // The new horse id is recorded before the old mount is removed, so the comparison above
        // matches on the next tick.
        npcFeature.m_asCurPartInfo[(int)eNpcResPartLayer.Layer_Base, (int)ePlayerActorEquipPart.Horse].nResId = horseType;

        // 移除旧的骑乘模式
        switch (mCurRideMode)
        {
            // A single rider dismounts and a multi driver only clears the mode; a passenger keeps
            // its mode until the switch below sets a new one.
            case emRIDEMODE.RM_SINGLE:
                this.mActor.Dismount();
                mCurRideMode = emRIDEMODE.RM_NULL;
                break;
            case emRIDEMODE.RM_MULTI_DRIVER:
                mCurRideMode = emRIDEMODE.RM_NULL;
                break;
            case emRIDEMODE.RM_MULTI_PASSENGER:
                break;
        }

        //根据新的骑乘方式更新马匹
        switch (eRideMode)
        {
            case emRIDEMODE.RM_SINGLE:
            case emRIDEMODE.RM_MULTI_DRIVER:
                {
                    string resName = ItemSetting.ResId2Name(horseType, this.sex, (int)ePlayerActorEquipPart.Horse);
                    // -1 means this npc's own factionId is used for the bundle name.
                    _factionId = _factionId == -1 ? this.factionId : _factionId;
                    this.mActor.Mount(ActorDefine.GetPlayerEquipmentBundleName((ePlayerDefId)_factionId, 1, ePlayerActorEquipPart.Horse, resName),
                                      resName, null, 0);
                    mCurRideMode = eRideMode;
                } 
                break;
            case emRIDEMODE.RM_MULTI_PASSENGER:
                mCurRideMode = eRideMode;
                break;
        }
		
		if(ActorTitleShowMgr.Instance != null)
		{
			ActorTitleShowMgr.Instance.RefreshActorTitle(this);
		}
		
		return true;
    }


    private bool RefreshWingState(eNpcResPartLayer layer, int WingType, int _factionId)
    {
        // Records the wanted id before the layer check, and an id of 0 or below deletes the wing.
        // The result is true only when a wing model was set.
        if (mActor == null)
        {
            return false;
        }

        AvatarMesh a = mActor.GetAvatarMesh();
        if (a == null || !a.IsReady())
        {
            return false;
        }

        int oldWingType = npcFeature.m_asCurPartInfo[(int)eNpcResPartLayer.Layer_Base, (int)ePlayerActorEquipPart.Back].nResId;
        if (oldWingType == WingType)
        {
            return false;
        }

        npcFeature.m_asCurPartInfo[(int)eNpcResPartLayer.Layer_Base, (int)ePlayerActorEquipPart.Back].nResId = WingType;

        if (WingType <= 0)
        {
            mActor.DeleteWing();
            return false;
        }

        if (layer != eNpcResPartLayer.Layer_Base)
        {
            return false;
        }

        string resName = ItemSetting.ResId2Name(WingType, this.sex, (int)ePlayerActorEquipPart.Back);
        string bundleName = ActorDefine.GetPlayerEquipmentBundleName((ePlayerDefId)_factionId, 1, ePlayerActorEquipPart.Back, resName);//传后背翅膀
        mActor.SetWing( bundleName, resName);

        return true;
    }
	
	private bool RefreshMaskState( eNpcResPartLayer layer, int MaskType, int _factionId)
    {
        // Same rules as RefreshWingState, applied to the mask part.
        if (mActor == null)
        {
            return false;
        }

        AvatarMesh a = mActor.GetAvatarMesh();
        if (a == null || !a.IsReady())
        {
            return false;
        }

        int oldMask = npcFeature.m_asCurPartInfo[(int)eNpcResPartLayer.Layer_Base, (int)ePlayerActorEquipPart.Mask].nResId;
        if (oldMask == MaskType)
        {
            return false;
        }

        npcFeature.m_asCurPartInfo[(int)eNpcResPartLayer.Layer_Base, (int)ePlayerActorEquipPart.Mask].nResId = MaskType;

        if (MaskType <= 0)
        {
            mActor.DeleteMask();
            return false;
        }

        if (layer != eNpcResPartLayer.Layer_Base)
        {
            return false;
        }

        string resName = ItemSetting.ResId2Name(MaskType, this.sex, (int)ePlayerActorEquipPart.Mask);
        string bundleName = ActorDefine.GetPlayerEquipmentBundleName((ePlayerDefId)_factionId, 1, ePlayerActorEquipPart.Mask, resName);
        mActor.SetMask(bundleName, resName);

        return true;
    }

    private void SetClothColorConfig(eNpcResPartLayer layer, ePlayerActorEquipPart part, uint color, int _factionId = -1)
    {
        // Applied only on the base layer and only when the color differs from the stored scheme,
        // so calling it every tick costs just the comparison. The scheme is stored after the color
        // is applied.
        if (layer != eNpcResPartLayer.Layer_Base)
        {
            return;
        }

        if ((mActor == null) || (mActor.GetAvatarMesh() == null))
        {
            return;
        }

        if (npcFeature.m_asCurPartInfo[(int)layer, (int)part].nChangeColorScheme == color)
        {
            return;
        }

        Color clr = GameUtils.Uint2Color(color);
        mActor.GetAvatarMesh().SetClothColor(clr);
        npcFeature.m_asCurPartInfo[(int)layer, (int)part].nChangeColorScheme = color;
    }

    private void SetSecondClothColorConfig(eNpcResPartLayer layer, ePlayerActorEquipPart part, uint color, int _factionId = -1)
    {
        if (layer != eNpcResPartLayer.Layer_Base)
        {
            return;
        }

        if ((mActor == null) || (mActor.GetAvatarMesh() == null))
        {
            return;
        }

        if (npcFeature.m_asCurPartInfo[(int)layer, (int)part].nChangeColorScheme2 == color)
        {
            return;
        }

        Color clr = GameUtils.Uint2Color(color);
        mActor.GetAvatarMesh().SetClothSecondColor(clr);
        npcFeature.m_asCurPartInfo[(int)layer, (int)part].nChangeColorScheme2 = color;
    }

    private void SetHairColorConfig(eNpcResPartLayer layer,ePlayerActorEquipPart part, uint color, int _factionId = -1)
    {
        // Same rules as SetClothColorConfig, applied to the hair color.
        if (layer != eNpcResPartLayer.Layer_Base)
        {
            return;
        }

        if ((mActor == null) || (mActor.GetAvatarMesh() == null))
        {
            return;
        }

        if (npcFeature.m_asCurPartInfo[(int)layer, (int)part].nChangeColorScheme == color)
        {
            return;
        }

        Color clr = GameUtils.Uint2Color(color);
        mActor.GetAvatarMesh().SetHairColor(clr);
        npcFeature.m_asCurPartInfo[(int)layer, (int)part].nChangeColorScheme = color;
    }

    private void SetMesh(eNpcResPartLayer layer, ePlayerActorEquipPart part, int resId, int _factionId = -1)
    {
        if (layer != eNpcResPartLayer.Layer_Base)
        {
            return;
        }

        if ((mActor == null) || (mActor.GetAvatarMesh() == null))
        {
            return;
        }

        if (npcFeature.m_asCurPartInfo[(int)layer, (int)part].nResId == resId)
        {
            return;
        }

        // An empty name for this part and sex returns before the id is stored, so the lookup is
        // repeated on later ticks.
        string resName = ItemSetting.ResId2Name(resId, this.sex, (int)part);
        if (string.IsNullOrEmpty(resName))
        {
            return;
        }
        _factionId = _factionId == -1 ? this.factionId : _factionId;
        SetRoleMeshAndCacheMeshInfo(part, resName);
		// The local player's parts load in the front queue and everyone else's in the back queue.
		eAssetLoadQueue queue = eAssetLoadQueue.Back;
		if(IsMainPlayer())
		{
			queue = eAssetLoadQueue.Front;
		}
        mActor.GetAvatarMesh().SetMesh((int)part, ActorDefine.GetPlayerEquipmentBundleName((ePlayerDefId)_factionId, 1, part, resName), resName, queue);
        npcFeature.m_asCurPartInfo[(int)layer, (int)part].nResId = resId;
    }

	public string GetCurrCampDes()
	{
		return GetCampDes(currentCamp);
	}
	/// <summary>
	/// 获取阵营名
	/// </summary>
	/// <param name="camp"></param>
	/// <returns></returns>
	public static string GetCampDes(int camp)
	{
		// camp must be one that GetCampBaseData has data for, since its name is read directly.
		GalmeNo.CampManager.CampBaseData data = GalmeNo.CampManager.Instance.GetCampBaseData(camp);
		return data.name;
	}
#endregion
    #region npc其他属性的方法

    /// <summary>
    /// 能力称号等级部分的数据
    /// </summary>
    /// <returns></returns>
    public int GetCurABTitleLevel()
    {
       return this.honorLevel;
    }

	/// <summary>
	/// 获取能力称号
	/// </summary>
	/// <returns></returns>
	public string GetCurABTitle()
	{
		AbilityTitle abilityTitle = AbilityTitleMgr.Get(GetCurABTitleLevel());
		if (abilityTitle != null)
		{
			return abilityTitle.title;
		}
		else
		{
			return string.Empty;
		}
	}
	
	public AbilityTitle GetCurABInfo()
	{
		return AbilityTitleMgr.Get(GetCurABTitleLevel());
	}

    public int GetJobInt()
    {
        return (int)job;
    }

    #endregion

    #region Npc变身
    /// <summary>
    /// 变身/变型
    /// </summary>
    /// <param name="newFeatureInfo"></param>
    /// <returns></returns>
    public bool ChangeFeature( NpcFeature newFeatureInfo)
    {
        bool changed = ChangeFeatureState(newFeatureInfo);
        return changed;
    }

    /// <summary>
    /// 变型
    /// </summary>
    /// <returns></returns>
    public bool ChangeFeatureState(NpcFeature featureInfo)
    {
        // Copies the feature state, then picks the base parts: the two reserved template ids take
        // the given part info, and any other id resets the base parts by sex.
        this.npcFeature.m_eFeatureState = featureInfo.m_eFeatureState;
        this.npcFeature.m_eFeatureShowType = featureInfo.m_eFeatureShowType;
        this.npcFeature.m_eFeaturePriority = featureInfo.m_eFeaturePriority;
        this.npcFeature.m_nNpcTemplateId = featureInfo.m_nNpcTemplateId;
        this.npcFeature.SetHairColor(featureInfo.m_nBaseHairColor);

        if (featureInfo.m_nNpcTemplateId == 65534 || featureInfo.m_nNpcTemplateId == 65535)
        {
            this.npcFeature.AssignBasePartInfo(featureInfo);
        }
        else 
        {
            this.npcFeature.ResetBaseFeature(this.sex);
        }

        // No template means the npc returns to its own look: with a ready mesh the actor's own
        // skeleton, scale, shadow and effect definitions are restored. changeTypeBackup becomes
        // null, so ProcessFeature goes back to per-part updates.
        NpcTemplate template = NpcSet.instance.GetNpcTemplate(this.npcFeature.m_nNpcTemplateId, SERIES_TYPE.series_none, 0);
        if (template == null)
        {
            if (this.mActor != null && this.mActor.GetAvatarMesh() != null && this.mActor.GetAvatarMesh().IsReady())
            {
                this.mActor.GetAvatarMesh().ReleaseSfxDefCollection();
                this.mActor.GetAvatarMesh().ReleaseVfxDefCollection();
                
                this.mActor.GetAvatarMesh().SetScale(Vector3.one);
                this.mActor.enableActorPlaneShadow = true;

                ActorDesc desc = this.mActor.GetDesc();
                this.mActor.GetAvatarMesh().SetSkeletonPath(desc.skeletonBuddle, desc.skeletonName, eAssetLoadQueue.Front);
                if (!string.IsNullOrEmpty(desc.vfxDefCollectionBundle) && !string.IsNullOrEmpty(desc.vfxDefCollectionName))
                {
                    this.mActor.GetAvatarMesh().SetVfxDefine(desc.vfxDefCollectionBundle, desc.vfxDefCollectionName, desc.vfxGroup);
                }
                if (!string.IsNullOrEmpty(desc.sfxDefCollectionBundle) &&
                    !string.IsNullOrEmpty(desc.sfxDefCollectionName))
                {
                    this.mActor.GetAvatarMesh().SetSfxDefine(desc.sfxDefCollectionBundle, desc.sfxDefCollectionName);
                }
            }

            if (ActorTitleShowMgr.Instance != null)
            {
                ActorTitleShowMgr.Instance.RefreshActorTitle(this);
            }

            this.changeTypeBackup = template;
            return false;
        }
        else
        {
            // A backup already set is kept unless changeNpcNeedInit asks for re-initialisation.
            if (changeNpcNeedInit == true || (changeTypeBackup == null))
            {
                this.changeTypeBackup = template;
            }
            this.ChangeFeature(template, npcFeature.GetPartResIds());
        }
        return true;
    }

    /// <summary>
    /// 变型，所有骨骼发生变化
    /// </summary>
    public bool ChangeFeature(NpcTemplate template, Dictionary<ePlayerActorEquipPart,int> partIds)
    {
        //  一次性变换所有的骨骼与动画

        if ((template == null) )
        {
            return false;
        }
		// With a ready mesh, all meshes, effect definitions and the wing are dropped, and the
		// template's skeleton and effect definitions are loaded. Scale comes from the template's
		// NpcTypeInfo, or 1 without one.
		if (this.mActor != null && this.mActor.GetAvatarMesh() != null && this.mActor.GetAvatarMesh().IsReady())
        {
			//remove all res
			this.mActor.GetAvatarMesh().ReleaseAllMesh();
			
			this.mActor.GetAvatarMesh().ReleaseSfxDefCollection();
			this.mActor.GetAvatarMesh().ReleaseVfxDefCollection();
            this.mActor.DeleteWing();
			Vector3 resScale = new Vector3(1f, 1f, 1f);
            NpcTypeInfo curNpcType = NpcSetting.GetNpcTypeInfo(template.res);
            if (curNpcType != null)
            {
                resScale.Set(curNpcType.scaleX, curNpcType.scaleY, curNpcType.scaleZ);
                this.mActor.GetAvatarMesh().SetScale(resScale);
            }
            else
            {
                this.mActor.GetAvatarMesh().SetScale(Vector3.one);
                this.mActor.enableActorPlaneShadow = true;
            }
			if (ActorTitleShowMgr.Instance != null)
            {
                ActorTitleShowMgr.Instance.RefreshActorTitle(this);
            }

			ActorDesc desc = NpcResManager.instance.CreateNpcActorDesc(template);
            this.mActor.GetAvatarMesh().SetSkeletonPath(desc.skeletonBuddle, desc.skeletonName, eAssetLoadQueue.Front);

			if(!string.IsNullOrEmpty(desc.vfxDefCollectionBundle) && !string.IsNullOrEmpty(desc.vfxDefCollectionName))
            {
                this.mActor.GetAvatarMesh().SetVfxDefine(desc.vfxDefCollectionBundle, desc.vfxDefCollectionName, desc.vfxGroup);
            }
            if( !string.IsNullOrEmpty(desc.sfxDefCollectionBundle) && 
                !string.IsNullOrEmpty(desc.sfxDefCollectionName) )
            {
                this.mActor.GetAvatarMesh().SetSfxDefine(desc.sfxDefCollectionBundle, desc.sfxDefCollectionName);
            }
            return true;
        }
        else
        {
            // Without a ready mesh the flag makes ProcessFeature retry on each tick until the mesh
            // is ready.
            changeNpcNeedInit = true;
        }

        return false;
    }

    /// <summary>
    /// 变身（领域变形）
    /// </summary>
    public bool DomainChangeself(int nDesNpcTemplateId, int nLevel = 0)
    {
        // A positive id transforms into that template at the given level, with 0 meaning the npc's
        // own level, replacing the current speed and life maximum and refilling life. Both
        // branches set currentLife through its setter, so a blood change broadcast goes out.
        if (nDesNpcTemplateId > 0)
        {
            if (nLevel == 0)
            {
                nLevel = level;
            }
            NpcTemplate template = NpcSet.instance.GetNpcTemplate(nDesNpcTemplateId, series, nLevel);
            if (template == null)
            {
                Debug.LogError(string.Format("DomainChangeself({0}) error!!!", nDesNpcTemplateId));
                return false;
            }
            currentRunSpeed = template.nRunSpeed;
            currentLifeMax = template.nLifeMax;
            currentLife = currentLifeMax;
            isInDomainChangeState = true;
        }
        else
        {
            // Reverting when not transformed logs an error and returns false.
            if (!isInDomainChangeState)
            {
                Debug.LogError("DomainChangeself isInDomainChangeState == false!!!");
                return false;
            }
            isInDomainChangeState = false;
            currentRunSpeed = runSpeed;
            currentLifeMax = lifeMax;
            currentLife = currentLifeMax;
        }
        return true;
    }
#endregion

#region 渲染相关

    public bool ActorObjState{

        get{
            // True with no actor; otherwise whether the actor's GameObject is active itself,
            // ignoring its parents.
            return mActor==null?true:mActor.gameObject.activeSelf;
        }
    }
    public void SetMoveSpeed(int speed)
    {
        // currentRunSpeed keeps the uncapped value, and only the speed sent to the actor is capped
        // by a positive currentMaxRunSpeed.
        currentRunSpeed = speed;

        if (this.mActor)
        {            
            if (speed > currentMaxRunSpeed && currentMaxRunSpeed > 0)
            {
                speed = currentMaxRunSpeed;
            }            
            mActor.SetMoveSpeed(GameUtils.ServerToUnitySpeed(speed));
            // For players and partners the animation rate is the speed relative to the faction's
            // level 1 run speed, so 150 against 100 gives 1.5; other kinds always use 1.
            if ((this.kind == NpcKind.Player) || (this.kind == NpcKind.Partener))
            {
                mActor.SetMoveRate((float)speed / PlayerSetting.GetLevelRunSpeed(1, this.factionId));
            }
            else
            {
                mActor.SetMoveRate(1.0f);
            }
        }    
    }
	
	/// <summary>
    /// 停止动作更新
    /// </summary>
    public void Freeze()
    {
        // Disabling the Animator stops animation updates until UnFreeze enables it again.
        if (this.mActor != null)
        {
            Animator anim = this.mActor.GetAvatarMesh().GetAnimator();
            if (anim != null)
                anim.enabled = false;
        }
    }

    /// <summary>
    /// 恢复动作更新
    /// </summary>
    public void UnFreeze()
    {
        if (this.mActor != null)
        {
            Animator anim = this.mActor.GetAvatarMesh().GetAnimator();
            if (anim != null)
                anim.enabled = true;
        }
    }

    public void Zoom(float scale)
    {
        if (this.mActor != null)
            this.mActor.Zoom(scale);
    }
	
    public void UnZoom()
    {
        if (this.mActor != null)
            this.mActor.UnZoom();
    }

    public void Hide()
    {
        if (this.mActor != null)
            this.mActor.HideEffect();
    }

    public void UnHide()
    {
        if (this.mActor != null)
            this.mActor.UnHideEffect();
    }

    public void HideModel(bool hide, bool immediate=false)
    {
		if (this.mActor == null)
			return;
		// The local player's model is never hidden through this method.
		if( !IsMainPlayer() )
		{
			mActor.HideModel(hide, immediate);
		}
    }

    /// <summary>
    /// 隐藏/显示坐骑
    /// </summary>
    public void HideHorse(bool hide)
    {
        // Hiding ends the mount without clearing mRideMode, so IsRideHorse stays true. Showing
        // again remounts from the horse id stored in the applied part info.
        if (!IsRideHorse() || !mActor)
            return;

        if (hide)
        {
            mActor.EndMount(null);
            return;
        }

        int horseId = npcFeature.m_asCurPartInfo[(int)eNpcResPartLayer.Layer_Base, (int)ePlayerActorEquipPart.Horse].nResId;
        string horseName = ItemSetting.ResId2Name(horseId, this.sex, (int)ePlayerActorEquipPart.Horse);
        mActor.Mount(ActorDefine.GetPlayerEquipmentBundleName((ePlayerDefId)this.factionId, 1, ePlayerActorEquipPart.Horse, horseName),
                     horseName, null, 0);
    }

    /// <summary>
    /// 优化显示：释放模型资源
    /// </summary>
    public void Optimize()
    {
        // The local player is never optimized. Only player-kind npcs release their part meshes,
        // but every kind with a ready mesh loses skeleton, effect definitions, shadow and wing.
        // mIsOptimize is set even without an actor, which switches on simulated movement and stops
        // ProcessFeature.
        if (IsMainPlayer())
            return;

        if (mActor != null)
        {
            HideHorse(true);
            if (mActor.GetAvatarMesh() != null && mActor.GetAvatarMesh().IsReady())
            {
                if (kind == NpcKind.Player)
                {
                    mActor.GetAvatarMesh().ReleaseAllMesh();
                }
                mActor.GetAvatarMesh().ReleaseSfxDefCollection();
                mActor.GetAvatarMesh().ReleaseVfxDefCollection();
                mActor.GetAvatarMesh().SetEmptySkeletonPath();
                mActor.SetShadowEnabled(false);
                mActor.DeleteWing();
                if (ActorTitleShowMgr.Instance != null)
                {
                    ActorTitleShowMgr.Instance.RefreshActorTitle(this);
                }
            }
        }
        mIsOptimize = true;
    }

    /// <summary>
    /// 取消优化：重新加载模型资源
    /// </summary>
    public void UnOptimize()
    {
        // Players and partners have their base feature reset by sex first. The actor's own
        // skeleton and effect definitions are then requested again and shadows come back.
        if (kind == NpcKind.Player || kind == NpcKind.Partener)
        {
            npcFeature.ResetBaseFeature(this.sex);
        }

        if (mActor != null)
        {
            ActorDesc desc = mActor.GetDesc();
            mActor.GetAvatarMesh().SetSkeletonPath(desc.skeletonBuddle, desc.skeletonName, eAssetLoadQueue.Front);
            if (!string.IsNullOrEmpty(desc.vfxDefCollectionBundle) && !string.IsNullOrEmpty(desc.vfxDefCollectionName))
            {
                mActor.GetAvatarMesh().SetVfxDefine(desc.vfxDefCollectionBundle, desc.vfxDefCollectionName, desc.vfxGroup);
            }
            if (!string.IsNullOrEmpty(desc.sfxDefCollectionBundle) && !string.IsNullOrEmpty(desc.sfxDefCollectionName))
            {
                mActor.GetAvatarMesh().SetSfxDefine(desc.sfxDefCollectionBundle, desc.sfxDefCollectionName);
            }
            mActor.SetShadowEnabled(true);
            if (ActorTitleShowMgr.Instance != null)
            {
                ActorTitleShowMgr.Instance.RefreshActorTitle(this);
            }
        }
        mIsOptimize = false;
    }

    public bool IsOptimize()
    {
        // Pets follow their owner. With pet display set to 0, pets of other players always count
        // as optimized. Otherwise the owner's state decides, and a pet whose owner cannot be found
        // counts as not optimized.
        if (kind == NpcKind.Pet)
        {
            if (IndividualSetData.Instance.m_displayPetState == 0 && ownerId != Player.me.nId)
            {
                return true;
            }
            Npc owner = NpcSet.instance.GetNpc((uint)PlayerManager.Instance.SearchInPlayerID(ownerId));
            if (owner == null)
            {
                return false;
            }
            return owner.IsOptimize();
        }
        return mIsOptimize;
    }

    public bool CheckIsSetSkeletonForHide()
    {
        if (kind == NpcKind.Partener)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 是否需要显示该npc
    /// </summary>
    public bool CheckIsDisplayNpc()
    {
        // Not displayed when y is exactly 0, when there is no main camera, when the point is
        // behind the camera (negative screen z), or when it is farther from the main player than
        // either the title distance or the npc display distance.
        Vector3 pos = GetPosition();
        if (pos.y == 0f)
            return false;

        if (Camera.main == null)
            return false;

        Vector3 screenPos = Camera.main.WorldToScreenPoint(pos);
        if (screenPos.z < 0f)
            return false;

        float distance = (pos - GameClient.Instance.mainPlayerNpc.GetActor().transform.position).magnitude;
        if (distance > ActorTitleShowMgr.Instance.mMaxDistance)
            return false;
        if (distance > NpcSet.instance.mMaxNpcDisplayDistance)
            return false;

        return true;
    }

    public void DeleteActor()
    {
        // Removes the actor immediately rather than through ClientActorMgr.Remove as Deinit does,
        // then drops the reference.
        ClientActorMgr.GetInstance().RemoveImmediate(mActor);
        mActor = null;
    }
#endregion
    #region npc状态处理

    /// <summary>
    /// 该Npc是否有某个状态
    /// </summary>
    public bool HaveState(NPC_STATE state)
    {
        // Out-of-range states report false instead of indexing past the array; a state counts as
        // present while its rest time is positive.
        if ((int)state < 0 || (int)state >= (int)NPC_STATE.emSTATE_NUM)
        {
            return false;
        }

       	return this.arrStates[(int)state].GetRestTime() > 0;
    }

    public bool HaveSkill(int nSkillId)
    {
        return this.skillList.HasLearnSkill(nSkillId);
    }
#endregion


	/// <summary>
    /// 检查初始化需要的mesh描述
    /// </summary>
    /// <returns></returns>
    public bool checkDefaultMeshInfo()
    {
        // Parts 1 to 10 without an entry get the part's enum name, and part 0 is left alone. The
        // result is always true, so the check in SetRoleMeshAndCacheMeshInfo always passes.
        for (int i = 1; i < 11; i++)
        {
            if (!mMeshInfo.ContainsKey((ePlayerActorEquipPart)i))
            {
                mMeshInfo[(ePlayerActorEquipPart)i] = ((ePlayerActorEquipPart)i).ToString();
            }
        }
        return true;
    }


    public void SetRoleMeshAndCacheMeshInfo(ePlayerActorEquipPart part, string meshName)
    {
        if (!checkDefaultMeshInfo())
        {
            return;
        }

        //如果已有部位对应mesh则不切换mesh
        if (mMeshInfo.ContainsKey(part))
        {
            // An unchanged mesh name returns before writing; any other name replaces the entry.
            if (mMeshInfo[part].Equals(meshName))
                return;
        }

        mMeshInfo[part] = meshName;
    }

    /// <summary>
    /// 处理造型
    /// </summary>
    /// <returns></returns>
    public bool ProcessFeature()
    {
        //处理角色皮肤mesh
        if (this.kind == NpcKind.Player)
        {
            // Runs every tick, but only for player-kind npcs that are not optimized.
            if(IsOptimize())  return false;
            if (changeTypeBackup != null)
            {
                // changeNpcNeedInit is cleared only after ChangeFeature succeeds, so a
                // transformation started before the mesh loaded keeps being retried.
                if (changeNpcNeedInit && ChangeFeature(changeTypeBackup, npcFeature.GetPartResIds()))
                {
                    changeNpcNeedInit = false;//变型成功后修正主角变型判断
                }
            }
            else
            {
                // Only layer 0 is visited. Part 3 goes to the ride refresh, 6 to the wing and 7 to
                // the mask, part 0 sets only the hair color, and every other part sets both cloth
                // colors and its mesh. Wanted values come from m_asPartInfo, and each callee
                // compares them with the applied values in m_asCurPartInfo.
                for (int partLayer = 0; partLayer < 1; partLayer++)
                {
                    for (int part = 0; part < 11; part++)
                    {
                        if (part == 3)
                        {
                            RefreshRideState(mRideMode,
                                (eNpcResPartLayer)partLayer,
                                npcFeature.m_asPartInfo[0, 3].nResId, this.factionId);
                        }
                        else if (part == 6)
                        {
                            RefreshWingState((eNpcResPartLayer)partLayer, npcFeature.m_asPartInfo[0, 6].nResId, this.factionId);
                        }
                        else if (part == 7)
                        {
                            RefreshMaskState((eNpcResPartLayer)partLayer, npcFeature.m_asPartInfo[0, 7].nResId, this.factionId);
                        }
                        else if (part == 0)
                        {
                            SetHairColorConfig((eNpcResPartLayer)partLayer, (ePlayerActorEquipPart)part,
                                npcFeature.m_asPartInfo[partLayer, part].nChangeColorScheme);
                        }
                        else
                        {
                            SetClothColorConfig((eNpcResPartLayer)partLayer, (ePlayerActorEquipPart)part,
                                npcFeature.m_asPartInfo[partLayer, part].nChangeColorScheme);
                            SetSecondClothColorConfig((eNpcResPartLayer)partLayer, (ePlayerActorEquipPart)part,
                               npcFeature.m_asPartInfo[partLayer, part].nChangeColorScheme2);
                            SetMesh((eNpcResPartLayer)partLayer, (ePlayerActorEquipPart)part,
                                npcFeature.m_asPartInfo[partLayer, part].nResId);
                        }
                    }
                }
            }
        }
        return true;
    }

    /// <summary>
    /// 处理缩放
    /// </summary>
    private void ProcessScale()
    {
        // Example: from 1.0 toward 1.5 at speed 9 with a 0.02 s step, the scale rises 0.18 per
        // tick to 1.18, 1.36, then 1.54, which clamps to 1.5. The speed then drops to 0 and the
        // title is refreshed.
        if (Mathf.Abs(mScaleSpeed - 0f) <= float.Epsilon)
            return;
        if (Mathf.Abs(mCurScale - mTargetScale) <= float.Epsilon)
            return;

        mCurScale += Time.fixedDeltaTime * mScaleSpeed;
        if (mScaleSpeed > 0f && mCurScale > mTargetScale)
        {
            mCurScale = mTargetScale;
        }
        if (mScaleSpeed < 0f && mCurScale < mTargetScale)
        {
            mCurScale = mTargetScale;
        }
        // Zoom runs on every step, so the actor follows the interpolated value rather than jumping
        // to the target.
        Zoom(mCurScale);

        if (Mathf.Abs(mCurScale - mTargetScale) <= float.Epsilon)
        {
            mScaleSpeed = 0f;
            if (ActorTitleShowMgr.Instance != null)
            {
                ActorTitleShowMgr.Instance.RefreshActorTitle(this);
                ActorTitleShowMgr.Instance.RefreshNameState(this, true);
            }
        }
    }

    private void InitNpcComponent()
    {
        // Acts only when there is no transformation template and the mesh has no skeleton; it then
        // reloads the actor's own skeleton and effect definitions.
        NpcTemplate template = NpcSet.instance.GetNpcTemplate(npcFeature.m_nNpcTemplateId, SERIES_TYPE.series_none, 0);
        if (template == null && mActor != null && mActor.GetAvatarMesh() != null && !mActor.GetAvatarMesh().IsHasSketon())
        {
            mActor.GetAvatarMesh().ReleaseSfxDefCollection();
            mActor.GetAvatarMesh().ReleaseVfxDefCollection();
            mActor.GetAvatarMesh().ReleaseSkeleton();
            mActor.GetAvatarMesh().SetScale(Vector3.one);

            ActorDesc desc = mActor.GetDesc();
            // Pets whose ownerId equals the local player's ownerId load in the front queue.
            if (kind == NpcKind.Pet && ownerId == Player.me.GetNpc().ownerId)
            {
                desc.queue = eAssetLoadQueue.Front;
            }
            mActor.GetAvatarMesh().SetSkeletonPath(desc.skeletonBuddle, desc.skeletonName, desc.queue);
            if (!string.IsNullOrEmpty(desc.vfxDefCollectionBundle) && !string.IsNullOrEmpty(desc.vfxDefCollectionName))
            {
                mActor.GetAvatarMesh().SetVfxDefine(desc.vfxDefCollectionBundle, desc.vfxDefCollectionName, desc.vfxGroup);
            }
            if (!string.IsNullOrEmpty(desc.sfxDefCollectionBundle) && !string.IsNullOrEmpty(desc.sfxDefCollectionName))
            {
                mActor.GetAvatarMesh().SetSfxDefine(desc.sfxDefCollectionBundle, desc.sfxDefCollectionName);
            }
        }
    }
	
	/// <summary>
	/// 处理飞行状态
	/// </summary>
    public void ProcessMoveMode()
	{
		// For the local player in a fly area without a horse or ride magic, a landing request goes
		// to the server whenever OperateCD.Operate allows it for the CheckErrorUpDown key.
		if (IsMainPlayer() && nMoveArea_ > 0 && !IsRideHorse() && !bRideMagic && OperateCD.Operate("CheckErrorUpDown", 1000))
		{
			this.ClientDoFly(false);
		}
		
		if (!needSyncFlyMode)
		{
			return;
		}
		
		// The sync waits for a ready mesh. On each tick it then sends fly-up or fly-down until the
		// actor's nav layer matches the mode, and it clears needSyncFlyMode once the layer
		// matches.
		if (mActor && mActor.GetAvatarMesh() != null && mActor.GetAvatarMesh().IsReady())
		{			
			ActorActionState info = mActor.GetCurrActionState();
			
			if (this.playerInFlyState)
			{
				return;
			}
			
			if (isFlyMode)
			{
				if( this.mActor.IsOnNavmeshLayer((int)enumNAVLAYER.Flying) == false )
				{
					this.SendCommand(NPC_DOING.do_flyup);
					return;					
				}
				else
				{					
					needSyncFlyMode = false;
				}
			}
			else
			{
				if (this.mActor.IsOnNavmeshLayer((int)enumNAVLAYER.Default) == false)
				{
					this.SendCommand(NPC_DOING.do_flydown);
					return;
				}
				else
				{
					needSyncFlyMode = false;						
				}								
			}
		}	
	}

	public bool ProcessDomainState()
	{
        if (this.nChangeSelf != 0)
        {
			if( this.nChangeSelf == -1 )
			{
            	DomainChangeself(0);
				this.nChangeSelf = 0;
			}
			else
			{
				// Example: 0x00030010 gives 16 in the low half, passed as the template id, and
				// level 3 in the high half.
				int nSkillId = (this.nChangeSelf & 0xffff);
				int nLev = ((this.nChangeSelf>>16) & 0xffff);

				// Applied once; nChangeSelf stays set while the form holds (UISklBtn reads it).
				if (!isInDomainChangeState)
				{
					// While the transformation holds, the same packed value is seen every tick but
					// applied only once.
					DomainChangeself(nSkillId, nLev);
				}
			}
        }
        return true;
	}

	public bool ProcessState()
	{
        //技能类
        // An aura casts on the first tick past each 500 ms mark of the game time, or past each
        // 2000 ms mark if it does no damage: a float time seldom lands on a mark exactly.
        int nAuraMark = (int)(Time.time * 1000) / 500;
        // Example: at Time.time 3.7 s the mark is 7, and at 4.02 s it is 8, where 8 % 4 == 0 also
        // lets a non-damage aura cast.
        if (nAuraMark != this.auraMark && this.activeAuraId > 0)
        {
            this.auraMark = nAuraMark;
            FightSkill fightSkill = this.skillList.GetFightSkill(this.activeAuraId, -1);
            if(fightSkill!=null)
            {
                if(fightSkill.IsDamage())
                {
                    this.skillList.CastAuraSkill(this.activeAuraId,fightSkill.GetLevel());
                }
                else if(nAuraMark % 4 == 0)
                {
                    this.skillList.CastAuraSkill(this.activeAuraId,fightSkill.GetLevel());
                }
            
            }
        }
        // Each state with time left is advanced by the fixed step, and SpecialState.OnEndState
        // runs when NextTime reports it has run out.
        for (int i = 0; i < (int)NPC_STATE.emSTATE_NUM; i++)
        {
            if (this.arrStates[i].GetRestTime() <= 0)
				continue;
            
            if (!this.arrStates[i].NextTime(Time.fixedDeltaTime))
            {
                SpecialState.OnEndState(this, (NPC_STATE)i);
            }
        }
        //GraphState
		this.mDeleteKeys.Clear();
        foreach (KeyValuePair<int, StateGraphicsNode> pair in dicStateGraphics)
        {
			// Passive nodes never count down and stay until something removes them.
			if (pair.Value.isPassive)
				continue;
			
			if (pair.Value.leftTime <= 0)
			{
				this.mDeleteKeys.Add(pair.Key);
			}
			else
			{
				pair.Value.leftTime -= Time.fixedDeltaTime;
				// An effect that has stopped playing is started again on each tick, so state
				// visuals stay up while time remains.
				if (mActor != null && !mActor.AddOrRetrieveSpecialEffect().IsPlaying(pair.Key))
				{
					mActor.AddOrRetrieveSpecialEffect().PlayVfx(pair.Key, true, true);
				}
			}
        }
		for (int i = 0; i < this.mDeleteKeys.Count; ++i)
		{
			this.RemoveStateGraphicsNode(this.mDeleteKeys[i]);
		}
        //State
        this.mDeleteKeys.Clear();
        foreach (KeyValuePair<int, StateNode> pair in dicStates)
        {
			if (pair.Value.isPassive)
				continue;
			
			if (pair.Value.leftTime <= 0)
			{
				this.mDeleteKeys.Add(pair.Key);
			}
			else
			{
				pair.Value.leftTime -= Time.fixedDeltaTime;
				// Skill states show the effect given by the skill's state special id, looked up at
				// the stored skill level.
				FightSkill skill = FightSkillManager.instance.GetSkill(pair.Value.skillId, pair.Value.skillLevel, null);
				if (skill != null && mActor != null && !mActor.AddOrRetrieveSpecialEffect().IsPlaying(skill.GetStateSpecialId()))
				{
					mActor.AddOrRetrieveSpecialEffect().PlayVfx(skill.GetStateSpecialId(), true, true);
				}
			}
        }
        for (int i = 0; i < this.mDeleteKeys.Count; ++i)
        {
            this.RemoveStateSkillEffect(this.mDeleteKeys[i]);
        }
        this.mDeleteKeys.Clear();
        if (GetActor() != null)
        {
            // A fresh flag object each tick. canMove is false only when movement is forbidden and
            // the npc is not confused into random movement.
            this.GetActor().stateFlag = new ActorStateFlag();
            if (!CheckCanMove() && !NeedRandMove())
            {
                this.GetActor().stateFlag.canMove = false;
            }
            else
            {
                this.GetActor().stateFlag.canMove = true;
            }

        }
		return true;
	}

    /// <summary>
    /// 客户端请求上下坐骑
    /// </summary>
    public void ClientDoRide(bool isRide)
    {
        // Only the local player may request, and not when already in the requested state, in a fly
        // area, on a forced path or sitting. The request goes to the server only; this method does
        // not change mRideMode.
        if (!IsMainPlayer())
            return;
        if (isRide == IsRideHorse())
            return;
        if (isFlyMode)
            return;
        if (AutoForcePath.instance.IsForcePath)
            return;
        if (doing == NPC_DOING.do_sit)
            return;

        if (isRide)
        {
            emRIDEMODE rideMode = emRIDEMODE.RM_SINGLE;
            MonSingleton<UIBoxTips>.instance.SetSprite("Icon/VSkill/icon_vskill_chuansong");
            ProtocolFuns.ApplyItemRide(rideMode);
            return;
        }
        ProtocolFuns.ApplyItemRide(emRIDEMODE.RM_NULL);
    }

    /// <summary>
    /// 客户端请求飞行/降落
    /// </summary>
    public void ClientDoFly(bool isFly)
    {
        Vector3 pos = GetPosition();
        // Sends 1 to fly or 0 to land, with the current Unity x and z truncated to ints rather
        // than converted to server coordinates.
        RemoteProcedureCall.CallServerScript("DoFly", new object[] { isFly ? 1 : 0, (int)pos.x, (int)pos.z });
    }
#region Actor状态相关接口
    /// <summary>
    /// 设置技能效果状态
    /// </summary>
    /// <returns></returns>
    public bool SetStateSkillEffect(int launcher, int skillId, int skillLevel, List<MagicAttrib> stateMaigcs, int time = -1, 
		bool force = false, int stateType=0, int trueTime=0, bool saveOnDeath=false, uint dwTotalTime=0u)
    {
		// Fails when the launcher npc or the skill is missing, or when no magic is given.
		Npc attacker = NpcSet.instance.GetNpc((uint)launcher);
        if (attacker == null)
            return false;

        FightSkill skill = FightSkillManager.instance.GetSkill(skillId, skillLevel, null);
        if (skill == null || stateMaigcs.Count == 0)
        {
            return false;
        }

        int superPoseCnt = 0;
        #region 计算叠加次数
        // The stack count from an addedWithEnemy match is the ratio of the given value[0] to the
        // skill's base value[0], stopping at the first positive base that gives more than 1.
        // Example: base 10 and given 30 give 3.
        if (this.addedWithEnemy.nSkillId != 0 && this.addedWithEnemy.nLevel != 0 && this.addedWithEnemy.nSkillId == skillId)
        {
            List<MagicAttrib> baseStateMaigcs = skill.GetStateMagic();
            if (baseStateMaigcs.Count == stateMaigcs.Count)
            {
                for (int i = 0; i < baseStateMaigcs.Count; ++i)
                {
                    if (baseStateMaigcs[i].value[0] > 0)
                    {
                        superPoseCnt = stateMaigcs[i].value[0] / baseStateMaigcs[i].value[0];
                    }
                    if (superPoseCnt > 1)
                    {
                        break;
                    }
                }
            }
        }
        #endregion     
        int replacedSkillId = 0;
        #region 查找重置状态技能
        // The slot to replace is the same skill when present, otherwise the first conflicting
        // state found.
        if (!dicStates.ContainsKey(skillId))
        {
            //看是否存在可替代的技能
            List<int> conflictingStateList = skill.GetConflictingStateList();
            foreach (var conflictingstate in conflictingStateList)
            {
                if (dicStates.ContainsKey(conflictingstate))
                {
                    replacedSkillId = conflictingstate;
                    break;
                }

            }
        }
        else
        {
            replacedSkillId = skillId;
            // A time of 0 on an existing state only marks it to expire, and ProcessState removes
            // it on its next pass unless it is passive.
            if (time == 0)
            {
                dicStates[skillId].leftTime = 0;
                return true;
            }
        }
        #endregion

        // force skips every replacement rule below. Without it, a replaced skill that cannot be
        // found or that has a different replace type makes the new state fail.
        if (replacedSkillId != 0 && !force)//存在类型状态
        {
            FightSkill replacedSkill = FightSkillManager.instance.GetSkill(replacedSkillId, 1);
			if(replacedSkill == null || skill.GetStateGroupReplaceType() != replacedSkill.GetStateGroupReplaceType())
			{
				return false;
			}
            KE_STATE_REPLACETYPE ReplaceType = skill.GetStateGroupReplaceType();

            #region 判断是否可覆盖
            // In these rules, returning true means the existing state wins and the new one is not
            // applied, though the call still reports true.
            if (ReplaceType == KE_STATE_REPLACETYPE.emKEREPLACETYPE_NONE)//类型替代方式：不替代
            {
                //目前状态状态时间
                if (dicStates[replacedSkillId].skillLevel > skillLevel)
                    return true;
            }
            else if (ReplaceType == KE_STATE_REPLACETYPE.emKEREPLACETYPE_TIME)//类型替代方式：时间
            {
                // The old state wins when its leftTime exceeds the new time, unless the new time
                // is -1.
                if (dicStates[replacedSkillId].leftTime > time && time != -1)
                    return true;
            }
            else if (ReplaceType == KE_STATE_REPLACETYPE.emKEREPLACETYPE_LEVEL)//类型替代方式：等级
            {
                if (dicStates[replacedSkillId].skillLevel > skillLevel)
                    return true;
            }
            else if (ReplaceType == KE_STATE_REPLACETYPE.emKEREPLACETYPE_RELATION)//类型替代方式：目标属性
            {
                // The check applies only when the new skill's allowed relation lacks the lowest
                // bit. Then an old skill with that bit wins, and otherwise the higher level wins.
                int possibilityType1 = replacedSkill.GetTargetRelation().nAllowRelation;
                int possibilityType2 = skill.GetTargetRelation().nAllowRelation;
                int bit1 = possibilityType2 & 1;
                if (bit1 == 0)
                {
                    int bit2 = possibilityType1 & 1;
                    if (bit2 > 0)
                        return true;
                    else
                    {
                        if (dicStates[replacedSkillId].skillLevel > skillLevel)
                        {
                            return true;
                        }
                    }
                }
            }
            else if (ReplaceType == KE_STATE_REPLACETYPE.emKEREPLACETYPE_MAGICVALUE)//类型替代方式：如果效果都相同，替换掉原来的，效果不同，并存：
            {
                // Only single-attrib states of the same type are compared, and the old one wins
                // when its value[0] is larger; any other shape makes the new state fail.
                if (stateMaigcs.Count == 1 && dicStates[replacedSkillId].stateMagic.Count == 1)
                {
                    if (stateMaigcs[0].attribType != dicStates[replacedSkillId].stateMagic[0].attribType)
                    {
                        return false;
                    }
                    if (dicStates[replacedSkillId].stateMagic[0].value[0] > stateMaigcs[0].value[0] ||
                        (dicStates[replacedSkillId].stateMagic[0].value[0] > stateMaigcs[0].value[0] && dicStates[replacedSkillId].leftTime > time))
                        return true;
                }
                else
                    return false;
            }
            else if (ReplaceType == KE_STATE_REPLACETYPE.emKEREPLACETYPE_FIRSTREC)//类型替代方式：无法替换，用先出现的状态，忽略后来的，如果原来的驱散了，可以发挥后面的
            {
                //目前状态状态时间
                return true;
            }
            else if (ReplaceType == KE_STATE_REPLACETYPE.emKEREPLACETYPE_SUPERPOSE)
            {
                //叠加1倍
                superPoseCnt = 1;
                // The old state's superpose attrib holds the current count in value[1], where 0 is
                // read as 1, and the cap in value[0]. The count rises by one up to the cap and is
                // written into the new attribs. Example: cap 5 and count 2 give 3.
                for (int i = 0; i < dicStates[replacedSkillId].stateMagic.Count; i++)
                {
                    if (dicStates[replacedSkillId].stateMagic[i].attribType == MAGIC_ATTRIB.magic_skilladdition_superpose_magic)
                    {
                        if (dicStates[replacedSkillId].stateMagic[i].value[1] == 0)
                        {
                            dicStates[replacedSkillId].stateMagic[i].value[1] = 1;
                        }

                        if (dicStates[replacedSkillId].stateMagic[i].value[1] < dicStates[replacedSkillId].stateMagic[i].value[0] && dicStates[replacedSkillId].stateMagic[i].value[0] > 0)
                        {
                            superPoseCnt = ++dicStates[replacedSkillId].stateMagic[i].value[1];
                        }
                        else
                        {
                            superPoseCnt = dicStates[replacedSkillId].stateMagic[i].value[1];
                        }
                    }
                }
                for (int i = 0; i < stateMaigcs.Count; ++i)
                {
                    if (stateMaigcs[i].attribType == MAGIC_ATTRIB.magic_skilladdition_superpose_magic)
                    {
                        stateMaigcs[i].value[1] = superPoseCnt;
                        break;
                    }
                }

                // If the incoming values are base values, a +10 state stacked to +20 is reversed
                // below and reapplied as +30.
                MutiplyMagic(stateMaigcs, superPoseCnt);
                dicStates[replacedSkillId].leftTime = dicStates[replacedSkillId].totalTime;
            }

            #endregion
        }
		
        #region 属性反转
		// Removing first reverses the old attribs, so they are not counted twice once the new ones
		// are applied.
		if (replacedSkillId != 0)
        {
            RemoveStateSkillEffect(replacedSkillId);//有替换技能，则先把替换技能属性反转掉
        }
        ModifyAttribs(attacker, skillId, stateMaigcs, false);
        #endregion
		
        StateNode node = new StateNode();
        #region 记录状态信息
        node.skillId = skillId;
        node.skillLevel = skillLevel;
        node.launcher = launcher;
        // A time of -1 marks the node passive, so ProcessState never expires it.
        node.isPassive = (time == -1);
        node.leftTime = GameUtils.ServerToUnityTime(time);
        node.totalTime = GameUtils.ServerToUnityTime((int)dwTotalTime);
        node.stateMagic = stateMaigcs;
        node.superPoseCnt = superPoseCnt;

        // Dictionary.Add throws on a duplicate key; a state of the same skill was removed above,
        // so the key is free here.
        dicStates.Add(skillId, node);
        #endregion
		
        return true;
    }

    /// <summary>
    /// 移除技能状态效果
    /// </summary>
    /// <returns></returns>
    public void RemoveStateSkillEffect(int skillId)
    {
        // Reverses the stored attribs with the launcher looked up by id, removes the entry, then
        // stops the state effect found through the level 1 skill data.
        if (!dicStates.ContainsKey(skillId))
            return;
        Npc attacker = NpcSet.instance.GetNpc((uint)dicStates[skillId].launcher);
        ModifyAttribs(attacker, skillId, dicStates[skillId].stateMagic, true);
        dicStates.Remove(skillId);

        FightSkill skill = FightSkillManager.instance.GetSkill(skillId,1);
        if (skill != null && GetActor()!=null)
            GetActor().AddOrRetrieveSpecialEffect().RemoveVfx(skill.GetStateSpecialId());
    }

    public bool ContainsSkillState(int skillId)
    {
        return dicStates.ContainsKey(skillId);
    }

    public bool ContainsForbidTranSkill()
    {
        // True when any skill listed by GetForbidTranSkill is an active state; CheckJump refuses
        // jumps in that case.
        int[] forbidSkills = FightSkillManager.instance.GetForbidTranSkill();
        for (int i = 0; i < forbidSkills.Length; ++i)
        {
            if (dicStates.ContainsKey(forbidSkills[i]))
            {
                return true;
            }
        }
        return false;
    }

    public void DisplayPreCastEffect(int skillId)
    {
        FightSkill skill = FightSkillManager.instance.GetSkill(skillId, 1);
        if (skill != null && GetActor() != null)
        {
            GetActor().AddOrRetrieveSpecialEffect().PlayVfx(skill.GetPreCastEffectId(), true, false);
        }
    }

    /// <summary>
    /// 设置状态特效
    /// </summary>
    /// <param name="stateInfo"></param>
    /// <returns></returns>
    public void SetNpcState(short[] stateInfo)
    {
        // Makes the graphics dictionary match the server list. Missing ids are added with
        // int.MaxValue time, and existing ones not in the list are removed unless they are the
        // special effect of an NPC_STATE still active. An empty list returns early and removes
        // nothing.
        if (stateInfo.Length == 0)
            return;
        for (int i = 0; i < stateInfo.Length; ++i)
        {
            int stateId = stateInfo[i];
            if (!dicStateGraphics.ContainsKey(stateId))
            {
				//这个值表示状态图形还存在，没有时间限制
                AddStateGraphicsNode(stateId, int.MaxValue, -1);
            }
        }
        // Removals are collected first because the dictionary cannot change during the foreach.
        List<int> tmpList = new List<int>();
        foreach (KeyValuePair<int, StateGraphicsNode> pair in dicStateGraphics)
        {
            bool needRemove = true;
            for (int i = 0; i < stateInfo.Length; ++i)
            {
                if (pair.Key == stateInfo[i])
                {
                    needRemove = false;
                    break;
                }
            }

            for (int i = 0; i < (int)NPC_STATE.emSTATE_NUM; ++i)
            {
                if (HaveState((NPC_STATE)i))
                {
                    SpecialState special = SpecialStateMgr.Instance.GetState((NPC_STATE)i);
                    if (special != null)
                    {
                        int specialId = special.GetSpecialId();
                        if (pair.Key == specialId)
                        {
                            needRemove = false;
                            break;
                        }
                    }
                }
            }	
			
            if (needRemove)
            {
                tmpList.Add(pair.Key);
            }
        }
        for (int i = 0; i < tmpList.Count; i++)
        {
            RemoveStateGraphicsNode(tmpList[i]);
        }
        tmpList.Clear();
    }

    public void ClearNpcState()
    {
        // Each effect is stopped before the dictionary is cleared, so none keeps playing without a
        // node.
        foreach (var pair in dicStateGraphics)
        {
            if (this.GetActor() != null)
            {
                this.GetActor().AddOrRetrieveSpecialEffect().RemoveVfx(pair.Key);
            }
        }
        dicStateGraphics.Clear();
    }

    public void AddStateGraphicsNode(int stateGraphics, int leftTime, int totalTime, int statePriority = 0)
    {
		StateGraphicsNode node;
        // An existing node is updated in place with times converted from server time, keeping its
        // dictionary entry.
        if (dicStateGraphics.ContainsKey(stateGraphics))
        {
             node = dicStateGraphics[stateGraphics];
			 node.leftTime = GameUtils.ServerToUnityTime(leftTime);
			 node.statePriority = statePriority;
			 node.totalTime = GameUtils.ServerToUnityTime(totalTime);
			 return;
        }
        StateGraphicsNode _node = new StateGraphicsNode();
        _node.stateGraphics = stateGraphics;
        _node.leftTime = GameUtils.ServerToUnityTime(leftTime);
        _node.statePriority = statePriority;
        _node.totalTime = GameUtils.ServerToUnityTime(totalTime);

        dicStateGraphics.Add(stateGraphics, _node);
    }

    public void RemoveStateGraphicsNode(int stateGraphics)
    {
        dicStateGraphics.Remove(stateGraphics);
        // The effect is removed from the actor even when the key was not in the dictionary.
        if (this.GetActor() != null)
        {
            this.GetActor().AddOrRetrieveSpecialEffect().RemoveVfx(stateGraphics);
        }
    }
#endregion

}
