namespace Networking
{
    /// <summary>
    /// The gateway's answer to the account sign-in (B2C_ACCOUNT_VERIFY_RESULT): a result word
    /// whose third byte tags it (0x05) and whose low bytes hold the AccountLoginResult, then an
    /// int length and that many bytes of extra data (the user id, or the reason of a failure).
    /// </summary>
    public class AccountLoinResponse : KgProtocol
    {
        public int param;
        public byte[] extraData;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            param = pd.UnpackInt();
            int size = pd.UnpackInt();
            extraData = size > 0 ? pd.UnpackByteArray(size) : null;
        }
    }
}
