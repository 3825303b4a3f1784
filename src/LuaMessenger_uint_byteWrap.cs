/*
 * Binds LuaMessenger<uint, byte> to Lua as the library Messenger_uint_byte, for messages carrying
 * a uint followed by a byte. AddListener turns a Lua function into a Callback<uint, byte> that
 * pushes both values in order. Broadcast reads the two numbers from positions 2 and 3 and casts
 * each to its C# type before dispatching to the matching overload.
 */
using LuaInterface;

public class LuaMessenger_uint_byteWrap
{
	public static void Register(System.IntPtr L)
	{
        LuaMethod[] regs = new LuaMethod[]
        {
            new LuaMethod("AddListener", AddListener),
            new LuaMethod("RemoveListener", RemoveListener),
            new LuaMethod("Broadcast", Broadcast),
            new LuaMethod("New", _CreateLuaMessenger_uint_byte),
            new LuaMethod("GetClassType", GetClassType),
        };
        LuaScriptMgr.RegisterLib(L, "Messenger_uint_byte", regs);
    }

    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int _CreateLuaMessenger_uint_byte(System.IntPtr L)
    {
        LuaInterface.LuaDLL.luaL_error(L, "LuaMessenger<uint,byte> class does not have a constructor function");
		return 0;
	}
	
	static System.Type classType = typeof(LuaMessenger<uint, byte>);

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int GetClassType(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}
	
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int AddListener(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		// Starts null and is assigned on exactly one of the two branches below.
		Callback<uint, byte> arg2 = null;
		LuaTypes funcType = LuaDLL.lua_type(L, 3);

        if (funcType != LuaTypes.LUA_TFUNCTION)
        {
            arg2 = (Callback<uint, byte>)LuaScriptMgr.GetNetObject(L, 3, typeof(Callback<uint, byte>));
        }
        else
        {
            LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 3);
            // The uint is pushed first and the byte second, so the Lua function receives them in
            // declaration order.
            arg2 = (uint param0, byte param1) =>
            {
                int error = func.BeginPCall();
				LuaScriptMgr.Push(L, param0);
LuaScriptMgr.Push(L, param1);
				// The argument count 2 matches the two pushes since BeginPCall.
				func.PCall(error, 2);
				func.EndPCall(error);
            };
        }
        
        LuaMessenger<uint, byte>.AddListener(arg0, arg1, arg2);
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int RemoveListener(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
        // Only the two leading strings are needed; no callback is passed for removal.
        LuaMessenger<uint, byte>.RemoveListener(arg0, arg1);
		return 0;
	}
    
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Broadcast(System.IntPtr L)
	{
        int count = LuaDLL.lua_gettop(L);

        if (count == 3)
        {
            string arg0 = LuaScriptMgr.GetLuaString(L, 1);
            uint arg1 = (uint)LuaScriptMgr.GetNumber(L, 2);
// The byte cast also drops any fraction from the Lua double, so 200.6 arrives as 200.
byte arg2 = (byte)LuaScriptMgr.GetNumber(L, 3);
            LuaMessenger<uint, byte>.Broadcast(arg0, arg1, arg2);
            return 0;
        }
        else if (count == 4)
        {
            // Four arguments: as above, plus a MessengerMode read from position 4.
            string arg0 = LuaScriptMgr.GetLuaString(L, 1);
            uint arg1 = (uint)LuaScriptMgr.GetNumber(L, 2);
byte arg2 = (byte)LuaScriptMgr.GetNumber(L, 3);
            MessengerMode arg3 = (MessengerMode)LuaScriptMgr.GetNetObject(L, 4, typeof(MessengerMode));
            LuaMessenger<uint, byte>.Broadcast(arg0, arg1, arg2, arg3);
            return 0;
        }
        else
        {
            // Any count other than 3 or 4 ends here with a Lua error.
            LuaDLL.luaL_error(L, "invalid arguments to method: LuaMessenger<uint,byte>.Broadcast");
            return 0;
        }       
	}
}
