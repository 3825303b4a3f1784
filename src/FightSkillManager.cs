using System.Collections.Generic;

/// <summary>
/// The fight skills of the tables (tab separated, column names in row 1, data from row 3):
///   skill: one row per skill and level. SkillId Level Name Icon ClassName Desc MaxLevel ReqLevel
///     Kind Type Form ClientType AttackRadius DelayPerCast CastTime (frames) CommonCooldown
///     (seconds) Value1 ChildSkillId EventSkillLevel FlySkillId FlySkillCastInterval
///     MissileGenerateTime ("a|b", frames per missile) MissileTemplate VanishedSkillId PreCastEffectId
///     StateSpecialId StateReplaceType ConflictingStates ("a|b") MustRelation AllowRelation
///     ForbidRelation IsDamage IsNormal RunToTarget TargetOnly ForbitCancle IsAura (1/0) CostType
///     (NPC_ATTRIB) Cost HorseLimit (0 any, 1 get off first, 2 not checked) Action
///     FightPower GuiderType GuiderParam0 GuiderParam1 GuiderGridCount DragSpeedRate RadiusDesc
///     CoolDownDesc PropertyDesc, and up to three MagicNName / MagicNValue1..3. In the
///     descriptions {0} stands for the level's attack radius, cast delay (seconds) and Value1,
///     {1}..{3} in PropertyDesc for the first value of Magic1..3.
///   skillsetting: the fight rules, in its first data row. DeadlyStrikeBaseRate HitPercentMin
///     HitPercentMax DeadlyStrikeDamagePercent
///   forbidtransmitskill: SkillId; states of these skills keep their NPC from being transmitted.
/// </summary>
public class FightSkillManager
{
    public static FightSkillManager instance = new FightSkillManager();

    public int deadlyStrikeBaseRate;
    public int hitPercentMin;
    public int hitPercentMax;
    public int deadlyStrikeDamagePercent;

    Dictionary<long, FightSkillTemplate> mTemplates = new Dictionary<long, FightSkillTemplate>();
    List<int> mForbidTransmitSkills = new List<int>();

    static long Key(int skillId, int level)
    {
        return ((long)skillId << 16) | (uint)level;
    }

    /// <summary>
    /// Up to three attributes of a row, from columns MagicNName and MagicNValue1..3; a name that
    /// is no attribute is skipped.
    /// </summary>
    public static List<MagicAttrib> ReadMagics(TabFileEx file, int row)
    {
        List<MagicAttrib> magics = new List<MagicAttrib>();
        for (int j = 1; j <= 3; ++j)
        {
            MAGIC_ATTRIB type = MagicDesc.GetIdFormString(file.GetString(row, string.Format("Magic{0}Name", j)));
            if (type > 0 && type < MAGIC_ATTRIB.ATTRIB_NULL)
            {
                magics.Add(new MagicAttrib(type,
                    file.GetInteger(row, string.Format("Magic{0}Value1", j)),
                    file.GetInteger(row, string.Format("Magic{0}Value2", j)),
                    file.GetInteger(row, string.Format("Magic{0}Value3", j))));
            }
        }
        return magics;
    }

    static int[] ReadList(string cell)
    {
        List<int> values = new List<int>();
        foreach (string part in cell.Split('|'))
        {
            int value;
            if (int.TryParse(part, out value))
            {
                values.Add(value);
            }
        }
        return values.ToArray();
    }

    public void Init(byte[] data)
    {
        TabFileEx file = new TabFileEx(data);
        // The description values of a skill, shared by all its levels.
        Dictionary<int, Dictionary<int, float>[]> descValues = new Dictionary<int, Dictionary<int, float>[]>();
        for (int i = 3; i <= file.rows; ++i)
        {
            FightSkillTemplate t = new FightSkillTemplate();
            t.nSkillId = file.GetInteger(i, "SkillId");
            t.nLevel = file.GetInteger(i, "Level");
            t.szName = file.GetString(i, "Name");
            t.szIcon = file.GetString(i, "Icon");
            t.szClassName = file.GetString(i, "ClassName");
            t.szStaticDesc = file.GetString(i, "Desc");
            t.nMaxLevel = file.GetInteger(i, "MaxLevel");
            t.nReqLevel = file.GetInteger(i, "ReqLevel");
            t.eSkillKind = (KE_FIGHTSKILL_KIND)file.GetInteger(i, "Kind");
            t.eSkillType = (KE_SKILL_TYPE)file.GetInteger(i, "Type");
            t.eSkillForm = (KE_SKILL_FORM)file.GetInteger(i, "Form");
            t.byClientSklType = (byte)file.GetInteger(i, "ClientType");
            t.m_nAttackRadius = file.GetInteger(i, "AttackRadius");
            t.nDelayPerCast = file.GetInteger(i, "DelayPerCast");
            t.nCastTime = file.GetInteger(i, "CastTime");
            t.fCommonCooldown = file.GetFloat(i, "CommonCooldown", 0f);
            t.nValue1 = file.GetInteger(i, "Value1");
            t.nChildSkillId = file.GetInteger(i, "ChildSkillId");
            t.nEventSkillLevel = file.GetInteger(i, "EventSkillLevel");
            t.nFlySkillId = file.GetInteger(i, "FlySkillId");
            t.nFlySkillCastInterval = file.GetInteger(i, "FlySkillCastInterval");
            t.aMissileGenerateTime = ReadList(file.GetString(i, "MissileGenerateTime"));
            t.nMissileTemplateId = file.GetInteger(i, "MissileTemplate");
            t.nVanishedSkillId = file.GetInteger(i, "VanishedSkillId");
            t.nPreCastEffectId = file.GetInteger(i, "PreCastEffectId");
            t.nStateSpecialId = file.GetInteger(i, "StateSpecialId");
            t.eStateReplaceType = (KE_STATE_REPLACETYPE)file.GetInteger(i, "StateReplaceType");
            t.lstConflictingStates.AddRange(ReadList(file.GetString(i, "ConflictingStates")));
            t.sTargetRelation.nMustRelation = file.GetInteger(i, "MustRelation");
            t.sTargetRelation.nAllowRelation = file.GetInteger(i, "AllowRelation");
            t.sTargetRelation.nForbidRelation = file.GetInteger(i, "ForbidRelation");
            t.bDamage = file.GetInteger(i, "IsDamage") > 0;
            t.bNormal = file.GetInteger(i, "IsNormal") > 0;
            t.bRunToTarget = file.GetInteger(i, "RunToTarget") > 0;
            t.bTargetOnly = file.GetInteger(i, "TargetOnly") > 0;
            t.bForbitCancle = file.GetInteger(i, "ForbitCancle") > 0;
            t.bAura = file.GetInteger(i, "IsAura") > 0;
            t.eCostType = (NPC_ATTRIB)file.GetInteger(i, "CostType");
            t.nCost = file.GetInteger(i, "Cost");
            t.nHorseLimit = file.GetInteger(i, "HorseLimit");
            t.actionName = file.GetString(i, "Action");
            t.skillFightPower = file.GetInteger(i, "FightPower");
            t.sklGuiderType = (byte)file.GetInteger(i, "GuiderType");
            t.sklGuiderParam0 = file.GetInteger(i, "GuiderParam0");
            t.sklGuiderParam1 = file.GetInteger(i, "GuiderParam1");
            t.GuiderGridCount = file.GetInteger(i, "GuiderGridCount");
            t.DragSpeedRate = file.GetFloat(i, "DragSpeedRate", 0f);
            t.redius = file.GetString(i, "RadiusDesc");
            t.cooldown = file.GetString(i, "CoolDownDesc");
            t.proprety = file.GetString(i, "PropertyDesc");
            t.lstMagic = ReadMagics(file, i);

            Dictionary<int, float>[] values;
            if (!descValues.TryGetValue(t.nSkillId, out values))
            {
                values = new Dictionary<int, float>[6];
                for (int j = 0; j < values.Length; ++j)
                {
                    values[j] = new Dictionary<int, float>();
                }
                descValues[t.nSkillId] = values;
            }
            values[0][t.nLevel] = t.m_nAttackRadius;
            values[1][t.nLevel] = GameUtils.ServerToUnityTime(t.nDelayPerCast);
            values[2][t.nLevel] = t.nValue1;
            for (int j = 0; j < t.lstMagic.Count; ++j)
            {
                values[3 + j][t.nLevel] = t.lstMagic[j].value[0];
            }
            t.dictRediusValue = new Dictionary<int, Dictionary<int, float>> { { 0, values[0] } };
            t.dictCoolDownValue = new Dictionary<int, Dictionary<int, float>> { { 0, values[1] } };
            t.dictPropretyValue = new Dictionary<int, Dictionary<int, float>> { { 0, values[2] } };
            for (int j = 0; j < t.lstMagic.Count; ++j)
            {
                t.dictPropretyValue[j + 1] = values[3 + j];
            }
            mTemplates[Key(t.nSkillId, t.nLevel)] = t;
        }
    }

    public void InitFightSkillSetting(byte[] data)
    {
        TabFileEx file = new TabFileEx(data);
        if (file.rows < 3)
        {
            return;
        }
        deadlyStrikeBaseRate = file.GetInteger(3, "DeadlyStrikeBaseRate");
        hitPercentMin = file.GetInteger(3, "HitPercentMin");
        hitPercentMax = file.GetInteger(3, "HitPercentMax");
        deadlyStrikeDamagePercent = file.GetInteger(3, "DeadlyStrikeDamagePercent");
    }

    public void LoadForbidTransmitSkill(byte[] data)
    {
        TabFileEx file = new TabFileEx(data);
        mForbidTransmitSkills.Clear();
        for (int i = 3; i <= file.rows; ++i)
        {
            mForbidTransmitSkills.Add(file.GetInteger(i, "SkillId"));
        }
    }

    public int[] GetForbidTranSkill()
    {
        return mForbidTransmitSkills.ToArray();
    }

    /// <summary>
    /// Null when the table has no such level of the skill.
    /// </summary>
    public FightSkillTemplate GetSkillLevelTemplate(int skillId, int level)
    {
        FightSkillTemplate t;
        mTemplates.TryGetValue(Key(skillId, level), out t);
        return t;
    }

    /// <summary>
    /// The first level of the skill.
    /// </summary>
    public FightSkillTemplate GetOriginalTemplate(int skillId)
    {
        return GetSkillLevelTemplate(skillId, 1);
    }

    public bool IsValidSkill(int skillId, int level)
    {
        return GetSkillLevelTemplate(skillId, level) != null;
    }

    /// <summary>
    /// The skill at a level with the enhancements given, or null when the level is not in the
    /// table.
    /// </summary>
    public FightSkill GetSkill(int skillId, int level = 1, HashSet<EnhantSkillItem> enhants = null)
    {
        FightSkillTemplate t = GetSkillLevelTemplate(skillId, level);
        return t != null ? new FightSkill(t, enhants) : null;
    }

    public string GetSkillName(int skillId, int level = 1)
    {
        FightSkillTemplate t = GetSkillLevelTemplate(skillId, level);
        return t != null ? t.szName : string.Empty;
    }

    public string GetSkillIcon(int skillId, int level = 1)
    {
        FightSkillTemplate t = GetSkillLevelTemplate(skillId, level);
        return t != null ? t.szIcon : string.Empty;
    }

    public string GetSkillDesc(int skillId, int level)
    {
        FightSkillTemplate t = GetSkillLevelTemplate(skillId, level);
        return t != null ? t.szStaticDesc : string.Empty;
    }

    public FightSkillMagic GetSkillMagic(int skillId, int level)
    {
        FightSkillTemplate t = GetSkillLevelTemplate(skillId, level);
        return new FightSkillMagic(t != null ? t.lstMagic : new List<MagicAttrib>());
    }
}
