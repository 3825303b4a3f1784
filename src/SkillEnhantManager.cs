using System.Collections.Generic;

/// <summary>
/// The skill enhancements of the "skillenchant" table (columns EnhantId, Level, SkillId and up
/// to three MagicNName / MagicNValue1..3; names in row 1, data from row 3): one row for each
/// skill an enhancement level touches.
/// </summary>
public class SkillEnhantManager : IManager
{
    Dictionary<long, FightSkillEnhanct> mEnhants = new Dictionary<long, FightSkillEnhanct>();

    public static SkillEnhantManager Instance
    {
        get;
        private set;
    }

    /// <summary>
    /// GameManagers makes the one in use.
    /// </summary>
    public SkillEnhantManager()
    {
        Instance = this;
    }

    public string GetName()
    {
        return "SkillEnhantManager";
    }

    public bool Init()
    {
        return true;
    }

    public void UnInit()
    {
    }

    public void Update()
    {
    }

    public void OnLoginOver()
    {
    }

    public void OnLogout()
    {
    }

    public void OnSwitchServer()
    {
    }

    public void OnSwitchServerOver()
    {
    }

    // The enhancements an NPC has come with its skills, so no message of its own arrives here.
    public void ProtocolProcess(byte[] packet, int startIndex)
    {
    }

    static long Key(int enhantId, int level)
    {
        return ((long)enhantId << 16) | (uint)level;
    }

    public void LoadConfig(byte[] data)
    {
        TabFileEx file = new TabFileEx(data);
        for (int i = 3; i <= file.rows; ++i)
        {
            EnhantSkillItem item = new EnhantSkillItem();
            item.nEnhantId = file.GetInteger(i, "EnhantId");
            item.nSkillId = file.GetInteger(i, "SkillId");
            item.lstMagic = FightSkillManager.ReadMagics(file, i);
            int level = file.GetInteger(i, "Level");
            FightSkillEnhanct enhant;
            if (!mEnhants.TryGetValue(Key(item.nEnhantId, level), out enhant))
            {
                enhant = new FightSkillEnhanct();
                enhant.nEnhantId = item.nEnhantId;
                enhant.nLevel = level;
                mEnhants[Key(item.nEnhantId, level)] = enhant;
            }
            enhant.GetEnhantSkillMap()[item.nSkillId] = item;
        }
    }

    /// <summary>
    /// Null when the enhancement has no such level.
    /// </summary>
    public FightSkillEnhanct GetEnhant(int enhantId, int level)
    {
        FightSkillEnhanct enhant;
        mEnhants.TryGetValue(Key(enhantId, level), out enhant);
        return enhant;
    }
}
