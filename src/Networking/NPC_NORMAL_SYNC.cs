namespace Networking
{
    /// <summary>
    /// Regular sync of an NPC: the short sync, then its life, move speed, and whether it changed level.
    /// </summary>
    public class NPC_NORMAL_SYNC : NPC_NORMAL_SYNC_MINI
    {
        public long nCurrentMaxLife;
        public uint dwCurrentLifePerCent;
        public byte btCurrentRunSpeed;
        public byte bySyncLevel;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            nCurrentMaxLife = pd.UnpackInt64();
            dwCurrentLifePerCent = pd.UnpackUInt();
            btCurrentRunSpeed = pd.UnpackByte();
            bySyncLevel = pd.UnpackByte();
        }
    }
}
