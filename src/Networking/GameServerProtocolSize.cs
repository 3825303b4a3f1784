/*
 * Maps protocol numbers to sizes loaded from split text lines, with lookups that report missing
 * entries.
 */
using System.Collections.Generic;

namespace Networking
{
    public static class GameServerProtocolSize
    {
        private static readonly Dictionary<int, int> Size = new Dictionary<int, int>();

        public static bool Load(List<string[]> lines)
        {
            for (int i = 0; i < lines.Count; i++)
            {
                var line = lines[i];
                // Field 0 is the protocol, field 1 the size; a repeated protocol overwrites the
                // earlier size, and non-numeric text throws.
                Size[int.Parse(line[0])] = int.Parse(line[1]);
            }
            return true;
        }

        public static bool GetSize(int proto, out int size)
        {
            // Unknown protocols return false and set size to 0.
            return Size.TryGetValue(proto, out size);
        }
    }
}
