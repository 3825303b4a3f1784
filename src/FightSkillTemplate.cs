using System.Collections.Generic;

/// <summary>
/// One level of a fight skill as the "skill" table gives it (see FightSkillManager), with the
/// guider settings of "skillsetting" and the descriptions with their values at every level.
/// </summary>
public class FightSkillTemplate
{
    public int nSkillId;
    public int nLevel;
    public string szName;
    public string szIcon;
    public string szClassName;
    public string szStaticDesc;
    public int nMaxLevel;
    public int nReqLevel;
    public KE_FIGHTSKILL_KIND eSkillKind;
    public KE_SKILL_TYPE eSkillType;
    public KE_SKILL_FORM eSkillForm;
    public byte byClientSklType;
    public int m_nAttackRadius;
    // Frames between two casts, and the frames the cast itself takes.
    public int nDelayPerCast;
    public int nCastTime;
    public float fCommonCooldown;
    public int nValue1;
    public int nChildSkillId;
    public int nEventSkillLevel;
    public int nFlySkillId;
    public int nFlySkillCastInterval;
    public int[] aMissileGenerateTime;
    // The missile (MissileSetting template) the skill fires.
    public int nMissileTemplateId;
    public int nVanishedSkillId;
    public int nPreCastEffectId;
    public int nStateSpecialId;
    public KE_STATE_REPLACETYPE eStateReplaceType;
    public List<int> lstConflictingStates = new List<int>();
    public KNPC_RELATION_SET sTargetRelation;
    public bool bDamage;
    public bool bNormal;
    public bool bRunToTarget;
    public bool bTargetOnly;
    public bool bForbitCancle;
    public bool bAura;
    // What casting costs (life, mana...) and how much.
    public NPC_ATTRIB eCostType;
    public int nCost;
    // 0 cast mounted or on foot, 1 get off the mount first, 2 not checked.
    public int nHorseLimit;
    public List<MagicAttrib> lstMagic = new List<MagicAttrib>();
    public string actionName;
    public int skillFightPower;

    public byte sklGuiderType;
    public int sklGuiderParam0;
    public int sklGuiderParam1;
    public int GuiderGridCount;
    public float DragSpeedRate;

    // Descriptions with {n} marks, and the value of mark n at each level.
    public string redius;
    public Dictionary<int, Dictionary<int, float>> dictRediusValue;
    public string cooldown;
    public Dictionary<int, Dictionary<int, float>> dictCoolDownValue;
    public string proprety;
    public Dictionary<int, Dictionary<int, float>> dictPropretyValue;

    public bool IsNormalAttack()
    {
        return bNormal;
    }
}
