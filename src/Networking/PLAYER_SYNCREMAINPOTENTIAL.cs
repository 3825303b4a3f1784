namespace Networking
{
    /// <summary>
    /// Potential points the local player has left to put.
    /// </summary>
    public class PLAYER_SYNCREMAINPOTENTIAL : PLAYER_PROTOCOL_BASE
    {
        public ushort wRemainPotential;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            wRemainPotential = pd.UnpackUShort();
        }
    }
}
