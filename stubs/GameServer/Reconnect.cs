// The stand-in's console (its standard input), for what a live server's network does to a role's
// connection while the server goes on running, and the second server of its list:
//   drop ROLE [SECONDS]   drops the role's game connection; for SECONDS after (default 0) its
//                         log-ins are turned away unanswered, as a server out of reach would be.
//   script ROLE FUNCTION VALUE...   the server's own script call to the role (Script.cs).
//   mail ROLE MONEY TEXT...   a system mail to the role with that money attached (Mail.cs).
//   level ROLE LEVEL      raises the role to that level (OpenSystem.cs).
//   demon ROLE ID         gives the role the little demon ID (LittleDemon.cs).
//   enemy ROLE KILLER     KILLER killed ROLE: it becomes an enemy of ROLE (Presents.cs).
//   sale ROLE             the role's commodities in their publicity go on sale (ExchangePublicity.cs).
using System;
using System.Threading;

static partial class Program
{
    // The first server of the list; the others follow it (World.Next).
    static World sServers;

    static void ReadConsole(World servers)
    {
        sServers = servers;
        new Thread(() => { string line; while ((line = Console.ReadLine()) != null) Command(line); }) { IsBackground = true }.Start();
    }

    /// <summary>One console line; false when it names no role in the world or isn't known.</summary>
    static bool Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length >= 3 && words[0] == "script")
        {
            for (World w = sServers; w != null; w = w.Next)
                if (w.ScriptCall(words))
                    return true;
            Console.WriteLine("[server] '{0}' is not in the world", words[1]);
            return false;
        }
        if (words.Length >= 4 && words[0] == "mail")
        {
            for (World w = sServers; w != null; w = w.Next)
                if (w.SystemMail(words))
                    return true;
            Console.WriteLine("[server] no role '{0}'", words[1]);
            return false;
        }
        if (words.Length == 3 && words[0] == "level" && int.TryParse(words[2], out int level))
        {
            for (World w = sServers; w != null; w = w.Next)
                if (w.Level(words[1], level))
                    return true;
            Console.WriteLine("[server] '{0}' is not in the world", words[1]);
            return false;
        }
        if (words.Length == 3 && words[0] == "demon" && int.TryParse(words[2], out int demon))
        {
            for (World w = sServers; w != null; w = w.Next)
                if (w.Demon(words[1], demon))
                    return true;
            Console.WriteLine("[server] '{0}' is not in the world, or no little demon {1}", words[1], demon);
            return false;
        }
        if (words.Length == 3 && words[0] == "enemy")
        {
            for (World w = sServers; w != null; w = w.Next)
                if (w.Killed(words[1], words[2]))
                    return true;
            Console.WriteLine("[server] '{0}' is not in the world, or no role '{1}'", words[1], words[2]);
            return false;
        }
        if (words.Length == 2 && words[0] == "sale")
        {
            for (World w = sServers; w != null; w = w.Next)
                if (w.EndPublicity(words[1]))
                    return true;
            Console.WriteLine("[server] no role '{0}'", words[1]);
            return false;
        }
        double seconds = 0;
        if (words.Length < 2 || words[0] != "drop" || (words.Length > 2 && !double.TryParse(words[2], out seconds)))
        {
            if (words.Length > 0) Console.WriteLine("[server] commands: drop ROLE [SECONDS], script ROLE FUNCTION VALUE..., mail ROLE MONEY TEXT..., level ROLE LEVEL, demon ROLE ID, enemy ROLE KILLER, sale ROLE");
            return false;
        }
        for (World w = sServers; w != null; w = w.Next)
            if (w.Drop(words[1], seconds))
                return true;
        Console.WriteLine("[server] no role '{0}' in the world", words[1]);
        return false;
    }
}

partial class Role
{
    public DateTime TurnedAwayUntil;
}

partial class World
{
    /// <summary>The next server of the list, with its own accounts and roles, or null.</summary>
    public World Next;

    public bool Drop(string roleName, double seconds)
    {
        Game game = FindOnline(roleName);
        if (game == null) return false;
        game.Role.TurnedAwayUntil = DateTime.UtcNow.AddSeconds(seconds);
        Console.WriteLine("[game] '{0}' dropped{1}", roleName, seconds > 0 ? string.Format(", out of reach for {0} s", seconds) : "");
        game.Drop();
        return true;
    }

    /// <summary>Whether the role's log-in is turned away unanswered (it was dropped out of reach).</summary>
    public bool TurnsAway(Role role)
    {
        if (DateTime.UtcNow >= role.TurnedAwayUntil) return false;
        Console.WriteLine("[game] '{0}' is out of reach, log-in unanswered", role.Name);
        return true;
    }
}

partial class Game
{
    public void Drop() { mConnection.Drop(); }
}
