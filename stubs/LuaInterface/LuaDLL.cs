// Stands in for the ulua runtime's LuaDLL; hands each call on to KeraLua (real Lua 5.4).
using System;
using KeraLua;

namespace LuaInterface
{
    public static class LuaDLL
    {
        internal static Lua S(IntPtr L) { return Lua.FromIntPtr(L); }

        public static LuaTypes lua_type(IntPtr L, int index) { return (LuaTypes)(int)S(L).Type(index); }
        public static int lua_gettop(IntPtr L) { return S(L).GetTop(); }
        public static double lua_tonumber(IntPtr L, int index) { return S(L).ToNumber(index); }
        public static bool lua_toboolean(IntPtr L, int index) { return S(L).ToBoolean(index); }

        // Lua's longjmp must not cross managed frames: the error leaves as an exception, and the
        // call gate of LuaScriptMgr raises it in Lua once the C# function has returned.
        public static int luaL_error(IntPtr L, string message) { throw new LuaException(message); }
    }
}
