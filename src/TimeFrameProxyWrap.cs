/*
 * Exposes the static members of TimeFrameProxy to Lua through LuaInterface. Register pairs each
 * Lua-visible name with a callback and passes the table to LuaScriptMgr.RegisterLib under
 * "TimeFrameProxy". Each callback reads its arguments from the Lua stack by position, starting at
 * 1, and forwards them to the matching static member. It then pushes any result and returns the
 * count of values left for Lua, 1 or 0.
 */
using LuaInterface;

public class TimeFrameProxyWrap {
	private static System.Type classType = typeof(TimeFrameProxy);

	public static void Register(System.IntPtr L) {
		// "New" is bound to the constructor wrapper, and "GetClassType" returns the Type cached in
		// classType rather than an instance.
		LuaMethod[] methods = new LuaMethod[] {
			new LuaMethod("GetState", GetState),
			new LuaMethod("GetTime", GetTime),
			new LuaMethod("GetStartServerTime", GetStartServerTime),
			new LuaMethod("SetStartServerTime", SetStartServerTime),
			new LuaMethod("GetMaxLevelLimit", GetMaxLevelLimit),
			new LuaMethod("OnReceive", OnReceive),
			new LuaMethod("GetAllDisplayTimeFrame", GetAllDisplayTimeFrame),
			new LuaMethod("New", _CreateTimeFrameProxy),
			new LuaMethod("GetClassType", GetClassType),
		};

		// The array is empty, so the Lua table exposes only the methods listed above.
		LuaField[] fields = new LuaField[] {
		};

		LuaScriptMgr.RegisterLib(L, "TimeFrameProxy", typeof(TimeFrameProxy), methods, fields, typeof(System.Object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateTimeFrameProxy(System.IntPtr L) {
		int count = LuaDLL.lua_gettop(L);

		// Only a call with no arguments builds an instance. Any other count raises a Lua error
		// through luaL_error.
		if (count == 0) {
			TimeFrameProxy obj = new TimeFrameProxy();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}

		LuaDLL.luaL_error(L, "invalid arguments to method: TimeFrameProxy.New");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(System.IntPtr L) {
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetState(System.IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		System.String arg0 = LuaScriptMgr.GetLuaString(L, 1);
		int o = TimeFrameProxy.GetState(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetTime(System.IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		System.String arg0 = LuaScriptMgr.GetLuaString(L, 1);
		int o = TimeFrameProxy.GetTime(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetStartServerTime(System.IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 0);
		System.Int32 o = TimeFrameProxy.GetStartServerTime();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetStartServerTime(System.IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Lua numbers arrive as double and the cast truncates toward zero, so 2.9 becomes 2.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		TimeFrameProxy.SetStartServerTime(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetMaxLevelLimit(System.IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 0);
		int o = TimeFrameProxy.GetMaxLevelLimit();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnReceive(System.IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 3);
		// The first argument is taken as a plain object, so its type is not checked here.
		object arg0 = LuaScriptMgr.GetVarObject(L, 1);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
		int arg2 = (int)LuaScriptMgr.GetNumber(L, 3);
		TimeFrameProxy.OnReceive(arg0, arg1, arg2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetAllDisplayTimeFrame(System.IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 0);
		System.Collections.Generic.List<ActTimeFrameDisplayData> o = TimeFrameProxy.GetAllDisplayTimeFrame();
		// The list goes through PushObject, the call New uses, rather than Push.
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}
}
