namespace Networking
{
    /// <summary>
    /// The gem answer 2 (s2c_gem): the shop price of one gem of the kind a quick upgrade lacks
    /// (genre, detail, particular), asked for with QuickUpgradePrice.
    /// </summary>
    public class GemQuickUpgradePrice : GemResponse
    {
        public int nGenre;
        public int nDetail;
        public int nParticular;
        public int nPrice;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            nGenre = pd.UnpackInt();
            nDetail = pd.UnpackInt();
            nParticular = pd.UnpackInt();
            nPrice = pd.UnpackInt();
        }
    }
}
