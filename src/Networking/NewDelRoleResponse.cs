namespace Networking
{
    /// <summary>
    /// The gateway's answer to creating or deleting a role (B2C_CREATE_OR_DELETE_ROLE_RESULT): a
    /// success byte, then the CreateRoleFailReason when it failed.
    /// </summary>
    public class NewDelRoleResponse : KgProtocol
    {
        public byte bSucceeded;
        public byte cFailReason;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            bSucceeded = pd.UnpackByte();
            cFailReason = pd.UnpackByte();
        }
    }
}
