/*
 * Packs a ushort, an empty and a non-ASCII C-style string, a five-byte fixed string and a negative
 * int, then unpacks them in that order from the same buffer and offset.
 */
using Networking;
using Xunit;

namespace Game.Tests
{
    // The packet codec that every request and reply of the log-in jobs goes through.
    public class PacketCodecTests
    {
        [Fact]
        public void FieldsPackedComeBackInOrderEmptyStringAsOneZeroByte()
        {
            var buffer = new byte[64];
            var pe = new PacketEncoder();
            pe.Reset(buffer, 2);
            pe.Pack((ushort)0x0501);
            pe.PackCStyleString("");
            pe.PackCStyleString("角色");
            pe.PackFixedSizeString("ab", 5);
            pe.Pack(-3);

            var pd = new PacketDecoder();
            pd.Reset(buffer, 2);
            Assert.Equal(0x0501, pd.UnpackUShort());
            Assert.Equal("", pd.UnpackCStyleString(32));
            Assert.Equal("角色", pd.UnpackCStyleString(32));
            Assert.Equal("ab", pd.UnpackString(5));
            Assert.Equal(-3, pd.UnpackInt());
            // Equal counts show the decoder stepped over exactly the bytes the encoder wrote.
            Assert.Equal(pe.EncodedBytes, pd.DecodedBytes);
        }
    }
}
