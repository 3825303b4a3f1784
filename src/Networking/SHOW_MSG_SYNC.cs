namespace Networking
{
    /// <summary>
    /// A notice the server shows the player (s2c_msgshow): its kind (wMsgID, an enumMSG_ID) and
    /// its parameter bytes, laid out as the kind needs.
    /// </summary>
    public class SHOW_MSG_SYNC : KgProtocol
    {
        public ushort wMsgID;
        public byte[] byParam;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            wMsgID = pd.UnpackUShort();
            ushort length = pd.UnpackUShort();
            byParam = pd.UnpackByteArray(length);
        }
    }
}
