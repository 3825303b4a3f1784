namespace Networking
{
    /// <summary>
    /// Regular sync of an NPC: life, move speed, and whether it changed level.
    /// </summary>
    public class NPC_NORMAL_SYNC : KgProtocol
    {
        public uint dwId;
        public long nCurrentMaxLife;
        public uint dwCurrentLifePerCent;
        public byte btCurrentRunSpeed;
        public byte bySyncLevel;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            dwId = pd.UnpackUInt();
            nCurrentMaxLife = pd.UnpackInt64();
            dwCurrentLifePerCent = pd.UnpackUInt();
            btCurrentRunSpeed = pd.UnpackByte();
            bySyncLevel = pd.UnpackByte();
        }
    }
}
