// Stands in for the game server's activation of the look that a level brings (not rebuilt): the
// wing and god weapon windows (UIWing, UIGodWeapon) call the server script WardRobeCmd
// ("ApplyActivation", wardrobe type, piece id) when a level's model changes the look (the client's
// wing and godweapon level 1: Model 3 and 1, Wardrobe 401 青羽 and 301 青鋒劍). The stand-in
// activates the piece as the wardrobe request of Wardrobe.cs does (its condition asked first) and
// answers with the activation sync (230, wProtocol 4, sync type 1), then the piece's time-out if it
// has one (SkinTime.cs); a piece held already, or below its condition, is refused.
using System;

partial class Game
{
    [Script("WardRobeCmd")]
    void WardRobeCmd(object[] args)
    {
        byte type = (byte)Convert.ToInt32(args[1]);
        uint id = (uint)Convert.ToInt32(args[2]);
        var key = (type, id);
        lock (mWorld.Lock)
        {
            if (args[0] as string != "ApplyActivation" || mRole.WardrobePieces.ContainsKey(key) || !MayActivate(type, id))
            {
                Console.WriteLine("[game] WardRobeCmd {0} for piece {1} (type {2}) of '{3}' refused", args[0], id, type, mRole.Name);
                return;
            }
            mRole.WardrobePieces[key] = (0, 0);
            StartSkinTime(key);
        }
        Console.WriteLine("[game] WardRobeCmd ApplyActivation: piece {0} (type {1}) of '{2}'", id, type, mRole.Name);
        SendVariable(PlayerExtendReply(PlayerS2CWardrobe).Byte(WardrobeActivate).Byte(type).UInt(id));
        if (SkinTimeout(key) is PacketWriter timeout)
            SendVariable(timeout);
    }
}
