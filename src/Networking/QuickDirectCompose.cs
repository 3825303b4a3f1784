namespace Networking
{
    /// <summary>
    /// Buys the gems missing and composes the gem of an equipment slot in one go, at the price shown.
    /// </summary>
    public class QuickDirectCompose : KgProtocol
    {
        public int EquipPos;
        public int SlotIndex;
        public int NeedGemCount;
        public int GemPrice;

        public QuickDirectCompose()
        {
            ProtocolType = (byte)ProtocolEnum.QuickDirectCompose;
        }

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.Pack(EquipPos);
            pe.Pack(SlotIndex);
            pe.Pack(NeedGemCount);
            pe.Pack(GemPrice);
        }
    }
}
