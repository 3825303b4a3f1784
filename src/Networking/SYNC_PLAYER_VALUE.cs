using System;

namespace Networking
{
    /// <summary>
    /// A value of the local player that changed: which one (emSYNC_PLAYER_VALUE) and its new value.
    /// </summary>
    public class SYNC_PLAYER_VALUE : KgProtocol
    {
        public byte byChildType;    // emSYNC_PLAYER_VALUE
        public uint dwValue;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            byChildType = pd.UnpackByte();
            dwValue = pd.UnpackUInt();
        }
    }
}
