using System;

namespace Networking
{
    /// <summary>
    /// Experience of the local player: the total and the change, with the bonus percent applied.
    /// </summary>
    public class PLAYER_EXP_SYNC : KgProtocol
    {
        public long nExp;
        public int nTotleChangeExp;
        public int nEnhancePercent;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            nExp = pd.UnpackInt64();
            nTotleChangeExp = pd.UnpackInt();
            nEnhancePercent = pd.UnpackInt();
        }
    }
}
