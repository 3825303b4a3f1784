using System.Collections.Generic;

/// <summary>
/// One level of an enhancement: what it adds to each skill it touches, by skill id.
/// </summary>
public class FightSkillEnhanct
{
    public int nEnhantId;
    public int nLevel;
    Dictionary<int, EnhantSkillItem> mSkillMap = new Dictionary<int, EnhantSkillItem>();

    public Dictionary<int, EnhantSkillItem> GetEnhantSkillMap()
    {
        return mSkillMap;
    }
}
