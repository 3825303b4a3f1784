/*
 * Exposes GodWeaponManager to Lua scripts through LuaInterface. Register hands the library a table
 * of callable methods and a table of property accessors under the global name "GodWeaponManager".
 * Every callback follows the same pattern: read its arguments from the Lua stack, call the managed
 * object, push any result, and return how many values it pushed. The instance methods take the
 * manager object as the first stack slot, and the property accessors find it in that slot too.
 */
using System;
using LuaInterface;

public class GodWeaponManagerWrap
{
	public static void Register(IntPtr L)
	{
		// Each entry maps a Lua-visible name to its static callback. "New" is routed to the
		// constructor wrapper rather than a same-named method.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("GetLevel", GetLevel),
			new LuaMethod("GetExp", GetExp),
			new LuaMethod("RequireUpGrade", RequireUpGrade),
			new LuaMethod("UpGradeResult", UpGradeResult),
			new LuaMethod("OnWingLevel", OnWingLevel),
			new LuaMethod("ResetGodWeaponLevel", ResetGodWeaponLevel),
			new LuaMethod("GhostRedPointState", GhostRedPointState),
			new LuaMethod("CheckRedPointState", CheckRedPointState),
			new LuaMethod("New", _CreateGodWeaponManager),
			new LuaMethod("GetClassType", GetClassType),
		};

		// Entries with a null setter are read-only from Lua. Only m_costGood can be assigned.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("TaskGroupID", get_TaskGroupID, null),
			new LuaField("TaskLevelID", get_TaskLevelID, null),
			new LuaField("TaskExpID", get_TaskExpID, null),
			new LuaField("m_costGood", get_m_costGood, set_m_costGood),
			new LuaField("Instance", get_Instance, null),
		};

		// System.Object is passed as the base type, so no managed parent class is linked in.
		LuaScriptMgr.RegisterLib(L, "GodWeaponManager", typeof(GodWeaponManager), regs, fields, typeof(System.Object));
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateGodWeaponManager(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		// Lua may call New only with no arguments. Any argument count above zero raises a Lua
		// error instead of building an object.
		if (count == 0)
		{
			GodWeaponManager obj = new GodWeaponManager();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: GodWeaponManager.New");
			return 0;
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		// Pushes the Type cached in the static classType field rather than calling typeof on each
		// call.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_TaskGroupID(IntPtr L)
	{
		// These three getters push fixed literals and never read slot 1, so they work without a
		// manager instance.
		LuaScriptMgr.Push(L, 2113);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_TaskLevelID(IntPtr L)
	{
		LuaScriptMgr.Push(L, 11);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_TaskExpID(IntPtr L)
	{
		LuaScriptMgr.Push(L, 12);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_m_costGood(IntPtr L)
	{
		// The accessor receives the target object in slot 1. A null result means that slot did not
		// hold a usable GodWeaponManager.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		GodWeaponManager obj = (GodWeaponManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			// A table in slot 1 gives an "unknown member" message. Any other value, such as nil,
			// gives an "index on nil" message.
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

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Instance(IntPtr L)
	{
		// Pushes the static Instance, so Lua code shares the same manager object that C# code
		// sees.
		LuaScriptMgr.PushObject(L, GodWeaponManager.Instance);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_m_costGood(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		GodWeaponManager obj = (GodWeaponManager)o;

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

		// The new value is read from slot 3. Slot 2 holds the member name and is not read here.
		obj.m_costGood = (ItemIndex)LuaScriptMgr.GetNetObject(L, 3, typeof(ItemIndex));
		// Returning 0 tells Lua the setter pushed no results.
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetLevel(IntPtr L)
	{

		// The count includes self in slot 1, so 1 means the method takes no explicit arguments.
		LuaScriptMgr.CheckArgsCount(L, 1);
		GodWeaponManager obj = (GodWeaponManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "GodWeaponManager");
		int o = obj.GetLevel();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetExp(IntPtr L)
	{

		LuaScriptMgr.CheckArgsCount(L, 1);
		GodWeaponManager obj = (GodWeaponManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "GodWeaponManager");
		int o = obj.GetExp();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int RequireUpGrade(IntPtr L)
	{

		// Two stack values are expected: self, then the boolean passed to RequireUpGrade.
		LuaScriptMgr.CheckArgsCount(L, 2);
		GodWeaponManager obj = (GodWeaponManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "GodWeaponManager");
		bool right = LuaScriptMgr.GetBoolean(L, 2);
		obj.RequireUpGrade(right);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int UpGradeResult(IntPtr L)
	{

		LuaScriptMgr.CheckArgsCount(L, 4);
		GodWeaponManager obj = (GodWeaponManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "GodWeaponManager");
		bool arg0 = LuaScriptMgr.GetBoolean(L, 2);
		// Lua numbers arrive as doubles, and the int cast truncates them toward zero. For example,
		// 2.7 becomes 2 and -2.7 becomes -2.
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		int arg2 = (int)LuaScriptMgr.GetNumber(L, 4);
		obj.UpGradeResult(arg0, arg1, arg2);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int OnWingLevel(IntPtr L)
	{

		LuaScriptMgr.CheckArgsCount(L, 2);
		GodWeaponManager obj = (GodWeaponManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "GodWeaponManager");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.OnWingLevel(arg0);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ResetGodWeaponLevel(IntPtr L)
	{

		LuaScriptMgr.CheckArgsCount(L, 1);
		GodWeaponManager obj = (GodWeaponManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "GodWeaponManager");
		obj.ResetGodWeaponLevel();
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GhostRedPointState(IntPtr L)
	{

		LuaScriptMgr.CheckArgsCount(L, 1);
		GodWeaponManager obj = (GodWeaponManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "GodWeaponManager");
		// The bool result is pushed as a single Lua boolean, hence the return of 1.
		bool o = obj.GhostRedPointState();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int CheckRedPointState(IntPtr L)
	{

		LuaScriptMgr.CheckArgsCount(L, 1);
		GodWeaponManager obj = (GodWeaponManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "GodWeaponManager");
		bool o = obj.CheckRedPointState();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	static Type classType = typeof(GodWeaponManager);
}
