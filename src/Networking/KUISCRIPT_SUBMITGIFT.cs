namespace Networking
{
    /// <summary>
    /// The items the local player hands in through a script window; byOption 0 hands in none.
    /// </summary>
    public class KUISCRIPT_SUBMITGIFT : KgProtocol
    {
        public byte byOption;
        public byte byCount;
        public KITEM[] asItem;

        public KUISCRIPT_SUBMITGIFT()
        {
            ProtocolType = (byte)ProtocolEnum.UiScriptSubmitGift;
        }

        protected override void Encode(PacketEncoder pe)
        {
            base.Encode(pe);
            pe.Pack(byOption);
            pe.Pack(byCount);
            for (int i = 0; i < byCount; ++i)
            {
                pe.Pack(asItem[i].byX);
                pe.Pack(asItem[i].byY);
                pe.Pack(asItem[i].dwId);
            }
        }
    }
}
