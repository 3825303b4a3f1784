namespace Networking
{
    /// <summary>
    /// Whether using an item worked, and its cooldown type.
    /// </summary>
    public class UseItemResult : KgProtocol
    {
        public byte bResult;
        public int nCDType;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            bResult = pd.UnpackByte();
            nCDType = pd.UnpackInt();
        }
    }
}
