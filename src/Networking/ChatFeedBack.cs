using System.Text;

namespace Networking
{
    /// <summary>
    /// The server's echo of a private chat line the player sent (extend chat message, sub-protocol
    /// 35): the body PrivateChat carries, naming the player it went to with that player's title,
    /// faction, level and VIP level. The text, or the binary chat data when the text is empty, each
    /// come with a 2-byte length.
    /// </summary>
    public class ChatFeedBack : VariableLengthKgProtocol
    {
        public class ChatData
        {
            public byte bySubProtocol;
            public string szDstName;
            public byte byTitle;
            public byte byFaction;
            public int nLevel;
            public int nVipLevel;
            public string szChatContent;
            public byte[] data;
        }

        public ChatData mChatData = new ChatData();

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            mChatData = new ChatData();
            mChatData.bySubProtocol = pd.UnpackByte();
            mChatData.szDstName = pd.UnpackString(32, true);
            mChatData.byTitle = pd.UnpackByte();
            mChatData.byFaction = pd.UnpackByte();
            mChatData.nLevel = pd.UnpackInt();
            mChatData.nVipLevel = pd.UnpackInt();
            // An empty text or data has its length alone (the decoder reads no array of size 0).
            ushort textLength = pd.UnpackUShort();
            mChatData.szChatContent = textLength > 0 ? Encoding.UTF8.GetString(pd.UnpackByteArray(textLength)) : string.Empty;
            ushort dataLength = pd.UnpackUShort();
            mChatData.data = dataLength > 0 ? pd.UnpackByteArray(dataLength) : new byte[0];
        }
    }
}
