namespace Networking
{
    /// <summary>
    /// Head of the player extend protocols: the variable-length head, then the 2-byte player
    /// sub-protocol (KE_PLAYER_PROTOCOL).
    /// </summary>
    public class PLAYER_PROTOCOL_BASE : VariableLengthKgProtocol
    {
        public ushort wProtocol;

        public override int GetHeadSize()
        {
            return base.GetHeadSize() + sizeof(ushort);
        }

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.Pack(wProtocol);
        }

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            wProtocol = pd.UnpackUShort();
        }
    }
}
