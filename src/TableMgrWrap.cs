/*
 * Exposes TableMgr to Lua scripts as a library named "TableMgr", registered with MonoBehaviour as
 * its base type. Register binds every callback below to a Lua name, and the callbacks all read
 * their arguments from the Lua stack by slot number and return how many values they pushed back.
 * Instance members expect the TableMgr itself in slot 1. Scripts cannot construct one: they reach
 * it through the static Instance field. Of the five fields, mCount and Instance are read-only
 * because no setter is given.
 */
using System;
using LuaInterface;

public class TableMgrWrap {
	public static void Register(IntPtr L) {
		LuaMethod[] regs = new LuaMethod[]{
			new LuaMethod("StartLoad", StartLoad),
			new LuaMethod("ResourceReadyCallback", ResourceReadyCallback),
			new LuaMethod("ResourceReadyCallbackInOne", ResourceReadyCallbackInOne),
			new LuaMethod("LoadTabFile", LoadTabFile),
			new LuaMethod("New", _CreateTableMgr),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		LuaField[] fields = new LuaField[]{
			new LuaField("m_otherCfgCount", get_m_otherCfgCount, set_m_otherCfgCount),
			new LuaField("m_maxCount", get_m_maxCount, set_m_maxCount),
			new LuaField("mCurFileName", get_mCurFileName, set_mCurFileName),
			new LuaField("mCount", get_mCount, null),
			new LuaField("Instance", get_Instance, null),
		};

		// The field table lets scripts read and write members as if they were plain Lua fields. A
		// null setter makes that field read-only.
		LuaScriptMgr.RegisterLib(L, "TableMgr", typeof(TableMgr), regs, fields, typeof(UnityEngine.MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateTableMgr(IntPtr L) {
		// luaL_error raises a Lua error, so a script calling TableMgr.New() fails with this
		// message and gets no object.
		LuaDLL.luaL_error(L, "TableMgr class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L) {
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_m_otherCfgCount(IntPtr L) {
		// Slot 1 holds the object being indexed. If it is null, luaL_error raises a Lua error, so
		// the dereference after this block is never reached with a null. The message depends on
		// the Lua type: a table means the member name is unknown, and anything else is reported as
		// indexing nil.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		TableMgr obj = (TableMgr)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				 LuaDLL.luaL_error(L, "unknown member name m_otherCfgCount");
			else
				LuaDLL.luaL_error(L, "attempt to index m_otherCfgCount on a nil value");
		}

		LuaScriptMgr.Push(L, obj.m_otherCfgCount);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_m_maxCount(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		TableMgr obj = (TableMgr)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				 LuaDLL.luaL_error(L, "unknown member name m_maxCount");
			else
				LuaDLL.luaL_error(L, "attempt to index m_maxCount on a nil value");
		}

		LuaScriptMgr.Push(L, obj.m_maxCount);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mCurFileName(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		TableMgr obj = (TableMgr)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				 LuaDLL.luaL_error(L, "unknown member name mCurFileName");
			else
				LuaDLL.luaL_error(L, "attempt to index mCurFileName on a nil value");
		}

		LuaScriptMgr.Push(L, obj.mCurFileName);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mCount(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		TableMgr obj = (TableMgr)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				 LuaDLL.luaL_error(L, "unknown member name mCount");
			else
				LuaDLL.luaL_error(L, "attempt to index mCount on a nil value");
		}

		LuaScriptMgr.Push(L, obj.mCount);
		return 1;
	}

	/// <summary>
	/// A static field, so slot 1 is not read and no null check is needed.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Instance(IntPtr L) {
		LuaScriptMgr.Push(L, TableMgr.Instance);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_m_otherCfgCount(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		TableMgr obj = (TableMgr)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				 LuaDLL.luaL_error(L, "unknown member name m_otherCfgCount");
			else
				LuaDLL.luaL_error(L, "attempt to index m_otherCfgCount on a nil value");
		}

		// The new value comes from slot 3, after the object in slot 1. The cast to int truncates
		// toward zero, so assigning 2.9 from Lua stores 2.
		obj.m_otherCfgCount = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_m_maxCount(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		TableMgr obj = (TableMgr)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				 LuaDLL.luaL_error(L, "unknown member name m_maxCount");
			else
				LuaDLL.luaL_error(L, "attempt to index m_maxCount on a nil value");
		}

		// Lua numbers are doubles, so they are narrowed to float here and may lose precision.
		obj.m_maxCount = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mCurFileName(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		TableMgr obj = (TableMgr)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				 LuaDLL.luaL_error(L, "unknown member name mCurFileName");
			else
				LuaDLL.luaL_error(L, "attempt to index mCurFileName on a nil value");
		}

		obj.mCurFileName = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StartLoad(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		TableMgr obj = (TableMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TableMgr");
		obj.StartLoad();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ResourceReadyCallback(IntPtr L) {
		// The two C# overloads are told apart by the runtime type of slot 4. A UnityEngine.Object
		// is tried first, then a byte array. Any other shape or argument count falls through to
		// the error.
		int count = LuaDLL.lua_gettop(L);

		if (count == 5 && LuaScriptMgr.CheckTypes(L, 1, typeof(TableMgr), typeof(string), typeof(string), typeof(UnityEngine.Object), typeof(string))) {
			TableMgr obj = (TableMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TableMgr");
			string arg0 = LuaScriptMgr.GetString(L, 2);
			string arg1 = LuaScriptMgr.GetString(L, 3);
			UnityEngine.Object arg2 = (UnityEngine.Object)LuaScriptMgr.GetLuaObject(L, 4);
			string arg3 = LuaScriptMgr.GetString(L, 5);
			obj.ResourceReadyCallback(arg0, arg1, arg2, arg3);
			return 0;
		}
		else if (count == 5 && LuaScriptMgr.CheckTypes(L, 1, typeof(TableMgr), typeof(string), typeof(string), typeof(byte[]), typeof(string))) {
			TableMgr obj = (TableMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TableMgr");
			string arg0 = LuaScriptMgr.GetString(L, 2);
			string arg1 = LuaScriptMgr.GetString(L, 3);
			// Slot 4 is read as an array of numbers, each converted to a byte.
			byte[] arg2 = LuaScriptMgr.GetArrayNumber<byte>(L, 4);
			string arg3 = LuaScriptMgr.GetString(L, 5);
			obj.ResourceReadyCallback(arg0, arg1, arg2, arg3);
			return 0;
		}
		
		LuaDLL.luaL_error(L, "invalid arguments to method: TableMgr.ResourceReadyCallback");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ResourceReadyCallbackInOne(IntPtr L) {
		// Exactly six values are required: the TableMgr in slot 1 and five arguments. Slot 6 must
		// be an array of Unity objects.
		LuaScriptMgr.CheckArgsCount(L, 6);
		TableMgr obj = (TableMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TableMgr");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		string arg1 = LuaScriptMgr.GetLuaString(L, 3);
		UnityEngine.Object arg2 = LuaScriptMgr.GetUnityObject(L, 4, typeof(UnityEngine.Object));
		string arg3 = LuaScriptMgr.GetLuaString(L, 5);
		UnityEngine.Object[] arg4 = LuaScriptMgr.GetArrayObject<UnityEngine.Object>(L, 6);
		obj.ResourceReadyCallbackInOne(arg0, arg1, arg2, arg3, arg4);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadTabFile(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		TableMgr obj = (TableMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TableMgr");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		// The result goes back to Lua as a table, which is why this returns 1.
		LuaTable o = obj.LoadTabFile(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The `as` cast turns anything that is not a UnityEngine.Object into null. Comparison then
		// uses Unity's overloaded ==, so a destroyed object equals nil. Two non-Unity values both
		// become null and compare equal.
		UnityEngine.Object arg0 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object arg1 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		bool o = arg0 == arg1;
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	static Type classType = typeof(TableMgr);
}
