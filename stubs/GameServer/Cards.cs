// Stands in for the game server's cards (not rebuilt): the script CardCmd with ApplyActivation (card
// id) and ApplyUpLevel (card id, next level) keeps the role's cards and answers on
// s2c_synplayer_extend (230) with wProtocol 6 (emPLAYER_S2C_CARD) as CARD_PROTOCOL_*: sync type
// (1 activation, 2 level), card id, level. The highest level is the client's CardMgr.MaxStar, 20.
using System;
using System.Collections.Generic;

partial class Role
{
    /// <summary>The cards activated, by id: their level.</summary>
    public readonly Dictionary<int, int> Cards = new Dictionary<int, int>();
}

partial class Game
{
    const ushort PlayerS2CCard = 6;
    const byte CardActivation = 1, CardLevel = 2;
    const int CardMaxLevel = 20;

    [Script("CardCmd")]
    void CardCmd(object[] args)
    {
        string call = args[0] as string;
        int id = (int)args[1];
        PacketWriter reply = PlayerExtendReply(PlayerS2CCard);
        lock (mWorld.Lock)
        {
            bool owned = mRole.Cards.TryGetValue(id, out int level);
            if (call == "ApplyActivation" && !owned)
                reply.Byte(CardActivation).UInt((uint)id).Byte((byte)(mRole.Cards[id] = 0));
            else if (call == "ApplyUpLevel" && owned && (int)args[2] == level + 1 && level < CardMaxLevel)
                reply.Byte(CardLevel).UInt((uint)id).Byte((byte)(mRole.Cards[id] = level + 1));
            else
            {
                Console.WriteLine("[game] CardCmd {0} for card {1} of '{2}' refused", call, id, mRole.Name);
                return;
            }
        }
        Console.WriteLine("[game] CardCmd {0}: card {1} of '{2}' at level {3}", call, id, mRole.Name, mRole.Cards[id]);
        SendVariable(reply);
    }
}
