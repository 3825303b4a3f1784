using System.Collections.Generic;

/// <summary>
/// What an NPC's equipment, states and talents add to its skills, by skill id (0 for every
/// skill): extra levels, shorter cast delays, and event skills cast when a skill starts, flies or
/// vanishes. An addition attribute holds the skill id in value[0], then the amount, or the event
/// skill and its level, in value[1] and value[2]. On the end pass the values come negated, so the
/// amounts cancel out and the event skills are taken away.
/// </summary>
public class FightSkillAdditionManager
{
    Npc mNpc;
    Dictionary<long, int> mAmounts = new Dictionary<long, int>();
    // Event skill id and level.
    Dictionary<long, int[]> mEventSkills = new Dictionary<long, int[]>();

    public FightSkillAdditionManager(Npc npc)
    {
        mNpc = npc;
    }

    static long Key(int skillId, MAGIC_ATTRIB type)
    {
        return ((long)skillId << 16) | (long)type;
    }

    public void AddMagicAddition(int skillId, MagicAttrib attrib, bool isEnd)
    {
        long key = Key(skillId, attrib.attribType);
        switch (attrib.attribType)
        {
            case MAGIC_ATTRIB.magic_skilladdition_addstartskill:
            case MAGIC_ATTRIB.magic_skilladdition_addflyskill:
            case MAGIC_ATTRIB.magic_skilladdition_addvanishskill:
                if (isEnd)
                {
                    mEventSkills.Remove(key);
                }
                else
                {
                    mEventSkills[key] = new int[] { attrib.value[1], attrib.value[2] };
                }
                break;
            default:
                int amount;
                mAmounts.TryGetValue(key, out amount);
                mAmounts[key] = amount + attrib.value[1];
                break;
        }
    }

    /// <summary>
    /// An addition for every skill.
    /// </summary>
    public void AddAllSkillAddition(MagicAttrib attrib)
    {
        AddMagicAddition(0, attrib, false);
    }

    int GetAmount(int skillId, MAGIC_ATTRIB type)
    {
        int amount;
        mAmounts.TryGetValue(Key(skillId, type), out amount);
        return amount;
    }

    public int GetAdditionalSkillLevel(int skillId)
    {
        return GetAmount(skillId, MAGIC_ATTRIB.magic_skilladdition_addsingleskilllevel)
            + GetAmount(skillId, MAGIC_ATTRIB.magic_skilladdition_addallskilllevel)
            + GetAmount(0, MAGIC_ATTRIB.magic_skilladdition_addallskilllevel);
    }

    public int GetDecreaseSkillCastTime(int skillId)
    {
        return GetAmount(skillId, MAGIC_ATTRIB.magic_skilladdition_decreasepercasttime)
            + GetAmount(0, MAGIC_ATTRIB.magic_skilladdition_decreasepercasttime);
    }

    /// <summary>
    /// The skill cast when the skill's missile vanishes, 0 for none.
    /// </summary>
    public int GetVanishSkillAddtionId(int skillId)
    {
        int[] eventSkill;
        return mEventSkills.TryGetValue(Key(skillId, MAGIC_ATTRIB.magic_skilladdition_addvanishskill), out eventSkill) ? eventSkill[0] : 0;
    }

    public int GetVanishSkillAdditionLevel(int skillId)
    {
        int[] eventSkill;
        return mEventSkills.TryGetValue(Key(skillId, MAGIC_ATTRIB.magic_skilladdition_addvanishskill), out eventSkill) ? eventSkill[1] : 0;
    }

    public void ResetAll()
    {
        mAmounts.Clear();
        mEventSkills.Clear();
    }
}
