// Stands in for the game server and its web side, which are not rebuilt: one console program on
// 127.0.0.1 that serves the server list and the notices over HTTP, and takes the client's gateway
// and game connections. Accounts and their roles live in memory for as long as it runs.
//   GameServer [--host 127.0.0.1] [--http 8080] [--gateway 8081] [--game 8082]
//              [--server-id 1] [--server-name NAME] [--notice TITLE=CONTENT]...
// The list's second server (id and name after the first's) has its gateway and game server on the
// two ports after the game port. Lines typed on its console: Reconnect.cs
// (drop) and Script.cs (script).
using System;
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography;
using System.Threading;

static partial class Program
{
    static int Main(string[] args)
    {
        var world = new World();
        var notices = new List<KeyValuePair<string, string>>();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            string value = args[i + 1];
            switch (args[i])
            {
                case "--host": world.Host = value; break;
                case "--http": world.HttpPort = int.Parse(value); break;
                case "--gateway": world.GatewayPort = int.Parse(value); break;
                case "--game": world.GamePort = int.Parse(value); break;
                case "--server-id": world.ServerId = int.Parse(value); break;
                case "--server-name": world.ServerName = value; break;
                case "--notice":
                    int eq = value.IndexOf('=');
                    notices.Add(new KeyValuePair<string, string>(eq < 0 ? value : value.Substring(0, eq), eq < 0 ? "" : value.Substring(eq + 1)));
                    break;
                default:
                    Console.Error.WriteLine("unknown option " + args[i]);
                    return 2;
            }
        }
        if (notices.Count == 0)
            notices.Add(new KeyValuePair<string, string>(world.ServerName, string.Format("{0} opened at {1:yyyy-MM-dd HH:mm}.", world.ServerName, DateTime.Now)));
        world.Notices = notices;

        IPAddress address = IPAddress.Parse(world.Host);
        world.Next = new World { Host = world.Host, HttpPort = world.HttpPort, GatewayPort = world.GamePort + 1, GamePort = world.GamePort + 2,
                                 ServerId = world.ServerId + 1, ServerName = "Server " + (world.ServerId + 1), Notices = notices };
        new Http(world).Start();
        for (World w = world; w != null; w = w.Next)
        {
            World server = w;
            Listener.Start("gateway", address, server.GatewayPort, c => new Gateway(server, c).Serve());
            Listener.Start("game", address, server.GamePort, c => new Game(server, c).Serve());
            Console.WriteLine("[server] {4}: http {0}:{1}, gateway {0}:{2}, game {0}:{3}", server.Host, server.HttpPort, server.GatewayPort, server.GamePort, server.ServerName);
        }
        ReadConsole(world);

        var stop = new ManualResetEvent(false);
        Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
        AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.Set();
        stop.WaitOne();
        return 0;
    }
}

partial class Role
{
    public uint Id;
    public string Name;
    public byte Gender;
    public byte Series;
    public ushort Level = 1;
    public byte Faction;
    public byte Camp;
    public ushort MapId;
    public Account Account;
}

class Account
{
    public string Name;
    public readonly List<Role> Roles = new List<Role>();
}

/// <summary>The server's state: its settings, the accounts with their roles, and the tokens the gateway handed out.</summary>
partial class World
{
    public string Host = "127.0.0.1";
    public int HttpPort = 8080;
    public int GatewayPort = 8081;
    public int GamePort = 8082;
    public int ServerId = 1;
    public string ServerName = "Server 1";
    public List<KeyValuePair<string, string>> Notices;

    // Why a role can't be created (the client's CreateRoleFailReason).
    public const byte FailNameFilter = 3;
    public const byte FailNameExist = 4;

    readonly Dictionary<string, Account> mAccounts = new Dictionary<string, Account>();
    readonly Dictionary<string, Role> mTokens = new Dictionary<string, Role>();
    uint mNextRoleId = 1;
    readonly List<Game> mOnline = new List<Game>();

    public object Lock { get { return mAccounts; } }

    /// <summary>The connections of the roles now in the world.</summary>
    public List<Game> Online { get { lock (Lock) return new List<Game>(mOnline); } }

    public void Enter(Game game) { lock (Lock) { mOnline.RemoveAll(g => g.Role == game.Role); mOnline.Add(game); } }
    public void Leave(Game game) { lock (Lock) mOnline.Remove(game); }

    /// <summary>The connection of the role of that name in the world, or null.</summary>
    public Game FindOnline(string roleName) { lock (Lock) return mOnline.Find(g => g.Role.Name == roleName); }

    /// <summary>The account of that name, opened on its first log-in.</summary>
    public Account SignIn(string name)
    {
        lock (Lock)
        {
            Account account;
            if (!mAccounts.TryGetValue(name, out account))
                mAccounts[name] = account = new Account { Name = name };
            return account;
        }
    }

    /// <summary>0 when the role was made, else why not. Role names are unique on the server.</summary>
    public byte CreateRole(Account account, Role role)
    {
        lock (Lock)
        {
            if (string.IsNullOrWhiteSpace(role.Name))
                return FailNameFilter;
            foreach (Account a in mAccounts.Values)
                if (a.Roles.Exists(r => r.Name == role.Name))
                    return FailNameExist;
            role.Id = mNextRoleId++;
            role.Account = account;
            account.Roles.Add(role);
            return 0;
        }
    }

    /// <summary>A new 16-byte token that lets the game server take the role in.</summary>
    public byte[] IssueToken(Role role)
    {
        byte[] token = RandomNumberGenerator.GetBytes(16);
        lock (Lock)
            mTokens[Convert.ToHexString(token)] = role;
        return token;
    }

    public Role RoleOfToken(byte[] token)
    {
        lock (Lock)
        {
            Role role;
            return mTokens.TryGetValue(Convert.ToHexString(token), out role) ? role : null;
        }
    }
}
