namespace Networking
{
    /// <summary>
    /// A look the local player's auto cast skill shows, and for how long (frames).
    /// </summary>
    public class PLAYER_SYNCAUTOSKILLDATA : PLAYER_PROTOCOL_BASE
    {
        public ushort wStateGraphicsId;
        public ushort wTime;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            wStateGraphicsId = pd.UnpackUShort();
            wTime = pd.UnpackUShort();
        }
    }
}
