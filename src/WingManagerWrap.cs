/*
 * Exposes WingManager to Lua under the name "WingManager" with the same callback pattern: read
 * arguments from the Lua stack, call the method on the object in slot 1, then push results and
 * return their count. Alongside the methods it registers three constant fields, the Instance
 * getter, and m_costGood, the only field here with both a getter and a setter. Register must run
 * before Lua code can reach any of these entries.
 */
using System;
using UnityEngine;
using LuaInterface;

public class WingManagerWrap
{
	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("GetLevel", GetLevel),
			new LuaMethod("GetExp", GetExp),
			new LuaMethod("RequireUpGrade", RequireUpGrade),
			new LuaMethod("UpGradeResult", UpGradeResult),
			new LuaMethod("OnWingLevel", OnWingLevel),
			new LuaMethod("ResetWingLevel", ResetWingLevel),
			new LuaMethod("GhostRedPointState", GhostRedPointState),
			new LuaMethod("CheckRedPointState", CheckRedPointState),
			new LuaMethod("New", _CreateWingManager),
			new LuaMethod("GetClassType", GetClassType),
		};

		// Only m_costGood has a setter. Assignments to the other four names find no setter
		// registered.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("TaskGroupID", get_TaskGroupID, null),
			new LuaField("TaskLevelID", get_TaskLevelID, null),
			new LuaField("TaskExpID", get_TaskExpID, null),
			new LuaField("m_costGood", get_m_costGood, set_m_costGood),
			new LuaField("Instance", get_Instance, null),
		};

		LuaScriptMgr.RegisterLib(L, "WingManager", typeof(WingManager), regs, fields, typeof(System.Object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateWingManager(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		if (count == 0)
		{
			WingManager obj = new WingManager();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: WingManager.New");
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
	/// TaskGroupID, TaskLevelID and TaskExpID push the literals 2113, 1 and 2 on every read.
	/// Nothing is read from WingManager for these.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_TaskGroupID(IntPtr L)
	{
		LuaScriptMgr.Push(L, 2113);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_TaskLevelID(IntPtr L)
	{
		LuaScriptMgr.Push(L, 1);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_TaskExpID(IntPtr L)
	{
		LuaScriptMgr.Push(L, 2);
		return 1;
	}

	/// <summary>
	/// Reads the object from slot 1 with GetLuaObject rather than GetNetObjectSelf. When that
	/// yields null, the error text depends on the Lua type of slot 1: a table reports an unknown
	/// member, and any other type, such as nil, reports indexing a nil value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_m_costGood(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		WingManager obj = (WingManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name m_costGood");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index m_costGood on a nil value");
			}
		}

		LuaScriptMgr.PushValue(L, obj.m_costGood);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Instance(IntPtr L)
	{
		LuaScriptMgr.PushObject(L, WingManager.Instance);
		return 1;
	}

	/// <summary>
	/// Slot 1 holds the object and slot 3 the value being assigned; slot 2 is not read. The value
	/// is fetched with GetNetObject asking for ItemIndex and then cast to ItemIndex before it is
	/// stored.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_m_costGood(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		WingManager obj = (WingManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name m_costGood");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index m_costGood on a nil value");
			}
		}

		obj.m_costGood = (ItemIndex)LuaScriptMgr.GetNetObject(L, 3, typeof(ItemIndex));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetLevel(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		WingManager obj = (WingManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "WingManager");
		int o = obj.GetLevel();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetExp(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		WingManager obj = (WingManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "WingManager");
		int o = obj.GetExp();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// GetBoolean converts slot 2 to the C# bool passed to RequireUpGrade.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RequireUpGrade(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		WingManager obj = (WingManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "WingManager");
		bool arg0 = LuaScriptMgr.GetBoolean(L, 2);
		obj.RequireUpGrade(arg0);
		return 0;
	}

	/// <summary>
	/// Expects self followed by a bool and two numbers. For example, obj:UpGradeResult(true, 3,
	/// 150.6) calls UpGradeResult(true, 3, 150), because the int casts truncate.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UpGradeResult(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		WingManager obj = (WingManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "WingManager");
		bool arg0 = LuaScriptMgr.GetBoolean(L, 2);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		int arg2 = (int)LuaScriptMgr.GetNumber(L, 4);
		obj.UpGradeResult(arg0, arg1, arg2);
		return 0;
	}

	/// <summary>
	/// The number in slot 2 is cast to int before it is passed, so any fraction is dropped.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnWingLevel(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		WingManager obj = (WingManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "WingManager");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.OnWingLevel(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ResetWingLevel(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		WingManager obj = (WingManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "WingManager");
		obj.ResetWingLevel();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GhostRedPointState(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		WingManager obj = (WingManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "WingManager");
		bool o = obj.GhostRedPointState();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CheckRedPointState(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		WingManager obj = (WingManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "WingManager");
		bool o = obj.CheckRedPointState();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Returned by GetClassType.
	/// </summary>
	static Type classType = typeof(WingManager);
}
