using System;

namespace Networking
{
    /// <summary>
    /// How many extra rooms the bag (nExtendCount 2) or the depot (3) now has.
    /// </summary>
    public class RoomSizeRest : KgProtocol
    {
        public int nExtendCount;
        public int nRoom;

        protected override void Decode(PacketDecoder pd)
        {
            base.Decode(pd);
            nExtendCount = pd.UnpackInt();
            nRoom = pd.UnpackInt();
        }
    }
}
