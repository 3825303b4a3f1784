using System.Collections.Generic;

/// <summary>
/// A fight skill at one level as an NPC has it: the level's template, with the attributes the
/// NPC's enhancements add to it.
/// </summary>
public class FightSkill
{
    FightSkillTemplate mTemplate;
    HashSet<EnhantSkillItem> mEnhants;

    public FightSkill(FightSkillTemplate template, HashSet<EnhantSkillItem> enhants)
    {
        mTemplate = template;
        mEnhants = enhants;
    }

    public int GetID() { return mTemplate.nSkillId; }
    public int GetLevel() { return mTemplate.nLevel; }
    public string GetFightSkillName() { return mTemplate.szName; }
    public string GetSkillIcon() { return mTemplate.szIcon; }
    public string GetClassName() { return mTemplate.szClassName; }
    public string GetStaticDes() { return mTemplate.szStaticDesc; }

    /// <summary>
    /// What the skill does at its level: range, cooldown and effects with this level's values.
    /// </summary>
    public string GetFightSkillDesc() { return UIHelper.GetSklDescWithChild(mTemplate.nSkillId, mTemplate.nLevel); }
    public int GetSkillMaxLevel() { return mTemplate.nMaxLevel; }
    public int GetSkillReqLevel() { return mTemplate.nReqLevel; }
    public KE_FIGHTSKILL_KIND GetSkillKind() { return mTemplate.eSkillKind; }
    public KE_SKILL_TYPE GetSkillType() { return mTemplate.eSkillType; }
    public KE_SKILL_FORM GetSkillForm() { return mTemplate.eSkillForm; }
    public byte GetClientSklType() { return mTemplate.byClientSklType; }
    public int GetAttackRadius() { return mTemplate.m_nAttackRadius; }
    public float GetCommonCooldownTime() { return mTemplate.fCommonCooldown; }
    public int GetValue1() { return mTemplate.nValue1; }
    public int GetChildSkillId() { return mTemplate.nChildSkillId; }
    public int GetEventSkillLevel() { return mTemplate.nEventSkillLevel; }
    public int GetFlySkillId() { return mTemplate.nFlySkillId; }
    public int GetFlySkillCastInterval() { return mTemplate.nFlySkillCastInterval; }
    public int GetVanishedSkillId() { return mTemplate.nVanishedSkillId; }
    public int GetMissileTemplateId() { return mTemplate.nMissileTemplateId; }
    public int GetPreCastEffectId() { return mTemplate.nPreCastEffectId; }
    public int GetStateSpecialId() { return mTemplate.nStateSpecialId; }
    public KE_STATE_REPLACETYPE GetStateGroupReplaceType() { return mTemplate.eStateReplaceType; }
    public List<int> GetConflictingStateList() { return mTemplate.lstConflictingStates; }
    public KNPC_RELATION_SET GetTargetRelation() { return mTemplate.sTargetRelation; }
    public bool IsDamage() { return mTemplate.bDamage; }
    public bool IsNormal() { return mTemplate.bNormal; }
    public bool IsRunToTarget() { return mTemplate.bRunToTarget; }
    public bool IsTargetOnly() { return mTemplate.bTargetOnly; }
    public bool IsForbitCancle() { return mTemplate.bForbitCancle; }
    public bool IsAura() { return mTemplate.bAura; }
    public NPC_ATTRIB GetCostType() { return mTemplate.eCostType; }
    public int GetCost() { return mTemplate.nCost; }
    public int GetHorseLimit() { return mTemplate.nHorseLimit; }

    /// <summary>
    /// Frames until the skill can be cast again; with withCastTime the frames of the cast itself
    /// are counted too.
    /// </summary>
    public int GetDelayPerCast(bool withCastTime = true)
    {
        return mTemplate.nDelayPerCast + (withCastTime ? mTemplate.nCastTime : 0);
    }

    /// <summary>
    /// Frames between the skill's missiles; index picks the missile when it fires several. The
    /// time is the same for every caster.
    /// </summary>
    public int GetMissileGenerateTime(int index, uint npcId)
    {
        int[] times = mTemplate.aMissileGenerateTime;
        if (times == null || times.Length == 0)
        {
            return 0;
        }
        return times[index < times.Length ? index : times.Length - 1];
    }

    /// <summary>
    /// The attributes the skill puts on its target, its enhancements' included.
    /// </summary>
    public List<MagicAttrib> GetStateMagic()
    {
        List<MagicAttrib> magics = new List<MagicAttrib>(mTemplate.lstMagic);
        if (mEnhants != null)
        {
            foreach (EnhantSkillItem enhant in mEnhants)
            {
                magics.AddRange(enhant.lstMagic);
            }
        }
        return magics;
    }
}
