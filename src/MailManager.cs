using System.Collections.Generic;
using Networking;

/// <summary>
/// The player's mail box: the heads of the mails (MailSimple, newest list from the server), the
/// bodies fetched so far (MailDetail), and the requests to fetch, delete, send and take the
/// attachments of mails. Replies come as s2c_mail and are told to the mail windows through
/// Messenger ("Key_SyncMailList", "Key_SyncMail", "Key_SyncPullDown", "Key_SyncSendMailResult",
/// "Key_SetIsMailSP").
/// </summary>
public class MailManager : IManager
{
    public enum MailType
    {
        emMAIL_OTHERTYPE = 1,       // 其他玩家的邮件
    }

    /// <summary>
    /// nCmd of the mail requests, starting at 1 like the other protocol commands.
    /// </summary>
    public enum MailC2S
    {
        FetchInfo = 1,      // 邮件列表 (nMailID 为邮件类型)
        FetchMail,          // 邮件内容
        DeleteMail,
        PullDown,           // 领取附件
        AllAttach,          // 领取全部附件
        SendMail,
    }

    /// <summary>
    /// nCmd of the mail replies.
    /// </summary>
    public enum MailS2C
    {
        MailLoadOk = 1,     // MAIL_S2C_MAILLOADOK
        FetchInfo,          // MAIL_S2C_PROTO_FETCHINFO
        FetchMail,          // MAIL_S2C_PROTO_FETCHMAIL
        DeleteMail,         // MAIL_S2C_PROTO_MAILID
        PullDown,           // MAIL_S2C_PROTO_MAILID
        SendResult,         // KMAIL_S2C_PROTO_SENDRESULT
    }

    /// <summary>
    /// A mail is kept this many days after it was sent.
    /// </summary>
    const int MAIL_KEEP_DAYS = 30;

    public static MailManager Instance { get; private set; }

    List<int> mMailList = new List<int>();
    Dictionary<int, MailSimple> mMailSimples = new Dictionary<int, MailSimple>();
    Dictionary<int, MailDetail> mMailDetails = new Dictionary<int, MailDetail>();

    public MailManager()
    {
        Instance = this;
    }

    #region IManager
    public string GetName()
    {
        return "MailManager";
    }

    public bool Init()
    {
        return true;
    }

    public void UnInit()
    {
        Clear();
    }

    public void Update()
    {
    }

    public void OnLoginOver()
    {
    }

    public void OnLogout()
    {
        Clear();
    }

    public void OnSwitchServer()
    {
    }

    public void OnSwitchServerOver()
    {
    }

    public void ProtocolProcess(byte[] packet, int startIndex)
    {
        MAIL_CS_HEADER header = Protocol.Parse<MAIL_CS_HEADER>(packet, startIndex);
        MailS2C cmd = (MailS2C)header.nCmd;
        Protocol.EndParse(header);
        switch (cmd)
        {
            case MailS2C.MailLoadOk:
                RequestMailList(MailType.emMAIL_OTHERTYPE);
                break;
            case MailS2C.FetchInfo:
                {
                    MAIL_S2C_PROTO_FETCHINFO info = Protocol.Parse<MAIL_S2C_PROTO_FETCHINFO>(packet, startIndex);
                    OnMailList(info);
                    Protocol.EndParse(info);
                    Messenger.Broadcast("Key_SyncMailList");
                    Messenger<bool>.Broadcast("Key_SetIsMailSP", HaveNoReadMail());
                    break;
                }
            case MailS2C.FetchMail:
                {
                    MAIL_S2C_PROTO_FETCHMAIL mail = Protocol.Parse<MAIL_S2C_PROTO_FETCHMAIL>(packet, startIndex);
                    MailDetail detail = new MailDetail();
                    detail.id = mail.nMailID;
                    detail.pictureId = mail.nPictureID;
                    detail.content = mail.szContent;
                    detail.dwCurrencyType = mail.nCurrencyType;
                    detail.dwCurrencyCount = mail.dwCurrencyCount;
                    detail.itemCount = mail.nItemCount;
                    detail.arryItem = mail.arryItem;
                    Protocol.EndParse(mail);
                    mMailDetails[detail.id] = detail;
                    Messenger<int>.Broadcast("Key_SyncMail", detail.id);
                    break;
                }
            case MailS2C.DeleteMail:
                {
                    MAIL_S2C_PROTO_MAILID del = Protocol.Parse<MAIL_S2C_PROTO_MAILID>(packet, startIndex);
                    DelMail(del.nMailID);
                    Protocol.EndParse(del);
                    Messenger.Broadcast("Key_SyncMailList");
                    break;
                }
            case MailS2C.PullDown:
                {
                    MAIL_S2C_PROTO_MAILID pull = Protocol.Parse<MAIL_S2C_PROTO_MAILID>(packet, startIndex);
                    MailDetail detail;
                    if (mMailDetails.TryGetValue(pull.nMailID, out detail))
                    {
                        detail.dwCurrencyCount = 0;
                        detail.itemCount = 0;
                        detail.arryItem = new VIEWITEMINFO[0];
                    }
                    MailSimple simple;
                    if (mMailSimples.TryGetValue(pull.nMailID, out simple))
                        simple.IsItem = 0;
                    Protocol.EndParse(pull);
                    Messenger.Broadcast("Key_SyncPullDown");
                    break;
                }
            case MailS2C.SendResult:
                {
                    KMAIL_S2C_PROTO_SENDRESULT result = Protocol.Parse<KMAIL_S2C_PROTO_SENDRESULT>(packet, startIndex);
                    int nResult = result.nResult;
                    int nReason = result.nResaon;
                    Protocol.EndParse(result);
                    Messenger<int, int>.Broadcast("Key_SyncSendMailResult", nResult, nReason);
                    break;
                }
        }
    }
    #endregion

    void Clear()
    {
        mMailList.Clear();
        mMailSimples.Clear();
        mMailDetails.Clear();
    }

    void OnMailList(MAIL_S2C_PROTO_FETCHINFO info)
    {
        mMailList.Clear();
        mMailSimples.Clear();
        for (int i = 0; i < info.wCount; i++)
        {
            MAIL_PROTO_INFO p = info.arryMails[i];
            MailSimple simple = new MailSimple();
            simple.id = p.nMailID;
            simple.type = p.nType;
            simple.state = p.nState;
            simple.sender = p.szSender;
            simple.receiver = p.szReceiver;
            simple.caption = p.szCaption;
            simple.time = p.nSendTime;
            simple.Level = p.nLevel;
            simple.Faction = p.byFaction;
            simple.AbTitle = p.byTitle;
            simple.IsItem = p.byIsItem;
            // whole days gone since it was sent, by the server's clock
            simple.leftDay = MAIL_KEEP_DAYS - (info.nCurrentTime - p.nSendTime) / (24 * 3600);
            mMailList.Add(simple.id);
            mMailSimples[simple.id] = simple;
        }
    }

    /// <summary>
    /// A copy of the ids, so that a caller may delete mails while it walks them.
    /// </summary>
    public List<int> GetMailList()
    {
        return new List<int>(mMailList);
    }

    public MailSimple GetMailSimple(int id)
    {
        MailSimple simple;
        mMailSimples.TryGetValue(id, out simple);
        return simple;
    }

    /// <summary>
    /// The body of the mail, or null until RequestMail has fetched it.
    /// </summary>
    public MailDetail GetMailDetail(int id)
    {
        MailDetail detail;
        mMailDetails.TryGetValue(id, out detail);
        return detail;
    }

    public bool HaveNoReadMail()
    {
        foreach (MailSimple simple in mMailSimples.Values)
        {
            if (simple.state == 0)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Forgets the mail here; RequestDeleteMail deletes it on the server.
    /// </summary>
    public void DelMail(int id)
    {
        mMailList.Remove(id);
        mMailSimples.Remove(id);
        mMailDetails.Remove(id);
    }

    public void RequestMailList(MailType type)
    {
        Send(MailC2S.FetchInfo, (int)type);
    }

    public void RequestMail(int id)
    {
        Send(MailC2S.FetchMail, id);
    }

    public void RequestDeleteMail(int id)
    {
        Send(MailC2S.DeleteMail, id);
    }

    public void RequestPullDownMail(int id)
    {
        Send(MailC2S.PullDown, id);
    }

    public void RequestAllAttach()
    {
        Send(MailC2S.AllAttach, 0);
    }

    public void SendMail(string receiver, string caption, string content)
    {
        KMAIL_C2S_PROTO_SENDMAIL proto = new KMAIL_C2S_PROTO_SENDMAIL();
        proto.ProtocolType = (byte)ProtocolEnum.Mail;
        proto.nCmd = (byte)MailC2S.SendMail;
        proto.szRecver = receiver;
        proto.szCaption = caption;
        proto.szContent = content;
        // bytes of the text with its closing zero
        proto.wContentLen = (ushort)(System.Text.Encoding.UTF8.GetByteCount(content) + 1);
        KgNetAgent.Instance.Send(proto);
    }

    void Send(MailC2S cmd, int mailId)
    {
        MAIL_C2S_PROTO_MAILID proto = new MAIL_C2S_PROTO_MAILID();
        proto.ProtocolType = (byte)ProtocolEnum.Mail;
        proto.nCmd = (byte)cmd;
        proto.nMailID = mailId;
        KgNetAgent.Instance.Send(proto);
    }
}
