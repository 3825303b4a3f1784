namespace Networking
{
    /// <summary>
    /// The local player repairs an item.
    /// </summary>
    public class ITEM_REPAIR : KgProtocol
    {
        public uint dwItemId;
        public emKEREPAIRTYPE eRepairMode;

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.Pack(dwItemId);
            pe.Pack((byte)eRepairMode);
        }
    }
}
