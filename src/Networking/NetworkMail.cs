/*
 * Mail messages. MAIL_CS_HEADER writes or reads a one-byte nCmd after the base header, and every
 * mail message class derives from it, so nCmd always comes before a message's own fields. Server
 * replies decode into lists of MAIL_PROTO_INFO headers, a full mail with items and text, or a send
 * result. Client classes encode a mail id or a new mail. MAIL_PROTO_INFO is not a protocol itself:
 * the fetch-info reply calls its Decode once per entry.
 */
using Engine;

using System.Runtime.InteropServices;
using Engine.Network;

namespace Networking
{
    public class MAIL_CS_HEADER : VariableLengthKgProtocol
    {
        //消息内容
        public byte nCmd;

        /// <summary>
        /// Subclasses call this before packing their own fields, which places nCmd ahead of them.
        /// </summary>
        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.Pack(nCmd);
            return;
        }

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            nCmd = pd.UnpackByte();
        }
    }

    public class MAIL_S2C_MAILLOADOK : MAIL_CS_HEADER
    {
        public byte byShowMsg;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            byShowMsg = pd.UnpackByte();
        }
    }

    public class MAIL_PROTO_INFO
    {
        //邮件ID
        public int nMailID;
        public byte nType;
        public byte nState;
        //发送人
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string szSender;
        //接受人
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string szReceiver;
        //邮件标题
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string szCaption;
        //发送时间
        public int nSendTime;
        //等级
        public int nLevel;
        //门派ID
        public byte byFaction;
        public byte byTitle;
        public byte byIsItem;

        /// <summary>
        /// Writes nothing; only Decode fills this type.
        /// </summary>
        public void Encode(PacketEncoder pe)
        {
            return;
        }

        /// <summary>
        /// Reads one mail header in fixed order. Sender, receiver and caption are each read with
        /// size 32.
        /// </summary>
        public void Decode(PacketDecoder pd)
        {
            nMailID = pd.UnpackInt();
            nType = pd.UnpackByte();
            nState = pd.UnpackByte();
            szSender = pd.UnpackString(32, true);
            szReceiver = pd.UnpackString(32, true);
            szCaption = pd.UnpackString(32, true);
            nSendTime = pd.UnpackInt();
            nLevel = pd.UnpackInt();
            byFaction = pd.UnpackByte();
            byTitle = pd.UnpackByte();
            byIsItem = pd.UnpackByte();
        }
    }

    /// <summary>
    /// 获取邮件头信息
    /// </summary>
    public class MAIL_S2C_PROTO_FETCHINFO : MAIL_CS_HEADER
    {
        //当前时间
        public int nCurrentTime;
        public ushort wCount;
        public MAIL_PROTO_INFO[] arryMails;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            nCurrentTime = pd.UnpackInt();
            wCount = pd.UnpackUShort();
            // The array is sized from wCount before the loop. wCount = 0 gives an empty array, and
            // wCount = 3 decodes three consecutive headers from the same decoder.
            arryMails = new MAIL_PROTO_INFO[wCount];
            for (int i = 0; i < wCount; ++i)
            {
                arryMails[i] = new MAIL_PROTO_INFO();
                arryMails[i].Decode(pd);
            }
        }
    }

    public class MAIL_S2C_PROTO_MAILID : MAIL_CS_HEADER
    {
        //邮件ID
        public int nMailID;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            nMailID = pd.UnpackInt();
        }
    }

    public class MAIL_C2S_PROTO_MAILID : MAIL_CS_HEADER
    {
        //邮件ID
        public int nMailID;

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.Pack(nMailID);
        }
    }

    /// <summary>
    /// Inherits nCmd and nMailID, so this body starts after them with the picture id.
    /// </summary>
    public class MAIL_S2C_PROTO_FETCHMAIL : MAIL_S2C_PROTO_MAILID
    {
        public int nPictureID;
        public ushort wContentLen;
        public int nCurrencyType;
        public uint dwCurrencyCount;
        public byte nItemCount;
        public VIEWITEMINFO[] arryItem;
        public string szContent;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            nPictureID = pd.UnpackInt();
            // The content length is read here but used only at the end, after the item records, as
            // the size passed to UnpackString for szContent.
            wContentLen = pd.UnpackUShort();
            nCurrencyType = pd.UnpackInt();
            dwCurrencyCount = pd.UnpackUInt();
            nItemCount = pd.UnpackByte();
            // One VIEWITEMINFO per item, each decoded with DecodeFromEquip. nItemCount = 0 leaves
            // an empty array and goes straight to the text.
            arryItem = new VIEWITEMINFO[nItemCount];
            for (int i = 0; i < nItemCount; ++i)
            {
                arryItem[i] = new VIEWITEMINFO();
                arryItem[i].DecodeFromEquip(pd);
            }
            szContent = pd.UnpackString(wContentLen, true);
        }
    }

    public class KMAIL_C2S_PROTO_SENDMAIL : MAIL_CS_HEADER
    {
        /// <summary>
        /// These private fields are set only by the constructor, which sends one receiver with no
        /// items, picture or currency. Callers set the caption, receiver, content and wContentLen.
        /// </summary>
        ushort wReceiverCount;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string szCaption;
        int nPictureID;
        public ushort wContentLen;
        int nCurrencyType;
        uint dwCurrencyCount;
        byte nItemCount;
        public string szRecver;
        public string szContent;

        public KMAIL_C2S_PROTO_SENDMAIL()
        {
            wReceiverCount = 1;
            nItemCount = 0;
            nPictureID = 0;
            nCurrencyType = 0;
            dwCurrencyCount = 0;
        }

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.Pack(wReceiverCount);
            // Caption and receiver each take a fixed 32-width field, and the content follows them
            // as a C-style string. wContentLen is packed exactly as the caller set it.
            pe.PackFixedSizeString(szCaption, 32);
            pe.Pack(nPictureID);
            pe.Pack(wContentLen);
            pe.Pack(nCurrencyType);
            pe.Pack(dwCurrencyCount);
            pe.Pack(nItemCount);
            pe.PackFixedSizeString(szRecver, 32);
            pe.PackCStyleString(szContent, true);
        }
    }

    public class KMAIL_S2C_PROTO_SENDRESULT : MAIL_CS_HEADER
    {
        public byte nResult;
        public byte nResaon;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            // The result byte is read before the reason byte.
            nResult = pd.UnpackByte();
            nResaon = pd.UnpackByte();
        }
    }
}
