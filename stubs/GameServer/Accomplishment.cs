// The stand-in's fight power (for the fight-power rank; the game server's own attribute sums are not rebuilt):
// a role's fight power is its max life (100 a level) and 100 a level of each piece it wears. It goes to the client
// at the entry, after a level-up (OpenSystem.cs) and when a piece is put on or taken off (Items.cs) as s2c_notify 157 enumSNT_CURABILITY (9, Player.curBattlePoint), and /rank/lists/ lists the roles
// by it for rank type 2 (the type whose own value UIRank shows from curBattlePoint).
using System.Linq;

partial class Role
{
    public int FightPower { get { return 100 * Level + Items.Where(i => i.Room == Game.RoomEquip).Sum(i => 100 * i.Kind.Level); } }
}

partial class Game
{
    const byte s2c_notify = 157;
    const int NotifyCurAbility = 9;

    void SyncFightPower() { Send(new PacketWriter(s2c_notify).Int(NotifyCurAbility).Int(mRole.FightPower)); }
}
