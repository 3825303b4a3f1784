using System.Text;

namespace Networking
{
    /// <summary>
    /// A chat line of a channel (ChatManager.ChatChannel) from the server, inside the extend chat
    /// message: the sender, its level, title, faction and VIP level, then the text, or binary
    /// chat data (links, a family position byte first) when the text is empty. Text and data
    /// each come with a 2-byte length.
    /// </summary>
    public class SCHAT_CHANNELCHAT_SYNC : KgProtocol
    {
        public byte channelType;
        public string someone;
        public int nLevel;
        public byte byTitle;
        public byte byFaction;
        public int nVipLevel;
        public uint packageID;
        public string msg;
        public byte[] data;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            channelType = pd.UnpackByte();
            someone = pd.UnpackString(32, true);
            nLevel = pd.UnpackInt();
            byTitle = pd.UnpackByte();
            byFaction = pd.UnpackByte();
            nVipLevel = pd.UnpackInt();
            packageID = pd.UnpackUInt();
            // An empty text or data has its length alone (the decoder reads no array of size 0).
            ushort textLength = pd.UnpackUShort();
            msg = textLength > 0 ? Encoding.UTF8.GetString(pd.UnpackByteArray(textLength)) : string.Empty;
            ushort dataLength = pd.UnpackUShort();
            data = dataLength > 0 ? pd.UnpackByteArray(dataLength) : new byte[0];
        }
    }
}
