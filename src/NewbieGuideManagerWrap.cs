/*
 * Exposes NewbieGuideManager to Lua. Register builds tables of method and field callbacks and
 * passes them, with the managed type, to LuaScriptMgr.RegisterLib under the name
 * NewbieGuideManager. Each method callback reads its arguments from the Lua stack, with the
 * manager object itself in slot 1. It then calls the matching member, pushes any result and
 * returns how many values it pushed. The field callbacks read or write mUIData and sgJumpInfo on
 * an instance, while Instance is read from the static member and has no setter.
 */
using System;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

public class NewbieGuideManagerWrap
{
	/// <summary>
	/// Lua code can reach only the members listed here. The string in each entry is the name
	/// scripts use, which need not match the C# method name; for example, New maps to
	/// _CreateNewbieGuideManager.
	/// </summary>
	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("Clear", Clear),
			new LuaMethod("ClearData", ClearData),
			new LuaMethod("FinishGuide", FinishGuide),
			new LuaMethod("IsRecord", IsRecord),
			new LuaMethod("SaveData", SaveData),
			new LuaMethod("SaveStepData", SaveStepData),
			new LuaMethod("GetNewbieGuideData", GetNewbieGuideData),
			new LuaMethod("ParseItemIndex", ParseItemIndex),
			new LuaMethod("RegisterEvent", RegisterEvent),
			new LuaMethod("LoadTable", LoadTable),
			new LuaMethod("New", _CreateNewbieGuideManager),
			new LuaMethod("GetClassType", GetClassType),
		};

		// A null setter, as for Instance, leaves that field without a write callback; the other
		// two fields get both a getter and a setter.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("mUIData", get_mUIData, set_mUIData),
			new LuaField("Instance", get_Instance, null),
			new LuaField("sgJumpInfo", get_sgJumpInfo, set_sgJumpInfo),
		};

		// The final typeof(object) is passed to RegisterLib as the base type for the registered
		// library.
		LuaScriptMgr.RegisterLib(L, "NewbieGuideManager", typeof(NewbieGuideManager), regs, fields, typeof(object));
	}

	/// <summary>
	/// This attribute lets the Mono AOT runtime hand the static method to native Lua as a callback.
	/// Each callback returns the number of values it left on the Lua stack for the caller.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateNewbieGuideManager(IntPtr L)
	{
		// Only a call with no arguments builds an object; any argument count above zero reports a
		// Lua error and pushes no object.
		int count = LuaDLL.lua_gettop(L);

		if (count == 0)
		{
			NewbieGuideManager obj = new NewbieGuideManager();
			LuaScriptMgr.PushObject(L, obj);
            return 1;
        }
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: NewbieGuideManager.New");
		}

		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		// Pushes the System.Type held in classType. The static initializer sets classType before
		// any method of this class runs, so its declaration further down does not matter.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_mUIData(IntPtr L)
	{
		// Slot 1 holds the object being indexed. If it does not resolve to a manager, its Lua type
		// picks the message: a table means the name is not a known member, and anything else is
		// treated as indexing nil.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideManager obj = (NewbieGuideManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name mUIData");
			else		
				LuaDLL.luaL_error(L, "attempt to index mUIData on a nil value");
		}

		LuaScriptMgr.PushObject(L, obj.mUIData);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Instance(IntPtr L)
	{
		// Reads no stack slots and pushes whatever NewbieGuideManager.Instance holds at the moment
		// of access.
		LuaScriptMgr.PushObject(L, NewbieGuideManager.Instance);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_sgJumpInfo(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideManager obj = (NewbieGuideManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name sgJumpInfo");
			else		
				LuaDLL.luaL_error(L, "attempt to index sgJumpInfo on a nil value");
		}

		LuaScriptMgr.PushObject(L, obj.sgJumpInfo);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_mUIData(IntPtr L)
	{
		// Runs the same null check as the getter before the assignment, so a missing object is
		// reported as a Lua error.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideManager obj = (NewbieGuideManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name mUIData");
			else		
				LuaDLL.luaL_error(L, "attempt to index mUIData on a nil value");
		}

		// The new value comes from slot 3, after the object in slot 1. GetNetObject is given
		// UINewBieGuideData as the expected type.
		obj.mUIData = (UINewBieGuideData)LuaScriptMgr.GetNetObject(L, 3, typeof(UINewBieGuideData));
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_sgJumpInfo(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideManager obj = (NewbieGuideManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name sgJumpInfo");
			else		
				LuaDLL.luaL_error(L, "attempt to index sgJumpInfo on a nil value");
		}

		// Reads the replacement QueryJumpInfo from slot 3, the same way set_mUIData reads its
		// value.
		obj.sgJumpInfo = (QueryJumpInfo)LuaScriptMgr.GetNetObject(L, 3, typeof(QueryJumpInfo));
		return 0;
	}

	static Type classType = typeof(NewbieGuideManager);

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Clear(IntPtr L)
	{
		// The count includes the object itself, so Clear takes no Lua arguments beyond self, as in
		// manager:Clear().
		LuaScriptMgr.CheckArgsCount(L, 1);
		NewbieGuideManager obj = (NewbieGuideManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "NewbieGuideManager");
		obj.Clear();
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ClearData(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		NewbieGuideManager obj = (NewbieGuideManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "NewbieGuideManager");
		obj.ClearData();
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int FinishGuide(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		NewbieGuideManager obj = (NewbieGuideManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "NewbieGuideManager");
		obj.FinishGuide();
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int IsRecord(IntPtr L)
	{
		// Expects two slots, the manager and the NewbieGuideInfo to test. The bool result is
		// pushed back as a Lua boolean.
		LuaScriptMgr.CheckArgsCount(L, 2);
		NewbieGuideManager obj = (NewbieGuideManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "NewbieGuideManager");
		NewbieGuideInfo arg0 = (NewbieGuideInfo)LuaScriptMgr.GetNetObject(L, 2, typeof(NewbieGuideInfo));
		bool o = obj.IsRecord(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SaveData(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		NewbieGuideManager obj = (NewbieGuideManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "NewbieGuideManager");
		NewbieGuideInfo arg0 = (NewbieGuideInfo)LuaScriptMgr.GetNetObject(L, 2, typeof(NewbieGuideInfo));
		obj.SaveData(arg0);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SaveStepData(IntPtr L)
	{
		// Expects three slots: self, the NewbieGuideInfo in slot 2 and a boolean flag in slot 3.
		// They are passed to SaveStepData in that order.
		LuaScriptMgr.CheckArgsCount(L, 3);
		NewbieGuideManager obj = (NewbieGuideManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "NewbieGuideManager");
		NewbieGuideInfo arg0 = (NewbieGuideInfo)LuaScriptMgr.GetNetObject(L, 2, typeof(NewbieGuideInfo));
		bool arg1 = LuaScriptMgr.GetBoolean(L, 3);
		obj.SaveStepData(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetNewbieGuideData(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		NewbieGuideManager obj = (NewbieGuideManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "NewbieGuideManager");
		// The key arrives as a Lua string, and the returned List<object> is pushed with
		// PushObject.
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		List<object> o = obj.GetNewbieGuideData(arg0);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ParseItemIndex(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		NewbieGuideManager obj = (NewbieGuideManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "NewbieGuideManager");
		// Slot 2 is read as a string array through GetArrayString. The ItemIndex result is pushed
		// with PushValue, unlike the other results in this class, which use PushObject.
		string[] arg0 = LuaScriptMgr.GetArrayString(L, 2);
		ItemIndex o = obj.ParseItemIndex(arg0);
		LuaScriptMgr.PushValue(L, o);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int RegisterEvent(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		NewbieGuideManager obj = (NewbieGuideManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "NewbieGuideManager");
		NewbieGuideContent arg0 = (NewbieGuideContent)LuaScriptMgr.GetNetObject(L, 2, typeof(NewbieGuideContent));
		obj.RegisterEvent(arg0);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int LoadTable(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		NewbieGuideManager obj = (NewbieGuideManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "NewbieGuideManager");
		// Slot 2 must hold a managed List<string[]>, which is fetched by type and passed to
		// LoadTable.
		List<string[]> arg0 = (List<string[]>)LuaScriptMgr.GetNetObject(L, 2, typeof(List<string[]>));
		obj.LoadTable(arg0);
		return 0;
	}
}
