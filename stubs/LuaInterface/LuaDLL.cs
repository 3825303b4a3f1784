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
        public static void lua_settop(IntPtr L, int top) { S(L).SetTop(top); }
        public static double lua_tonumber(IntPtr L, int index) { return S(L).ToNumber(index); }
        public static bool lua_toboolean(IntPtr L, int index) { return S(L).ToBoolean(index); }
        public static string lua_tostring(IntPtr L, int index) { return S(L).ToString(index, false); }
        public static void lua_pushnil(IntPtr L) { S(L).PushNil(); }
        public static void lua_pushnumber(IntPtr L, double n) { S(L).PushNumber(n); }
        public static void lua_pushboolean(IntPtr L, bool b) { S(L).PushBoolean(b); }
        public static void lua_pushstring(IntPtr L, string s) { S(L).PushString(s); }

        // Lua's longjmp must not cross managed frames: the error leaves as an exception, and the
        // call gate of LuaScriptMgr raises it in Lua once the C# function has returned.
        public static int luaL_error(IntPtr L, string message) { throw new LuaException(message); }
    }
}
