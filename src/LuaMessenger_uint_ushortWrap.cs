/*
 * Binds LuaMessenger<uint, ushort> to Lua as the library Messenger_uint_ushort, for messages
 * carrying a uint followed by a ushort. Register installs five entries. AddListener adapts either
 * a Lua function or a .NET Callback<uint, ushort>. Broadcast chooses between the plain and
 * MessengerMode overloads by how many arguments the script passed.
 */
using LuaInterface;

public class LuaMessenger_uint_ushortWrap
{
	public static void Register(System.IntPtr L)
	{
        LuaMethod[] regs = new LuaMethod[]
        {
            new LuaMethod("AddListener", AddListener),
            new LuaMethod("RemoveListener", RemoveListener),
            new LuaMethod("Broadcast", Broadcast),
            new LuaMethod("New", _CreateLuaMessenger_uint_ushort),
            new LuaMethod("GetClassType", GetClassType),
        };
        // Scripts reach these functions through the Messenger_uint_ushort table created here.
        LuaScriptMgr.RegisterLib(L, "Messenger_uint_ushort", regs);
    }

    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int _CreateLuaMessenger_uint_ushort(System.IntPtr L)
    {
        // Scripts cannot construct this type; New exists only to report that with a Lua error.
        LuaInterface.LuaDLL.luaL_error(L, "LuaMessenger<uint,ushort> class does not have a constructor function");
		return 0;
	}
	
	static System.Type classType = typeof(LuaMessenger<uint, ushort>);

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
		Callback<uint, ushort> arg2 = null;
		// lua_type reports the Lua type at position 3, which chooses between wrapping a Lua
		// function and converting a .NET delegate.
		LuaTypes funcType = LuaDLL.lua_type(L, 3);

        if (funcType != LuaTypes.LUA_TFUNCTION)
        {
            arg2 = (Callback<uint, ushort>)LuaScriptMgr.GetNetObject(L, 3, typeof(Callback<uint, ushort>));
        }
        else
        {
            LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 3);
            // Each call pushes the uint and then the ushort, then runs the function through PCall
            // with an argument count of 2.
            arg2 = (uint param0, ushort param1) =>
            {
                int error = func.BeginPCall();
				LuaScriptMgr.Push(L, param0);
LuaScriptMgr.Push(L, param1);
				func.PCall(error, 2);
				func.EndPCall(error);
            };
        }
        
        LuaMessenger<uint, ushort>.AddListener(arg0, arg1, arg2);
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int RemoveListener(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
        LuaMessenger<uint, ushort>.RemoveListener(arg0, arg1);
		return 0;
	}
    
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Broadcast(System.IntPtr L)
	{
        int count = LuaDLL.lua_gettop(L);

        if (count == 3)
        {
            string arg0 = LuaScriptMgr.GetLuaString(L, 1);
            // Both numbers come from Lua as doubles and are cast, so 5.0 and 9.8 reach Broadcast
            // as 5 and 9.
            uint arg1 = (uint)LuaScriptMgr.GetNumber(L, 2);
ushort arg2 = (ushort)LuaScriptMgr.GetNumber(L, 3);
            LuaMessenger<uint, ushort>.Broadcast(arg0, arg1, arg2);
            return 0;
        }
        else if (count == 4)
        {
            // The four-argument form repeats these reads and adds a MessengerMode from position 4.
            string arg0 = LuaScriptMgr.GetLuaString(L, 1);
            uint arg1 = (uint)LuaScriptMgr.GetNumber(L, 2);
ushort arg2 = (ushort)LuaScriptMgr.GetNumber(L, 3);
            MessengerMode arg3 = (MessengerMode)LuaScriptMgr.GetNetObject(L, 4, typeof(MessengerMode));
            LuaMessenger<uint, ushort>.Broadcast(arg0, arg1, arg2, arg3);
            return 0;
        }
        else
        {
            // Raised for any argument count other than 3 or 4.
            LuaDLL.luaL_error(L, "invalid arguments to method: LuaMessenger<uint,ushort>.Broadcast");
            return 0;
        }       
	}
}
