/*
 * Exposes NpcAttribGroupDamage to Lua under that name. It offers a no-argument constructor, a type
 * accessor, and get, add, set and multiply calls on integer attributes. Every method callback
 * checks the exact slot count and fetches the object from slot 1. It then either pushes one int
 * result, or reads one int from slot 2 and passes it on. No fields are exposed, so Lua reaches the
 * object's state only through these calls.
 */
using System;
using LuaInterface;
using UnityEngine;

public class NpcAttribGroupDamageWrap
{
	public static void Register(IntPtr L)
	{
		// The string in each entry is the name Lua scripts call; New maps to the constructor
		// callback below.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("GetResist", GetResist),
			new LuaMethod("GetCurResist", GetCurResist),
			new LuaMethod("GetEnhanceDamage", GetEnhanceDamage),
			new LuaMethod("GetEnhanceMagic", GetEnhanceMagic),
			new LuaMethod("GetReceivePercent", GetReceivePercent),
			new LuaMethod("AddResist", AddResist),
			new LuaMethod("AddCurResist", AddCurResist),
			new LuaMethod("AddEnhanceDamage", AddEnhanceDamage),
			new LuaMethod("AddEnhanceMagic", AddEnhanceMagic),
			new LuaMethod("AddReceivePercent", AddReceivePercent),
			new LuaMethod("SetEnhance", SetEnhance),
			new LuaMethod("MulEnhance", MulEnhance),
			new LuaMethod("SetResist", SetResist),
			new LuaMethod("SetCurResist", SetCurResist),
			new LuaMethod("New", _CreateNpcAttribGroupDamage),
			new LuaMethod("GetClassType", GetClassType),
		};

		// This array is empty, so the library is registered with no field accessors.
		LuaField[] fields = new LuaField[]
		{
		};

		LuaScriptMgr.RegisterLib(L, "NpcAttribGroupDamage", typeof(NpcAttribGroupDamage), regs, fields, typeof(object));
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateNpcAttribGroupDamage(IntPtr L)
	{
		// Only an empty argument list creates an object. Passing anything reports a Lua error,
		// pushes nothing and returns 0.
		int count = LuaDLL.lua_gettop(L);

		if (count == 0)
		{
			NpcAttribGroupDamage obj = new NpcAttribGroupDamage();
			LuaScriptMgr.PushObject(L, obj);
            return 1;
        }
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: NpcAttribGroupDamage.New");
		}

		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}
	/// <summary>
	/// The static initializer sets this before any method here runs, so GetClassType can read it
	/// even though it is declared after that method.
	/// </summary>
	static Type classType = typeof(NpcAttribGroupDamage);

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetResist(IntPtr L)
	{
		// One slot means self only, as in obj:GetResist(). Extra or missing arguments fail the
		// count check.
		LuaScriptMgr.CheckArgsCount(L, 1);
		NpcAttribGroupDamage obj = (NpcAttribGroupDamage)LuaScriptMgr.GetNetObjectSelf(L, 1, "NpcAttribGroupDamage");
		// The int result is pushed as a Lua number, and the callback returns 1 for that single
		// value.
		int o = obj.GetResist();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetCurResist(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		NpcAttribGroupDamage obj = (NpcAttribGroupDamage)LuaScriptMgr.GetNetObjectSelf(L, 1, "NpcAttribGroupDamage");
		int o = obj.GetCurResist();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetEnhanceDamage(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		NpcAttribGroupDamage obj = (NpcAttribGroupDamage)LuaScriptMgr.GetNetObjectSelf(L, 1, "NpcAttribGroupDamage");
		int o = obj.GetEnhanceDamage();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetEnhanceMagic(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		NpcAttribGroupDamage obj = (NpcAttribGroupDamage)LuaScriptMgr.GetNetObjectSelf(L, 1, "NpcAttribGroupDamage");
		int o = obj.GetEnhanceMagic();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetReceivePercent(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		NpcAttribGroupDamage obj = (NpcAttribGroupDamage)LuaScriptMgr.GetNetObjectSelf(L, 1, "NpcAttribGroupDamage");
		int o = obj.GetReceivePercent();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int AddResist(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		NpcAttribGroupDamage obj = (NpcAttribGroupDamage)LuaScriptMgr.GetNetObjectSelf(L, 1, "NpcAttribGroupDamage");
		// GetNumber returns a double, and the cast truncates toward zero, so 3.9 is passed as 3
		// and -2.5 as -2. Every one-argument callback below converts its argument the same way.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.AddResist(arg0);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int AddCurResist(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		NpcAttribGroupDamage obj = (NpcAttribGroupDamage)LuaScriptMgr.GetNetObjectSelf(L, 1, "NpcAttribGroupDamage");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.AddCurResist(arg0);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int AddEnhanceDamage(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		NpcAttribGroupDamage obj = (NpcAttribGroupDamage)LuaScriptMgr.GetNetObjectSelf(L, 1, "NpcAttribGroupDamage");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.AddEnhanceDamage(arg0);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int AddEnhanceMagic(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		NpcAttribGroupDamage obj = (NpcAttribGroupDamage)LuaScriptMgr.GetNetObjectSelf(L, 1, "NpcAttribGroupDamage");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.AddEnhanceMagic(arg0);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int AddReceivePercent(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		NpcAttribGroupDamage obj = (NpcAttribGroupDamage)LuaScriptMgr.GetNetObjectSelf(L, 1, "NpcAttribGroupDamage");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.AddReceivePercent(arg0);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetEnhance(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		NpcAttribGroupDamage obj = (NpcAttribGroupDamage)LuaScriptMgr.GetNetObjectSelf(L, 1, "NpcAttribGroupDamage");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.SetEnhance(arg0);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int MulEnhance(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		NpcAttribGroupDamage obj = (NpcAttribGroupDamage)LuaScriptMgr.GetNetObjectSelf(L, 1, "NpcAttribGroupDamage");
		// Passes the truncated int like the other callbacks, so a fractional Lua factor such as
		// 1.5 reaches MulEnhance as 1.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.MulEnhance(arg0);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetResist(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		NpcAttribGroupDamage obj = (NpcAttribGroupDamage)LuaScriptMgr.GetNetObjectSelf(L, 1, "NpcAttribGroupDamage");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.SetResist(arg0);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetCurResist(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		NpcAttribGroupDamage obj = (NpcAttribGroupDamage)LuaScriptMgr.GetNetObjectSelf(L, 1, "NpcAttribGroupDamage");
		// As with every Add, Set and Mul call here, two slots are required: self and the int
		// value.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.SetCurResist(arg0);
		return 0;
	}
}
