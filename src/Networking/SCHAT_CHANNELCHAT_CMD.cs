using System.Text;

namespace Networking
{
    /// <summary>
    /// A chat line the local player says in a channel (ChatManager.ChatChannel): the text, or
    /// binary chat data when the text is empty, each with a 2-byte length.
    /// </summary>
    public class SCHAT_CHANNELCHAT_CMD : VariableLengthKgProtocol
    {
        public byte subProtocol;
        public byte channelType;
        public string msg;
        public byte[] data;

        public SCHAT_CHANNELCHAT_CMD()
        {
            ProtocolType = (byte)ProtocolEnum.ChannelChat;
        }

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.Pack(subProtocol);
            pe.Pack(channelType);
            byte[] text = Encoding.UTF8.GetBytes(msg ?? string.Empty);
            pe.Pack((ushort)text.Length);
            if (text.Length > 0)
            {
                pe.Pack(text);
            }
            int dataLength = data != null ? data.Length : 0;
            pe.Pack((ushort)dataLength);
            if (dataLength > 0)
            {
                pe.Pack(data);
            }
        }
    }
}
