// Stands in for the game server's red packets (not rebuilt; their server side is a script): the client's
// script call RedPacketCmd. SendRedPacket (kind, wish, count, total; the kind is the client's
// custom type * 2 + packet type + 1, as its redpacket.txt numbers it) takes the total from the sender's
// 金幣 (eCurrencyType 3, the stand-in's Money), splits it into count shares of luck and hands the packet
// to each role in the world (a world packet) or in the sender's family (a family packet) as
// RedPacketMgr.Instance.S2CNewRedPacket. OpenRedPacket (key) gives the role the next share and answers
// RedPacketMgr.Instance.S2CRedPacketGot(error, money, currency): error 1 when the role opened it
// already, 2 when every share is taken, 3 when there is no such packet; the answer comes 300 ms after
// the request, when the window that the client opens to show it (UIRedPacketEffect) is open and still
// waits for it (5 s of the client's time, which passes faster than the clock in a test's client).
using System;
using System.Collections.Generic;

partial class RedPacketRecord
{
    public int Key;
    public int Kind;
    public readonly List<int> Shares = new List<int>();
    public readonly List<Role> Openers = new List<Role>();
}

partial class World
{
    public readonly List<RedPacketRecord> RedPackets = new List<RedPacketRecord>();
    public readonly Random Luck = new Random();
}

partial class Game
{
    const int RedPacketCurrency = 3, RedPacketMinCount = 2, RedPacketMaxCount = 20, RedPacketMinMoney = 20, RedPacketMaxMoney = 1000;
    const int RedPacketOpenedAlready = 1, RedPacketEmpty = 2, RedPacketMissing = 3, RedPacketAnswerMs = 300;

    [Script("RedPacketCmd")]
    void RedPacketCmd(object[] args)
    {
        lock (mWorld.Lock)
        {
            switch (args[0] as string)
            {
                case "SendRedPacket":
                    int kind = Convert.ToInt32(args[1]), count = Convert.ToInt32(args[3]), total = Convert.ToInt32(args[4]);
                    int custom = (kind - 1) / 2;
                    bool family = custom == 1;
                    if (kind < 1 || kind > 4 || count < RedPacketMinCount || count > RedPacketMaxCount || total < Math.Max(count, RedPacketMinMoney)
                        || total > RedPacketMaxMoney || (family && mRole.Family == null) || !ChangeMoney(-total))
                    {
                        SystemNotice("紅包發送失敗");
                        break;
                    }
                    RedPacketRecord packet = new RedPacketRecord { Key = mWorld.RedPackets.Count + 1, Kind = kind, Sender = mRole, Family = family ? mRole.Family : null, Total = total, Wish = args[2] as string ?? "" };
                    // Each share gets 1, the rest goes out by luck.
                    int[] shares = new int[count];
                    for (int i = 0; i < count; i++)
                        shares[i] = 1;
                    for (int left = total - count; left > 0; left--)
                        shares[mWorld.Luck.Next(count)]++;
                    packet.Shares.AddRange(shares);
                    mWorld.RedPackets.Add(packet);
                    foreach (Game g in mWorld.Online)
                        if (!family || g.mRole.Family == mRole.Family)
                            g.SendScript("RedPacketMgr.Instance.S2CNewRedPacket", packet.Key, mRole.Name, (int)mRole.Level, (int)mRole.Faction,
                                family ? (mRole.Family.Captain == mRole.FamilyMemberId ? 1 : 5) : 0, custom, (kind - 1) % 2, RedPacketCurrency, count, total, args[2] as string ?? "");
                    Console.WriteLine("[game] '{0}' sends red packet {1}: {2} in {3} shares", mRole.Name, packet.Key, total, count);
                    break;
                case "OpenRedPacket":
                    RedPacketRecord p = mWorld.RedPackets.Find(x => x.Key == Convert.ToInt32(args[1]));
                    int error = p == null ? RedPacketMissing : p.Openers.Contains(mRole) ? RedPacketOpenedAlready : p.Shares.Count == 0 ? RedPacketEmpty : 0;
                    int share = 0;
                    if (error == 0)
                    {
                        share = p.Shares[0];
                        p.Shares.RemoveAt(0);
                        p.Openers.Add(mRole);
                        p.Got.Add(share);
                        ChangeMoney(share);
                    }
                    // The client opens the window that shows the share as it asks: the answer comes once it is open.
                    System.Threading.Tasks.Task.Delay(RedPacketAnswerMs).ContinueWith(_ => SendScript("RedPacketMgr.Instance.S2CRedPacketGot", error, share, RedPacketCurrency));
                    Console.WriteLine("[game] '{0}' opens red packet {1}: {2}", mRole.Name, args[1], error == 0 ? share.ToString() : "error " + error);
                    break;
                case "ApplyRedPacketList":
                    RedPacketList();
                    break;
            }
        }
    }
}
