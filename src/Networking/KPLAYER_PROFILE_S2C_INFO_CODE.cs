namespace Networking
{
    /// <summary>
    /// A profile answer that carries only a code (KPLAYER_PROFILE_INFO_CODE).
    /// </summary>
    public class KPLAYER_PROFILE_S2C_INFO_CODE : SubVariableLengthKgProtocol
    {
        public int nErrorCode;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            nErrorCode = pd.UnpackInt();
        }
    }
}
