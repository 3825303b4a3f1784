/*
 * Exposes ChangeInfo to Lua in the same way. Register adds a ChangeInfo library with a
 * constructor, a class-type getter, a ChangeInfoList call and a DataChangeTab field backed by a
 * static dictionary. Every callback works on the Lua stack of L and returns the number of values
 * it pushed.
 */
using System;
using System.Collections.Generic;
using LuaInterface;


public class ChangeInfoWrap
{
	static Type classType = typeof(ChangeInfo);

	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("ChangeInfoList", ChangeInfoList),
			new LuaMethod("New", _CreateChangeInfo),
			new LuaMethod("GetClassType", GetClassType),
		};

		LuaField[] fields = new LuaField[]
		{
			new LuaField("DataChangeTab", get_DataChangeTab, set_DataChangeTab),
		};

		LuaScriptMgr.RegisterLib(L, "ChangeInfo", typeof(ChangeInfo), regs, fields, typeof(object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateChangeInfo(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		if (count == 0)
		{
			ChangeInfo obj = new ChangeInfo();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}

		LuaDLL.luaL_error(L, "invalid arguments to method: ChangeInfo.New");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_DataChangeTab(IntPtr L)
	{
		LuaScriptMgr.PushObject(L, ChangeInfo.DataChangeTab);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_DataChangeTab(IntPtr L)
	{
		// Reads the assigned value from stack index 3 as a Dictionary<int, DataChange> and
		// replaces the static table, so the change is seen by every user of ChangeInfo.
		ChangeInfo.DataChangeTab = (Dictionary<int, DataChange>)LuaScriptMgr.GetNetObject(L, 3, typeof(Dictionary<int, DataChange>));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ChangeInfoList(IntPtr L)
	{
		// Exactly one argument is required; it is forwarded untyped as an object.
		LuaScriptMgr.CheckArgsCount(L, 1);
		object obj = LuaScriptMgr.GetVarObject(L, 1);
		ChangeInfo.ChangeInfoList(obj);
        return 0;
	}
}
