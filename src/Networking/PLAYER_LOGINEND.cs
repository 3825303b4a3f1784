namespace Networking
{
    /// <summary>
    /// Entering the world is done; byExchangeServer tells the player was moved to another server.
    /// </summary>
    public class PLAYER_LOGINEND : KgProtocol
    {
        public byte byExchangeServer;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            byExchangeServer = pd.UnpackByte();
        }
    }
}
