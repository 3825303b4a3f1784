// Stands in for the game server's chat (not rebuilt): a line said in a channel (SCHAT_CHANNELCHAT_CMD,
// id 19) goes to the roles of that channel as s2c_extendchat (251) sub-protocol 33
// (SCHAT_CHANNELCHAT_SYNC); a private line (PrivateChat, id 30) goes to the role named (sub 32) and
// back to its sender (sub 35, ChatFeedBack); a loudspeaker line (id 22, the PrivateChat body) goes to
// every role (sub 34). 251 is variable-length: the client's protocol_size table holds the row
//   251 -1.
// The world channel reaches every role in the world, the screen channel the roles on the sender's map;
// the family channel the members of the sender's family (Family.cs), the team channel the members of the
// sender's team (Team.cs).
using System;

partial class Game
{
    const byte s2c_extendchat = 251;
    const byte ChatPrivate = 32;
    const byte ChatChannelSync = 33;
    const byte ChatAds = 34;
    const byte ChatFeedBack = 35;
    // ChatManager.ChatChannel
    const byte ChannelSystem = 0;
    const byte ChannelScreen = 1;
    const byte ChannelTeam = 2;
    const byte ChannelWorld = 3;

    /// <summary>SCHAT_CHANNELCHAT_CMD: size, sub-protocol, channel, the text and the chat data, each with a 2-byte length.</summary>
    [Protocol(19)]
    void ChannelChat(PacketReader p)
    {
        p.UShort();
        p.Byte();
        byte channel = p.Byte();
        byte[] text = p.Bytes(p.UShort());
        byte[] data = p.Bytes(p.UShort());
        var line = new PacketWriter(ChatChannelSync).Byte(channel).FixedString(mRole.Name, 32).Int(mRole.Level).Byte(0).Byte(mRole.Faction).Int(0).UInt(0)
            .UShort((ushort)text.Length).Bytes(text).UShort((ushort)data.Length).Bytes(data);
        foreach (Game g in mWorld.Online)
            if (g == this || channel == ChannelWorld || (channel == ChannelScreen && g.Role.MapId == mRole.MapId) || (channel == ChannelFamily && mRole.Family != null && g.Role.Family == mRole.Family)
                || (channel == ChannelTeam && mRole.Team != null && g.Role.Team == mRole.Team))
                g.Send(ExtendChat(line));
        Console.WriteLine("[game] '{0}' says on channel {1}", mRole.Name, channel);
    }

    /// <summary>PrivateChat: size, the role it goes to (32), the text and the chat data.</summary>
    [Protocol(30)]
    void PrivateChat(PacketReader p)
    {
        p.UShort();
        string target = p.FixedString(32);
        byte[] text = p.Bytes(p.UShort());
        byte[] data = p.Bytes(p.UShort());
        Game to = mWorld.FindOnline(target);
        if (to == null)
        {
            byte[] notice = System.Text.Encoding.UTF8.GetBytes(target + " 不在線上");
            Send(ExtendChat(new PacketWriter(ChatChannelSync).Byte(ChannelSystem).FixedString("", 32).Int(0).Byte(0).Byte(0).Int(0).UInt(0)
                .UShort((ushort)notice.Length).Bytes(notice).UShort(0)));
            return;
        }
        to.Send(ExtendChat(ChatBody(ChatPrivate, mRole, text, data)));
        Send(ExtendChat(ChatBody(ChatFeedBack, to.Role, text, data)));
        Console.WriteLine("[game] '{0}' says to '{1}'", mRole.Name, target);
    }

    /// <summary>The loudspeaker: the PrivateChat body, to every role in the world.</summary>
    [Protocol(22)]
    void Ads(PacketReader p)
    {
        p.UShort();
        p.FixedString(32);
        byte[] text = p.Bytes(p.UShort());
        byte[] data = p.Bytes(p.UShort());
        PacketWriter line = ChatBody(ChatAds, mRole, text, data);
        foreach (Game g in mWorld.Online)
            g.Send(ExtendChat(line));
    }

    /// <summary>PrivateChat's and ChatFeedBack's body: sub-protocol, a role's name (32), title, faction, level, VIP level, text and data.</summary>
    static PacketWriter ChatBody(byte sub, Role role, byte[] text, byte[] data)
    {
        return new PacketWriter(sub).FixedString(role.Name, 32).Byte(0).Byte(role.Faction).Int(role.Level).Int(0)
            .UShort((ushort)text.Length).Bytes(text).UShort((ushort)data.Length).Bytes(data);
    }

    /// <summary>s2c_extendchat: the id, a 2-byte size counting what follows the id, then the sub-protocol's body.</summary>
    static PacketWriter ExtendChat(PacketWriter body)
    {
        return PacketWriter.Sized(s2c_extendchat, body);
    }
}
