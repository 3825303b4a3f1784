/*
 * A RingBuffer of 8 takes 6 bytes, gives back 5, then takes 5 more that wrap past its end; reading
 * 6 returns 6 to 11 in order, empties it, and a further read throws.
 */
using System;
using Networking;
using Xunit;

namespace Game.Tests
{
    public class RingBufferTests
    {
        [Fact]
        public void BytesWrittenAcrossTheEndComeBackInOrder()
        {
            var ring = new RingBuffer(8);
            ring.Write(new byte[] { 1, 2, 3, 4, 5, 6 });
            ring.Read(new byte[5]);
            ring.Write(new byte[] { 7, 8, 9, 10, 11 });
            var dest = new byte[6];
            ring.Read(dest);
            Assert.Equal(new byte[] { 6, 7, 8, 9, 10, 11 }, dest);
            Assert.Equal(0, ring.ContentLength);
            Assert.Throws<ArgumentException>(() => ring.Read(new byte[1]));
        }
    }
}
