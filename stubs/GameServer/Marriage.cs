// Stands in for the game server, which is not rebuilt: marriage, the script call
// RelationCoupleCmd. ApplyPropose (offer id, name) takes the offer's token (propose.txt: 1 Small
// Potion) from the proposer and opens UIPropose on the friend it names (the script call
// UIManager.Instance.OpenUITextProto2 with nCoupleType, szTargetName, nId); ApplyAcceptPropose
// (name, id) makes the two a couple (relation type 7, KEPLAYERRELATION_TYPE COUPLE) engaged
// (couple state 1) and gives each the offer's awards (2 Small Potions); ApplyRefusePropose (name)
// tells the proposer. ApplyWedding weds an engaged couple (state 3; the stand-in holds the wedding
// at once). ApplyDivorce with no type opens UIDivorce on its costs ({eCurrencyType, cost}: free 0,
// forced 1000 money); with type 1 (free) it asks the partner (UIAskDivorce), with type 2 (forced)
// it takes the cost and ends the marriage; ApplyAcceptDivorce (name) ends it, ApplyRefuseDivorce
// (name) tells the asker. Each role's couple state and the time it began reach the client's
// Relations script table (Relations.SyncCouple state time), at the entry too.
using System;
using System.Collections.Generic;

partial class Role
{
    /// <summary>0 single, 1 engaged, 3 married (the client's Relations.GetCoupleState).</summary>
    public int CoupleState;
    public long CoupleTime;
    /// <summary>The role whose proposal (offer ProposeId) or divorce this role has not yet answered.</summary>
    public Role ProposedBy, DivorceAskedBy;
    public int ProposeId;
}

partial class Game
{
    // KEPLAYERRELATION_TYPE.emKPLAYERRELATION_TYPE_COUPLE.
    const byte Couple = 7;
    const int Engaged = 1, Married = 3, ForcedDivorceCost = 1000;

    [Script("RelationCoupleCmd")]
    void RelationCoupleCmd(object[] args)
    {
        string what = args.Length > 0 ? args[0] as string : null;
        lock (mWorld.Lock)
        {
            Role partner = mRole.RelationList(Couple).Count > 0 ? mRole.RelationList(Couple)[0] : null;
            switch (what)
            {
                case "ApplyPropose":
                {
                    int id = Convert.ToInt32(args[1]);
                    if (id == RightHandOffer) { ProposeRightHand(); break; }
                    Role other = mWorld.FindRole(args[2] as string);
                    Game game = other != null ? mWorld.FindOnline(other.Name) : null;
                    string refused = game == null || !mRole.RelationList(Friend).Contains(other) ? "只能向線上的好友求婚"
                        : mRole.CoupleState != 0 || other.CoupleState != 0 ? "已有伴侶" : id != 1 ? "沒有這種求婚" : null;
                    BagItem token = refused == null ? mRole.Items.Find(i => i.Kind.Name == "Small Potion" && i.Room == RoomBag) : null;
                    if (refused == null && (token == null || !TakeItem(token.Id, 1)))
                        refused = "求婚信物不足";
                    Console.WriteLine("[game] '{0}' proposes to '{1}': {2}", mRole.Name, args[2], refused ?? "asked");
                    if (refused != null)
                    {
                        SendScript("UIManager.Instance.PushScreenTip", refused);
                        break;
                    }
                    other.ProposedBy = mRole;
                    other.ProposeId = id;
                    game.SendScript("UIManager.Instance.OpenUITextProto2", "UIPropose", new Dictionary<string, object>
                        { { "nCoupleType", 1 }, { "szTargetName", mRole.Name }, { "nId", id } });
                    break;
                }
                case "ApplyAcceptPropose":
                case "ApplyRefusePropose":
                {
                    Role proposer = mWorld.FindRole(args[1] as string);
                    if (proposer == null || mRole.ProposedBy != proposer)
                        break;
                    mRole.ProposedBy = null;
                    Game game = mWorld.FindOnline(proposer.Name);
                    bool yes = what == "ApplyAcceptPropose" && mRole.CoupleState == 0 && proposer.CoupleState == 0;
                    Console.WriteLine("[game] '{0}' {1} the proposal of '{2}'", mRole.Name, yes ? "accepts" : "refuses", proposer.Name);
                    if (!yes)
                    {
                        game?.SendScript("UIManager.Instance.PushScreenTip", mRole.Name + "拒絕了你的求婚");
                        break;
                    }
                    Relate(mRole, Couple, proposer);
                    Relate(proposer, Couple, mRole);
                    foreach (Role r in new[] { mRole, proposer })
                    {
                        mWorld.FindOnline(r.Name)?.GiveItem(17, 1, 1, 1, 2);
                        SetCouple(r, Engaged);
                    }
                    break;
                }
                case "ApplyWedding":
                    Console.WriteLine("[game] '{0}' asks for the wedding: {1}", mRole.Name, mRole.CoupleState == Engaged ? "wed" : "not engaged");
                    if (mRole.CoupleState != Engaged)
                        break;
                    SetCouple(mRole, Married);
                    SetCouple(partner, Married);
                    break;
                case "ApplyDivorce":
                {
                    int type = args.Length > 1 ? Convert.ToInt32(args[1]) : 0;
                    Game game = partner != null ? mWorld.FindOnline(partner.Name) : null;
                    Console.WriteLine("[game] '{0}' asks for a divorce ({1})", mRole.Name, type);
                    if (mRole.CoupleState != Married)
                        SendScript("UIManager.Instance.PushScreenTip", "還沒有結婚");
                    else if (type == 0)
                        SendScript("UIManager.Instance.OpenUITextProto2", "UIDivorce", new List<object>
                            { new List<object> { EcMoney, 0 }, new List<object> { EcMoney, ForcedDivorceCost } });
                    else if (type == 1 && partner == mRole)
                        LeaveRightHand();
                    else if (type == 2 && ChangeMoney(-ForcedDivorceCost))
                        Divorce(mRole, partner);
                    else if (type == 1 && game != null)
                    {
                        partner.DivorceAskedBy = mRole;
                        game.SendScript("UIManager.Instance.OpenUITextProto2", "UIAskDivorce", new Dictionary<string, object> { { "szTargetName", mRole.Name } });
                    }
                    else
                        SendScript("UIManager.Instance.PushScreenTip", type == 1 ? "對方不線上" : "銀兩不足");
                    break;
                }
                case "ApplyAcceptDivorce":
                case "ApplyRefuseDivorce":
                {
                    Role asker = mWorld.FindRole(args[1] as string);
                    if (asker == null || mRole.DivorceAskedBy != asker)
                        break;
                    mRole.DivorceAskedBy = null;
                    Console.WriteLine("[game] '{0}' {1} the divorce asked by '{2}'", mRole.Name, what == "ApplyAcceptDivorce" ? "accepts" : "refuses", asker.Name);
                    if (what == "ApplyAcceptDivorce" && partner == asker)
                        Divorce(mRole, asker);
                    else
                        mWorld.FindOnline(asker.Name)?.SendScript("UIManager.Instance.PushScreenTip", mRole.Name + "拒絕了離婚");
                    break;
                }
                default:
                    Console.WriteLine("[game] RelationCoupleCmd {0} from '{1}' not handled", what, mRole.Name);
                    break;
            }
        }
    }

    /// <summary>Sets the role's couple state and tells it, if it is in the world.</summary>
    void SetCouple(Role role, int state)
    {
        role.CoupleState = state;
        if (state == Engaged || state == 0)
            role.CoupleTime = state == 0 ? 0 : DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        mWorld.FindOnline(role.Name)?.SyncCouple();
    }

    /// <summary>Ends the two roles' marriage: the relation goes on both sides (DELRELATION), the state to 0.</summary>
    void Divorce(Role role, Role partner)
    {
        foreach (Role[] pair in new[] { new[] { role, partner }, new[] { partner, role } })
        {
            pair[0].RelationList(Couple).Remove(pair[1]);
            mWorld.FindOnline(pair[0].Name)?.SendRelation(new PacketWriter(RelDeleted).Byte(Couple).FixedString(pair[1].Name, 32));
            SetCouple(pair[0], 0);
        }
    }

    /// <summary>The role's couple state and its start to the client's Relations table.</summary>
    void SyncCouple()
    {
        SendScript("Relations.SyncCouple", mRole.CoupleState, mRole.CoupleTime);
        SyncTransferSkill();
    }
}
