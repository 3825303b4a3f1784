namespace Networking
{
    /// <summary>
    /// Potential points put on strength, dexterity, vitality and energy: asked by the client,
    /// confirmed by the server.
    /// </summary>
    public class PLAYER_POTENTIAL_ASSIGN : KgProtocol
    {
        public short nStrengthAssign;
        public short nDexterityAssign;
        public short nVitalityAssign;
        public short nEnergyAssign;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            nStrengthAssign = pd.UnpackShort();
            nDexterityAssign = pd.UnpackShort();
            nVitalityAssign = pd.UnpackShort();
            nEnergyAssign = pd.UnpackShort();
        }

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.Pack(nStrengthAssign);
            pe.Pack(nDexterityAssign);
            pe.Pack(nVitalityAssign);
            pe.Pack(nEnergyAssign);
        }
    }
}
