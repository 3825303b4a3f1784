/*
 * Exposes WuHuiGuProxy to Lua under the name "WuHuiGuProxy" with one forwarding callback, a
 * constructor that takes no arguments, and GetClassType; no fields are registered.
 */
using System;
using UnityEngine;
using LuaInterface;

public class WuHuiGuProxyWrap
{
	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("GetScoreResponse", GetScoreResponse),
			new LuaMethod("New", _CreateWuHuiGuProxy),
			new LuaMethod("GetClassType", GetClassType),
		};

		LuaField[] fields = new LuaField[]
		{
		};

		LuaScriptMgr.RegisterLib(L, "WuHuiGuProxy", typeof(WuHuiGuProxy), regs, fields, typeof(System.Object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateWuHuiGuProxy(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		if (count == 0)
		{
			WuHuiGuProxy obj = new WuHuiGuProxy();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: WuHuiGuProxy.New");
			return 0;
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	/// <summary>
	/// Static call: slot 1 is the only argument, read as an untyped object and passed to
	/// WuHuiGuProxy.GetScoreResponse. Nothing is pushed, so Lua receives no results.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetScoreResponse(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		object arg0 = LuaScriptMgr.GetVarObject(L, 1);
		WuHuiGuProxy.GetScoreResponse(arg0);
		return 0;
	}

	static Type classType = typeof(WuHuiGuProxy);
}
