/*
 * Exposes WorldBossProxy to Lua under the name "WorldBossProxy". Its five s2c callbacks call
 * static methods, so there is no self object. Slot 1 holds the single argument, which is read with
 * GetVarObject as an untyped object and passed straight through with nothing returned. No fields
 * are registered, and New builds an instance only when called with no arguments.
 */
using System;
using UnityEngine;
using LuaInterface;

public class WorldBossProxyWrap
{
	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("s2cGetBossState", s2cGetBossState),
			new LuaMethod("s2cGetSmallBossState", s2cGetSmallBossState),
			new LuaMethod("s2cGetHomeBossState", s2cGetHomeBossState),
			new LuaMethod("s2cGetHomeBossStateGlb", s2cGetHomeBossStateGlb),
			new LuaMethod("s2cGetRedTipsState", s2cGetRedTipsState),
			new LuaMethod("New", _CreateWorldBossProxy),
			new LuaMethod("GetClassType", GetClassType),
		};

		// The field table is empty, so the library exposes only the methods above.
		LuaField[] fields = new LuaField[]
		{
		};

		LuaScriptMgr.RegisterLib(L, "WorldBossProxy", typeof(WorldBossProxy), regs, fields, typeof(System.Object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateWorldBossProxy(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		if (count == 0)
		{
			WorldBossProxy obj = new WorldBossProxy();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: WorldBossProxy.New");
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
	/// The count of 1 covers only the argument, so Lua calls this with a dot, as in
	/// WorldBossProxy.s2cGetBossState(msg). A colon call would put the library table in slot 1 and
	/// pass two values instead of the one checked for. The four callbacks that follow use the same
	/// layout.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int s2cGetBossState(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		object arg0 = LuaScriptMgr.GetVarObject(L, 1);
		WorldBossProxy.s2cGetBossState(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int s2cGetSmallBossState(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		object arg0 = LuaScriptMgr.GetVarObject(L, 1);
		WorldBossProxy.s2cGetSmallBossState(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int s2cGetHomeBossState(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		object arg0 = LuaScriptMgr.GetVarObject(L, 1);
		WorldBossProxy.s2cGetHomeBossState(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int s2cGetHomeBossStateGlb(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		object arg0 = LuaScriptMgr.GetVarObject(L, 1);
		WorldBossProxy.s2cGetHomeBossStateGlb(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int s2cGetRedTipsState(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		object arg0 = LuaScriptMgr.GetVarObject(L, 1);
		WorldBossProxy.s2cGetRedTipsState(arg0);
		return 0;
	}

	/// <summary>
	/// Returned by GetClassType.
	/// </summary>
	static Type classType = typeof(WorldBossProxy);
}
