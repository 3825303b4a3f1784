/*
 * Exposes the static LuaMessenger class to Lua as a library table named Messenger, so scripts can
 * add, remove and broadcast parameterless listeners. Register must run against a Lua state before
 * scripts call these entries. Each entry reads its arguments from the Lua stack by position and
 * forwards them to LuaMessenger.
 */
using LuaInterface;

public class LuaMessengerWrap
{
    public static void Register(System.IntPtr L)
    {
        LuaMethod[] regs = new LuaMethod[]
        {
            new LuaMethod("AddListener", AddListener),
            new LuaMethod("RemoveListener", RemoveListener),
            new LuaMethod("Broadcast", Broadcast),
            new LuaMethod("New", _CreateLuaMessenger),
            new LuaMethod("GetClassType", GetClassType),
        };

        // Installs the five functions above under the global library name, so a script writes
        // Messenger.AddListener and the like.
        LuaScriptMgr.RegisterLib(L, "Messenger", regs);
    }
    
    /// <summary>
    /// Mapped to New so that a script trying to construct a messenger gets a Lua error instead of
    /// an object.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int _CreateLuaMessenger(System.IntPtr L)
	{
        LuaInterface.LuaDLL.luaL_error(L, "LuaMessenger class does not have a constructor function");
		return 0;
	}
	
	static System.Type classType = typeof(LuaMessenger);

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
		Callback arg2 = null;
		// Argument 3 may be a Lua function or a .NET Callback already held in Lua, and its Lua
		// type decides how it becomes a Callback.
		LuaTypes funcType = LuaDLL.lua_type(L, 3);

        if (funcType != LuaTypes.LUA_TFUNCTION)
        {
            arg2 = (Callback)LuaScriptMgr.GetNetObject(L, 3, typeof(Callback));
        }
        else
        {
            LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 3);
            // A Lua function is wrapped in a closure that calls it with no arguments whenever the
            // listener fires.
            arg2 = () =>
            {
                func.Call();
            };
        }
        
        LuaMessenger.AddListener(arg0, arg1, arg2);
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int RemoveListener(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
        LuaMessenger.RemoveListener(arg0, arg1);
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Broadcast(System.IntPtr L)
	{
        // The stack size selects the overload: 1 means just the message name and 2 adds a
        // MessengerMode; any other count raises a Lua error.
        int count = LuaDLL.lua_gettop(L);

        if (count == 1)
        {
            string arg0 = LuaScriptMgr.GetLuaString(L, 1);
            LuaMessenger.Broadcast(arg0);
            return 0;
        }
        else if (count == 2)
        {
            string arg0 = LuaScriptMgr.GetLuaString(L, 1);
            MessengerMode arg1 = (MessengerMode)LuaScriptMgr.GetNetObject(L, 2, typeof(MessengerMode));
            LuaMessenger.Broadcast(arg0, arg1);
            return 0;
        }
        else
        {
            LuaDLL.luaL_error(L, "invalid arguments to method: LuaMessenger.Broadcast");
            return 0;
        }       
	}
}
