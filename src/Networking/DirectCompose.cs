namespace Networking
{
    /// <summary>
    /// Composes a gem (particular nTargetP, level nTargetL) from materials: the bag gems first,
    /// then the shop gems bought for it.
    /// </summary>
    public class DirectCompose : KgProtocol
    {
        public byte nTargetP;
        public byte nTargetL;
        public uint nBagMatCount;
        public uint nShopMatCount;
        public DirectComposeItem[] aryBagMat;

        public DirectCompose()
        {
            ProtocolType = (byte)ProtocolEnum.DirectCompose;
        }

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.Pack(nTargetP);
            pe.Pack(nTargetL);
            pe.Pack(nBagMatCount);
            pe.Pack(nShopMatCount);
            for (int i = 0; i < aryBagMat.Length; ++i)
            {
                pe.Pack(aryBagMat[i].nIdx);
                pe.Pack(aryBagMat[i].nCount);
                pe.Pack(aryBagMat[i].nPrice);
            }
        }
    }
}
