// Stands in for the game server's wings and god weapons (not rebuilt): the script WingCmd
// ("UpGradeLevel", autoBuy), which the client's script WAndGW.WingUpGradeLevel sends, raises the role's
// wing level by one for WingLevelCost money a level (level n costs n times it; the stand-in knows
// WingMaxLevel levels), syncs it as the task value 2113/1 (PLAYER_TASKVALUE_SYNC 164) and answers with
// the server script call WingManager.Instance.UpGradeResult (result, level, exp). Without the money it
// is refused. GodWeaponCmd (WAndGW.GodWeaponUpLevel) does the same for the god weapon: task value
// 2113/11, answered by GodWeaponManager.Instance.UpGradeResult; GodRobotCmd (WAndGW.GodRobotUpLevel) for
// the god equipment, for its stones (GodRide.cs RaiseByStones): task value 2113/13, answered by
// GodEquipmentManager.Instance.S2CGodEquipmentUpGrade (0 done, 1 short: the client's EC_LUAEQUIP_UPGRADE_RESULT).
using System;

partial class Role
{
    public int WingLevel, GodWeaponLevel, GodEquipmentLevel;
}

partial class Game
{
    const uint WingLevelTask = (2113u << 16) | 1, GodWeaponLevelTask = (2113u << 16) | 11,
        GodEquipmentLevelTask = (2113u << 16) | 13;
    const int WingLevelCost = 400, WingMaxLevel = 10;

    [Script("WingCmd")]
    void WingCmd(object[] args)
    {
        RaiseLevel("WingCmd", args, ref mRole.WingLevel, WingLevelTask, "WingManager");
    }

    [Script("GodWeaponCmd")]
    void GodWeaponCmd(object[] args)
    {
        RaiseLevel("GodWeaponCmd", args, ref mRole.GodWeaponLevel, GodWeaponLevelTask, "GodWeaponManager");
    }

    [Script("GodRobotCmd")]
    void GodRobotCmd(object[] args)
    {
        bool raised = RaiseByStones("GodRobotCmd", args, ref mRole.GodEquipmentLevel, GodEquipmentLevelTask, 35);
        if (args[0] as string == "UpGradeLevel")
            SendScript("GodEquipmentManager.Instance.S2CGodEquipmentUpGrade", raised ? 0 : 1);
    }

    /// <summary>One level up of a wing-like system for its money; the level syncs as its task value.</summary>
    bool RaiseLevel(string script, object[] args, ref int roleLevel, uint task, string manager)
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
            level = roleLevel;
            raised = level < WingMaxLevel && ChangeMoney(-(level + 1) * WingLevelCost);
            if (raised)
                level = ++roleLevel;
        }
        Console.WriteLine("[game] {0} UpGradeLevel of '{1}': {2}, level {3}", script, mRole.Name, raised ? "raised" : "refused", level);
        if (raised)
            Send(new PacketWriter(s2c_syncplayertaskvalue).UInt(task).Int(level));
        if (manager != null)
            SendScript(manager + ".Instance.UpGradeResult", raised, level, 0);
        return raised;
    }

    /// <summary>The role's wing, god weapon and god equipment levels (task values 2113/1, 11, 13), at log-in.</summary>
    void SyncWing()
    {
        if (mRole.WingLevel > 0)
            Send(new PacketWriter(s2c_syncplayertaskvalue).UInt(WingLevelTask).Int(mRole.WingLevel));
        if (mRole.GodWeaponLevel > 0)
            Send(new PacketWriter(s2c_syncplayertaskvalue).UInt(GodWeaponLevelTask).Int(mRole.GodWeaponLevel));
        if (mRole.GodEquipmentLevel > 0)
            Send(new PacketWriter(s2c_syncplayertaskvalue).UInt(GodEquipmentLevelTask).Int(mRole.GodEquipmentLevel));
    }
}
