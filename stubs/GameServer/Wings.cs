// Stands in for the game server's wings and god weapons (not rebuilt): the script WingCmd
// ("UpGradeLevel", autoBuy), which the client's script WAndGW.WingUpGradeLevel sends, takes the cost of
// the client's wing table (WingItemCount Small Potions, 17,1,1,1: its GDPL and Count; with autoBuy the
// missing ones cost StoneGold gold coins each) and adds its AddExp (WingAddExp) to the wing's exp; the exp
// of a level (the table's Exp: WingLevelExp times the level) raises the wing a level (the stand-in knows
// WingMaxLevel levels). Level and exp sync as the task values 2113/1 and 2113/2 (PLAYER_TASKVALUE_SYNC
// 164), and the answer is the server script call WingManager.Instance.UpGradeResult (true, level, exp),
// or (false, the reason, exp) when refused: 3 (the client's prompt for currency) with the gold short, 1
// with the potions short and no autoBuy or at the top level. GodWeaponCmd (WAndGW.GodWeaponUpLevel) does
// the same for the god weapon (its table alike): task values 2113/11 and 2113/12, answered by
// GodWeaponManager.Instance.UpGradeResult; GodRobotCmd (WAndGW.GodRobotUpLevel) for the god equipment,
// for its stones (GodRide.cs RaiseByStones): task value 2113/13, answered by
// GodEquipmentManager.Instance.S2CGodEquipmentUpGrade (0 done, 1 short: the client's EC_LUAEQUIP_UPGRADE_RESULT).
using System;

partial class Role
{
    public int WingLevel, GodWeaponLevel, GodEquipmentLevel, WingExp, GodWeaponExp;
}

partial class Game
{
    const uint WingLevelTask = (2113u << 16) | 1, GodWeaponLevelTask = (2113u << 16) | 11,
        GodEquipmentLevelTask = (2113u << 16) | 13, WingExpTask = (2113u << 16) | 2, GodWeaponExpTask = (2113u << 16) | 12;
    const int WingMaxLevel = 10, WingItemCount = 1, WingAddExp = 50, WingLevelExp = 100;
    const int WingRefused = 1, WingGoldShort = 3;

    [Script("WingCmd")]
    void WingCmd(object[] args)
    {
        RaiseLevel("WingCmd", args, ref mRole.WingLevel, ref mRole.WingExp, WingLevelTask, "WingManager");
    }

    [Script("GodWeaponCmd")]
    void GodWeaponCmd(object[] args)
    {
        RaiseLevel("GodWeaponCmd", args, ref mRole.GodWeaponLevel, ref mRole.GodWeaponExp, GodWeaponLevelTask, "GodWeaponManager");
    }

    [Script("GodRobotCmd")]
    void GodRobotCmd(object[] args)
    {
        bool raised = RaiseByStones("GodRobotCmd", args, ref mRole.GodEquipmentLevel, GodEquipmentLevelTask, 35);
        if (args[0] as string == "UpGradeLevel")
            SendScript("GodEquipmentManager.Instance.S2CGodEquipmentUpGrade", raised ? 0 : 1);
    }

    /// <summary>One use of a wing-like system's cost: its exp, and a level when the exp reaches the level's; both sync as task values (the exp's is the level's next).</summary>
    void RaiseLevel(string script, object[] args, ref int roleLevel, ref int roleExp, uint task, string manager)
    {
        if (args[0] as string != "UpGradeLevel")
        {
            Console.WriteLine("[game] script {0} {1} from '{2}' not handled", script, args[0], mRole.Name);
            return;
        }
        int refused = 0, level, exp;
        lock (mWorld.Lock)
        {
            BagItem have = mRole.Items.Find(i => i.Kind == FindKind(17, 1, 1, 1) && i.Room == RoomBag);
            int taken = Math.Min(WingItemCount, have == null ? 0 : have.Count);
            if (roleLevel >= WingMaxLevel || taken < WingItemCount && !true.Equals(args[1]))
                refused = WingRefused;
            else if (taken < WingItemCount && !ChangeMoney(-(WingItemCount - taken) * StoneGold, Currency.Gold))
                refused = WingGoldShort;
            else if (taken == 0 || TakeItem(have.Id, taken))
            {
                roleExp += WingAddExp;
                if (roleExp >= (roleLevel + 1) * WingLevelExp)
                    roleExp -= ++roleLevel * WingLevelExp;
            }
            level = roleLevel;
            exp = roleExp;
        }
        Console.WriteLine("[game] {0} UpGradeLevel of '{1}': {2}, level {3}, exp {4}", script, mRole.Name, refused == 0 ? "raised" : "refused", level, exp);
        if (refused == 0)
        {
            Send(new PacketWriter(s2c_syncplayertaskvalue).UInt(task).Int(level));
            Send(new PacketWriter(s2c_syncplayertaskvalue).UInt(task + 1).Int(exp));
        }
        SendScript(manager + ".Instance.UpGradeResult", refused == 0, refused == 0 ? level : refused, exp);
    }

    /// <summary>The role's wing, god weapon and god equipment levels and the exps (task values 2113/1, 2, 11, 12, 13), at log-in.</summary>
    void SyncWing()
    {
        if (mRole.WingLevel > 0)
            Send(new PacketWriter(s2c_syncplayertaskvalue).UInt(WingLevelTask).Int(mRole.WingLevel));
        if (mRole.WingExp > 0)
            Send(new PacketWriter(s2c_syncplayertaskvalue).UInt(WingExpTask).Int(mRole.WingExp));
        if (mRole.GodWeaponLevel > 0)
            Send(new PacketWriter(s2c_syncplayertaskvalue).UInt(GodWeaponLevelTask).Int(mRole.GodWeaponLevel));
        if (mRole.GodWeaponExp > 0)
            Send(new PacketWriter(s2c_syncplayertaskvalue).UInt(GodWeaponExpTask).Int(mRole.GodWeaponExp));
        if (mRole.GodEquipmentLevel > 0)
            Send(new PacketWriter(s2c_syncplayertaskvalue).UInt(GodEquipmentLevelTask).Int(mRole.GodEquipmentLevel));
    }
}
