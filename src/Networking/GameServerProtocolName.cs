/*
 * Loads protocol IDs and names from tabular data, starting at row 3, and answers whether an ID is
 * defined.
 */
using System.Collections.Generic;

namespace Networking
{
    public static class GameServerProtocolName
    {
        static readonly Dictionary<int, string> mProtocolName = new Dictionary<int, string>();

        public static bool Load(byte[] data)
        {
            TabFileEx tabFile = new TabFileEx(data);
            for (var i = 3; i <= tabFile.rows; i++)
            {
                var num = tabFile.GetInteger(i, "ID", 0);
                var name = tabFile.GetString(i, "S2CProtocolName", "");
                // Add throws on a repeated ID, which aborts the load partway.
                mProtocolName.Add(num, name);
            }
            return true;
        }

        public static bool CheckDefineProtocol(int rID)
        {
            return mProtocolName.ContainsKey(rID);
        }
    }
}
