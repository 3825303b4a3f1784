using System;

namespace Networking
{
    /// <summary>
    /// The local player's make points.
    /// </summary>
    public class PLAYER_MKP_SYNC : KgProtocol
    {
        public uint dwValue;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            dwValue = pd.UnpackUInt();
        }
    }
}
