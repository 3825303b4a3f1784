/*
 * Keeps one NPC's learned fight skills, keyed by skill id, and works out each skill's effective
 * level, cooldown, passive effects and how it is cast. AddSkill, SetSkillLevel and RemoveSkill
 * change entries in dicFightSkill and then call OnSkillModify, which casts or strips the
 * self-applied state of passive skills. GetSkillLevel adds skillAddition's bonus to the stored
 * base level, and GetFightSkill uses that level plus npcEnhant's list to fetch the skill
 * configuration that the cast checks read. UseSkill and UseSkillByPos pick a target id or a ground
 * position and send a do_skill command to the NPC. MissileGenerateInfo holds the data for a
 * missile spawned by a skill and resolves the skill through the owning NPC's skill list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Owned by one Npc, passed in the constructor. The two dictionaries are its shared state, and
/// every lookup goes through dicFightSkill.
/// </summary>
public class NpcSkill
{
    /// <summary>
    /// Slots 1 to 10 are real slots. RemoveSkill uses NONE (0) to mean that no slot holds the
    /// skill.
    /// </summary>
    public enum ENPCFIGHTSKILL_SLOTINDEX
    {
        emKNPCFIGHTSKILL_TYPE_NONE = 0,
        emKNPCFIGHTSKILL_TYPE_1 = 1,
        emKNPCFIGHTSKILL_TYPE_2 = 2,
        emKNPCFIGHTSKILL_TYPE_3 = 3,
        emKNPCFIGHTSKILL_TYPE_4 = 4,
        emKNPCFIGHTSKILL_TYPE_5 = 5,
        emKNPCFIGHTSKILL_TYPE_6 = 6,
        emKNPCFIGHTSKILL_TYPE_7 = 7,
        emKNPCFIGHTSKILL_TYPE_8 = 8,
        emKNPCFIGHTSKILL_TYPE_9 = 9,
        emKNPCFIGHTSKILL_TYPE_10 = 10,
        emKNPCFIGHTSKILL_TYPE_END = 11,
    }


    /// <summary>
    /// Per-skill record stored in dicFightSkill. It is a class, so callers that change a looked-up
    /// entry change the stored one in place.
    /// </summary>
    public class NPC_FIGHTSKILLDATA
    {
        public int nSkillId;
        public int nSkillLevel;
        /// <summary>
        /// Absolute time in milliseconds. CheckCDTime compares it with the current time, and 0
        /// means ready at once.
        /// </summary>
        public uint dwNextCastTime;					/// 释放间隔
        public uint dwLastCastDelay;				/// 上次技能释放间隔。(为计算施法速度增加的时间)
        public int nSkillExp;
        public int bForbitUse;

        public bool bTemp;
    }


    /// <summary>
    /// The owning NPC. It supplies id, kind, position, actor, ride mode and cost handling to the
    /// checks below.
    /// </summary>
    private Npc mNpc;

    /// <summary>
    /// Gives the bonus levels added in GetSkillLevel and the cast-delay reduction used in
    /// SetNextCastTime.
    /// </summary>
    public FightSkillAdditionManager skillAddition;
    
    /// 缓存技能槽信息
    public Dictionary<ENPCFIGHTSKILL_SLOTINDEX, int> dicFightSkillSlot = new Dictionary<ENPCFIGHTSKILL_SLOTINDEX, int>();

    /// 缓存普通技能信息
    public Dictionary<int, NPC_FIGHTSKILLDATA> dicFightSkill = new Dictionary<int, NPC_FIGHTSKILLDATA>();

    /// <summary>
    /// Its per-skill enhant list is passed to FightSkillManager in GetFightSkill, so the
    /// configuration returned reflects enhants.
    /// </summary>
    public NpcEnhant npcEnhant;

    public NpcSkill(Npc npc)
    {
        mNpc = npc;
        skillAddition = new FightSkillAdditionManager(npc);
        npcEnhant = new NpcEnhant(npc);
    }

    /// <summary>
    /// Clears only the two dictionaries. ResetAll also resets skillAddition and npcEnhant.
    /// </summary>
    public void Destroy()
    {
        dicFightSkill.Clear();
        dicFightSkillSlot.Clear();
    }


    /// <summary>
    /// 增加技能
    /// </summary>
    /// <returns></returns>
    public bool AddSkill(int nSkillId, int nLevel, int nSkillExp = 0, ENPCFIGHTSKILL_SLOTINDEX eSlot = 0, bool bTemp = false, uint dwNextCastTime=0)
    {
        // Ids must be positive. A level of 0 is accepted and stored, but with no addition bonus
        // the skill then counts as not learned.
        if (nSkillId <= 0 || nLevel < 0)
        {
            return false;
        }

        // An existing entry is updated in place. Its cooldown is left as it was when
        // dwNextCastTime is 0.
        if (dicFightSkill.ContainsKey(nSkillId))
        {
            int oldLevel = dicFightSkill[nSkillId].nSkillLevel;
            NPC_FIGHTSKILLDATA skillData = dicFightSkill[nSkillId];
            skillData.nSkillLevel = nLevel;
            skillData.nSkillExp = nSkillExp;
            skillData.bTemp = bTemp;

            if (dwNextCastTime > 0)
            {
                // Turns the relative delay into an absolute millisecond time. For example,
                // Time.time 12.5 and a delay of 3000 give 12500 + 3000 = 15500.
                skillData.dwNextCastTime = (uint)(Time.time * 1000) + dwNextCastTime;

                // Looks up the base level nLevel without the enhant list, unlike GetFightSkill.
                // dwLastCastDelay stays unchanged if no configuration exists.
                FightSkill fSkill = FightSkillManager.instance.GetSkill(nSkillId, nLevel);
                if( fSkill != null )
                    skillData.dwLastCastDelay = (uint)fSkill.GetDelayPerCast(false);
            }
        }
        else
        {
            NPC_FIGHTSKILLDATA data_ = new NPC_FIGHTSKILLDATA();
            data_.nSkillId = nSkillId;
            data_.nSkillLevel = nLevel;
            data_.nSkillExp = nSkillExp;
            data_.bTemp = bTemp;

            if (dwNextCastTime > 0)
            {
                data_.dwNextCastTime = (uint)(Time.time * 1000) + dwNextCastTime;

                FightSkill fSkill = FightSkillManager.instance.GetSkill(nSkillId, nLevel);
                if (fSkill != null)
                    data_.dwLastCastDelay = (uint)fSkill.GetDelayPerCast(false);
            }
            
            // A new entry has dwNextCastTime 0 unless a delay was given, so it can be cast at
            // once.
            dicFightSkill[nSkillId] = data_;
        }

        // Runs after the entry is stored, so OnSkillModify sees the new level, including any
        // addition bonus.
        OnSkillModify(nSkillId);

        return true;
    }

    /// <summary>
    /// Brings a passive-state skill's effect in line with the current effective level. At level 0
    /// or below the effect is removed; above 0 the skill is cast on the NPC itself.
    /// </summary>
    private void OnSkillModify(int nSkillId)
    {

        ///  被动技相应修改（1级被动技是把技能学来，而不需释放）
        int nSkillLevel = this.GetSkillLevel(nSkillId);
        // Level 0 also covers a skill just taken out of dicFightSkill. The level-1 configuration
        // is read only to learn its type, because GetFightSkill returns null at level 0.
        if (nSkillLevel <= 0)
        {
            FightSkill fightSkill_ = FightSkillManager.instance.GetSkill(nSkillId, 1);
            if (fightSkill_ == null)
            {
                return;
            }

            if (fightSkill_.GetSkillType() == KE_SKILL_TYPE.emKSKILL_TYPE_PASSIVITYSTATE)
            {
                mNpc.RemoveStateSkillEffect(nSkillId);
            }
        }
        else
        {
            FightSkill fightSkill_ = GetFightSkill(nSkillId, -1);
            if (fightSkill_ == null)
            {
                return;
            }

            if (fightSkill_.GetSkillType() == KE_SKILL_TYPE.emKSKILL_TYPE_PASSIVITYSTATE)
            {
                // The cast parameter is built from the NPC's own id, so the passive state lands on
                // the caster.
                CMD_PARAM param_ = new CMD_PARAM((int)mNpc.id);
                SkillCast.Cast(mNpc.id, nSkillId, param_, -1, true);
            }
        }
    }

    /// <summary>
    /// 刷新被动技能
    /// </summary>
    /// <returns></returns>
    public bool RefreshPassivitySkill(int passivitySkillId)
    {
        foreach (var skillInfo in dicFightSkill)
        {
            int nSkillId = skillInfo.Value.nSkillId;
            int nSkillLevel = this.GetSkillLevel(nSkillId);
            FightSkill fightSkill_ = GetFightSkill(nSkillId, -1);
            if (fightSkill_ == null)
                continue;

            
            /// 生效新的被动技
            if (passivitySkillId < 0 || passivitySkillId == nSkillId)
            {
                /// 1:在所有技能中生效， 2:在本技能中生效
                if (passivitySkillId == nSkillId)
                {
                    // In single-skill mode a non-passive skill is skipped. In all-skills mode
                    // non-passive skills still go through CheckLimit, which may dismount the NPC.
                    if( fightSkill_.GetSkillType() != KE_SKILL_TYPE.emKSKILL_TYPE_PASSIVITYSTATE)
                        continue;
                }

                {
                    // CheckLimit can change the ride mode as a side effect before the passive is
                    // reapplied.
                    if (CheckLimit(nSkillId))
                    {
                        if (fightSkill_.GetSkillType() == KE_SKILL_TYPE.emKSKILL_TYPE_PASSIVITYSTATE)
                        {
                            CMD_PARAM param_ = new CMD_PARAM((int)mNpc.id);
                            SkillCast.Cast(mNpc.id, nSkillId, param_, -1, true);
                        }
                    }
                    else
                    {
                        if (fightSkill_.GetSkillType() == KE_SKILL_TYPE.emKSKILL_TYPE_PASSIVITYSTATE)
                            mNpc.RemoveStateSkillEffect(nSkillId);
                    }
                }
            }
        }

        return true;
    }


    /// <summary>
    /// 移除技能
    /// </summary>
    /// <returns></returns>
    public bool RemoveSkill(int nSkillId)
    {
        // The entry is removed before OnSkillModify below, so that call sees level 0 and strips
        // any passive state.
        if (dicFightSkill.ContainsKey(nSkillId))
        {
            dicFightSkill.Remove(nSkillId);
        }
        else
        {
            return false;
        }

        StopSkill(nSkillId);

        ENPCFIGHTSKILL_SLOTINDEX eSkillSlot = ENPCFIGHTSKILL_SLOTINDEX.emKNPCFIGHTSKILL_TYPE_NONE;
        // Only the first slot found with this id is cleared. If the skill sat in more than one
        // slot, the others keep it.
        foreach (var pair in dicFightSkillSlot)
        {
            if (pair.Value == nSkillId)
            {
                eSkillSlot = pair.Key;
                break;
            }
        }

        if (eSkillSlot != ENPCFIGHTSKILL_SLOTINDEX.emKNPCFIGHTSKILL_TYPE_NONE)
            dicFightSkillSlot.Remove(eSkillSlot);
            
        OnSkillModify(nSkillId);

        return true;

    }


    /// <summary>
    /// 停止技能
    /// </summary>
    /// <returns></returns>
    private void StopSkill(int nSkillId)
    {
    }

    /// <summary>
    /// A skillLevel of -1 means the effective level from GetSkillLevel, for example base 3 plus a
    /// bonus of 2 gives the level-5 configuration. A level of 0, including an unknown skill,
    /// returns null without asking the manager.
    /// </summary>
    public FightSkill GetFightSkill(int skillId, int skillLevel = -1)
    {
        if (skillLevel == -1)
            skillLevel = GetSkillLevel(skillId);

        if (skillLevel == 0)
        {
            return null;
        }

        return FightSkillManager.instance.GetSkill(skillId, skillLevel, npcEnhant.GetEnhantListWithSkill(skillId));
    }


    /// <summary>
    /// npc是否学过某技能
    /// </summary>
    /// <param name="nSkillId"></param>
    /// <returns></returns>
    public bool HasLearnSkill(int nSkillId)
    {
        // The effective level decides, so a stored entry with base level 0 and no bonus counts as
        // not learned.
        if (dicFightSkill.ContainsKey(nSkillId) && GetSkillLevel(nSkillId) > 0)
        {
            return true;
        }

        return false;
    }


    /// <summary>
    /// 设置技能等级
    /// </summary>
    /// <returns></returns>
    public bool SetSkillLevel(int skillId, int level)
    {
        // The level is written as given, with no range check, and then OnSkillModify reapplies or
        // removes the passive state.
        if (!dicFightSkill.ContainsKey(skillId))
        {
            return false;
        }

        dicFightSkill[skillId].nSkillLevel = level;

        OnSkillModify(skillId);

        // The level-change message is broadcast only when this NPC is the main player.
        if( mNpc.IsMainPlayer() )
            Messenger<int, int>.Broadcast("Key_ChangeSkillLv", skillId, level );

        return true;
    }


    /// <summary>
    /// 设置下次释放时间
    /// </summary>
    /// <returns></returns>
    public void SetNextCastTime(int nSkillId, uint dwNowTime, uint dwDelayTime)
    {
        if (!dicFightSkill.ContainsKey(nSkillId))
            return;

        // The reduction is capped at the full delay, so the unsigned subtraction below cannot
        // wrap.
        int decDelayTime = skillAddition.GetDecreaseSkillCastTime(nSkillId);
        if (dwDelayTime < decDelayTime)
            decDelayTime = (int)dwDelayTime;

        NPC_FIGHTSKILLDATA data_ = dicFightSkill[nSkillId];
        // For example, a delay of 36 with a reduction of 0 gives now + 36 * 1000 / 18 = now +
        // 2000. With a reduction of 50, the cap sets it to 36, so the skill is ready at now.
        data_.dwNextCastTime = dwNowTime + ((dwDelayTime - (uint)decDelayTime) * 1000 ) / 18u;
        // Stored in the same units as dwDelayTime, not converted like dwNextCastTime.
        data_.dwLastCastDelay = dwDelayTime - (uint)decDelayTime;

    }

    /// <summary>
    /// Returns 0 for an unknown skill, the same value as "ready".
    /// </summary>
    public uint GetNextCastTime(int nSkillId)
    {
        if (dicFightSkill.ContainsKey(nSkillId))
        {
           return dicFightSkill[nSkillId].dwNextCastTime;
        }

        return 0;
    }

    public void DecreaseSkillCD(int nSkillId, uint dwDecreaseTime)
    {
        if (dicFightSkill.ContainsKey(nSkillId))
        {
            // The server amount is converted and multiplied by 1000 to match dwNextCastTime's
            // millisecond scale.
            float unityTime = GameUtils.ServerToUnityTime((int)dwDecreaseTime );
            // Clamps to 0 instead of subtracting past zero, which would wrap the uint to a huge
            // value and lock the skill.
            if (dicFightSkill[nSkillId].dwNextCastTime < (uint)(unityTime * (float)1000.0f) )
            {
                dicFightSkill[nSkillId].dwNextCastTime = 0;
            }
            else
            {
                dicFightSkill[nSkillId].dwNextCastTime -= (uint)(unityTime * (float)1000.0f);
            }
            // Listeners get the original server amount, not the converted milliseconds.
            Messenger<int, int>.Broadcast("Key_SklCooldownDec", nSkillId, (int)dwDecreaseTime);
        }
    }


    /// <summary>
    /// 是否可以释放技能
    /// </summary>
    /// <returns></returns>
    public bool CanCastOutSkill(int nSkillId, uint dwCurrTime, int nParam1, int nParam2, bool bMsg = false)
    {
        // Only the main player is checked; every other NPC passes.
        if (!mNpc.IsMainPlayer())
            return true;

        // A non-null configuration means the effective level is above 0, so the entry exists when
        // CheckCDTime indexes dicFightSkill directly.
        FightSkill fightSkill_ = GetFightSkill(nSkillId, -1);
        if (fightSkill_ == null)
        {
            return false;
        }

        return CanCastSkill(nSkillId, dwCurrTime, bMsg);
    }

    public bool CheckCastCost(int nSkillId)
    {
        FightSkill fightSkill_ = GetFightSkill(nSkillId, -1);
        if (fightSkill_ == null)
        {
            return false;
        }

        // Asks the NPC whether it can pay the skill's cost type and amount, using the
        // configuration at the current effective level.
        return mNpc.Cost(fightSkill_.GetCostType(), fightSkill_.GetCost(), true);
    }

    /// <summary>
    /// 返回施放技能的范围信息
    /// </summary>
    /// <returns></returns>
    private bool CheckSkillPos(int skillID, out Vector3 pos)
    {
        pos = default(Vector3);
        FightSkill skill = GetFightSkill(skillID);
        if (skill == null)
            return false;

        pos = mNpc.GetPosition();

        int Radius = skill.GetAttackRadius();
        Quaternion dir = mNpc.GetDirection();
        // The radius is in server units and is converted before it offsets the position along the
        // facing.
        pos = pos + dir * Vector3.forward * GameUtils.ServerToUnityPosition(Radius);
        bool bCheckCollision = true;


        // JumpBack aims one radius behind the NPC, snaps that point to its grid cell, and moves it
        // to the nearest walkable cell. It falls back to the current position when no walkable
        // cell is found.
        if (skill.GetSkillType() == KE_SKILL_TYPE.emKSKILL_TYPE_MELEE && skill.GetSkillForm() == KE_SKILL_FORM.Melle_JumpBack)
        {
            Vector3 fistPos = mNpc.GetPosition();
            fistPos += dir * Vector3.back * GameUtils.ServerToUnityPosition(Radius);

            GridMapMgr gridMapMgr_ = ResourceManager<TextAsset, GridMapMgr>.GetInstance();
            GridMap gridMap = gridMapMgr_.GetCurrGridMap();
            pos = mNpc.GetPosition();
            //当前角色所在的格点

            int nCellX;
            int nCellY;
            gridMap.GetCellIndex(fistPos, out nCellX, out nCellY);

            Vector3 dstPos = gridMap.GetCellPos(nCellX, nCellY);

            int result;
            int segment_;
            int posX, posZ;
            UnityEngine.Vector3 resultPos;
            //检测水平面上障碍阻挡      
            if (gridMap.RaycastGrid(pos, dstPos, 1, out result, out segment_, out posX, out posZ))
            {
                nCellX = result;
                nCellY = segment_;
            }

            int newCellX;
            int newCellY;
            if (gridMap.GetNearestWalkable(nCellX, nCellY, out newCellX, out newCellY))
            {
                resultPos = gridMap.GetCellPos(newCellX, newCellY);
            }
            else
            {
                resultPos = pos;
            }

            pos = resultPos;
            bCheckCollision = false;
        }

        if (skill.GetSkillType() == KE_SKILL_TYPE.emKSKILL_TYPE_MELEE && skill.GetSkillForm() == KE_SKILL_FORM.Melee_Jump)
        {
            Actor actor = mNpc.GetActor();
            // A jump skill is refused while the actor is already in a jump state, and pos then
            // still holds the default forward point.
            if (actor.GetCurrActionState() != null && actor.GetCurrActionState().tag == eActorAnimatorTag.Jump)
            {
                return false;
            }
            Vector3 jumpDir = dir * Vector3.forward;
            pos = (mNpc.GetActor()).GetJumpPos(jumpDir.normalized);
            bCheckCollision = false;
        }

        // The target comes from Player.me, not from this NPC.
        Npc target = Player.me.target;
        if (skill.GetSkillType() == KE_SKILL_TYPE.emKSKILL_TYPE_MELEE && skill.GetSkillForm() == KE_SKILL_FORM.Melle_RushAttack)
        {
            // Rush distance = value1 × missile generation time × 4, in server units. For example,
            // 5 × 10 × 4 = 200 before conversion.
            int RushDistanceInMS = skill.GetValue1() * skill.GetMissileGenerateTime(0, mNpc.id) * 4;
            pos = mNpc.GetPosition();

            if (target != null)
            {
                pos = pos + (target.GetPosition() - pos).normalized * GameUtils.ServerToUnityPosition(RushDistanceInMS);
            }
            else
            {
                pos = pos + dir * Vector3.forward * GameUtils.ServerToUnityPosition(RushDistanceInMS);
            }

            bCheckCollision = false;

        }


        // Dodge aims along the local player's move input, or along the actor's facing when there
        // is no input, up to the maximum dodge distance.
        if (skill.GetSkillType() == KE_SKILL_TYPE.emKSKILL_TYPE_MELEE && skill.GetSkillForm() == KE_SKILL_FORM.Melle_Dodge)
        {
            Actor actor = mNpc.GetActor();
            if (actor == null)
            {
                return false;
            }

            float fDoDistance = DodgeSetting.GetMaxDodgeDistance(0);

            Vector3 axisDir = PlayerView.GetLocal().GetMoveAxisDir();
            if (axisDir == Vector3.zero)
            {
                // 阻挡点 
                pos = actor.GetDodgeBarrier(actor.transform.forward, fDoDistance);
            }
            else
            {
                // 阻挡点 
                pos = actor.GetDodgeBarrier(axisDir, fDoDistance);
            }
            bCheckCollision = false;
        }

        if (skill.GetSkillType() == KE_SKILL_TYPE.emKSKILL_TYPE_MELEE && skill.GetSkillForm() == KE_SKILL_FORM.Melee_MoveAndAttack)
        {
            pos = mNpc.GetPosition();
            bCheckCollision = false;
        }

        // Sets pos like a rush along the facing but leaves bCheckCollision true, so UseSkill may
        // still swap in the target.
        if (skill.GetSkillType() == KE_SKILL_TYPE.emKSKILL_TYPE_MELEE && skill.GetSkillForm() == KE_SKILL_FORM.Melee_RunAndAttack)
        {
            int RushDistanceInMS = skill.GetValue1() * skill.GetMissileGenerateTime(0, mNpc.id) * 4;
            pos = mNpc.GetPosition();
            pos = pos + dir * Vector3.forward * GameUtils.ServerToUnityPosition(RushDistanceInMS);

        }

        return bCheckCollision;
    }



    /// <summary>
    /// 释放技能
    /// </summary>
    /// <returns></returns>
    public bool UseSkill(int skillID, Vector3? selectPos = null)
    {
        if (mNpc.kind != NpcKind.Player)
            return false;

        FightSkill skill = GetFightSkill(skillID);

        if (skill == null)
            return false;

        if (!HasLearnSkill(skillID))
            return false;

        if (!CheckCastCost(skillID))
        {
            return false;
        }

        // A position chosen by the caller skips target resolution and goes to UseSkillByPos.
        if (selectPos.HasValue == true)
        {
            return UseSkillByPos(skillID, selectPos.Value);
        }
        
        // 没外部选择目标，那就通过判断是否单体技能判定目标
        int param1 = 0, param2 = 0;

        Npc target = Player.me.target;
        if (skill.IsTargetOnly())
        {
            // When the skill's allowed relation bits overlap mask 513, the caster targets itself,
            // ahead of any selected target.
            int relMask = 513;
            if ((skill.GetTargetRelation().nAllowRelation & relMask) > 0)
            { 
                param1 = -1;
                param2 = (int)mNpc.id;
            }
            else if(target != null)
            {
                param1 = -1;
                param2 = (int)target.id;
            }
            else
            {
                // A target-only skill with no target shows a tip and is not cast.
                UIManager.Instance.PushScreenTip(StringsMgr.GetString("FIGHTSKILLNOTARGET"));
                return false;
            }

            mNpc.SendCommand(NPC_DOING.do_skill, skillID, param1, param2);
            return true;
        }

        Vector3 pos;
        // CheckSkillPos is evaluated first, so a refused jump still returns its default position
        // and bCheck false.
        bool bCheck = this.CheckSkillPos(skillID, out pos);
        // Run-to-target skills keep the computed position but add the target id when one exists
        // and the form allows it.
        if (skill.IsRunToTarget())
        {
            if (bCheck && target != null)
            {
                param1 = -1;
                param2 = (int)target.id;
            }
        }
        else
        {
            // 如有目标，并且不是贴身技，不判断碰撞和阻挡位置
            if (bCheck && target != null)
            {
                // Other skills replace the computed position with the target's position only when
                // bCheck is true.
                pos = target.GetPosition();
            }
        }


        mNpc.SendCommand(NPC_DOING.do_skill, skillID, param1, param2, pos);

        return true;
    }


    /// <summary>
    /// Casts at a position the caller chose. It is reached only after UseSkill has checked learning
    /// and cost, so skill is not null here.
    /// </summary>
    private bool UseSkillByPos(int skillID, Vector3 _targetPos)
    {

        FightSkill skill = GetFightSkill(skillID);
        bool bCheck = true;
        // JumpBack, RushAttack, MoveAndAttack and Dodge send only the position and never a target
        // id.
        if (skill.GetSkillType() == KE_SKILL_TYPE.emKSKILL_TYPE_MELEE)
        {
            if (skill.GetSkillForm() == KE_SKILL_FORM.Melle_JumpBack)
            {
                bCheck = false;
            }
            else if (skill.GetSkillForm() == KE_SKILL_FORM.Melle_RushAttack)
            {
                bCheck = false;

            }
            else if (skill.GetSkillForm() == KE_SKILL_FORM.Melee_MoveAndAttack)
            {
                bCheck = false;
            }
            else if (skill.GetSkillForm() == KE_SKILL_FORM.Melle_Dodge)
            {
                bCheck = false;
            }
        }

        if (skill.GetSkillType() == KE_SKILL_TYPE.emKSKILL_TYPE_MELEE)
        {
            if (skill.GetSkillForm() == KE_SKILL_FORM.Melee_Jump || skill.GetSkillForm() == KE_SKILL_FORM.Melle_Dodge )
            {
                Actor actor = mNpc.GetActor();
                // Unlike CheckSkillPos, a missing action state also refuses the cast here, and so
                // do jump and dodge states.
                if (actor.GetCurrActionState() == null || actor.GetCurrActionState().tag == eActorAnimatorTag.Jump || actor.GetCurrActionState().tag == eActorAnimatorTag.Dodge )
                {
                    return false;
                }
                bCheck = false;
            }
        }


        // 如有目标，并且不是贴身技，不判断碰撞和阻挡位置
        int param1 = 0, param2 = 0;


        Npc target = Player.me.target;
        // When targeting is allowed and a target exists, the target id is sent along with the
        // chosen position.
        if (bCheck && target != null)
        {
            param1 = -1;
            param2 = (int)target.id;
        }
        else if (skill.IsTargetOnly() && target == null)
        {
            return false;
        }

        mNpc.SendCommand(NPC_DOING.do_skill, skillID, param1, param2, _targetPos);

        return true;
    }





    /// <summary>
    /// 得到武功路线的武功列表
    /// </summary>
    /// <returns></returns>
    public List<GameDataDef.UISkillData> GetRouteSklListByClientType(int routeId = 1, byte clientSklType = 1)
    {
        List<GameDataDef.UISkillData> retList = new List<GameDataDef.UISkillData>();
        List<int> list = FactionSetting.Instance.GetRouteSkill(mNpc.factionId, routeId);
        for (int i = 0; i < list.Count; i++)
        {
            int sklId = list[i];
            FightSkill fightSkill = FightSkillManager.instance.GetSkill(sklId, 1 );
            if (fightSkill != null && fightSkill.GetClientSklType() == clientSklType)
            {
                GameDataDef.UISkillData sklData = new GameDataDef.UISkillData();
                sklData.sklId = sklId;
                sklData.sklName = fightSkill.GetFightSkillName();
                sklData.staticDesc = fightSkill.GetStaticDes();
                sklData.icon = fightSkill.GetSkillIcon();
                sklData.reqLevel = fightSkill.GetSkillReqLevel();
                sklData.maxLevel = fightSkill.GetSkillMaxLevel();
                sklData.baseLevel = mNpc.skillList.GetBaseLevel(sklId);
                sklData.curLevel = mNpc.skillList.GetSkillLevel(sklId);
                sklData.clientSklType = fightSkill.GetClientSklType();
                retList.Add(sklData);
            }
        }
        return retList;
    }

    /// <summary>
    /// 得到武功路线的武功列表
    /// </summary>
    /// <returns></returns>
    public List<GameDataDef.UISkillData> GetRouteAllSkillList(int routeId = 1)
    {
        List<GameDataDef.UISkillData> retList = new List<GameDataDef.UISkillData>();
        List<int> list = FactionSetting.Instance.GetRouteSkill(mNpc.factionId, routeId);
        for (int i = 0; i < list.Count; i++)
        {
            int sklId = list[i];
            FightSkill fightSkill = FightSkillManager.instance.GetSkill(sklId, 1 );
            if (fightSkill != null )
            {
                GameDataDef.UISkillData sklData = new GameDataDef.UISkillData();
                sklData.sklId = sklId;
                sklData.sklName = fightSkill.GetFightSkillName();
                sklData.staticDesc = fightSkill.GetStaticDes();
                sklData.icon = fightSkill.GetSkillIcon();
                sklData.reqLevel = fightSkill.GetSkillReqLevel();
                sklData.maxLevel = fightSkill.GetSkillMaxLevel();
                sklData.baseLevel = mNpc.skillList.GetBaseLevel(sklId);
                sklData.curLevel = mNpc.skillList.GetSkillLevel(sklId);
                sklData.clientSklType = fightSkill.GetClientSklType();

                retList.Add(sklData);
            }
        }
        return retList;
    }



    /// <summary>
    /// 得到武功路线的武功列表
    /// </summary>
    /// <returns></returns>
    public List<int> GetRouteSkillIdList(int routeId = 1, byte clientSklType = 1)
    {
        List<int> retList = new List<int>();
        List<int> list = FactionSetting.Instance.GetRouteSkill(mNpc.factionId, routeId);
        for (int i = 0; i < list.Count; i++)
        {
            int sklId = list[i];
            FightSkill fightSkill = FightSkillManager.instance.GetSkill(sklId, 1 );
            if (fightSkill != null && fightSkill.GetClientSklType() == clientSklType)
            {
                retList.Add(sklId);
            }
        }
        return retList;
    }



    /// <summary>
    /// 普通技能列表
    /// </summary>
    /// <returns></returns>
    public List<GameDataDef.UISkillData> GetCommonSkillList()
    {
        List<GameDataDef.UISkillData> retList = new List<GameDataDef.UISkillData>();
        foreach (var sklInfo in dicFightSkill)
        {
            int sklId = sklInfo.Key;
            if (sklId == 0)
            {
                continue;
            }
            if (FactionSetting.Instance.IsHaveSkill(mNpc.factionId, sklId))
            {
                continue;
            }
            FightSkill fightSkill = FightSkillManager.instance.GetSkill(sklId, 1 );
            if (fightSkill != null)
            {
                GameDataDef.UISkillData sklData = new GameDataDef.UISkillData();
                sklData.sklId = sklId;
                sklData.sklName = fightSkill.GetFightSkillName();
                sklData.staticDesc = fightSkill.GetStaticDes();
                sklData.icon = fightSkill.GetSkillIcon();
                sklData.reqLevel = fightSkill.GetSkillReqLevel();
                sklData.maxLevel = fightSkill.GetSkillMaxLevel();
                sklData.baseLevel = mNpc.skillList.GetBaseLevel(sklId);
                sklData.curLevel = mNpc.skillList.GetSkillLevel(sklId);
                sklData.clientSklType = fightSkill.GetClientSklType();
                retList.Add(sklData);
            }
        }
        return retList;
    }



    /// <summary>
    /// 得到技能未加技能加成时的技能等级
    /// </summary>
    /// <param name="skillId"></param>
    /// <returns></returns>
    public int GetBaseLevel(int skillId)
    {
        if (!dicFightSkill.ContainsKey(skillId))
        {
            return 0;
        }

        return dicFightSkill[skillId].nSkillLevel;
    }


    /// <summary>
    /// 获取技能等级
    /// </summary>
    /// <returns></returns>
    public int GetSkillLevel(int nSkillId)
    {
        if (!dicFightSkill.ContainsKey(nSkillId))
            return 0;

        return dicFightSkill[nSkillId].nSkillLevel + skillAddition.GetAdditionalSkillLevel(nSkillId);
    }



    /// <summary>
    /// 检查技能限制
    /// </summary>
    /// <returns></returns>
    private bool CheckLimit(int nSkillId)
    {
        FightSkill pFightSkill = GetFightSkill(nSkillId);
        if (pFightSkill == null)
        {
            return false;
        }

        switch (pFightSkill.GetHorseLimit())
        {
            case 1:
                if (mNpc.GetRideMode() != emRIDEMODE.RM_NULL)
                {
                    mNpc.HideHorse(true);
                    mNpc.SetRideHorse(emRIDEMODE.RM_NULL);
                    // Sent after the local ride state is cleared, with the same RM_NULL mode.
                    ProtocolFuns.ApplyItemRide(emRIDEMODE.RM_NULL);
                }
                break;
            case 0:// 坐骑或走路释放技能
                break;
            case 2:// 无需判断骑乘
                break;
            default:
                break;
        }

        return true;

    }


    /// <summary>
    /// 检查释放时间限制
    /// </summary>
    /// <param name="nSkillId"></param>
    /// <returns></returns>
    private bool CheckCDTime(int nSkillId, uint dwCurrTime, bool bMsg)
    {
        // Ready once the stored next-cast time is at or before dwCurrTime, which must be in the
        // same milliseconds. It throws on an unknown id, so callers must have checked for the
        // entry.
        if (dicFightSkill[nSkillId].dwNextCastTime > dwCurrTime)
        {
            return false;
        }

        return true;
    }



    private bool CheckCastSkill(int nSkillId, uint dwCurrTime, bool bMsg)
    {
        bool bRtn = true;

        // The && short-circuits: the cooldown is checked only after the limit check, which may
        // already have dismounted the NPC.
        bRtn = bRtn && CheckLimit(nSkillId);

        bRtn = bRtn && CheckCDTime(nSkillId, dwCurrTime, bMsg);

        return bRtn;

    }




    private bool CanCastSkill(int nSkillId, uint dwCurrTime, bool bMsg)
    {
        return CheckCastSkill(nSkillId, dwCurrTime, bMsg);
    }


    /// <summary>
    /// Only aura skills whose cost can be paid are cast, and always on the NPC itself. The
    /// validation uses the current effective level, while nSkillLevel is what gets passed to the
    /// cast.
    /// </summary>
    public void CastAuraSkill(int nSkillId, int nSkillLevel)
    {
        FightSkill nSkill = GetFightSkill(nSkillId);
        if (nSkill == null || !nSkill.IsAura())
            return;

        if (!CheckCastCost(nSkillId))
        {
            return;
        }

        CMD_PARAM param_ = new CMD_PARAM((int)mNpc.id);
        SkillCast.Cast(mNpc.id, nSkillId, param_, nSkillLevel, false );

    }

    /// <summary>
    /// Full reset, unlike Destroy: skill entries, slots, addition bonuses and enhants are all
    /// cleared.
    /// </summary>
    public void ResetAll()
    {
        dicFightSkillSlot.Clear();
        dicFightSkill.Clear();
        skillAddition.ResetAll();
        npcEnhant.ResetAll();
    }

}


/// <summary>
/// Spawn data for one missile, resolved against the skill of the NPC that fired it.
/// </summary>
[System.Serializable]
public class MissileGenerateInfo
{
    public int nSkillId;			    // 生成导弹的技能id
    public int nSkillLevel;				// 技能等级
    public uint nNpcId;					// 生成导弹的NPC id
    public uint nMissileId;             // 流水id
    public float nSrcX;					// 开始位置
    public float nSrcY;					// 结束位置
    public CMD_PARAM param;				// 目标参数
    public Quaternion vDirection;		// 方向
    public int nWaitTime;

    /// <summary>
    /// Null when the NPC is not found or the skill has no configuration at that level.
    /// </summary>
    public FightSkill refSkill;

    /// <summary>
    /// Looks the firing NPC up by id and fetches the skill at the given level through that NPC's
    /// skill list, so enhants are applied.
    /// </summary>
    public MissileGenerateInfo(int nFightSkillId_, uint nNpcId_, int nSkillLevel_)
    {
        nSkillId = nFightSkillId_;
        nNpcId = nNpcId_;
        nSkillLevel = nSkillLevel_;
        
        Npc npc = NpcSet.instance.GetNpc(nNpcId);
        if (npc != null)
        {
            refSkill = npc.skillList.GetFightSkill(nSkillId, nSkillLevel_);
        }
    }

    /// <summary>
    /// The constructor re-resolves refSkill, then the source's refSkill replaces it. Every field
    /// except nMissileId is copied, and nMissileId keeps its default of 0.
    /// </summary>
    public MissileGenerateInfo Clone()
    {
        MissileGenerateInfo genInfo = new MissileGenerateInfo(nSkillId, nNpcId, nSkillLevel);
        genInfo.nSkillId = nSkillId;
        genInfo.nSkillLevel = nSkillLevel;
        genInfo.nNpcId = nNpcId;
        genInfo.nSrcX = nSrcX;
        genInfo.nSrcY = nSrcY;
        genInfo.param = param;
        genInfo.vDirection = vDirection;
        genInfo.nWaitTime = nWaitTime;
        genInfo.refSkill = refSkill;
        return genInfo;
    }

    /// <summary>
    /// A param type of -1 means param.x holds a target NPC id, and its MpsX and MpsZ are written to
    /// the two outputs. If that NPC is gone, the outputs are left as they were. Otherwise the x and
    /// z of param.pos are used.
    /// </summary>
    public void GetDesMps(ref float nMpsX, ref float nMpsY, bool bMpsCenter)
    {
        if (param.type == -1)
        {
            Npc pTarget = NpcSet.instance.GetNpc((uint)param.x);
            if (pTarget != null)
            {
                nMpsX = pTarget.MpsX;
                nMpsY = pTarget.MpsZ;
            }
            
        }
        else
        {
            nMpsX = param.pos.x;
            nMpsY = param.pos.z;
        }
    }

}
