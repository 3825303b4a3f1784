/*
 * Tracks the enhancement levels granted to an NPC and keeps a derived per-skill index of the items
 * those enhancements provide. Adding, or removing without going negative, rebuilds that index from
 * scratch through SkillEnhantManager. GetEnhantMap and GetEnhantListWithSkill read the index as of
 * the last rebuild.
 */
using System.Collections.Generic;

public class NpcEnhant
{
    public NpcEnhant(Npc npc)
    {
        mNpc = npc;
    }

    /// <summary>
    /// Levels for the same id are summed: adding (5, 2) then (5, 1) leaves level 3. The method
    /// returns true in every case.
    /// </summary>
    public bool AddEnhant(int enhantId, int enhantLevel)
    {
        if(mDicEnhant.ContainsKey(enhantId))
        {
            mDicEnhant[enhantId] += enhantLevel;
        }
        else
        {
            mDicEnhant[enhantId] = enhantLevel;
        }

        UpdateSkillEnchant();

        return true;
    }

    public bool RemoveEnhant(int enhantId, int enhantLevel)
    {
        if (!mDicEnhant.ContainsKey(enhantId))
            return false;

        // Reaching exactly 0 removes the id. Going below 0 returns false, leaves the negative
        // level stored and skips the rebuild.
        mDicEnhant[enhantId] -= enhantLevel;

        if (mDicEnhant[enhantId] == 0)
            mDicEnhant.Remove(enhantId);
        else if (mDicEnhant[enhantId] < 0)
            return false;

        UpdateSkillEnchant();

        return true;
    }

    public Dictionary<int, HashSet<EnhantSkillItem>> GetEnhantMap()
    {
        return mDicSkillEnhant;
    }

    /// <summary>
    /// Returns null, not an empty set, when no enhancement touches the skill.
    /// </summary>
    public HashSet<EnhantSkillItem> GetEnhantListWithSkill(int relatedSkillId)
    {
        if (mDicSkillEnhant.ContainsKey(relatedSkillId))
            return mDicSkillEnhant[relatedSkillId];
        return null;
    }
    /// <summary>
    /// Each stored id and level is resolved to a FightSkillEnhanct, and ids the manager does not
    /// return are skipped. Items from different enhancements on the same skill id are merged into
    /// one set.
    /// </summary>
    private void UpdateSkillEnchant()
    {
        HashSet<int> hashRemove = new HashSet<int>();
        foreach (var skillItem in mDicSkillEnhant)
            hashRemove.Add(skillItem.Key);

        mDicSkillEnhant.Clear();

        foreach (var enhantItem in mDicEnhant)
        {
            FightSkillEnhanct enhant = SkillEnhantManager.Instance.GetEnhant(enhantItem.Key, enhantItem.Value);
            if (enhant != null)
            {
                var datas = enhant.GetEnhantSkillMap();
                foreach (var pair in datas)
                {
                    if (!mDicSkillEnhant.ContainsKey(pair.Key))
                    {
                        mDicSkillEnhant[pair.Key] = new HashSet<EnhantSkillItem>();
                        hashRemove.Add(pair.Key);
                    }
                    mDicSkillEnhant[pair.Key].Add(pair.Value);
                }
            }
        }
    }

    public void ResetAll()
    {
        mDicEnhant.Clear();
        mDicSkillEnhant.Clear();
    }

    private Npc mNpc;
    //第1个int是enhantId，第2个int是enhantLevel，
    private Dictionary<int, int> mDicEnhant = new Dictionary<int, int>();

    //第1个int是相关技能id，第2个int是不持有该技能的npc对于技能的索引表
    private Dictionary<int, HashSet<EnhantSkillItem>> mDicSkillEnhant = new Dictionary<int, HashSet<EnhantSkillItem>>();
}
