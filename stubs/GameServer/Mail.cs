// Stands in for the game server, which is not rebuilt: each role's mail box. A mail written to a
// role (Mail 91, SendMail) costs the sender 500 money (the client's own check before it sends),
// is kept in the receiver's box and told to the receiver if it is in the world (MailLoadOk, on
// which the client asks for its list). Layouts follow the client's MAIL_CS_HEADER family: each
// request is the size (2 bytes), nCmd (MailManager.MailC2S), then the mail id, or for SendMail
// the receiver count, caption (32), picture, content length, currency type and count, item count,
// receiver (32) and the content; each reply (s2c_mail 213, row "213 0" in the client's
// protocol_size) is the size, nCmd (MailManager.MailS2C), then MAIL_S2C_PROTO_FETCHINFO,
// _FETCHMAIL, _MAILID or KMAIL_S2C_PROTO_SENDRESULT. A mail can carry money (console line
// "mail ROLE MONEY TEXT", a system mail), taken with PullDown or AllAttach.
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

/// <summary>One mail in a role's box. Type 0 is the system's, 1 a player's; state 0 unread, 1 read.</summary>
class Mail
{
    static int sNextId;

    public readonly int Id = Interlocked.Increment(ref sNextId);
    public byte Type = 1;
    public byte State;
    public string Sender;
    public string Caption;
    public string Content;
    public int SendTime = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    public int Level;
    public byte Faction;
    public uint Money;
}

partial class Role
{
    public readonly List<Mail> Mails = new List<Mail>();
}

partial class World
{
    /// <summary>The role of that name on this server, in the world or not, or null.</summary>
    public Role FindRole(string name)
    {
        lock (Lock)
        {
            foreach (Account a in mAccounts.Values)
                foreach (Role r in a.Roles)
                    if (r.Name == name)
                        return r;
            return null;
        }
    }

    /// <summary>A system mail typed on the console: "mail ROLE MONEY TEXT...".</summary>
    public bool SystemMail(string[] words)
    {
        Role to = FindRole(words[1]);
        if (to == null || !uint.TryParse(words[2], out uint money))
            return false;
        string text = string.Join(" ", words, 3, words.Length - 3);
        Deliver(to, new Mail { Type = 0, Sender = ServerName, Caption = text, Content = text, Money = money });
        return true;
    }

    /// <summary>Puts the mail in the role's box and tells the role, if it is in the world.</summary>
    public void Deliver(Role to, Mail mail)
    {
        lock (Lock)
            to.Mails.Add(mail);
        Game game = FindOnline(to.Name);
        if (game != null)
            game.SendMail(new PacketWriter(Game.MailLoadOk).Byte(1));
    }
}

partial class Game
{
    const byte C2S_MAIL = 91;
    const byte s2c_mail = 213;
    // MailManager.MailC2S.
    const byte MailFetchInfo = 1, MailFetchMail = 2, MailDelete = 3, MailPullDown = 4, MailAllAttach = 5, MailSend = 6;
    // MailManager.MailS2C.
    public const byte MailLoadOk = 1;
    const byte MailInfo = 2, MailBody = 3, MailDeleted = 4, MailPulled = 5, MailSendResult = 6;
    // What writing a mail costs (UIMailContacts.Send checks 500 of EC_TYPE_JINBI, the money), and
    // why it fails (UIMailContacts.SendResult): 2 no such receiver, 3 not enough money.
    const int MailCost = 500;
    const byte MailNoReceiver = 2, MailNoMoney = 3;

    /// <summary>A s2c_mail packet: its size, then the body (nCmd and the rest).</summary>
    public void SendMail(PacketWriter body)
    {
        Send(PacketWriter.Sized(s2c_mail, body));
    }

    [Protocol(C2S_MAIL)]
    void MailRequest(PacketReader p)
    {
        p.UShort();
        byte cmd = p.Byte();
        if (cmd == MailSend)
        {
            WriteMail(p);
            return;
        }
        int id = p.Int();
        lock (mWorld.Lock)
        {
            Mail mail = mRole.Mails.Find(m => m.Id == id);
            switch (cmd)
            {
                case MailFetchInfo:
                    SendMailList();
                    break;
                case MailFetchMail:
                    if (mail == null)
                        break;
                    mail.State = 1;
                    byte[] text = Encoding.UTF8.GetBytes(mail.Content + "\0");
                    SendMail(new PacketWriter(MailBody).Int(mail.Id).Int(0).UShort((ushort)text.Length)
                        .Int(3).UInt(mail.Money).Byte(0).Bytes(text));
                    break;
                case MailDelete:
                    if (mail == null || mail.Money > 0)
                        break;
                    mRole.Mails.Remove(mail);
                    SendMail(new PacketWriter(MailDeleted).Int(id));
                    break;
                case MailPullDown:
                    TakeAttachment(mail);
                    break;
                case MailAllAttach:
                    foreach (Mail m in mRole.Mails.ToArray())
                        TakeAttachment(m);
                    break;
            }
        }
    }

    /// <summary>MAIL_S2C_PROTO_FETCHINFO: the server's time, then the head of each mail.</summary>
    void SendMailList()
    {
        var list = new PacketWriter(MailInfo).Int((int)DateTimeOffset.UtcNow.ToUnixTimeSeconds()).UShort((ushort)mRole.Mails.Count);
        foreach (Mail m in mRole.Mails)
            list.Int(m.Id).Byte(m.Type).Byte(m.State).FixedString(m.Sender, 32).FixedString(mRole.Name, 32)
                .FixedString(m.Caption, 32).Int(m.SendTime).Int(m.Level).Byte(m.Faction).Byte(0).Byte((byte)(m.Money > 0 ? 1 : 0));
        SendMail(list);
    }

    void TakeAttachment(Mail mail)
    {
        if (mail == null || mail.Money == 0)
            return;
        ChangeMoney((int)mail.Money);
        mail.Money = 0;
        SendMail(new PacketWriter(MailPulled).Int(mail.Id));
    }

    /// <summary>KMAIL_C2S_PROTO_SENDMAIL to one receiver; answered with KMAIL_S2C_PROTO_SENDRESULT.</summary>
    void WriteMail(PacketReader p)
    {
        p.UShort();
        string caption = p.FixedString(32);
        p.Int();
        p.UShort();
        p.Int();
        p.UInt();
        p.Byte();
        string receiver = p.FixedString(32);
        string content = p.CString();
        Role to = mWorld.FindRole(receiver);
        byte reason = to == null ? MailNoReceiver : !ChangeMoney(-MailCost) ? MailNoMoney : (byte)0;
        Console.WriteLine("[game] '{0}' writes to '{1}': {2}", mRole.Name, receiver, reason == 0 ? caption : "refused (" + reason + ")");
        SendMail(new PacketWriter(MailSendResult).Byte(reason == 0 ? (byte)1 : (byte)0).Byte(reason));
        if (reason == 0)
            mWorld.Deliver(to, new Mail { Sender = mRole.Name, Caption = caption, Content = content, Level = mRole.Level, Faction = mRole.Faction });
    }
}
