/*
 * Applies attribute effects to an Npc and undoes them, by looking up a handler for the attribute
 * type in a static table indexed by MAGIC_ATTRIB. The static constructor sizes the table and has
 * AddAttribState fill a ten-id block for each NPC state through MagicAttribGroup_State. It then
 * registers the other handlers with AddHandler, which refuses an id that is already taken;
 * per-damage-type handlers come from instances that MagicAttribGroup_Damage.Get caches.
 * ModifyAttrib is the entry point: it checks the type, copies the three values (negated when the
 * effect ends) and calls the handler. Where negated values cannot undo an effect, handlers read
 * the static flag mIsEndProcess, which is set only for the length of that call.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Apart from the two nested group classes, every member is static, so all callers share the
/// handler table and the end-process flag. The runtime runs the static constructor before the first
/// use of any static member, so the table is filled before ModifyAttrib or AddHandler can run.
/// </summary>
public class MagicModifyHelper
{
    ///<summary>
    /// 强迫改变某人当前的姿态的逻辑最终对调用在这里。
    ///</summary>
    public class MagicAttribGroup_State
    {
        /// <summary>
        /// Receives every instance the constructor builds, one per NPC state from AddAttribState;
        /// nothing in this class reads it back.
        /// </summary>
        static List<MagicAttribGroup_State> list = new List<MagicAttribGroup_State>();

        /// <summary>
        /// Index into npc.arrStates that all eight handlers of this instance act on, so one
        /// instance serves exactly one state.
        /// </summary>
        NPC_STATE startState;

        /// <summary>
        /// Registers eight handlers at magic+1 through magic+8, each bound to this instance and so
        /// to state; with a base of 100 it fills ids 101 to 108.
        /// </summary>
        public MagicAttribGroup_State(Int32 magic, NPC_STATE state)
        {
            startState = state;

            // The slots are written directly, not through AddHandler, so no range or duplicate
            // check applies here. An id at or beyond magic_max throws IndexOutOfRangeException,
            // and a later AddHandler for any of these ids throws ArgumentException as a duplicate.
            _handlers[magic + 1] = ReceiveMagic_ResistTime;
            _handlers[magic + 2] = ReceiveMagic_ResistRate;
            _handlers[magic + 3] = ReceiveMagic_AttackTime;
            _handlers[magic + 4] = ReceiveMagic_AttackRate;
            _handlers[magic + 5] = ReceiveMagic_ResistTimeRate;
            _handlers[magic + 6] = ReceiveMagic_AttackTimeRate;
            _handlers[magic + 7] = ReceiveMagic_Clear;
            _handlers[magic + 8] = ReceiveMagic_Ignore;

            list.Add(this);
        }

        /// <summary>
        /// Adds value[0] to the bound state's resist time; ModifyAttrib negates the values when an
        /// effect ends, so the same addition also undoes it.
        /// </summary>
        void ReceiveMagic_ResistTime(Npc npc, ref MagicAttrib magic, Int32 nSkillId)
        {
            NpcAttribGroupState s = npc.arrStates[(int)startState];

            s.AddResistTime(magic.value[0]);
        }

        void ReceiveMagic_ResistRate(Npc npc, ref MagicAttrib magic, Int32 nSkillId)
        {
            NpcAttribGroupState s = npc.arrStates[(int)startState];

            s.AddResistRate(magic.value[0]);
        }

        void ReceiveMagic_AttackTime(Npc npc, ref MagicAttrib magic, Int32 nSkillId)
        {
            NpcAttribGroupState s = npc.arrStates[(int)startState];

            s.AddAttackTime(magic.value[0]);
        }

        void ReceiveMagic_AttackRate(Npc npc, ref MagicAttrib magic, Int32 nSkillId)
        {
            NpcAttribGroupState s = npc.arrStates[(int)startState];

            s.AddAttackRate(magic.value[0]);
        }

        /// <summary>
        /// Combined form: value[0] goes to resist time and value[2] to resist rate, and value[1] is
        /// not read; values (20, 0, 15) add 20 and 15.
        /// </summary>
        void ReceiveMagic_ResistTimeRate(Npc npc, ref MagicAttrib magic, Int32 nSkillId)
        {
            NpcAttribGroupState s = npc.arrStates[(int)startState];

            s.AddResistTime(magic.value[0]);
            s.AddResistRate(magic.value[2]);
        }

        /// <summary>
        /// Same split as the combined resist handler: value[0] goes to attack time and value[2] to
        /// attack rate.
        /// </summary>
        void ReceiveMagic_AttackTimeRate(Npc npc, ref MagicAttrib magic, Int32 nSkillId)
        {
            NpcAttribGroupState s = npc.arrStates[(int)startState];

            s.AddAttackTime(magic.value[0]);
            s.AddAttackRate(magic.value[2]);
        }

        void ReceiveMagic_Clear(Npc npc, ref MagicAttrib magic, Int32 nSkillId)
        {
            NpcAttribGroupState s = npc.arrStates[(int)startState];

            // Clearing is skipped when GetRestTime() is zero or below.
            if (s.GetRestTime() <= 0) return;
            // Range(0, 100) with int arguments returns 0 to 99, so value[0] acts as a percent
            // chance. With 30, rolls 0–29 clear and 30–99 return, giving 30%. A value of 100 or
            // more always clears, and the negated value of an ending effect never clears.
            if (UnityEngine.Random.Range(0, 100) >= magic.value[0]) return;

            // Clearing sets the rest time to zero instead of adding to it, so negated values
            // cannot undo this handler the way they undo the others.
            s.SetRestTime(0.0f);
        }

        void ReceiveMagic_Ignore(Npc npc, ref MagicAttrib magic, Int32 nSkillId)
        {
            NpcAttribGroupState s = npc.arrStates[(int)startState];

            s.AddIgnore(magic.value[0]);
        }
    }

    //------------------------
    //这是一些全局属性
    //------------------------
    static void AddAttribState()
    {
        // State groups take ten ids each, starting at MAGIC_NPCSTATE_STUN. The first state uses
        // ids STUN+1 to STUN+8 and the next uses STUN+11 to STUN+18. Adding a state between BEGIN
        // and SPECIAL_END shifts every later block.
        int magic = (int)MAGIC_DEFINE.MAGIC_NPCSTATE_STUN;

        // Both bounds are inclusive, so N states get N blocks and the last one ends at
        // STUN+10(N−1)+8, which must stay below magic_max; with N = 3 the last block is STUN+21 to
        // STUN+28.
        for (var i = NPC_STATE.emSTATE_BEGIN; i <= NPC_STATE.emSTATE_SPECIAL_END; i++)
        {
            // The new instance is not kept here; it stays reachable through the delegates it
            // stores in _handlers and through its static list.
            new MagicAttribGroup_State(magic, i);

            magic += 10;
        }
    }


    /// <summary>
    /// 修改属性入口
    /// </summary>
    /// <param name="launchNpc"></param>
    /// <param name="npc"></param>
    /// <param name="skillId"></param>
    /// <param name="rcMagic"></param>
    /// <param name="isEndProcess"></param>
    public static void ModifyAttrib(Npc launchNpc, Npc npc, Int32 skillId, MagicAttrib rcMagic, Boolean isEndProcess)
    {
        // These three guards return without any error: a null target, a type outside the open
        // range between magic_null and magic_max, and a type with no registered handler. The range
        // check also keeps the array index valid for the third guard.
        if (npc == null) return;
        if (rcMagic.attribType <= MAGIC_ATTRIB.magic_null || rcMagic.attribType >= MAGIC_ATTRIB.magic_max) return;
        if (_handlers[(int)rcMagic.attribType] == null) return;

        // Handlers learn the call context only through these statics, because the Handler
        // signature carries neither value; mIsEndProcess is cleared after the call, while
        // mLaunchNpc keeps the last launcher until the next call.
        mIsEndProcess = isEndProcess;
        mLaunchNpc = launchNpc;

        // 计算出来的属性值保存以下这个临时的
        var magicAttrib = new MagicAttrib(rcMagic.attribType, 0, 0, 0);

        // Ending an effect negates all three values, so additive handlers subtract exactly what
        // applying added: values (40, 0, 3) arrive as (−40, 0, −3). Handlers that use a value as
        // an id or index call Abs on it for this reason.
        if (isEndProcess)
        {
            magicAttrib.value[0] = -rcMagic.value[0];
            magicAttrib.value[1] = -rcMagic.value[1];
            magicAttrib.value[2] = -rcMagic.value[2];

            // The handler receives the local magicAttrib by ref, so any write it makes through
            // that parameter lands on this local and not on the caller's rcMagic.
            _handlers[(int)rcMagic.attribType](npc, ref magicAttrib, skillId);
        }
        else
        {
            magicAttrib.value[0] = rcMagic.value[0];
            magicAttrib.value[1] = rcMagic.value[1];
            magicAttrib.value[2] = rcMagic.value[2];

            _handlers[(int)rcMagic.attribType](npc, ref magicAttrib, skillId);
        }

        // Reset here, so the flag is true only while the handler call above runs.
        mIsEndProcess = false;
    }

    //是否是最后一次调
    static Npc mLaunchNpc = null;
    /// <summary>
    /// True only during a ModifyAttrib call that ends an effect. The enchant, ride, model-change
    /// and skill-addition handlers branch on it because negated values alone do not undo them.
    /// </summary>
    static Boolean mIsEndProcess = false;

    /// <summary>
    /// 用来生成每种属性接收方法的委托类型
    /// </summary>
    public delegate void Handler(Npc npc, ref MagicAttrib magic, Int32 skillId);

    /// <summary>
    /// Indexed directly by the MAGIC_ATTRIB value; a null slot means ModifyAttrib ignores that
    /// type.
    /// </summary>
    static readonly Handler[] _handlers = null;

    static MagicModifyHelper()
    {
        // Sized to magic_max, so every id below it is a valid index and magic_max itself is
        // excluded, matching IsValidType.
        _handlers = new Handler[(Int32)MAGIC_ATTRIB.magic_max];
        for (var i = 0; i < _handlers.Length; i++)
        {
            _handlers[i] = null;
        }

        // Must run after the allocation above and before the AddHandler calls: the state blocks
        // write slots directly, and AddHandler throws if a later registration lands on one of
        // those ids.
        AddAttribState();

        AddHandler(MAGIC_ATTRIB.magic_forbidskill, ForbidSkill);          // 禁止释放技能
        AddHandler(MAGIC_ATTRIB.magic_forbidjump, ForbidJump);           // 禁止跳跃
        AddHandler(MAGIC_ATTRIB.magic_forbidride, ForbidRide);           // 禁止骑马
        AddHandler(MAGIC_ATTRIB.magic_enablefly, EnableFly);            // 允许轻功
        AddHandler(MAGIC_ATTRIB.magic_ride, RideOneNor);              // 强迫将玩家设置为骑马状态

        AddHandler(MAGIC_ATTRIB.magic_domainchangeself, DomainChangeSelf);    // 将该玩家强制改变为某个模型
        AddHandler(MAGIC_ATTRIB.magic_weapondamagemin_v, AddWeaponDamageMinV);  // 增加对方的武器攻击范围最小值
        AddHandler(MAGIC_ATTRIB.magic_weapondamagemax_v, AddWeaponDamageMaxV);  // 增加对方的武器攻击范围最大值
        AddHandler(MAGIC_ATTRIB.magic_weaponmagicmin_v, AddWeaponMagicMinV);  // 增加对方的武器附加攻击范围最小值
        AddHandler(MAGIC_ATTRIB.magic_weaponmagicmax_v, AddWeaponMagicMaxV);  // 增加对方的武器附加攻击范围最大值
        AddHandler(MAGIC_ATTRIB.magic_weaponbasedamagetrim, WeaponBaseDamageTrim);  // 增加对方的武器基础最小攻击
        AddHandler(MAGIC_ATTRIB.magic_allseriesstateresisttime, AllSeriesStateResistTime);  // 四系中毒麻痹时间抗性
        AddHandler(MAGIC_ATTRIB.magic_allseriesstateresistrate, AllSeriesStateResistRate);  // 四系中毒麻痹几率抗性
        AddHandler(MAGIC_ATTRIB.magic_allseriesstateattacktime, AllSeriesStateAttackTime);  // 四系中毒麻痹攻击时间
        AddHandler(MAGIC_ATTRIB.magic_allseriesstateattackrate, AllSeriesStateAttackRate);  // 四系中毒麻痹攻击几率

        AddHandler(MAGIC_ATTRIB.magic_lifemax_v, LifeMaxV);                 // 生命上限点数		
        AddHandler(MAGIC_ATTRIB.magic_lifemax_p, LifeMaxP);                 // 生命上限万分比	
        AddHandler(MAGIC_ATTRIB.magic_staminamax_v, StaminaMaxV);               // 体力上限点数		
        AddHandler(MAGIC_ATTRIB.magic_staminamax_p, StaminaMaxP);               // 体力上限万分比	
        // adddefense_v and armordefense_v both use ArmorDefenseV; several types may share a
        // method, and only registering the same type id twice throws.
        AddHandler(MAGIC_ATTRIB.magic_adddefense_v, ArmorDefenseV);  // 装备防御力点数	
        AddHandler(MAGIC_ATTRIB.magic_adddefense_p, ArmorDefenseP);  // 装备防御力万分比
        AddHandler(MAGIC_ATTRIB.magic_armordefense_v, ArmorDefenseV);  // 装备防御力点数	
        AddHandler(MAGIC_ATTRIB.magic_fastwalkrun_p, FastWalkRunP);

        AddHandler(MAGIC_ATTRIB.magic_lifereplenish_v, LifeReplenishV);
        AddHandler(MAGIC_ATTRIB.magic_trice_eff_steallife_p, StealLifeP);
        AddHandler(MAGIC_ATTRIB.magic_steallifeenhance_p, StealLifeP);

        AddHandler(MAGIC_ATTRIB.magic_deadlystrikeenhance_r, DeadlyStrikeR);
        AddHandler(MAGIC_ATTRIB.magic_deadlystrikeenhance_p, DeadlyStrikeP);
        AddHandler(MAGIC_ATTRIB.magic_deadlystrikedamageenhance_p, DeadlyStrikeDamageEnhanceP);
        AddHandler(MAGIC_ATTRIB.magic_deadlystrikedamageenhance, DeadlyStrikeDamageEnhance);

        AddHandler(MAGIC_ATTRIB.magic_defencedeadlystrike, DefenceDeadlyStrike);
        AddHandler(MAGIC_ATTRIB.magic_defencedeadlystrike_p, DefenceDeadlyStrikeP);
        AddHandler(MAGIC_ATTRIB.magic_defencedeadlystrikedamagetrim, DefenceDeadlyStrikeDamageTrim);
        AddHandler(MAGIC_ATTRIB.magic_defencedeadlystrikedamagetrim_p, DefenceDeadlyStrikeDamageTrimP);

        AddHandler(MAGIC_ATTRIB.magic_trice_eff_attackrating_v, AttackRatingV);            // 命中率点数
        AddHandler(MAGIC_ATTRIB.magic_attackratingenhance_v, AttackRatingV);            // 命中率点数

        AddHandler(MAGIC_ATTRIB.magic_trice_eff_attackrating_p, AttackRatingP);
        AddHandler(MAGIC_ATTRIB.magic_attackratingenhance_p, AttackRatingP);

        AddHandler(MAGIC_ATTRIB.magic_addedwithenemycount, AddedWithEnemyCount);           // 当对方周围有多个敌对目标时追加技能

        AddHandler(MAGIC_ATTRIB.magic_attackspeed_v, AttackSpeedV);                 // 攻击速度
        AddHandler(MAGIC_ATTRIB.magic_ignoredefenseenhance_p, IgnoreDefenseEnhanceP);  // 无视防御，万分比
        AddHandler(MAGIC_ATTRIB.magic_ignoredefenseenhance_v, IgnoreDefenseEnhanceV);   // 无视防御，点数

        AddHandler(MAGIC_ATTRIB.magic_staminareplenish_v, StaminaReplenishV);   // 体力回复点数

        AddHandler(MAGIC_ATTRIB.magic_damage_all_resist, AllResR); // 五行抗性
        AddHandler(MAGIC_ATTRIB.magic_skill_v, AllSkillV); // 全系技能
        AddHandler(MAGIC_ATTRIB.magic_skill1_v, AllSkillV);
        AddHandler(MAGIC_ATTRIB.magic_skill2_v, AllSkillV);
        AddHandler(MAGIC_ATTRIB.magic_skill3_v, AllSkillV);

        AddHandler(MAGIC_ATTRIB.magic_strength_v, StrengthV);     // 增加点数上限
        AddHandler(MAGIC_ATTRIB.magic_vitality_v, VitalityV);     // 增加点数上限
        AddHandler(MAGIC_ATTRIB.magic_energy_v, EnergyV);       // 增加点数上限
        AddHandler(MAGIC_ATTRIB.magic_dexterity_v, DexterityV);     // 增加点数上限

        AddHandler(MAGIC_ATTRIB.magic_ignoreresist_v, IgnoreResistV);     //忽略抗性
        // Get returns one cached instance per damage type, so each ModResist delegate here is
        // bound to its own type, and that same instance also backs the ModEnhanceDamage and
        // ModReceivePercent registrations below.
        AddHandler(MAGIC_ATTRIB.magic_damage_physics_resist, MagicAttribGroup_Damage.Get(DAMAGE_TYPE.damage_physics).ModResist);// 物理抗性17100,
        AddHandler(MAGIC_ATTRIB.magic_damage_poison_resist, MagicAttribGroup_Damage.Get(DAMAGE_TYPE.damage_poison).ModResist);// 毒属性伤害抗性17300,
        AddHandler(MAGIC_ATTRIB.magic_damage_cold_resist, MagicAttribGroup_Damage.Get(DAMAGE_TYPE.damage_cold).ModResist);// 冰属性伤害抗性17500,
        AddHandler(MAGIC_ATTRIB.magic_damage_fire_resist, MagicAttribGroup_Damage.Get(DAMAGE_TYPE.damage_fire).ModResist);// 火属性伤害抗性17700,
        AddHandler(MAGIC_ATTRIB.magic_damage_light_resist, MagicAttribGroup_Damage.Get(DAMAGE_TYPE.damage_light).ModResist);// 电属性伤害抗性17900,
        // series_resist uses the outer ModResist, which picks all types or one type by the sign of
        // value[2], instead of a fixed-type group.
        AddHandler(MAGIC_ATTRIB.magic_damage_series_resist, ModResist);    // 五行抗性,
        AddHandler(MAGIC_ATTRIB.magic_damage_gold_resist, MagicAttribGroup_Damage.Get(DAMAGE_TYPE.damage_gold).ModResist);// 金系伤害抗性22900,
        AddHandler(MAGIC_ATTRIB.magic_damage_wood_resist, MagicAttribGroup_Damage.Get(DAMAGE_TYPE.damage_wood).ModResist);// 木系伤害抗性23100,

        AddHandler(MAGIC_ATTRIB.magic_addseriesdamage_v, AddSeriesDamage); //添加本系伤害, 增加3－6五行伤害：
        AddHandler(MAGIC_ATTRIB.magic_addgolddamage_v, MagicAttribGroup_Damage.Get(DAMAGE_TYPE.damage_gold).ModEnhanceDamage);
        AddHandler(MAGIC_ATTRIB.magic_addwooddamage_v, MagicAttribGroup_Damage.Get(DAMAGE_TYPE.damage_wood).ModEnhanceDamage);
        AddHandler(MAGIC_ATTRIB.magic_addcolddamage_v, MagicAttribGroup_Damage.Get(DAMAGE_TYPE.damage_cold).ModEnhanceDamage);
        AddHandler(MAGIC_ATTRIB.magic_addfiredamage_v, MagicAttribGroup_Damage.Get(DAMAGE_TYPE.damage_fire).ModEnhanceDamage);
        AddHandler(MAGIC_ATTRIB.magic_addlightingdamage_v, MagicAttribGroup_Damage.Get(DAMAGE_TYPE.damage_light).ModEnhanceDamage);

        AddHandler(MAGIC_ATTRIB.magic_damage_physics_receive_p, MagicAttribGroup_Damage.Get(DAMAGE_TYPE.damage_physics).ModReceivePercent);// 物理吸收比例,
        AddHandler(MAGIC_ATTRIB.magic_damage_poison_receive_p, MagicAttribGroup_Damage.Get(DAMAGE_TYPE.damage_poison).ModReceivePercent);// 毒属性伤害吸收比例,
        AddHandler(MAGIC_ATTRIB.magic_damage_cold_receive_p, MagicAttribGroup_Damage.Get(DAMAGE_TYPE.damage_cold).ModReceivePercent);// 冰属性伤害吸收比例,
        AddHandler(MAGIC_ATTRIB.magic_damage_fire_receive_p, MagicAttribGroup_Damage.Get(DAMAGE_TYPE.damage_fire).ModReceivePercent);// 火属性伤害吸收比例,
        AddHandler(MAGIC_ATTRIB.magic_damage_light_receive_p, MagicAttribGroup_Damage.Get(DAMAGE_TYPE.damage_light).ModReceivePercent);// 电属性伤害吸收比例,
        AddHandler(MAGIC_ATTRIB.magic_damage_return_receive_p, MagicAttribGroup_Damage.Get(DAMAGE_TYPE.damage_return).ModReceivePercent);// 反弹伤害吸收比例,也就是返还

        // Three ids share DescreaseCD, which takes the skill and the amount from the values, not
        // from the type.
        AddHandler(MAGIC_ATTRIB.magic_decreasecd, DescreaseCD); // 降低技能CD
        AddHandler(MAGIC_ATTRIB.magic_decreasecd1, DescreaseCD); // 几率降低CD
        AddHandler(MAGIC_ATTRIB.magic_decreasecd2, DescreaseCD); // 增加几率降低CD

        //技能追加属性
        AddHandler(MAGIC_ATTRIB.magic_skilladdition_decreasepercasttime, DecreaseSkillCastTime); // 降低技能施放时间
        AddHandler(MAGIC_ATTRIB.magic_skilladdition_addallskilllevel, AddSkillLevel); // 增加技能等级
        AddHandler(MAGIC_ATTRIB.magic_skilladdition_addstartskill, AddStartSkill); // 增加技能开始施放事件
        AddHandler(MAGIC_ATTRIB.magic_addenchant, AddEnchant); // 增加攻击伤害附加属性
    }

    private static void AddEnchant(Npc npc, ref MagicAttrib magic, Int32 nSkillId)
    {
        // Abs undoes the negation ModifyAttrib applies when an effect ends, so both calls get the
        // same positive ids: values (−3, −7) still name group 3 and effect 7, and the flag alone
        // picks remove over add.
        Int32 nLinenessgroup = System.Math.Abs(magic.value[0]);
        Int32 nEffectgroupid = System.Math.Abs(magic.value[1]);

        if (mIsEndProcess)
            npc.skillList.npcEnhant.RemoveEnhant(nLinenessgroup, nEffectgroupid);
        else
            npc.skillList.npcEnhant.AddEnhant(nLinenessgroup, nEffectgroupid);
    }

    private static void AddStartSkill(Npc npc, ref MagicAttrib magic, Int32 nSkillId)
    {
        // value[0] and value[1] are made positive so they survive the end-process negation, while
        // value[2] keeps its sign; value[0] is also the key passed as the first argument.
        var magicAttrib = new MagicAttrib(magic.attribType, UnityEngine.Mathf.Abs(magic.value[0]),
            UnityEngine.Mathf.Abs(magic.value[1]), magic.value[2]);

        npc.skillList.skillAddition.AddMagicAddition(magicAttrib.value[0], magicAttrib, mIsEndProcess);
    }

    private static void DomainChangeSelf(Npc npc, ref MagicAttrib magic, Int32 nSkillId)
    {
        // Ending resets to −1 without checking which model was set, so overlapping model changes
        // all end together.
        if (mIsEndProcess)
        {
            npc.nChangeSelf = -1;
        }
        else
        {
            if (magic.value[0] != 0 && magic.value[1] >= 0)
            {
                // Packs value[1] into the high 16 bits and value[0] into the low bits: value[0] =
                // 5 and value[1] = 2 give (2 << 16) | 5 = 131077. A zero value[0] or a negative
                // value[1] leaves nChangeSelf unchanged.
                npc.nChangeSelf = (magic.value[1] << 16) | magic.value[0];
            }
        }
    }

    private static void RideOneNor(Npc npc, ref MagicAttrib magic, Int32 nSkillId)
    {
        // Npcs that are not players are skipped, both when applying and when ending.
        if (npc.kind == NpcKind.Player)
        {
            if (mIsEndProcess)
            {
                npc.SetRideHorse(npc.rideModeBak);
                npc.bRideMagic = false;
            }
            else
            {
                // The current mode is saved before single riding is forced, so ending can restore
                // it. Applying twice before one end overwrites the saved mode with RM_SINGLE.
                npc.rideModeBak = npc.GetRideMode();
                npc.SetRideHorse(emRIDEMODE.RM_SINGLE);
                npc.bRideMagic = true;
            }
        }
    }

    private static void DescreaseCD(Npc npc, ref MagicAttrib magic, Int32 nSkillId)
    {
        // Runs only for a positive value[0], so the negated call from an ending effect does
        // nothing and a reduced cooldown is not restored; value[1] is cast to uint.
        if (magic.value[0] > 0)
            npc.skillList.DecreaseSkillCD(magic.value[0], (uint)magic.value[1]);
    }

    private static void AddSeriesDamage(Npc npc, ref MagicAttrib magic, Int32 nSkillId)
    {
        // The npc's series at call time chooses the arrDamages slot, so if the series changes
        // between applying and ending, the end call subtracts from a different slot.
        var n = (int)PlayerSetting.GetDamageType(npc.series);

        npc.arrDamages[n].AddEnhanceDamage(magic.value[0]);
    }

    private static void StrengthV(Npc npc, ref MagicAttrib magic, Int32 nSkillId)
    {
        // Only the main player is affected, and the change goes to Player.me, not through the npc
        // argument; other npcs return early.
        if (!npc.IsMainPlayer()) return;

        Player.me.ChangeCurStrength(magic.value[0]);
    }

    private static void DexterityV(Npc npc, ref MagicAttrib magic, Int32 nSkillId)
    {
        if (!npc.IsMainPlayer()) return;

        Player.me.ChangeCurDexterity(magic.value[0]);
    }

    private static void VitalityV(Npc npc, ref MagicAttrib magic, Int32 nSkillId)
    {
        if (!npc.IsMainPlayer()) return;

        Player.me.ChangeCurVitality(magic.value[0]);
    }

    private static void EnergyV(Npc npc, ref MagicAttrib magic, Int32 nSkillId)
    {
        if (!npc.IsMainPlayer()) return;

        Player.me.ChangeCurEnergy(magic.value[0]);
    }

    private static void StaminaReplenishV(Npc npc, ref MagicAttrib magic, Int32 nSkillId)
    {
        npc.currentStaminaReplenish += (magic.value[0]);
    }

    private static void ForbidSkill(Npc npc, ref MagicAttrib magic, Int32 nSkillId)
    {
        // These are counters, not flags: each application adds value[0] and each end subtracts it,
        // so overlapping effects keep the count raised until the last one ends.
        npc.forbitSkill += magic.value[0];
    }

    private static void ForbidJump(Npc npc, ref MagicAttrib magic, Int32 nSkillId)
    {
        npc.forbitJump += magic.value[0];
    }

    private static void ForbidRide(Npc npc, ref MagicAttrib magic, Int32 nSkillId)
    {
        npc.forbitRide += magic.value[0];
    }

    private static void EnableFly(Npc npc, ref MagicAttrib magic, Int32 nSkillId)
    {
        npc.enableFly += magic.value[0];
        // This counter is clamped at zero, so an end without a matching start cannot push it
        // negative; the forbid counters above have no clamp.
        if (npc.enableFly < 0) npc.enableFly = 0;
    }

    private static void AddSkillLevel(Npc npc, ref MagicAttrib magic, Int32 nSkillId)
    {
        // value[0] is the skill key, made positive for the end case; value[1] and value[2] keep
        // their signs, which may be negated.
        var magicAttrib = new MagicAttrib(magic.attribType, Math.Abs(magic.value[0]),
            magic.value[1], magic.value[2]);

        // A zero key goes to AddAllSkillAddition, which is not given mIsEndProcess, so undoing it
        // on that path depends on the negated values alone.
        if (magicAttrib.value[0] == 0)
        {
            npc.skillList.skillAddition.AddAllSkillAddition(magicAttrib);
            return;
        }

        npc.skillList.skillAddition.AddMagicAddition(magicAttrib.value[0], magicAttrib, mIsEndProcess);
    }

    private static void DecreaseSkillCastTime(Npc npc, ref MagicAttrib magic, Int32 nSkillId)
    {
        var magicAttrib = new MagicAttrib(magic.attribType, Math.Abs(magic.value[0]),
            magic.value[1], magic.value[2]);

        npc.skillList.skillAddition.AddMagicAddition(magicAttrib.value[0], magicAttrib, mIsEndProcess);
    }

    /// <summary>
    /// 是否有符合条件的属性id
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    static bool IsValidType(MAGIC_ATTRIB type)
    {
        // Both bounds are exclusive, so magic_null and magic_max are rejected.
        if (type > MAGIC_ATTRIB.magic_null && type < MAGIC_ATTRIB.magic_max)
            return true;
        else
            return false;
    }

    /// <summary>
    /// 用属性id来注册对应的属性处理方法
    /// </summary>
    /// <param name="type"></param>
    /// <param name="handler"></param>
    public static void AddHandler(MAGIC_ATTRIB type, Handler handler)
    {
        // An out-of-range id throws ArgumentOutOfRangeException and a taken slot throws
        // ArgumentException, so a handler can be replaced only after RemoveHandler.
        if (!IsValidType(type))
            throw new ArgumentOutOfRangeException("type", "Invalid type id.");

        if (_handlers[(int)type] != null)
            throw new ArgumentException("Duplicated type handler registering.", "type");

        _handlers[(int)type] = handler;
    }

    /// <summary>
    /// 是否有指定的属性id
    /// </summary>
    /// <param name="type"></param>
    public static void RemoveHandler(MAGIC_ATTRIB type)
    {
        if (!IsValidType(type))
            throw new ArgumentOutOfRangeException("type", "Invalid type id.");

        // After this, ModifyAttrib skips the type without any error until AddHandler registers it
        // again.
        _handlers[(int)type] = null;
    }

    static void AddWeaponDamageMinV(Npc npc, ref MagicAttrib magic, Int32 skillId)
    {
        // physicsDamage keeps its minimum at index 0 and its maximum at index 2, and these
        // handlers never touch index 1; physicsMagic below uses the same layout.
        npc.physicsDamage.value[0] += magic.value[0];
    }

    static void AddWeaponDamageMaxV(Npc npc, ref MagicAttrib magic, Int32 skillId)
    {
        npc.physicsDamage.value[2] += magic.value[0];
    }

    static void AddWeaponMagicMinV(Npc npc, ref MagicAttrib magic, Int32 skillId)
    {
        npc.physicsMagic.value[0] += magic.value[0];
    }

    static void AddWeaponMagicMaxV(Npc npc, ref MagicAttrib magic, Int32 skillId)
    {
        npc.physicsMagic.value[2] += magic.value[0];
    }

    static void WeaponBaseDamageTrim(Npc npc, ref MagicAttrib magic, Int32 skillId)
    {
        npc.weaponBaseDamageTrim += magic.value[0];
    }

    static void AllSeriesStateResistTime(Npc npc, ref MagicAttrib magic, Int32 nSkillId)
    {
        // Indices 0 through 4 inclusive, so the first five entries of arrStates get the value, and
        // arrStates must hold at least five.
        for (var i = 0; i <= 4; i++)
        {
            npc.arrStates[i].AddResistTime(magic.value[0]);
        }
    }

    static void AllSeriesStateResistRate(Npc npc, ref MagicAttrib magic, Int32 nSkillId)
    {
        for (var i = 0; i <= 4; i++)
        {
            npc.arrStates[i].AddResistRate(magic.value[0]);
        }
    }

    static void AllSeriesStateAttackTime(Npc npc, ref MagicAttrib magic, Int32 nSkillId)
    {
        for (var i = 0; i <= 4; i++)
        {
            npc.arrStates[i].AddAttackTime(magic.value[0]);
        }
    }

    static void AllSeriesStateAttackRate(Npc npc, ref MagicAttrib magic, Int32 nSkillId)
    {
        for (var i = 0; i <= 4; i++)
        {
            npc.arrStates[i].AddAttackRate(magic.value[0]);
        }
    }

    /// <summary>
    /// Same loop and effect as AllSeriesStateResistTime.
    /// </summary>
    static void AllSpecialStateResistTime(Npc npc, ref MagicAttrib magic, Int32 nSkillId)
    {
        for (var i = 0; i <= 4; i++)
        {
            npc.arrStates[i].AddResistTime(magic.value[0]);
        }
    }

    static void LifeMaxP(Npc npc, ref MagicAttrib magic, Int32 nSkillId)
    {
        // ChangeLifeMax takes a percentage as its second argument and flat points as its third;
        // the P and V handlers differ only in that position, and the registrations mark the
        // percentage as per ten thousand.
        npc.ChangeLifeMax(0, magic.value[0], 0);
    }

    static void LifeMaxV(Npc npc, ref MagicAttrib magic, Int32 nSkillId)
    {
        npc.ChangeLifeMax(0, 0, magic.value[0]);
    }

    static void ArmorDefenseV(Npc npc, ref MagicAttrib magic, Int32 nSkillId)
    {
        npc.ChangeDefend(0, 0, magic.value[0]);
    }

    static void ArmorDefenseP(Npc npc, ref MagicAttrib magic, Int32 nSkillId)
    {
        npc.ChangeDefend(0, magic.value[0], 0);
    }

    static void StaminaMaxV(Npc npc, ref MagicAttrib magic, Int32 nSkillId)
    {
        npc.ChangeStaminaMax(0, 0, magic.value[0]);
    }

    static void StaminaMaxP(Npc npc, ref MagicAttrib magic, Int32 nSkillId)
    {
        npc.ChangeStaminaMax(0, magic.value[0], 0);
    }

    static void AllResR(Npc npc, ref MagicAttrib magic, Int32 nSkillId)
    {
        // Walks the DAMAGE_TYPE values from physics to wood inclusive, so it relies on those
        // members being contiguous with physics first.
        for (int i = (int)DAMAGE_TYPE.damage_physics; i <= (int)DAMAGE_TYPE.damage_wood; ++i)
        {
            npc.AddCurResist((DAMAGE_TYPE)i, magic.value[0]);
        }
    }

    ///<summary>
    /// 可以增加技能等级的属性ID
    ///</summary>
    static void AllSkillV(Npc npc, ref MagicAttrib magic, Int32 nSkillId)
    {
        // The copy lets attribType be changed below without changing the value the caller passed
        // in.
        var magicAttrib = new MagicAttrib(magic.attribType, magic.value[0], magic.value[1], magic.value[2]);

        if (magicAttrib.value[0] == 0)
        {
            return;
        }
        else
        {
            // Retyped as a single-skill level addition keyed by the absolute skill id, so all four
            // skill*_v ids feed the same addition list.
            magicAttrib.attribType = MAGIC_ATTRIB.magic_skilladdition_addsingleskilllevel;
            Int32 nSkillId1 = Math.Abs(magicAttrib.value[0]);
            npc.skillList.skillAddition.AddMagicAddition(nSkillId1, magicAttrib, mIsEndProcess);
        }
    }

    ///<summary>
    ///五行抗性属性ID
    ///</summary>
    static void ModResist(Npc npc, ref MagicAttrib magic, Int32 nSkillId)
    {
        // The sign of value[2] picks the mode, and ModifyAttrib negates it when an effect ends, so
        // the test flips with the flag. Applying with −1 takes the all-types branch, and ending
        // sees +1 and takes it too. Applying with 3 targets arrDamages[3]; ending sees −3, fails
        // the test, and Abs gives 3 again.
        if (mIsEndProcess ? magic.value[2] > 0 : magic.value[2] < 0)
        {
            // Covers indices 0 through damage_wood inclusive.
            for (var i = 0; i <= (int)DAMAGE_TYPE.damage_wood; i++)
            {
                npc.arrDamages[i].AddCurResist(magic.value[0]);
            }
        }
        else
        {
            var index = Math.Abs(magic.value[2]);
            // Indices 9 and above are dropped without any error.
            if (index >= 9) return;

            npc.arrDamages[index].AddCurResist(magic.value[0]);
        }
    }

    static void FastWalkRunP(Npc npc, ref MagicAttrib magic, Int32 nSkillId)
    {
        npc.ChangeRunSpeed(0, magic.value[0], 0);
    }

    static void LifeReplenishV(Npc npc, ref MagicAttrib magic, Int32 nSkillId)
    {
        npc.currentLifeReplenish += magic.value[0];
    }

    static void StealLifeP(Npc npc, ref MagicAttrib magic, Int32 nSkillId)
    {
        npc.currentLifeStolen += magic.value[0];
    }

    static void DeadlyStrikeR(Npc npc, ref MagicAttrib magic, Int32 nSkillId)
    {
        // value[1] selects the deadlyStrike entry, 0 to 4, and is made positive because ending
        // negates it; only value[0] carries the amount.
        var skillid = Math.Abs(magic.value[1]);
        if (skillid >= 5) return;

        // The entry is read, changed and written back, so the change is kept even if the element
        // is a value type.
        var deadStrk = npc.deadlyStrike[skillid];

        deadStrk.nCurrentDeadlyStrike = deadStrk.nCurrentDeadlyStrike + (magic.value[0]);

        npc.deadlyStrike[skillid] = deadStrk;
    }

    static void DeadlyStrikeP(Npc npc, ref MagicAttrib magic, Int32 nSkillId)
    {
        var skillid = Math.Abs(magic.value[1]);
        if (skillid >= 5) return;

        var deadStrk = npc.deadlyStrike[skillid];

        deadStrk.nCurrentDeadlyStrikeP = deadStrk.nCurrentDeadlyStrikeP + (magic.value[0]);

        npc.deadlyStrike[skillid] = deadStrk;
    }

    static void DeadlyStrikeDamageEnhanceP(Npc npc, ref MagicAttrib magic, Int32 nSkillId)
    {
        var skillid = Math.Abs(magic.value[1]);
        if (skillid >= 5) return;

        var deadStrk = npc.deadlyStrike[skillid];

        deadStrk.nDeadlystrikeDamagePercent = deadStrk.nDeadlystrikeDamagePercent + (magic.value[0]);

        npc.deadlyStrike[skillid] = deadStrk;
    }

    static void DeadlyStrikeDamageEnhance(Npc npc, ref MagicAttrib magic, Int32 nSkillId)
    {
        var skillid = Math.Abs(magic.value[1]);
        if (skillid >= 5) return;

        var deadStrk = npc.deadlyStrike[skillid];

        deadStrk.nDeadlystrikeDamage = deadStrk.nDeadlystrikeDamage + (magic.value[0]);

        npc.deadlyStrike[skillid] = deadStrk;
    }

    static void DefenceDeadlyStrike(Npc npc, ref MagicAttrib magic, Int32 nSkillId)
    {
        var skillid = Math.Abs(magic.value[1]);
        if (skillid >= 5) return;

        var deadStrk = npc.deadlyStrike[skillid];

        deadStrk.nDefenceDeadlyStrike = deadStrk.nDefenceDeadlyStrike + (magic.value[0]);

        npc.deadlyStrike[skillid] = deadStrk;
    }

    static void DefenceDeadlyStrikeP(Npc npc, ref MagicAttrib magic, Int32 nSkillId)
    {
        var skillid = Math.Abs(magic.value[1]);
        if (skillid >= 5) return;

        var deadStrk = npc.deadlyStrike[skillid];

        deadStrk.nDefenceDeadlyStrikeP = deadStrk.nDefenceDeadlyStrikeP + (magic.value[0]);

        npc.deadlyStrike[skillid] = deadStrk;
    }

    static void DefenceDeadlyStrikeDamageTrim(Npc npc, ref MagicAttrib magic, Int32 nSkillId)
    {
        var skillid = Math.Abs(magic.value[1]);
        if (skillid >= 5) return;

        var deadStrk = npc.deadlyStrike[skillid];

        deadStrk.nDefenceDeadlyStrikeDamageTrim = deadStrk.nDefenceDeadlyStrikeDamageTrim + (magic.value[0]);

        npc.deadlyStrike[skillid] = deadStrk;
    }

    static void DefenceDeadlyStrikeDamageTrimP(Npc npc, ref MagicAttrib magic, Int32 nSkillId)
    {
        var skillid = Math.Abs(magic.value[1]);
        if (skillid >= 5) return;

        var deadStrk = npc.deadlyStrike[skillid];

        deadStrk.nDefenceDeadlyStrikeDamageTrimP = deadStrk.nDefenceDeadlyStrikeDamageTrimP + (magic.value[0]);

        npc.deadlyStrike[skillid] = deadStrk;
    }

    static void AttackRatingP(Npc npc, ref MagicAttrib magic, Int32 nSkillId)
    {
        npc.ChangeAttackRating(0, magic.value[0], 0);
    }

    static void AttackRatingV(Npc npc, ref MagicAttrib magic, Int32 nSkillId)
    {
        npc.ChangeAttackRating(0, 0, magic.value[0]);
    }

    static void AttackSpeedV(Npc npc, ref MagicAttrib magic, Int32 nSkillId)
    {
        npc.currentAttackSpeed += magic.value[0];
    }

    static void IgnoreDefenseEnhanceV(Npc npc, ref MagicAttrib magic, Int32 nSkillId)
    {
        npc.currentIgnoreDefense += magic.value[0];
    }

    static void IgnoreDefenseEnhanceP(Npc npc, ref MagicAttrib magic, Int32 nSkillId)
    {
        npc.currentIgnoreDefensePercent += magic.value[0];
    }

    static void IgnoreResistV(Npc npc, ref MagicAttrib magic, Int32 nSkillId)
    {
        npc.ignoreResist.ignoreResistV += magic.value[0];
    }

    static void AddedWithEnemyCount(Npc npc, ref MagicAttrib magic, Int32 nSkillId)
    {
        // The fields are overwritten, not added to, so a second effect replaces the first, and
        // ending stores the negated values instead of the earlier ones. nLevel is the level of
        // skill nSkillId in this npc's skill list.
        npc.addedWithEnemy.nSkillId = magic.value[0];
        npc.addedWithEnemy.nMaxCount = magic.value[1];
        npc.addedWithEnemy.nRange = magic.value[2];
        npc.addedWithEnemy.nLevel = npc.skillList.GetSkillLevel(nSkillId);
    }

    /// <summary>
    /// 魔法属性分五行类型，根据类型起不同的作用
    /// </summary>
    public class MagicAttribGroup_Damage
    {
        /// <summary>
        /// 魔法属性的五行类型，值代表不同的类型
        /// </summary>
        DAMAGE_TYPE emDamageTypeT;

        public MagicAttribGroup_Damage(DAMAGE_TYPE type)
        {
            emDamageTypeT = type;
        }

        public void ModEnhanceDamage(Npc npc, ref MagicAttrib magic, Int32 nSkillId)
        {
            // Bound to the type given at construction; arrDamages is indexed by that type's
            // numeric value.
            npc.arrDamages[(int)emDamageTypeT].AddEnhanceDamage(magic.value[0]);
        }

        public void ModEnhanceMagic(Npc npc, ref MagicAttrib magic, Int32 nSkillId)
        {
            npc.arrDamages[(int)emDamageTypeT].AddEnhanceMagic(magic.value[0]);
        }

        public void ModResist(Npc npc, ref MagicAttrib magic, Int32 nSkillId)
        {
            npc.arrDamages[(int)emDamageTypeT].AddCurResist(magic.value[0]);
        }

        public void ModReceivePercent(Npc npc, ref MagicAttrib magic, Int32 nSkillId)
        {
            npc.arrDamages[(int)emDamageTypeT].AddReceivePercent(magic.value[0]);
        }

        public static MagicAttribGroup_Damage Get(DAMAGE_TYPE type)
        {
            // Linear search of the cache: the first call for a type creates and stores an
            // instance, and later calls return it, so each type has a single instance.
            for (var i = 0; i < list.Count; i++)
            {
                if (type == list[i].emDamageTypeT)
                {
                    return list[i];
                }
            }

            var node = new MagicAttribGroup_Damage(type);

            list.Add(node);

            return node;
        }

        /// <summary>
        /// Separate from the state class's list and filled only by Get.
        /// </summary>
        static List<MagicAttribGroup_Damage> list = new List<MagicAttribGroup_Damage>();
    }
}
