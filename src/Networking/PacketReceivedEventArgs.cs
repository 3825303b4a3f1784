/*
 * Carries one frame's payload; PacketData may be longer than PacketSize, and only the first
 * PacketSize bytes belong to the packet.
 */
using System;

namespace Networking
{
    class PacketReceivedEventArgs : EventArgs
    {
        public UInt16 PacketSize;
        public byte[] PacketData;
    }
}
