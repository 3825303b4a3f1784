namespace Networking
{
    /// <summary>
    /// The role choice's "enter the game with this role" request to the gateway: the role's name,
    /// 32 bytes fixed like NEW_PLAYER_COMMAND's (33), whose next id it takes.
    /// </summary>
    public class tagDBSelPlayer : KgProtocol
    {
        public string szRoleName;

        public tagDBSelPlayer()
        {
            base.ProtocolType = 34;
            szRoleName = "";
        }

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.PackFixedSizeString(szRoleName, 32);
        }
    }
}
