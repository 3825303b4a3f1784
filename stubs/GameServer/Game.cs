// Stands in for the game server, which is not rebuilt: takes the role in with the gateway's token
// and syncs the world, the player's npc and the player, then the end of the log-in. Layouts follow
// the client's LogicLogin and KC2SSYNC_END (what it sends) and tagLoginResult, WORLD_SYNC,
// NPC_SYNC, PLAYER_FEATURE_SYNC, CURPLAYER_SYNC, KC2SSYNC_END and PLAYER_LOGINEND (what it reads). These
// are fixed-size protocols: the client's protocol_size table (id, size with the id byte) must hold the rows
//   65 2, 67 1, 68 83, 73 15, 78 136, 166 2, 171 40 (and 81 9, Map.cs).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

/// <summary>Marks a Game method that answers one protocol of the client (its id); the method takes the packet after the id.</summary>
[AttributeUsage(AttributeTargets.Method)]
class ProtocolAttribute : Attribute
{
    public readonly byte Id;
    public ProtocolAttribute(byte id) { Id = id; }
}

// The jobs' answers stand in files of their own (partial class Game), each method marked with the
// protocol it answers.
partial class Game
{
    // From the client.
    const byte C2S_REQUEST_QUIT = 14;
    const byte C2S_LOGIN = 66;
    const byte C2S_SYNC_END = 67;
    // To the client (S2CProto).
    const byte s2c_login = 65;
    const byte s2c_syncplayerend = 67;
    const byte s2c_synccurplayer = 68;
    const byte s2c_syncworld = 73;
    const byte s2c_syncnpc = 78;
    const byte s2c_playerfeaturesync = 171;
    // The res ids of a role's own armor and weapon (rows of the client's resnameid).
    const ushort BaseArmorRes = 1, BaseWeaponRes = 1;
    const byte s2c_playerloginend = 166;

    // The login result the client takes as a failed reconnect (it goes back to the server list).
    const byte LoginRefused = 3;
    const byte LoginAccepted = 1;
    // LogicLogin's version on a reconnect, and PLAYER_LOGINEND's value that ends one.
    const int ReconnectVersion = 0xDE;
    const byte EndReconnect = 2;
    const byte NpcKindPlayer = 1;
    // The npc templates of players (GameDefine.PLAYER_MALE/FEMALE_NPCTEMPLATEID); sex 1 is male, as
    // the client's wardrobe and profile card read it.
    const ushort MaleTemplate = 65535;
    const ushort FemaleTemplate = 65534;
    const byte DoStand = 1;

    readonly World mWorld;
    readonly Connection mConnection;
    Role mRole;
    bool mReconnect;

    static readonly Dictionary<byte, MethodInfo> Handlers = FindHandlers();

    static Dictionary<byte, MethodInfo> FindHandlers()
    {
        var handlers = new Dictionary<byte, MethodInfo>();
        foreach (MethodInfo m in typeof(Game).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
            foreach (ProtocolAttribute a in m.GetCustomAttributes<ProtocolAttribute>())
                handlers.Add(a.Id, m);
        return handlers;
    }

    /// <summary>The role this connection plays, once it is in the world.</summary>
    public Role Role { get { return mRole; } }

    public void Send(PacketWriter packet) { mConnection.Send(packet); }

    public Game(World world, Connection connection)
    {
        mWorld = world;
        mConnection = connection;
    }

    public void Serve()
    {
        // The role leaves the world however the connection ends (a quit, the line closed, a request that
        // failed), so that no one sends to its closed connection.
        try { Answer(); }
        finally
        {
            if (mRole != null)
            {
                mWorld.Leave(this);
                NotifyFriends(0);
                Console.WriteLine("[game] '{0}' left the world", mRole.Name);
            }
        }
    }

    void Answer()
    {
        byte[] packet;
        while ((packet = mConnection.Receive()) != null)
        {
            var p = new PacketReader(packet);
            byte protocol = p.Byte();
            if (protocol == C2S_LOGIN)
            {
                if (!Login(p))
                    return;
            }
            else if (mRole == null)
                Console.WriteLine("[game] protocol {0} before the log-in, dropped", protocol);
            else if (protocol == C2S_SYNC_END)
            {
                mConnection.Send(new PacketWriter(s2c_playerloginend).Byte(mReconnect ? EndReconnect : (byte)0));
                SyncPosition();
                SeeOthers();
                SyncFight();
                SyncRoleRefine();
                SyncTasks();
            }
            else if (protocol == C2S_REQUEST_QUIT)
            {
                Console.WriteLine("[game] '{0}' quits", mRole.Name);
                return;
            }
            else if (Handlers.TryGetValue(protocol, out MethodInfo handler))
                handler.Invoke(this, new object[] { p });
            else
                Console.WriteLine("[game] protocol {0} ({1} bytes) from '{2}' not handled", protocol, packet.Length, mRole.Name);
        }
    }

    /// <summary>LogicLogin: token (16), version, client kind, platform, then device id, MAC and description.</summary>
    bool Login(PacketReader p)
    {
        Role role = mWorld.RoleOfToken(p.Bytes(16));
        int version = p.Int();
        p.Byte();
        byte platform = p.Byte();
        string device = p.CString();
        if (role == null)
        {
            Console.WriteLine("[game] log-in with an unknown token from {0}, refused", device);
            mConnection.Send(new PacketWriter(s2c_login).Byte(LoginRefused));
            return false;
        }
        if (mWorld.TurnsAway(role))
            return false;
        mRole = role;
        mReconnect = version == ReconnectVersion;
        mWorld.Enter(this);
        Console.WriteLine("[game] '{0}' enters the world with role '{1}' (platform {2}{3})", role.Account.Name, role.Name, platform, mReconnect ? ", reconnect" : "");
        mConnection.Send(new PacketWriter(s2c_login).Byte(LoginAccepted));
        SyncPlayer();
        return true;
    }

    /// <summary>The world, the player's own npc (name, level, place), the player's data, then the end of the sync.</summary>
    void SyncPlayer()
    {
        Role r = mRole;
        lock (mWorld.Lock)
        {
            // WORLD_SYNC: map, its copy (the map itself: no dynamic copy), server, weather, status.
            mConnection.Send(new PacketWriter(s2c_syncworld).Int(r.MapId).Int(r.MapId).Int(mWorld.ServerId).Byte(0).Byte(0));

            // NPC_SYNC: id, faction, kind, series, template, level, x, y, life and max (8 each), mana and
            // max, name (32), owner, run speed, doing, direction, camp, current camp, allied camp,
            // move area, gold type, pet id, title (32), title genre, detail and level.
            mConnection.Send(NpcSync(r));
            // PLAYER_FEATURE_SYNC: npc id, hair, hair colour, the res ids of the 11 parts (helm, armor,
            // weapon, ...; the client's resnameid names them), the colour schemes: the role's own look.
            mConnection.Send(new PacketWriter(s2c_playerfeaturesync).UInt(r.Id).Byte(0).UInt(0)
                .UShort(0).UShort(BaseArmorRes).UShort(BaseWeaponRes).UShort(0).UShort(0).UShort(0).UShort(0).UShort(0).UShort(0).UShort(0).UShort(0)
                .UInt(0).UInt(0));

            // CURPLAYER_SYNC: id, sex, strength, dexterity, vitality, energy, server, server group,
            // guid (40), remaining potential, exp (8), remaining skill points, bag and depot extensions,
            // make points.
            mConnection.Send(new PacketWriter(s2c_synccurplayer)
                .UInt(r.Id).Byte(r.Gender).UShort(0).UShort(0).UShort(0).UShort(0).Int(mWorld.ServerId).Byte(0)
                .FixedString(string.Format("{0}-{1}", mWorld.ServerId, r.Id), 40).UShort(0).Long(r.Exp).UShort((ushort)SkillPointsLeft())
                .Int(r.BagExtend).Int(r.DepotExtend).UInt(0));
        }
        SyncBag();
        SyncWardrobeCardsTitle();
        SyncHudTitle();
        SyncPets();
        SyncPetFlags();
        SyncWing();
        SyncGodRide();
        SyncWeaponSoul();
        SyncRing();
        SyncCoupleFight();
        SyncMeridians();
        SyncChangeJob();
        SyncRelations();
        SyncCouple();
        SendMail(new PacketWriter(MailLoadOk).Byte(0));
        SyncVip();
        SyncOpenSystems();
        SyncMaterial();
        SyncFamily();
        SyncTimeFrames();
        SyncAchieves();
        SyncTower();
        SyncLifeSkills();
        SyncLockTower();
        SyncCarnival();
        SendWeals();
        SyncFightPower();
        SyncGoldSilverTower();
        SyncHomeBoss();
        SyncSmallBoss();
        SyncActivityTimes();
        mConnection.Send(new PacketWriter(s2c_syncplayerend));
    }

    /// <summary>NPC_SYNC of a role, standing at its place.</summary>
    static PacketWriter NpcSync(Role r)
    {
        long life = 100L * r.Level;
        int mana = 50 * r.Level;
        return new PacketWriter(s2c_syncnpc)
            .UInt(r.Id).Byte(r.Faction).Byte(NpcKindPlayer).Byte(r.Series).UShort(r.Gender == 1 ? MaleTemplate : FemaleTemplate).UShort(r.Level)
            .Int(r.X).Int(r.Y).Long(life).Long(life).Int(mana).Int(mana)
            .FixedString(r.Name, 32).Int((int)r.Id).Byte(RunSpeed).Byte(DoStand).Byte(0).Byte(r.Camp).Byte(r.Camp)
            .Int(0).Int(0).Int(0).Int(0).FixedString("", 32).Byte(0).Byte(0).Byte(0);
    }

    // The client drops an npc not synced for 6 s of its own time (GameDefine.MAX_SYNC_TIMES_NPC), which
    // passes faster than the clock where its frames run faster than 30 a second (a test's).
    const int SeeOthersMs = 500;
    Timer mSeeTimer;

    /// <summary>
    /// The roles on one map see each other: each gets the other's npc at entry; as a game server keeps
    /// the roles in view synced, the role then gets the npcs of the others on its map (78, then 80)
    /// every SeeOthersMs while it is online.
    /// </summary>
    void SeeOthers()
    {
        lock (mWorld.Lock)
        {
            if (mWorld.FindOnline(mRole.Name) != this)
            {
                mSeeTimer?.Dispose(); // the role has left the world
                return;
            }
            foreach (Game other in mWorld.Online)
                if (other != this && other.mRole.MapId == mRole.MapId)
                {
                    Send(NpcSync(other.mRole));
                    if (other.mRole.Life >= 0) // its life is set once its own entry is synced (SyncFight)
                        Send(NormalSync(other.mRole.Id, other.mRole.X, other.mRole.Y, other.mRole.Camp, other.mRole.Life, other.mRole.MaxLife));
                    if (mSeeTimer == null)
                        other.Send(NpcSync(mRole));
                }
        }
        if (mSeeTimer == null)
            mSeeTimer = new Timer(_ =>
            {
                try { SeeOthers(); }
                catch (Exception) { mSeeTimer.Dispose(); } // the connection has closed
            }, null, SeeOthersMs, SeeOthersMs);
    }
}
