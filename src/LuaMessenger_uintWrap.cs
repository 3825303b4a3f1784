/*
 * Binds LuaMessenger<uint> to Lua as the library Messenger_uint, for messages carrying one
 * unsigned integer. Lua functions given to AddListener are wrapped so that each broadcast pushes
 * the uint and runs the function in protected mode. Broadcast converts the Lua number at position
 * 2 to uint before forwarding.
 */
using LuaInterface;

public class LuaMessenger_uintWrap
{
	public static void Register(System.IntPtr L)
	{
        LuaMethod[] regs = new LuaMethod[]
        {
            new LuaMethod("AddListener", AddListener),
            new LuaMethod("RemoveListener", RemoveListener),
            new LuaMethod("Broadcast", Broadcast),
            new LuaMethod("New", _CreateLuaMessenger_uint),
            new LuaMethod("GetClassType", GetClassType),
        };
        LuaScriptMgr.RegisterLib(L, "Messenger_uint", regs);
    }

    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int _CreateLuaMessenger_uint(System.IntPtr L)
    {
        // Registered as New; any attempt to construct from Lua raises this error.
        LuaInterface.LuaDLL.luaL_error(L, "LuaMessenger<uint> class does not have a constructor function");
		return 0;
	}
	
	/// <summary>
	/// Used only by GetClassType, which pushes it as its one return value.
	/// </summary>
	static System.Type classType = typeof(LuaMessenger<uint>);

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
		Callback<uint> arg2 = null;
		LuaTypes funcType = LuaDLL.lua_type(L, 3);

        if (funcType != LuaTypes.LUA_TFUNCTION)
        {
            // A value that is not a function must be a .NET Callback<uint> object, and
            // GetNetObject converts position 3 to that delegate type.
            arg2 = (Callback<uint>)LuaScriptMgr.GetNetObject(L, 3, typeof(Callback<uint>));
        }
        else
        {
            LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 3);
            arg2 = (uint param0) =>
            {
                int error = func.BeginPCall();
				// The uint is pushed before PCall, which is told that one argument was pushed.
				LuaScriptMgr.Push(L, param0);
				func.PCall(error, 1);
				func.EndPCall(error);
            };
        }
        
        // Whichever path was taken, the resulting delegate is registered under the two strings
        // from positions 1 and 2.
        LuaMessenger<uint>.AddListener(arg0, arg1, arg2);
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int RemoveListener(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
        LuaMessenger<uint>.RemoveListener(arg0, arg1);
		return 0;
	}
    
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Broadcast(System.IntPtr L)
	{
        int count = LuaDLL.lua_gettop(L);

        if (count == 2)
        {
            string arg0 = LuaScriptMgr.GetLuaString(L, 1);
            // The Lua number is a double, and the cast drops any fraction, so 12.5 arrives as 12.
            uint arg1 = (uint)LuaScriptMgr.GetNumber(L, 2);
            LuaMessenger<uint>.Broadcast(arg0, arg1);
            return 0;
        }
        else if (count == 3)
        {
            string arg0 = LuaScriptMgr.GetLuaString(L, 1);
            uint arg1 = (uint)LuaScriptMgr.GetNumber(L, 2);
            MessengerMode arg2 = (MessengerMode)LuaScriptMgr.GetNetObject(L, 3, typeof(MessengerMode));
            LuaMessenger<uint>.Broadcast(arg0, arg1, arg2);
            return 0;
        }
        else
        {
            // Raised for any argument count other than 2 or 3.
            LuaDLL.luaL_error(L, "invalid arguments to method: LuaMessenger<uint>.Broadcast");
            return 0;
        }       
	}
}
