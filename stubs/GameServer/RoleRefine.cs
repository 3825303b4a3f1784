// Stands in for the game server's role refine (not rebuilt). A new role has 30 quench stones
// (淬炼石, task value 2025/12) and 20 craft hearts (匠心, 2025/13); its quench level and exp are task
// value 3173/11 (level << 16 | exp), all synced at entry and when they change (164). The script call
// RolefineCmd("UpQuenchExp") puts the stones the next level still needs (the client's quench.txt: 10
// exp a level, 1 a stone), or all the role has, into the exp; at the level's exp the level rises.
// RolefineCmd("UpLevelSkill", slot) unlocks or raises the slot's skill (quenchskill.txt: slot 1,
// Refined Body 691, unlocked at quench level 1, 5, 10 and 15 craft hearts a level, skill.txt's MaxLevel
// 3) for its cost: S2C_ADDSKILL, then S2C_SETSKILLLEVEL on 224. No stone, no next level, a locked or
// full skill, or too few craft hearts is refused (printed) and nothing changes.
using System;

partial class Role
{
    public int QuenchStones = 30, CraftHearts = 20, QuenchLevel, QuenchExp, RefineSkillLevel;
}

partial class Game
{
    const int RefineGroup = 3173, RefineTask = 11, QuenchStoneTask = 12, CraftHeartTask = 13;
    const int RefineSkill = 691, RefineSkillMax = 3, RefineSkillUnlock = 1, QuenchMaxLevel = 3;
    static readonly int[] RefineSkillCost = { 5, 10, 15 };

    static int QuenchExpOf(int level) { return 10 * level; }

    /// <summary>At entry, once the role's skills are synced: the values and the refine skill learned.</summary>
    void SyncRoleRefine()
    {
        SendRefineValues();
        if (mRole.RefineSkillLevel > 0)
            Send(new PacketWriter(s2c_fightskill).UShort(4 + 20).UShort(AddSkill).Int(RefineSkill).Int(mRole.RefineSkillLevel).Int(0).UInt(0).UInt(0));
    }

    void SendRefineValues()
    {
        SendTaskValue(2025, QuenchStoneTask, mRole.QuenchStones);
        SendTaskValue(2025, CraftHeartTask, mRole.CraftHearts);
        SendTaskValue(RefineGroup, RefineTask, mRole.QuenchLevel << 16 | mRole.QuenchExp);
    }

    [Script("RolefineCmd")]
    void RolefineCmd(object[] args)
    {
        lock (mWorld.Lock)
        {
            string refusal = null;
            if (args[0] as string == "UpQuenchExp")
            {
                refusal = mRole.QuenchStones == 0 ? "no quench stone" : mRole.QuenchLevel >= QuenchMaxLevel ? "at the highest level" : null;
                if (refusal == null)
                {
                    int used = Math.Min(mRole.QuenchStones, QuenchExpOf(mRole.QuenchLevel + 1) - mRole.QuenchExp);
                    mRole.QuenchStones -= used;
                    mRole.QuenchExp += used;
                    if (mRole.QuenchExp >= QuenchExpOf(mRole.QuenchLevel + 1))
                    {
                        mRole.QuenchExp -= QuenchExpOf(mRole.QuenchLevel + 1);
                        mRole.QuenchLevel++;
                    }
                    Console.WriteLine("[game] '{0}' quenches with {1} stones: level {2}, exp {3}", mRole.Name, used, mRole.QuenchLevel, mRole.QuenchExp);
                }
            }
            else if (args[0] as string == "UpLevelSkill" && Convert.ToInt32(args[1]) == 1)
            {
                int level = mRole.RefineSkillLevel;
                refusal = mRole.QuenchLevel < RefineSkillUnlock ? "locked" : level >= RefineSkillMax ? "at its highest level"
                    : mRole.CraftHearts < RefineSkillCost[level] ? "too few craft hearts" : null;
                if (refusal == null)
                {
                    mRole.CraftHearts -= RefineSkillCost[level];
                    mRole.RefineSkillLevel = ++level;
                    Send(level == 1 ? new PacketWriter(s2c_fightskill).UShort(4 + 20).UShort(AddSkill).Int(RefineSkill).Int(1).Int(0).UInt(0).UInt(0)
                        : new PacketWriter(s2c_fightskill).UShort(4 + 8).UShort(SetSkillLevel).Int(RefineSkill).Int(level));
                    Console.WriteLine("[game] '{0}' raises Refined Body to level {1}: {2} craft hearts left", mRole.Name, level, mRole.CraftHearts);
                }
            }
            else
                refusal = "not known";
            if (refusal != null)
            {
                Console.WriteLine("[game] RolefineCmd {0} of '{1}' refused: {2}", string.Join(", ", args), mRole.Name, refusal);
                return;
            }
            SendRefineValues();
        }
    }
}
