// Stands in for the game server's couple ring (not rebuilt): the script call CoupleRingCmd
// ("UpGradeLevel", slot, material id), which CoupleRingMgr.C2SCoupleRingUpgrade sends, takes one of
// the material's items (coupleringcost.txt row 1: a Love Knot, 17/37/1/1) and gives the slot
// RingExpPerItem exp; when the exp reaches the next level's (coupleringupgrade1.txt: 10, 20, 30) the
// slot rises a level. Slot 1's level and exp sync as the task values 2113/21 and 2113/22
// (couplering.txt's LevelTaskId and ExpTaskId), at the entry too.
using System;

partial class Role
{
    public int RingLevel, RingExp;
}

partial class Game
{
    const uint RingLevelTask = (2113u << 16) | 21, RingExpTask = (2113u << 16) | 22;
    const int RingExpPerItem = 10, RingMaxLevel = 3;

    [Script("CoupleRingCmd")]
    void CoupleRingCmd(object[] args)
    {
        if (CoupleRingMore(args))
            return;
        if (args[0] as string != "UpGradeLevel" || Convert.ToInt32(args[1]) != 1 || Convert.ToInt32(args[2]) != 1)
        {
            Console.WriteLine("[game] CoupleRingCmd {0} from '{1}' not handled", args[0], mRole.Name);
            return;
        }
        lock (mWorld.Lock)
        {
            BagItem knot = mRole.RingLevel < RingMaxLevel ? mRole.Items.Find(i => i.Kind.Name == "Love Knot" && i.Room == RoomBag) : null;
            if (knot == null || !TakeItem(knot.Id, 1))
            {
                Console.WriteLine("[game] CoupleRingCmd UpGradeLevel of '{0}': refused", mRole.Name);
                SendScript("UIManager.Instance.PushScreenTip", "材料不足");
                return;
            }
            mRole.RingExp += RingExpPerItem;
            if (mRole.RingExp >= (mRole.RingLevel + 1) * 10)
                mRole.RingExp -= ++mRole.RingLevel * 10;
            Console.WriteLine("[game] CoupleRingCmd UpGradeLevel of '{0}': level {1}, exp {2}", mRole.Name, mRole.RingLevel, mRole.RingExp);
            SyncRing();
        }
    }

    /// <summary>The ring slot's level and exp (task values 2113/21, 2113/22).</summary>
    void SyncRing()
    {
        Send(new PacketWriter(s2c_syncplayertaskvalue).UInt(RingExpTask).Int(mRole.RingExp));
        Send(new PacketWriter(s2c_syncplayertaskvalue).UInt(RingLevelTask).Int(mRole.RingLevel));
    }
}
