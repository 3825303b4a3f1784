// Stands in for the ulua runtime's LuaUtil: where the script files that run in KeraLua's Lua 5.4 are read from.
using UnityEngine;

namespace LuaInterface
{
    public static class LuaUtil
    {
        public static bool usePersistentPath;
        public static string inPakPath { get { return usePersistentPath ? Application.persistentDataPath : Application.streamingAssetsPath; } }
    }
}
