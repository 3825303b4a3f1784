// Stands in for the ulua runtime (LuaInterface); the Lua state itself is KeraLua's (real Lua 5.4).
using System;

namespace LuaInterface
{
    public enum LuaTypes
    {
        LUA_TNONE = -1, LUA_TNIL = 0, LUA_TBOOLEAN = 1, LUA_TLIGHTUSERDATA = 2, LUA_TNUMBER = 3,
        LUA_TSTRING = 4, LUA_TTABLE = 5, LUA_TFUNCTION = 6, LUA_TUSERDATA = 7, LUA_TTHREAD = 8,
    }

    public delegate int LuaCSFunction(IntPtr L);

    public struct LuaMethod
    {
        public string name;
        public LuaCSFunction func;
        public LuaMethod(string name, LuaCSFunction func) { this.name = name; this.func = func; }
    }

    public struct LuaField
    {
        public string name;
        public LuaCSFunction getter;
        public LuaCSFunction setter;
        public LuaField(string name, LuaCSFunction getter, LuaCSFunction setter) { this.name = name; this.getter = getter; this.setter = setter; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type) { }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum)]
    public class CustomLuaClassAttribute : Attribute { }

    // Raised by luaL_error inside a wrapped C# function; the call gate turns it into a Lua error.
    public class LuaException : Exception
    {
        public LuaException(string message) : base(message) { }
    }

    // A Lua error seen by C# (a chunk or a function run from C# failed).
    public class LuaScriptException : Exception
    {
        public LuaScriptException(string message) : base(message) { }
    }

}

// Bytes handed to Lua as a Lua string.
public class LuaStringBuffer
{
    public byte[] buffer;
    public LuaStringBuffer(byte[] buf) { buffer = buf; }
}
