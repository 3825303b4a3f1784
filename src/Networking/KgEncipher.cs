namespace Networking
{
    /// <summary>
    /// The packet cipher of the gateway and game connections. After the security-key packet
    /// (ACCOUNT_BEGIN, sent in clear) the client's send key is NE_GETKEY(ClientKey) and its receive
    /// key NE_GETKEY(ServerKey); the server uses them the other way round. Every packet body (not
    /// the 2-byte length before it) is XORed with the four bytes of the current key (low byte
    /// first, repeating), and the key steps on once per packet. Encoding and decoding are the same
    /// operation, so both ends stay in step packet by packet.
    /// </summary>
    public static class KgEncipher
    {
        public static uint NE_GETKEY(uint seed)
        {
            return seed * 2654435761u + 0x9E3779B9u;
        }

        public static unsafe void KSG_EncodeBuf(ulong size, byte* buffer, ref uint key)
        {
            Cipher(size, buffer, ref key);
        }

        public static unsafe void KSG_DecodeBuf(ulong size, byte* buffer, ref uint key)
        {
            Cipher(size, buffer, ref key);
        }

        static unsafe void Cipher(ulong size, byte* buffer, ref uint key)
        {
            for (ulong i = 0; i < size; i++)
            {
                buffer[i] ^= (byte)(key >> (int)((i & 3) * 8));
            }
            key = key * 1103515245u + 12345u;
        }
    }
}
