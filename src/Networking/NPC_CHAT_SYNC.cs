namespace Networking
{
    /// <summary>
    /// A sentence an NPC says over its head.
    /// </summary>
    public class NPC_CHAT_SYNC : KgProtocol
    {
        public uint dwNpcId;
        public string szSentence;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            dwNpcId = pd.UnpackUInt();
            szSentence = pd.UnpackString(128, true);
        }
    }
}
