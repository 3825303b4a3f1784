// Stands in for the game server's VIP (not rebuilt; its server side is a script): the role's VIP exp
// grows only with paid recharges, which never come here (payment answers unpaid), and its level is the
// highest of the client's vip.txt whose Exp it reaches (60, 300, 980). Both are synced at the entry on
// s2c_SyncPlayer_Value 243 (emSYNC_PLAYER_VALUE 6 level, 7 exp; a value). The script call VipCmd
// ("Buy", level) buys that level's pack when the role's VIP level reaches it and its 元寶 pay the
// discount price (vip.txt: 60, 200, 400): the pack's task (group 3190, task level + 1) becomes 1,
// synced as a task value (164), and the pack's items (vip.txt's Reward, of which it keeps a copy) come
// into the bag.
using System;

partial class Role
{
    public int VipExp;
    public readonly bool[] VipPacks = new bool[VipLevels.Length + 1];
    static readonly int[] VipLevels = { 60, 300, 980 };
    public int VipLevel { get { return Array.FindAll(VipLevels, e => VipExp >= e).Length; } }
}

partial class Game
{
    const byte s2c_syncplayervalue = 243;
    const byte SpvVipLevel = 6;
    const byte SpvVipExp = 7;
    const uint VipTaskGroup = 3190u << 16;
    static readonly int[] VipPackPrices = { 0, 60, 200, 400 };
    // Each pack's items, five numbers an item: genre, detail, particular, level, count.
    static readonly int[][] VipPackItems = { new int[0], new[] { 17, 1, 1, 1, 2, 22, 1, 1, 1, 5 }, new[] { 17, 1, 2, 1, 2, 26, 1, 1, 1, 2 }, new[] { 17, 1, 2, 1, 5, 26, 1, 1, 1, 5 } };

    void SyncVip()
    {
        Send(new PacketWriter(s2c_syncplayervalue).Byte(SpvVipLevel).UInt((uint)mRole.VipLevel));
        Send(new PacketWriter(s2c_syncplayervalue).Byte(SpvVipExp).UInt((uint)mRole.VipExp));
        for (int level = 1; level < mRole.VipPacks.Length; level++)
            if (mRole.VipPacks[level])
                Send(new PacketWriter(s2c_syncplayertaskvalue).UInt((uint)(level + 1) | VipTaskGroup).Int(1));
    }

    [Script("VipCmd")]
    void VipCmd(object[] args)
    {
        int level = Convert.ToInt32(args[1]);
        bool done = false;
        lock (mWorld.Lock)
        {
            if (args[0] as string == "Buy" && level >= 1 && level <= mRole.VipLevel && level < mRole.VipPacks.Length && !mRole.VipPacks[level]
                && ChangeMoney(-VipPackPrices[level], Currency.Gold))
            {
                done = mRole.VipPacks[level] = true;
                for (int i = 0; i < VipPackItems[level].Length; i += 5)
                    GiveItem((byte)VipPackItems[level][i], (ushort)VipPackItems[level][i + 1], (ushort)VipPackItems[level][i + 2], (byte)VipPackItems[level][i + 3], VipPackItems[level][i + 4]);
            }
        }
        Console.WriteLine("[game] '{0}' buys the VIP {1} pack: {2}", mRole.Name, level, done ? "bought" : "refused");
        if (done)
            Send(new PacketWriter(s2c_syncplayertaskvalue).UInt((uint)(level + 1) | VipTaskGroup).Int(1));
    }
}
