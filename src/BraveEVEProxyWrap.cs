/*
 * Exposes BraveEVEProxy to Lua as a library named "BraveEVEProxy". Register builds a table of
 * callbacks. Each callback reads its arguments off the Lua stack, calls the matching static method
 * or constructor, and returns how many results it pushed.
 */
using System;
using LuaInterface;

public class BraveEVEProxyWrap
{
	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("s2cEVERankInfo", s2cEVERankInfo),
			new LuaMethod("YongZheComboKill", YongZheComboKill),
			new LuaMethod("New", _CreateBraveEVEProxy),
			new LuaMethod("GetClassType", GetClassType),
		};

		LuaField[] fields = new LuaField[0];

		LuaScriptMgr.RegisterLib(L, "BraveEVEProxy", typeof(BraveEVEProxy), regs, fields, typeof(object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateBraveEVEProxy(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		// Only a call with zero arguments constructs an object. Any argument raises a Lua error
		// instead.
		if (count == 0)
		{
			BraveEVEProxy obj = new BraveEVEProxy();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: BraveEVEProxy.New");
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	static Type classType = typeof(BraveEVEProxy);
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int s2cEVERankInfo(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The single argument is taken as an untyped object and handed on unchanged. Returning 0
		// tells Lua that nothing was pushed.
		object arg0 = (object)LuaScriptMgr.GetVarObject(L, 1);
		BraveEVEProxy.s2cEVERankInfo(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int YongZheComboKill(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		object arg0 = (object)LuaScriptMgr.GetVarObject(L, 1);
		BraveEVEProxy.YongZheComboKill(arg0);
		return 0;
	}
}
