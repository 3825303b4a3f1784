/*
 * Binds the IAPManager component to Lua as IAPManager, with MonoBehaviour as the registered base
 * type. Lua cannot create one through New; it reaches the object through the static Instance field
 * and then calls instance methods. Each instance method expects that object at slot 1 and counts
 * it in the argument total. Product lists and recharge information come back as pushed objects,
 * and __eq gives Lua an equality test based on Unity object comparison.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;

public class IAPManagerWrap
{ 
	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[] 
		{
			new LuaMethod("DoIapBuy", DoIapBuy),
			new LuaMethod("OnRechargeSuccess", OnRechargeSuccess),
			new LuaMethod("GetProductList", GetProductList),
			new LuaMethod("CommonProductList", CommonProductList),
			new LuaMethod("StartLoad", StartLoad),
			new LuaMethod("GetRmbReturnInfo", GetRmbReturnInfo),
			new LuaMethod("New", _CreateIAPManager),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		LuaField[] fields = new LuaField[] 
		{
			new LuaField("Instance", get_Instance, null),
			new LuaField("ProducList", get_ProducList, null),
		};

		LuaScriptMgr.RegisterLib(L, "IAPManager", typeof(IAPManager), regs, fields, typeof(MonoBehaviour));
	}

	/// <summary>
	/// Always raises a Lua error, because a MonoBehaviour component is not created with a
	/// constructor in Unity.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateIAPManager(IntPtr L)
	{
		LuaDLL.luaL_error(L, "IAPManager class does not have a constructor function");
		return 0;
	}

	static Type classType = typeof(IAPManager);

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Instance(IntPtr L)
	{
		LuaScriptMgr.Push(L, IAPManager.Instance);
		return 1;
	}

	/// <summary>
	/// Reads ProducList from the IAPManager at slot 1. A value that is not an IAPManager raises an
	/// unknown-member error if it is a table and a nil-index error otherwise; no setter is
	/// registered.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ProducList(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		IAPManager obj = (IAPManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name ProducList");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index ProducList on a nil value");
			}
		}

		LuaScriptMgr.PushObject(L, obj.ProducList);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DoIapBuy(IntPtr L)
	{
		// Expects three slots: self, a string at slot 2, and a number at slot 3 that is truncated
		// to int before DoIapBuy runs.
		LuaScriptMgr.CheckArgsCount(L, 3);
		IAPManager obj = (IAPManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "IAPManager");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		obj.DoIapBuy(arg0,arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnRechargeSuccess(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		IAPManager obj = (IAPManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "IAPManager");
		obj.OnRechargeSuccess();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetProductList(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		IAPManager obj = (IAPManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "IAPManager");
		obj.GetProductList();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CommonProductList(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		IAPManager obj = (IAPManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "IAPManager");
		// The list returned by CommonProductList is pushed as a single object, not expanded into a
		// Lua table here.
		List<IAPProduct> o = obj.CommonProductList();
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StartLoad(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		IAPManager obj = (IAPManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "IAPManager");
		// Slot 2 is converted by GetNetObject to the exact generic type
		// Dictionary<string,TextAsset>.
		Dictionary<string,TextAsset> arg0 = (Dictionary<string,TextAsset>)LuaScriptMgr.GetNetObject(L, 2, typeof(Dictionary<string,TextAsset>));
		obj.StartLoad(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetRmbReturnInfo(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		IAPManager obj = (IAPManager)LuaScriptMgr.GetUnityObjectSelf(L, 1, "IAPManager");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		// The string key from slot 2 selects the info, and the nested RechargeReturn result is
		// pushed as one object.
		IAPManager.RechargeReturn o = obj.GetRmbReturnInfo(arg0);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	/// <summary>
	/// Backs Lua's __eq metamethod. Both operands are cast with as, so a value that is not a
	/// UnityEngine.Object becomes null. The comparison then uses UnityEngine.Object's overloaded ==
	/// operator, under which a destroyed object equals null, and the bool result is pushed.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Object arg0 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object arg1 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		bool o = arg0 == arg1;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
