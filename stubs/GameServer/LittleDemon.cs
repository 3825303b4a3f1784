// Stands in for the game server's little demon (a companion the server gives for a time). The console line
// "demon ROLE ID" gives the role the little demon ID of the stand-in's copy of the client's littledemon.txt (1: for 5
// seconds, renewed for 1440 minutes at 10 of currency 3, 金幣: the role's money, agreed): the server's push message 1 (pushmsg.txt: UIDemonGot,
// the demon's id) through UIManager.Instance.PushMsg; when its time is out, push message 2 (UIDemonTimeOut: the demon's
// id and the role's fight power, 100 a level). The script call LittleDemonCmd "ApplyReNewTime" id renews a demon the role
// has had, for its cost (refused when it can't pay), and pushes message 1 again.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

partial class Role
{
    public readonly Dictionary<int, DateTime> DemonUntil = new Dictionary<int, DateTime>();
}

partial class Game
{
    const int DemonId = 1, DemonSeconds = 5, DemonRenewMinutes = 1440, DemonRenewCost = 10, PushDemonGot = 1, PushDemonTimeOut = 2;

    void DemonFor(int id, TimeSpan time)
    {
        DateTime until = DateTime.Now + time;
        lock (mWorld.Lock)
            mRole.DemonUntil[id] = until;
        SendScript("UIManager.Instance.PushMsg", (double)PushDemonGot, (double)id, 0.0, 0.0);
        Role role = mRole;
        Task.Delay(time < TimeSpan.FromDays(1) ? time : TimeSpan.FromDays(1)).ContinueWith(_ =>
        {
            if (mWorld.FindOnline(role.Name) == this && role.DemonUntil[id] == until)
                SendScript("UIManager.Instance.PushMsg", (double)PushDemonTimeOut, (double)id, (double)(100 * role.Level), 0.0);
        });
    }

    public bool GiveDemon(int id)
    {
        if (id != DemonId)
            return false;
        DemonFor(id, TimeSpan.FromSeconds(DemonSeconds));
        Console.WriteLine("[game] '{0}' gets little demon {1} for {2} s", mRole.Name, id, DemonSeconds);
        return true;
    }

    [Script("LittleDemonCmd")]
    void LittleDemonCmd(object[] args)
    {
        int id = args.Length > 1 ? Convert.ToInt32(args[1]) : 0;
        bool renew;
        lock (mWorld.Lock)
            renew = args[0] as string == "ApplyReNewTime" && mRole.DemonUntil.ContainsKey(id) && ChangeMoney(-DemonRenewCost);
        Console.WriteLine("[game] '{0}' {1} little demon {2}", mRole.Name, renew ? "renews" : "is refused renewing", id);
        if (renew)
            DemonFor(id, TimeSpan.FromMinutes(DemonRenewMinutes));
    }
}

partial class World
{
    /// <summary>The console's "demon ROLE ID": gives the role in the world the little demon.</summary>
    public bool Demon(string name, int id)
    {
        Game game = FindOnline(name);
        return game != null && game.GiveDemon(id);
    }
}
