/*
 * Binds LuaMessenger<int, int> to Lua as the library Messenger_int_int, so scripts can register
 * listeners for messages that carry two integers and broadcast such messages. AddListener accepts
 * a Lua function or a .NET Callback<int, int>. RemoveListener takes the same two leading strings.
 * Broadcast reads two numbers from the Lua stack and converts them to int before forwarding.
 */
using LuaInterface;

public class LuaMessenger_int_intWrap
{
	public static void Register(System.IntPtr L)
	{
        LuaMethod[] regs = new LuaMethod[]
        {
            new LuaMethod("AddListener", AddListener),
            new LuaMethod("RemoveListener", RemoveListener),
            new LuaMethod("Broadcast", Broadcast),
            new LuaMethod("New", _CreateLuaMessenger_int_int),
            new LuaMethod("GetClassType", GetClassType),
        };
        LuaScriptMgr.RegisterLib(L, "Messenger_int_int", regs);
    }

    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int _CreateLuaMessenger_int_int(System.IntPtr L)
    {
        // Bound to New, so a script calling Messenger_int_int.New receives this Lua error rather
        // than an object.
        LuaInterface.LuaDLL.luaL_error(L, "LuaMessenger<int,int> class does not have a constructor function");
		return 0;
	}
	
	static System.Type classType = typeof(LuaMessenger<int, int>);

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
		Callback<int, int> arg2 = null;
		LuaTypes funcType = LuaDLL.lua_type(L, 3);

        if (funcType != LuaTypes.LUA_TFUNCTION)
        {
            arg2 = (Callback<int, int>)LuaScriptMgr.GetNetObject(L, 3, typeof(Callback<int, int>));
        }
        else
        {
            LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 3);
            // Each firing pushes both ints in order, so the Lua function sees them as its first
            // and second parameters.
            arg2 = (int param0, int param1) =>
            {
                int error = func.BeginPCall();
				LuaScriptMgr.Push(L, param0);
LuaScriptMgr.Push(L, param1);
				// The 2 matches the two values pushed since BeginPCall, and EndPCall then finishes
				// the call begun with the same value.
				func.PCall(error, 2);
				func.EndPCall(error);
            };
        }
        
        LuaMessenger<int, int>.AddListener(arg0, arg1, arg2);
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int RemoveListener(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
        LuaMessenger<int, int>.RemoveListener(arg0, arg1);
		return 0;
	}
    
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Broadcast(System.IntPtr L)
	{
        int count = LuaDLL.lua_gettop(L);

        if (count == 3)
        {
            string arg0 = LuaScriptMgr.GetLuaString(L, 1);
            // Lua numbers arrive as doubles and the int cast drops any fraction, so passing 7.9
            // delivers 7.
            int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
int arg2 = (int)LuaScriptMgr.GetNumber(L, 3);
            LuaMessenger<int, int>.Broadcast(arg0, arg1, arg2);
            return 0;
        }
        else if (count == 4)
        {
            // Four arguments: the same two integers plus a MessengerMode at position 4.
            string arg0 = LuaScriptMgr.GetLuaString(L, 1);
            int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
int arg2 = (int)LuaScriptMgr.GetNumber(L, 3);
            MessengerMode arg3 = (MessengerMode)LuaScriptMgr.GetNetObject(L, 4, typeof(MessengerMode));
            LuaMessenger<int, int>.Broadcast(arg0, arg1, arg2, arg3);
            return 0;
        }
        else
        {
            // Reached for any count other than 3 or 4, including a call with no arguments.
            LuaDLL.luaL_error(L, "invalid arguments to method: LuaMessenger<int,int>.Broadcast");
            return 0;
        }       
	}
}
