using System;

namespace Networking
{
    /// <summary>
    /// The local player's make points and their maximum.
    /// </summary>
    public class PLAYER_MKP_SYNC_EX : KgProtocol
    {
        public uint dwMakePoint;
        public uint dwMakePointMax;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            dwMakePoint = pd.UnpackUInt();
            dwMakePointMax = pd.UnpackUInt();
        }
    }
}
