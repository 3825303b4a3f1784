namespace Networking
{
    /// <summary>
    /// Asks what composing the gem of an equipment slot in one go costs.
    /// </summary>
    public class QuickUpgradePrice : KgProtocol
    {
        public int EquipPos;
        public int SlotIndex;

        public QuickUpgradePrice()
        {
            ProtocolType = (byte)ProtocolEnum.QuickUpgradePrice;
        }

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.Pack(EquipPos);
            pe.Pack(SlotIndex);
        }
    }
}
