// Stands in for the game server, which is not rebuilt: the right-hand proposal, the
// second path of UIProposeSelect (RighHandPropose): UIPropose lists the offers of CoupleType 2
// (propose.txt row 2) and sends RelationCoupleCmd ("ApplyPropose", offer id, no name). No one is
// asked: the role takes the offer's token (1 Small Potion), gets its awards (2 Small Potions) and
// is married at once to 柳表妹, whose couple relation bears the role's own name, as UIMarry checks
// (Player.GetCoupleName equal to the role's name: the fixed model, 柳表妹, no transfer button).
// A role with a partner already, or without the token, is refused with a tip. A free divorce
// (ApplyDivorce 1) from the right hand asks no one: it ends at once.
using System;

partial class Game
{
    const int RightHandOffer = 2;

    void ProposeRightHand()
    {
        string refused = mRole.CoupleState != 0 ? "已有伴侶" : null;
        BagItem token = refused == null ? mRole.Items.Find(i => i.Kind.Name == "Small Potion" && i.Room == RoomBag) : null;
        if (refused == null && (token == null || !TakeItem(token.Id, 1)))
            refused = "求婚信物不足";
        Console.WriteLine("[game] '{0}' proposes to the right hand: {1}", mRole.Name, refused ?? "married");
        if (refused != null)
        {
            SendScript("UIManager.Instance.PushScreenTip", refused);
            return;
        }
        Relate(mRole, Couple, mRole);
        GiveItem(17, 1, 1, 1, 2);
        mRole.CoupleTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        SetCouple(mRole, Married);
    }

    void LeaveRightHand()
    {
        Console.WriteLine("[game] '{0}' leaves the right hand", mRole.Name);
        mRole.RelationList(Couple).Remove(mRole);
        SendRelation(new PacketWriter(RelDeleted).Byte(Couple).FixedString(mRole.Name, 32));
        SetCouple(mRole, 0);
    }
}
