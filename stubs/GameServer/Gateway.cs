// Stands in for the game server's gateway, which is not rebuilt: signs the account in, sends its
// role list, creates roles and hands the chosen role to the game server with a token. Layouts
// follow the client's LoginAccountInfo, NEW_PLAYER_COMMAND and tagDBSelPlayer (what it sends) and
// AccountLoinResponse, KgGatewayProtocolHandler.OnReceivedRoleList with RoleBaseInfo,
// NewDelRoleResponse and NotifyPlayerLogin (what it reads).
using System;
using System.Net;

class Gateway
{
    // From the client.
    const byte C2B_LOGIN_ACCOUNT = 32;
    const byte C2B_NEW_PLAYER = 33;
    const byte C2B_SELECT_PLAYER = 34;
    // To the client (B2CProto).
    const byte B2C_ACCOUNT_VERIFY_RESULT = 33;
    const byte B2C_RETURN_ROLE_LIST = 34;
    const byte B2C_NOTIFY_PLAYER_LOGIN_GAMESVR = 35;
    const byte B2C_CREATE_OR_DELETE_ROLE_RESULT = 36;

    // AccountLoginResult, tagged with 0x05 in the third byte of the result word.
    const int VerifyTag = 0x050000;
    const int LOGIN_R_SUCCESS = 1;
    const int LOGIN_R_ACCOUNT_OR_PASSWORD_ERROR = 3;
    // LoginServerResult.
    const byte ROLE_LOGIN_RESULT_SUCCESS = 1;
    const byte ROLE_LOGIN_RESULT_UNKNOWN = 4;

    const int RoleNameSize = 32;
    const int RoleRecordSize = 85;

    readonly World mWorld;
    readonly Connection mConnection;
    Account mAccount;

    public Gateway(World world, Connection connection)
    {
        mWorld = world;
        mConnection = connection;
    }

    public void Serve()
    {
        byte[] packet;
        while ((packet = mConnection.Receive()) != null)
        {
            var p = new PacketReader(packet);
            byte protocol = p.Byte();
            if (protocol == C2B_LOGIN_ACCOUNT)
                SignIn(p);
            else if (mAccount == null)
                Console.WriteLine("[gateway] protocol {0} before the sign-in, dropped", protocol);
            else if (protocol == C2B_NEW_PLAYER)
                NewPlayer(p);
            else if (protocol == C2B_SELECT_PLAYER)
                SelectPlayer(p);
            else
                Console.WriteLine("[gateway] protocol {0} ({1} bytes) not handled", protocol, packet.Length);
        }
    }

    /// <summary>
    /// LoginAccountInfo: eleven string lengths (UTF-16 units), the game-server and gateway protocol
    /// versions, then the strings' UTF-8 bytes: channel, token, app key, user id, version, SDK
    /// version, device id, game channel, recharge channel, account, extra data.
    /// </summary>
    void SignIn(PacketReader p)
    {
        int[] lengths = new int[11];
        for (int i = 0; i < lengths.Length; i++)
            lengths[i] = p.Int();
        int gameServerVersion = p.Int();
        int gatewayVersion = p.Int();
        string[] fields = new string[11];
        for (int i = 0; i < fields.Length; i++)
            fields[i] = p.Utf16CountedString(lengths[i]);
        string token = fields[1], userId = fields[3], account = fields[9];

        bool ok = account.Length > 0 && token.Length > 0;
        mAccount = ok ? mWorld.SignIn(account) : null;
        Console.WriteLine("[gateway] sign-in of '{0}' (channel '{1}', versions {2}/{3}): {4}",
            account, fields[0], gatewayVersion, gameServerVersion, ok ? "accepted" : "refused");

        byte[] extra = System.Text.Encoding.UTF8.GetBytes(ok ? userId : "no account or token");
        mConnection.Send(new PacketWriter(B2C_ACCOUNT_VERIFY_RESULT)
            .Int(VerifyTag | (ok ? LOGIN_R_SUCCESS : LOGIN_R_ACCOUNT_OR_PASSWORD_ERROR))
            .Int(extra.Length).Bytes(extra));
        if (ok)
            SendRoleList();
    }

    /// <summary>
    /// The head (id, hints mask, clock, show-destroy flag, count), then an 85-byte RoleBaseInfo a
    /// role: name (32), gender, series, level (2), faction, 3 bytes, armor (2), weapon (2), 40 bytes,
    /// camp.
    /// </summary>
    void SendRoleList()
    {
        var w = new PacketWriter(B2C_RETURN_ROLE_LIST);
        lock (mWorld.Lock)
        {
            w.UInt(0).UInt((uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds()).Byte(0).Byte((byte)mAccount.Roles.Count);
            foreach (Role r in mAccount.Roles)
                w.FixedString(r.Name, RoleNameSize).Byte(r.Gender).Byte(r.Series).UShort(r.Level).Byte(r.Faction)
                 .Zeros(3).UShort(0).UShort(0).Zeros(RoleRecordSize - RoleNameSize - 13).Byte(r.Camp);
        }
        mConnection.Send(w);
    }

    /// <summary>
    /// NEW_PLAYER_COMMAND: role no (sex), series, native place (map), face, hair, hair colour (4),
    /// feature, eye colour, equips (21), name (32), verify code (7), profession, camp (2).
    /// </summary>
    void NewPlayer(PacketReader p)
    {
        var role = new Role();
        role.Gender = p.Byte();
        role.Series = p.Byte();
        role.MapId = p.UShort();
        p.UShort();
        p.Byte();
        p.UInt();
        p.Byte();
        p.Byte();
        p.FixedString(21);
        role.Name = p.FixedString(RoleNameSize);
        p.FixedString(7);
        role.Faction = p.Byte();
        role.Camp = (byte)p.Short();

        byte fail = mWorld.CreateRole(mAccount, role);
        Console.WriteLine("[gateway] '{0}' creates role '{1}' (faction {2}, map {3}): {4}",
            mAccount.Name, role.Name, role.Faction, role.MapId, fail == 0 ? "made" : "refused, reason " + fail);
        mConnection.Send(new PacketWriter(B2C_CREATE_OR_DELETE_ROLE_RESULT).Byte((byte)(fail == 0 ? 1 : 0)).Byte(fail));
        if (fail == 0)
        {
            // The new role goes straight into the world: the client shows the connect tips when it
            // asks, and its role screen has nothing to choose the new role with until it comes back.
            SendRoleList();
            SendToGameServer(role);
        }
    }

    /// <summary>tagDBSelPlayer: the chosen role's name (32).</summary>
    void SelectPlayer(PacketReader p)
    {
        string name = p.FixedString(RoleNameSize);
        Role role;
        lock (mWorld.Lock)
            role = mAccount.Roles.Find(r => r.Name == name);
        Console.WriteLine("[gateway] '{0}' chooses role '{1}': {2}", mAccount.Name, name, role != null ? "to the game server" : "no such role");
        SendToGameServer(role);
    }

    /// <summary>
    /// Where the role logs in: the game server's address and the token it takes (NotifyPlayerLogin:
    /// result, guid 4+2+2+8, IPv4 in network order, port, zero-terminated domain, empty to use the
    /// address).
    /// </summary>
    void SendToGameServer(Role role)
    {
        var w = new PacketWriter(B2C_NOTIFY_PLAYER_LOGIN_GAMESVR);
        if (role == null)
        {
            w.Byte(ROLE_LOGIN_RESULT_UNKNOWN).Zeros(16).UInt(0).Int(0).CString("");
        }
        else
        {
            w.Byte(ROLE_LOGIN_RESULT_SUCCESS).Bytes(mWorld.IssueToken(role))
             .Bytes(IPAddress.Parse(mWorld.Host).GetAddressBytes()).Int(mWorld.GamePort).CString("");
        }
        mConnection.Send(w);
    }
}
