using System;

namespace Networking
{
    /// <summary>
    /// Ride state of a player sent inside the sync messages: mode (emRIDEMODE), seat and the
    /// player who drives the mount.
    /// </summary>
    public struct RIDE_INFO
    {
        public byte byRideMode;
        public byte byRidePos;    // seat on a shared mount
        public uint dwDriverId;

        public void Decode(PacketDecoder pd)
        {
            byRideMode = pd.UnpackByte();
            byRidePos = pd.UnpackByte();
            dwDriverId = pd.UnpackUInt();
        }
    }
}
