namespace Networking
{
    /// <summary>
    /// Uses an item of a bag cell some times, on an NPC (its id, 0 for none).
    /// </summary>
    public class UseItem : KgProtocol
    {
        public byte byRoom;
        public byte byX;
        public byte byY;
        public byte byUseCnt;
        public uint dwTargetNpcID;

        public UseItem()
        {
            ProtocolType = (byte)ProtocolEnum.UseItem;
        }

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.Pack(byRoom);
            pe.Pack(byX);
            pe.Pack(byY);
            pe.Pack(byUseCnt);
            pe.Pack(dwTargetNpcID);
        }
    }
}
