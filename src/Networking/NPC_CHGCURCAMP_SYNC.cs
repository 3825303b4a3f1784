namespace Networking
{
    /// <summary>
    /// The camp of an NPC changed.
    /// </summary>
    public class NPC_CHGCURCAMP_SYNC : KgProtocol
    {
        public uint ID;
        public byte Camp;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            ID = pd.UnpackUInt();
            Camp = pd.UnpackByte();
        }
    }
}
