namespace Networking
{
    /// <summary>
    /// The lock code of the player's account; the client hands it back to unlock.
    /// </summary>
    public class KPLAYER_LOCKCODE : KgProtocol
    {
        public uint dwLockCode;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            dwLockCode = pd.UnpackUInt();
        }

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.Pack(dwLockCode);
        }
    }
}
