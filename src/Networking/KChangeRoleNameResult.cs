namespace Networking
{
    /// <summary>
    /// The answer to a rename (s2c_changerolename_result): the result (0 done, else a
    /// CreateRoleFailReason) and the role's name after it.
    /// </summary>
    public class KChangeRoleNameResult : KgProtocol
    {
        public byte byResult;
        public string szName;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            byResult = pd.UnpackByte();
            szName = pd.UnpackString(32);
        }
    }
}
