using System.Text;

namespace Networking
{
    /// <summary>
    /// A private chat line, or a world ad with the same body. Sent, it goes to the player named;
    /// received inside the extend chat message (sub-protocol 32 private, 34 ad), it comes from
    /// the player named with that player's title, faction, level and VIP level. The text, or the
    /// binary chat data when the text is empty, each come with a 2-byte length.
    /// </summary>
    public class PrivateChat : VariableLengthKgProtocol
    {
        public class ChatData
        {
            // The message code it is sent with.
            public int ProtocolType = (int)ProtocolEnum.PrivateChat;
            public byte bySubProtocol;
            public string someone;
            public byte byTitle;
            public byte byFuction;
            public int nLevel;
            public int nVipLevel;
            public string chatConent;
            public byte[] data;
        }

        public ChatData mChatData = new ChatData();

        public void Init(string someone, string content)
        {
            mChatData = new ChatData();
            mChatData.someone = someone;
            mChatData.chatConent = content;
        }

        public void Init(string someone, byte[] data)
        {
            mChatData = new ChatData();
            mChatData.someone = someone;
            mChatData.chatConent = string.Empty;
            mChatData.data = data;
        }

        protected override void Encode(PacketEncoder pe)
        {
            ProtocolType = (byte)mChatData.ProtocolType;
            base.Encode(pe);
            pe.PackFixedSizeString(mChatData.someone ?? string.Empty, 32);
            byte[] text = Encoding.UTF8.GetBytes(mChatData.chatConent ?? string.Empty);
            pe.Pack((ushort)text.Length);
            if (text.Length > 0)
            {
                pe.Pack(text);
            }
            int dataLength = mChatData.data != null ? mChatData.data.Length : 0;
            pe.Pack((ushort)dataLength);
            if (dataLength > 0)
            {
                pe.Pack(mChatData.data);
            }
        }

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            mChatData = new ChatData();
            mChatData.bySubProtocol = pd.UnpackByte();
            mChatData.someone = pd.UnpackString(32, true);
            mChatData.byTitle = pd.UnpackByte();
            mChatData.byFuction = pd.UnpackByte();
            mChatData.nLevel = pd.UnpackInt();
            mChatData.nVipLevel = pd.UnpackInt();
            // An empty text or data has its length alone (the decoder reads no array of size 0).
            ushort textLength = pd.UnpackUShort();
            mChatData.chatConent = textLength > 0 ? Encoding.UTF8.GetString(pd.UnpackByteArray(textLength)) : string.Empty;
            ushort dataLength = pd.UnpackUShort();
            mChatData.data = dataLength > 0 ? pd.UnpackByteArray(dataLength) : new byte[0];
        }
    }
}
