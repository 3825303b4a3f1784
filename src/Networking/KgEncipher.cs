namespace Networking
{
    /// <summary>
    /// The packet cipher of the game connection. After the security-key packet each side derives
    /// a send key and a receive key with NE_GETKEY; every packet body is then XORed with the four
    /// bytes of the current key (low byte first, repeating), and the key steps on once per packet.
    /// Encoding and decoding are the same operation, so both ends stay in step packet by packet.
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
