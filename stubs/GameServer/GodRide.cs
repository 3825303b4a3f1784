// Stands in for the game server's god ride and god equipment level-ups (not rebuilt): the script
// GodRideCmd ("UpGradeLevel", autoBuy), which the client's script WAndGW.GodRideUpLevel sends, raises
// the role's god ride a level for StonesPerLevel of its Mount Stones (17,36,1,1: the GDPL and Count
// of the client's godride table); with autoBuy the missing stones cost StoneGold gold coins each.
// The level syncs as task value 2113/33 (GodRideManager's group and level task), and the answer is
// GodRideManager.Instance.S2CGodRideUpGrade (0 done, 1 short: the client's EC_LUAEQUIP_UPGRADE_RESULT).
// GodRobotCmd (Wings.cs) does the same for the god equipment with its God Equipment Stones (17,35,1,1).
using System;

partial class Role
{
    public int GodRideLevel;
}

partial class Game
{
    const uint GodRideLevelTask = (2113u << 16) | 33;
    const int StonesPerLevel = 3, StoneGold = 10;

    [Script("GodRideCmd")]
    void GodRideCmd(object[] args)
    {
        bool raised = RaiseByStones("GodRideCmd", args, ref mRole.GodRideLevel, GodRideLevelTask, 36);
        if (args[0] as string == "UpGradeLevel")
            SendScript("GodRideManager.Instance.S2CGodRideUpGrade", raised ? 0 : 1);
    }

    /// <summary>One level up for StonesPerLevel stones of the kind 17,stone,1,1 (the missing ones bought with gold on autoBuy).</summary>
    bool RaiseByStones(string script, object[] args, ref int roleLevel, uint task, ushort stone)
    {
        if (args[0] as string != "UpGradeLevel")
        {
            Console.WriteLine("[game] script {0} {1} from '{2}' not handled", script, args[0], mRole.Name);
            return false;
        }
        bool raised;
        int level;
        lock (mWorld.Lock)
        {
            ItemKind kind = FindKind(17, stone, 1, 1);
            BagItem have = mRole.Items.Find(i => i.Kind == kind && i.Room == RoomBag);
            int taken = Math.Min(StonesPerLevel, have == null ? 0 : have.Count);
            raised = roleLevel < WingMaxLevel && (taken == StonesPerLevel || true.Equals(args[1]) && ChangeMoney(-(StonesPerLevel - taken) * StoneGold, Currency.Gold))
                && (taken == 0 || TakeItem(have.Id, taken));
            level = raised ? ++roleLevel : roleLevel;
        }
        Console.WriteLine("[game] {0} UpGradeLevel of '{1}': {2}, level {3}", script, mRole.Name, raised ? "raised" : "refused", level);
        if (raised)
            Send(new PacketWriter(s2c_syncplayertaskvalue).UInt(task).Int(level));
        return raised;
    }

    /// <summary>The role's god ride level (task value 2113/33) and its equipment's (RideEquip.cs), at log-in.</summary>
    void SyncGodRide()
    {
        if (mRole.GodRideLevel > 0)
            Send(new PacketWriter(s2c_syncplayertaskvalue).UInt(GodRideLevelTask).Int(mRole.GodRideLevel));
        foreach (int pos in mRole.RideEquip.Keys)
            SyncRideEquip(pos);
    }
}
