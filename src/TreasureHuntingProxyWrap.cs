/*
 * Exposes the static TreasureHuntingProxy API to Lua scripts. Register builds a table of named
 * method callbacks and a table of getter/setter pairs for static fields, then passes both to
 * LuaScriptMgr.RegisterLib under the Lua name "TreasureHuntingProxy". Each callback follows one
 * pattern: read its arguments from the Lua stack by position, convert numbers to int, call the
 * matching static member, push any result, and return how many values it pushed so Lua knows how
 * many results to take. Getters and setters read and write the proxy's static fields directly, so
 * Lua and C# share that state with no copy kept here.
 */
using System;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

public class TreasureHuntingProxyWrap
{
	/// <summary>
	/// Must run against a Lua state before scripts use the TreasureHuntingProxy name. The quoted
	/// strings in the tables are the names Lua code sees, so renaming a C# method leaves its Lua
	/// name unchanged unless the string changes too.
	/// </summary>
	public static void Register(IntPtr L)
	{
		// "New" maps to the constructor wrapper and "GetClassType" to the cached Type; every other
		// entry forwards to the static method of the same name.
		LuaMethod[] methods = new LuaMethod[]
		{
			new LuaMethod("GetLuckyCount", new LuaCSFunction(TreasureHuntingProxyWrap.GetLuckyCount)),
			new LuaMethod("GetRandCount", new LuaCSFunction(TreasureHuntingProxyWrap.GetRandCount)),
			new LuaMethod("GetNextFreeTime", new LuaCSFunction(TreasureHuntingProxyWrap.GetNextFreeTime)),
			new LuaMethod("GetRewardState", new LuaCSFunction(TreasureHuntingProxyWrap.GetRewardState)),
			new LuaMethod("GetRandTypeInfo", new LuaCSFunction(TreasureHuntingProxyWrap.GetRandTypeInfo)),
			new LuaMethod("CheckCanFree", new LuaCSFunction(TreasureHuntingProxyWrap.CheckCanFree)),
			new LuaMethod("GetFreeCount", new LuaCSFunction(TreasureHuntingProxyWrap.GetFreeCount)),
			new LuaMethod("ApplyReward", new LuaCSFunction(TreasureHuntingProxyWrap.ApplyReward)),
			new LuaMethod("ApplyAward_S2c", new LuaCSFunction(TreasureHuntingProxyWrap.ApplyAward_S2c)),
			new LuaMethod("getFreeItem", new LuaCSFunction(TreasureHuntingProxyWrap.getFreeItem)),
			new LuaMethod("New", new LuaCSFunction(TreasureHuntingProxyWrap._CreateTreasureHuntingProxy)),
			new LuaMethod("GetClassType", new LuaCSFunction(TreasureHuntingProxyWrap.GetClassType))
		};
		// Each entry pairs a getter with a setter, so Lua can both read and assign every listed
		// static field.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("TASK_GROUP", new LuaCSFunction(TreasureHuntingProxyWrap.get_TASK_GROUP), new LuaCSFunction(TreasureHuntingProxyWrap.set_TASK_GROUP)),
			new LuaField("TYPE_RAND_SOLO", new LuaCSFunction(TreasureHuntingProxyWrap.get_TYPE_RAND_SOLO), new LuaCSFunction(TreasureHuntingProxyWrap.set_TYPE_RAND_SOLO)),
			new LuaField("TYPE_RAND_MUTI", new LuaCSFunction(TreasureHuntingProxyWrap.get_TYPE_RAND_MUTI), new LuaCSFunction(TreasureHuntingProxyWrap.set_TYPE_RAND_MUTI)),
			new LuaField("TYPE_RAND_50", new LuaCSFunction(TreasureHuntingProxyWrap.get_TYPE_RAND_50), new LuaCSFunction(TreasureHuntingProxyWrap.set_TYPE_RAND_50)),
			new LuaField("TASK_ID_LUCKCOUNT", new LuaCSFunction(TreasureHuntingProxyWrap.get_TASK_ID_LUCKCOUNT), new LuaCSFunction(TreasureHuntingProxyWrap.set_TASK_ID_LUCKCOUNT)),
			new LuaField("TASK_ID_RANDCOUNT", new LuaCSFunction(TreasureHuntingProxyWrap.get_TASK_ID_RANDCOUNT), new LuaCSFunction(TreasureHuntingProxyWrap.set_TASK_ID_RANDCOUNT)),
			new LuaField("TASK_ID_REWARDSTATE", new LuaCSFunction(TreasureHuntingProxyWrap.get_TASK_ID_REWARDSTATE), new LuaCSFunction(TreasureHuntingProxyWrap.set_TASK_ID_REWARDSTATE)),
			new LuaField("dicRandtypeInfos", new LuaCSFunction(TreasureHuntingProxyWrap.get_dicRandtypeInfos), new LuaCSFunction(TreasureHuntingProxyWrap.set_dicRandtypeInfos)),
			new LuaField("ApplyAwardError", new LuaCSFunction(TreasureHuntingProxyWrap.get_ApplyAwardError), new LuaCSFunction(TreasureHuntingProxyWrap.set_ApplyAwardError))
		};
		LuaScriptMgr.RegisterLib(L, "TreasureHuntingProxy", typeof(TreasureHuntingProxy), methods, fields, typeof(object));
	}

	/// <summary>
	/// Backs Lua's New. Only a call with no arguments creates an instance; any argument makes it
	/// raise a Lua error that names the method.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateTreasureHuntingProxy(IntPtr L)
	{
		// lua_gettop returns the number of values on the stack, which at the start of a call is
		// the argument count.
		int num = LuaDLL.lua_gettop(L);
		if (num == 0)
		{
			TreasureHuntingProxy obj = new TreasureHuntingProxy();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		// luaL_error raises a Lua error and does not return normally, so the return below only
		// meets C#'s rule that every path returns a value.
		LuaDLL.luaL_error(L, "invalid arguments to method: TreasureHuntingProxy.New");
		return 0;
	}

	/// <summary>
	/// Returns the Type stored in classType instead of evaluating typeof on every call.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, TreasureHuntingProxyWrap.classType);
		return 1;
	}

	/// <summary>
	/// Each getter pushes the field's current value on every read, so Lua sees changes made from C#
	/// since the last access.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_TASK_GROUP(IntPtr L)
	{
		LuaScriptMgr.Push(L, TreasureHuntingProxy.TASK_GROUP);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_TYPE_RAND_SOLO(IntPtr L)
	{
		LuaScriptMgr.Push(L, TreasureHuntingProxy.TYPE_RAND_SOLO);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_TYPE_RAND_MUTI(IntPtr L)
	{
		LuaScriptMgr.Push(L, TreasureHuntingProxy.TYPE_RAND_MUTI);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_TYPE_RAND_50(IntPtr L)
	{
		LuaScriptMgr.Push(L, TreasureHuntingProxy.TYPE_RAND_50);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_TASK_ID_LUCKCOUNT(IntPtr L)
	{
		LuaScriptMgr.Push(L, TreasureHuntingProxy.TASK_ID_LUCKCOUNT);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_TASK_ID_RANDCOUNT(IntPtr L)
	{
		LuaScriptMgr.Push(L, TreasureHuntingProxy.TASK_ID_RANDCOUNT);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_TASK_ID_REWARDSTATE(IntPtr L)
	{
		LuaScriptMgr.Push(L, TreasureHuntingProxy.TASK_ID_REWARDSTATE);
		return 1;
	}

	/// <summary>
	/// The dictionary is pushed with PushObject, as a .NET object, unlike the numeric fields, which
	/// are pushed as numbers.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_dicRandtypeInfos(IntPtr L)
	{
		LuaScriptMgr.PushObject(L, TreasureHuntingProxy.dicRandtypeInfos);
		return 1;
	}

	/// <summary>
	/// The string array goes out through PushArray, matching set_ApplyAwardError, which reads it
	/// back with GetArrayString.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_ApplyAwardError(IntPtr L)
	{
		LuaScriptMgr.PushArray(L, TreasureHuntingProxy.ApplyAwardError);
		return 1;
	}

	/// <summary>
	/// Setters run as the field-assignment callback, where the stack holds the table, the key and
	/// then the new value, so the value is read from index 3. The int cast drops the fraction
	/// toward zero: assigning 2.9 stores 2, and -1.5 stores -1.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_TASK_GROUP(IntPtr L)
	{
		TreasureHuntingProxy.TASK_GROUP = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_TYPE_RAND_SOLO(IntPtr L)
	{
		TreasureHuntingProxy.TYPE_RAND_SOLO = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_TYPE_RAND_MUTI(IntPtr L)
	{
		TreasureHuntingProxy.TYPE_RAND_MUTI = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_TYPE_RAND_50(IntPtr L)
	{
		TreasureHuntingProxy.TYPE_RAND_50 = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_TASK_ID_LUCKCOUNT(IntPtr L)
	{
		TreasureHuntingProxy.TASK_ID_LUCKCOUNT = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_TASK_ID_RANDCOUNT(IntPtr L)
	{
		TreasureHuntingProxy.TASK_ID_RANDCOUNT = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_TASK_ID_REWARDSTATE(IntPtr L)
	{
		TreasureHuntingProxy.TASK_ID_REWARDSTATE = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	/// <summary>
	/// GetNetObject converts the value at index 3 to the dictionary type before it replaces the
	/// static field.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_dicRandtypeInfos(IntPtr L)
	{
		TreasureHuntingProxy.dicRandtypeInfos = (Dictionary<int, TreasureHuntingProxy.RandTypeInfo>)LuaScriptMgr.GetNetObject(L, 3, typeof(Dictionary<int, TreasureHuntingProxy.RandTypeInfo>));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_ApplyAwardError(IntPtr L)
	{
		TreasureHuntingProxy.ApplyAwardError = LuaScriptMgr.GetArrayString(L, 3);
		return 0;
	}

	/// <summary>
	/// Zero-argument query: CheckArgsCount checks that no arguments were passed, then the int
	/// result is pushed as the single return value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetLuckyCount(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		int luckyCount = TreasureHuntingProxy.GetLuckyCount();
		LuaScriptMgr.Push(L, luckyCount);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetRandCount(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		int randCount = TreasureHuntingProxy.GetRandCount();
		LuaScriptMgr.Push(L, randCount);
		return 1;
	}

	/// <summary>
	/// randType comes from the first argument, truncated to int like the setters, so passing 1.7
	/// queries type 1.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetNextFreeTime(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int randType = (int)LuaScriptMgr.GetNumber(L, 1);
		int nextFreeTime = TreasureHuntingProxy.GetNextFreeTime(randType);
		LuaScriptMgr.Push(L, nextFreeTime);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetRewardState(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		int rewardState = TreasureHuntingProxy.GetRewardState();
		LuaScriptMgr.Push(L, rewardState);
		return 1;
	}

	/// <summary>
	/// Like get_dicRandtypeInfos, the dictionary returned by GetRandTypeInfo is pushed with
	/// PushObject.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetRandTypeInfo(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		Dictionary<int, TreasureHuntingProxy.RandTypeInfo> randTypeInfo = TreasureHuntingProxy.GetRandTypeInfo();
		LuaScriptMgr.PushObject(L, randTypeInfo);
		return 1;
	}

	/// <summary>
	/// The bool from CheckCanFree is pushed as one result, so Lua receives true or false.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int CheckCanFree(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int randType = (int)LuaScriptMgr.GetNumber(L, 1);
		bool flag = TreasureHuntingProxy.CheckCanFree(randType);
		LuaScriptMgr.Push(L, flag);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetFreeCount(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int randType = (int)LuaScriptMgr.GetNumber(L, 1);
		int freeCount = TreasureHuntingProxy.GetFreeCount(randType);
		LuaScriptMgr.Push(L, freeCount);
		return 1;
	}

	/// <summary>
	/// Returns 0 because ApplyReward produces no value, so the Lua call yields nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ApplyReward(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int randType = (int)LuaScriptMgr.GetNumber(L, 1);
		TreasureHuntingProxy.ApplyReward(randType);
		return 0;
	}

	/// <summary>
	/// Requires two arguments. The first is truncated to int as execid. The second is read with
	/// GetVarObject, so whatever the Lua value converts to is passed on as a plain object for
	/// ApplyAward_S2c to interpret.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ApplyAward_S2c(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		int execid = (int)LuaScriptMgr.GetNumber(L, 1);
		object varObject = LuaScriptMgr.GetVarObject(L, 2);
		TreasureHuntingProxy.ApplyAward_S2c(execid, varObject);
		return 0;
	}

	/// <summary>
	/// The CommonMaterialData result is pushed with PushValue rather than PushObject.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int getFreeItem(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int randType = (int)LuaScriptMgr.GetNumber(L, 1);
		CommonMaterialData freeItem = TreasureHuntingProxy.getFreeItem(randType);
		LuaScriptMgr.PushValue(L, freeItem);
		return 1;
	}

	/// <summary>
	/// Set once when the type is initialized and returned by GetClassType.
	/// </summary>
	private static Type classType = typeof(TreasureHuntingProxy);
}
