using Networking;

namespace Relations
{
    /// <summary>
    /// Head of the player-relation protocols: the variable-length head, then the 1-byte relation
    /// sub-protocol (KERELATION_C2S_PROTOTYPE to the server, KERELATION_S2C_PROTOTYPE from it).
    /// </summary>
    public class KRELATION_CS_HEADER : VariableLengthKgProtocol
    {
        public byte byProtocol;

        public override int GetHeadSize()
        {
            return base.GetHeadSize() + sizeof(byte);
        }

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.Pack(byProtocol);
        }

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            byProtocol = pd.UnpackByte();
        }
    }
}
