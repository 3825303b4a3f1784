// Stands in for the game server, which is not rebuilt: the couple ring's one-click level and the
// couple's transfer. CoupleRingCmd ("QuickUpGradeLevel", slot), UICoupleRing's
// quickUpgradeBtn (一鍵培養), takes at once all the Love Knots that slot 1's next level still needs
// (RingExpPerItem exp each) and raises it; with too few knots, or at the top level, it is refused
// with a tip and no knot is taken. CoupleRingCmd ("Transfer2Couple"), UIMarry's TransferBtn, takes a
// married role to its spouse's map and place (WORLD_SYNC, then the regular place sync); a spouse
// out of the world is refused with a tip. UIMarry enables the button for a role that has the ring's
// transfer skill (coupleringskill.txt row 2: skill 5 of skill.txt, IsTransferSkill, unlocked from
// total level 0): a married role learns it with its couple state, at the entry too, and forgets it
// when single (s2c_fightskill 224, S2C_ADDSKILL / S2C_DELSKILL).
using System;

partial class Game
{
    const int TransferSkill = 5;
    const ushort DelSkill = 1;
    /// <summary>Whether this connection's client has been taught the transfer skill.</summary>
    bool mTransferSkillTaught;

    /// <summary>The ring's requests besides UpGradeLevel; false for one it does not know.</summary>
    bool CoupleRingMore(object[] args)
    {
        if (args[0] as string == "Transfer2Couple")
            TransferToCouple();
        else if (args[0] as string == "QuickUpGradeLevel" && Convert.ToInt32(args[1]) == 1)
            QuickRingLevel();
        else
            return false;
        return true;
    }

    void QuickRingLevel()
    {
        lock (mWorld.Lock)
        {
            int need = ((mRole.RingLevel + 1) * 10 - mRole.RingExp + RingExpPerItem - 1) / RingExpPerItem;
            BagItem knots = mRole.Items.Find(i => i.Kind.Name == "Love Knot" && i.Room == RoomBag && i.Count >= need);
            if (mRole.RingLevel >= RingMaxLevel || knots == null || !TakeItem(knots.Id, need))
            {
                Console.WriteLine("[game] CoupleRingCmd QuickUpGradeLevel of '{0}': refused ({1} knots needed)", mRole.Name, need);
                SendScript("UIManager.Instance.PushScreenTip", "材料不足");
                return;
            }
            mRole.RingExp += need * RingExpPerItem - ++mRole.RingLevel * 10;
            Console.WriteLine("[game] CoupleRingCmd QuickUpGradeLevel of '{0}': {1} knots, level {2}", mRole.Name, need, mRole.RingLevel);
            SyncRing();
        }
    }

    void TransferToCouple()
    {
        Role spouse;
        lock (mWorld.Lock)
            spouse = mRole.CoupleState == Married && mRole.RelationList(Couple).Count > 0 ? mRole.RelationList(Couple)[0] : null;
        bool there = spouse != null && spouse != mRole && mWorld.FindOnline(spouse.Name) != null;
        Console.WriteLine("[game] CoupleRingCmd Transfer2Couple of '{0}': {1}", mRole.Name, there ? "to " + spouse.Name : "refused");
        if (there)
            ChangeWorld(spouse.MapId, spouse.X, spouse.Y);
        else
            SendScript("UIManager.Instance.PushScreenTip", spouse == null ? "還沒有結婚" : "對方不線上");
    }

    /// <summary>The ring's transfer skill, held while married.</summary>
    void SyncTransferSkill()
    {
        bool married = mRole.CoupleState == Married;
        if (married == mTransferSkillTaught)
            return;
        mTransferSkillTaught = married;
        if (married)
            Send(new PacketWriter(s2c_fightskill).UShort(4 + 20).UShort(AddSkill).Int(TransferSkill).Int(1).Int(0).UInt(0).UInt(0));
        else
            Send(new PacketWriter(s2c_fightskill).UShort(4 + 4).UShort(DelSkill).Int(TransferSkill));
    }
}
