/*
 * Exposes a FamilyBoite class to Lua scripts through LuaInterface. Register builds a table of
 * static callbacks plus one Instance field and hands them to LuaScriptMgr.RegisterLib under the
 * Lua name "FamilyBoite", so it must run before Lua code uses that name. Each method callback
 * reads its arguments from the Lua stack by position, with the target object at index 1. It
 * converts Lua numbers to int with truncating casts, forwards them to the matching FamilyBoite
 * method, and returns the count of values it pushed.
 */
using System;
using LuaInterface;

public class FamilyBoiteWrap
{
	public static void Register(IntPtr L)
	{
		LuaMethod[] reg = new LuaMethod[]
		{
			new LuaMethod("SetBaseInfo", SetBaseInfo),
			new LuaMethod("SetQuestion", SetQuestion),
			new LuaMethod("SetOnGuess", SetOnGuess),
			new LuaMethod("SetOnDice", SetOnDice),
			new LuaMethod("SetDice", SetDice),
			new LuaMethod("SetParamChange", SetParamChange),
			new LuaMethod("SetDrinkNum", SetDrinkNum),
			new LuaMethod("SetActiveRem", SetActiveRem),
            new LuaMethod("New", _CreateFamilyBoite),
			new LuaMethod("GetClassType", GetClassType),
		};

		LuaField[] fields = new LuaField[]
		{
			new LuaField("Instance", get_Instance, set_Instance),
		};

		// Binds the method and field tables to the Lua name FamilyBoite, passing object as the
		// base type.
		LuaScriptMgr.RegisterLib(L, "FamilyBoite", typeof(FamilyBoite), reg, fields, typeof(object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateFamilyBoite(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		// New accepts only a call with zero arguments; any other count raises a Lua error through
		// luaL_error instead of constructing an object.
		if (count == 0)
		{
			FamilyBoite obj = new FamilyBoite();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: FamilyBoite.New");
			return 0;
		}
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		// Pushes the cached Type from classType rather than calling typeof on each call.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Instance(IntPtr L)
	{
		LuaScriptMgr.PushObject(L, FamilyBoite.Instance);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_Instance(IntPtr L)
	{
		// The new value is read from stack index 3, not 2, when Lua assigns FamilyBoite.Instance.
		FamilyBoite.Instance = (FamilyBoite)LuaScriptMgr.GetNetObject(L, 3, typeof(FamilyBoite));
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetBaseInfo(IntPtr L)
	{
		// The count includes the instance, so 10 means the object at index 1 plus nine numbers at
		// indices 2 through 10.
		LuaScriptMgr.CheckArgsCount(L, 10);
		FamilyBoite obj = (FamilyBoite)LuaScriptMgr.GetNetObjectSelf(L, 1, "FamilyBoite");
		// The int cast truncates toward zero, so a Lua value of 2.9 arrives as 2 and -2.9 as -2.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		int arg2 = (int)LuaScriptMgr.GetNumber(L, 4);
		int arg3 = (int)LuaScriptMgr.GetNumber(L, 5);
		int arg4 = (int)LuaScriptMgr.GetNumber(L, 6);
		int arg5 = (int)LuaScriptMgr.GetNumber(L, 7);
		int arg6 = (int)LuaScriptMgr.GetNumber(L, 8);
		int arg7 = (int)LuaScriptMgr.GetNumber(L, 9);
		int arg8 = (int)LuaScriptMgr.GetNumber(L, 10);
		obj.SetBaseInfo(arg0, arg1, arg2, arg3, arg4, arg5, arg6, arg7, arg8);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetQuestion(IntPtr L)
	{
		// Five slots: the instance, a Lua table, two numbers truncated to int, and a string at
		// index 5.
		LuaScriptMgr.CheckArgsCount(L, 5);
		FamilyBoite obj = (FamilyBoite)LuaScriptMgr.GetNetObjectSelf(L, 1, "FamilyBoite");
		LuaTable arg0 = LuaScriptMgr.GetLuaTable(L, 2);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		int arg2 = (int)LuaScriptMgr.GetNumber(L, 4);
		string arg3 = LuaScriptMgr.GetLuaString(L, 5);
		obj.SetQuestion(arg0, arg1, arg2, arg3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetOnGuess(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		FamilyBoite obj = (FamilyBoite)LuaScriptMgr.GetNetObjectSelf(L, 1, "FamilyBoite");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.SetOnGuess(arg0);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetOnDice(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		FamilyBoite obj = (FamilyBoite)LuaScriptMgr.GetNetObjectSelf(L, 1, "FamilyBoite");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		int arg2 = (int)LuaScriptMgr.GetNumber(L, 4);
		obj.SetOnDice(arg0, arg1, arg2);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetDice(IntPtr L)
	{
		// Only the instance is expected, because SetDice takes no arguments.
		LuaScriptMgr.CheckArgsCount(L, 1);
		FamilyBoite obj = (FamilyBoite)LuaScriptMgr.GetNetObjectSelf(L, 1, "FamilyBoite");
		obj.SetDice();
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetParamChange(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		FamilyBoite obj = (FamilyBoite)LuaScriptMgr.GetNetObjectSelf(L, 1, "FamilyBoite");
		// The Lua table at index 2 is passed on as a LuaTable without being read here.
		LuaTable arg0 = LuaScriptMgr.GetLuaTable(L, 2);
		obj.SetParamChange(arg0);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetDrinkNum(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		FamilyBoite obj = (FamilyBoite)LuaScriptMgr.GetNetObjectSelf(L, 1, "FamilyBoite");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.SetDrinkNum(arg0);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetActiveRem(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		FamilyBoite obj = (FamilyBoite)LuaScriptMgr.GetNetObjectSelf(L, 1, "FamilyBoite");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.SetActiveRem(arg0);
		return 0;
	}

    /// <summary>
    /// Type object returned to Lua by GetClassType.
    /// </summary>
    static Type classType = typeof(FamilyBoite);
}
