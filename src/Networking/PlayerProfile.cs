namespace Networking
{
    /// <summary>
    /// Asks for the profile of a player by name (nSubProtocol 1).
    /// </summary>
    public class PlayerProfile : KgProtocol
    {
        public byte nSubProtocol;
        public string szName;

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.Pack(nSubProtocol);
            pe.PackFixedSizeString(szName ?? string.Empty, 32);
        }
    }
}
