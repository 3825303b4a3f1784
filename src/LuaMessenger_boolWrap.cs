/*
 * Exposes LuaMessenger<bool> to Lua as the library Messenger_bool, with the same entries as the
 * parameterless Messenger library but carrying one boolean per message. Scripts may register
 * either a Lua function or a .NET Callback<bool> as a listener. Lua functions are wrapped so that
 * each broadcast value is pushed onto the Lua stack and the function is run through BeginPCall,
 * PCall and EndPCall.
 */
using LuaInterface;

public class LuaMessenger_boolWrap
{
	public static void Register(System.IntPtr L)
	{
        LuaMethod[] regs = new LuaMethod[]
        {
            new LuaMethod("AddListener", AddListener),
            new LuaMethod("RemoveListener", RemoveListener),
            new LuaMethod("Broadcast", Broadcast),
            new LuaMethod("New", _CreateLuaMessenger_bool),
            new LuaMethod("GetClassType", GetClassType),
        };
        // Registered under Messenger_bool, separate from the other messenger libraries, so each
        // generic instantiation has its own table.
        LuaScriptMgr.RegisterLib(L, "Messenger_bool", regs);
    }

    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int _CreateLuaMessenger_bool(System.IntPtr L)
    {
        LuaInterface.LuaDLL.luaL_error(L, "LuaMessenger<bool> class does not have a constructor function");
		return 0;
	}
	
	/// <summary>
	/// Holds the closed generic type LuaMessenger&lt;bool&gt;, which GetClassType pushes as its
	/// single result.
	/// </summary>
	static System.Type classType = typeof(LuaMessenger<bool>);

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
		Callback<bool> arg2 = null;
		LuaTypes funcType = LuaDLL.lua_type(L, 3);

        if (funcType != LuaTypes.LUA_TFUNCTION)
        {
            arg2 = (Callback<bool>)LuaScriptMgr.GetNetObject(L, 3, typeof(Callback<bool>));
        }
        else
        {
            LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 3);
            // The closure captures L from this AddListener call, so it pushes into that Lua state
            // when it later fires.
            arg2 = (bool param0) =>
            {
                int error = func.BeginPCall();
				LuaScriptMgr.Push(L, param0);
				// The 1 is the number of values pushed after BeginPCall, here the single bool.
				func.PCall(error, 1);
				func.EndPCall(error);
            };
        }
        
        LuaMessenger<bool>.AddListener(arg0, arg1, arg2);
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int RemoveListener(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
        LuaMessenger<bool>.RemoveListener(arg0, arg1);
		return 0;
	}
    
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Broadcast(System.IntPtr L)
	{
        // Two arguments mean name plus bool, and three add a MessengerMode in position 3; other
        // counts raise a Lua error.
        int count = LuaDLL.lua_gettop(L);

        if (count == 2)
        {
            string arg0 = LuaScriptMgr.GetLuaString(L, 1);
            bool arg1 = LuaScriptMgr.GetBoolean(L, 2);
            LuaMessenger<bool>.Broadcast(arg0, arg1);
            return 0;
        }
        else if (count == 3)
        {
            string arg0 = LuaScriptMgr.GetLuaString(L, 1);
            bool arg1 = LuaScriptMgr.GetBoolean(L, 2);
            MessengerMode arg2 = (MessengerMode)LuaScriptMgr.GetNetObject(L, 3, typeof(MessengerMode));
            LuaMessenger<bool>.Broadcast(arg0, arg1, arg2);
            return 0;
        }
        else
        {
            LuaDLL.luaL_error(L, "invalid arguments to method: LuaMessenger<bool>.Broadcast");
            return 0;
        }       
	}
}
