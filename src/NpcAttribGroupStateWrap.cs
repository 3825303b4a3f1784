/*
 * Exposes NpcAttribGroupState to Lua scripts by registering a table of C# callbacks and two field
 * accessors under the name "NpcAttribGroupState". Each callback reads its arguments from the Lua
 * stack at L, with the target object in slot 1, calls the matching instance member, pushes any
 * result and returns how many values it pushed. Register has to run on a Lua state before scripts
 * can call New or any other entry. The field setters take the new value from slot 3, and every
 * numeric value is narrowed on the way in: to float for the fields and NextTime/SetRestTime, and
 * to int for the Add methods.
 */
using System;
using LuaInterface;

public class NpcAttribGroupStateWrap
{
	/// <summary>
	/// Cached Type object that GetClassType hands back to Lua.
	/// </summary>
	private static Type classType = typeof(NpcAttribGroupState);

	public static void Register(IntPtr L)
	{
		// The string in each entry is the key Lua code uses; "New" maps to the constructor
		// callback, so scripts create instances with NpcAttribGroupState.New().
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("NextTime", NextTime),
			new LuaMethod("SetRestTime", SetRestTime),
			new LuaMethod("ClearState", ClearState),
			new LuaMethod("ClearAll", ClearAll),
			new LuaMethod("GetRestTime", GetRestTime),
			new LuaMethod("GetTotalTime", GetTotalTime),
			new LuaMethod("GetResistTime", GetResistTime),
			new LuaMethod("GetResistRate", GetResistRate),
			new LuaMethod("GetAttackTime", GetAttackTime),
			new LuaMethod("GetAttackRate", GetAttackRate),
			new LuaMethod("GetIgnore", GetIgnore),
			new LuaMethod("AddResistTime", AddResistTime),
			new LuaMethod("AddResistRate", AddResistRate),
			new LuaMethod("AddAttackTime", AddAttackTime),
			new LuaMethod("AddAttackRate", AddAttackRate),
			new LuaMethod("AddIgnore", AddIgnore),
			new LuaMethod("New", _CreateNpcAttribGroupState),
			new LuaMethod("GetClassType", GetClassType),
		};

		// Each field pairs a getter with a setter, so Lua can both read and assign m_nParam and
		// m_nParam2 on an instance.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("m_nParam", get_m_nParam, set_m_nParam),
			new LuaField("m_nParam2", get_m_nParam2, set_m_nParam2),
		};

		LuaScriptMgr.RegisterLib(L, "NpcAttribGroupState", typeof(NpcAttribGroupState), regs, fields, typeof(object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateNpcAttribGroupState(IntPtr L)
	{
		// lua_gettop gives the number of arguments Lua passed in.
		int count = LuaDLL.lua_gettop(L);

		// Only the argument-less form is accepted: New() pushes one new object and returns 1,
		// while New(5) raises a Lua error.
		if (count == 0)
		{
			NpcAttribGroupState obj = new NpcAttribGroupState();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: NpcAttribGroupState.New");
		}

		// luaL_error raises a Lua error and does not return, so this line only gives the method a
		// return value on every path.
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_m_nParam(IntPtr L)
	{
		// Slot 1 holds the value being indexed, which should map back to a C# NpcAttribGroupState.
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		NpcAttribGroupState target = (NpcAttribGroupState)obj;
		// A null target means slot 1 did not map to an object. A plain Lua table gets the "unknown
		// member" message and anything else gets the nil-index message.
		if(target == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name m_nParam");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index m_nParam on a nil value");
			}
		}

		// This line is reached only with a non-null target, because both error branches raise and
		// do not return.
		LuaScriptMgr.Push(L, target.m_nParam);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_m_nParam2(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		NpcAttribGroupState target = (NpcAttribGroupState)obj;
		if(target == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name m_nParam2");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index m_nParam2 on a nil value");
			}
		}

		LuaScriptMgr.Push(L, target.m_nParam2);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_m_nParam(IntPtr L)
	{
		// The setter runs with the object in slot 1, the field name in slot 2 and the assigned
		// value in slot 3.
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		NpcAttribGroupState target = (NpcAttribGroupState)obj;
		if(target == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name m_nParam");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index m_nParam on a nil value");
			}
		}

		// The Lua number is cast to float, so a value such as 0.1 is stored as the nearest float.
		target.m_nParam = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_m_nParam2(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		NpcAttribGroupState target = (NpcAttribGroupState)obj;
		if(target == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name m_nParam2");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index m_nParam2 on a nil value");
			}
		}

		target.m_nParam2 = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int NextTime(IntPtr L)
	{
		// Exactly two stack values are required here, self plus the time argument.
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The type name is passed to GetNetObjectSelf for its error message when slot 1 is not
		// this type.
		NpcAttribGroupState obj = (NpcAttribGroupState)LuaScriptMgr.GetNetObjectSelf(L, 1, "NpcAttribGroupState");
		float arg0 = (float)LuaScriptMgr.GetNumber(L, 2);
		// The bool result reaches Lua as a boolean, and the callback returns 1 for that single
		// value.
		bool o = obj.NextTime(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetRestTime(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		NpcAttribGroupState obj = (NpcAttribGroupState)LuaScriptMgr.GetNetObjectSelf(L, 1, "NpcAttribGroupState");
		float arg0 = (float)LuaScriptMgr.GetNumber(L, 2);
		obj.SetRestTime(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ClearState(IntPtr L)
	{
		// ClearState and ClearAll take no arguments beyond self, so the count must be exactly 1.
		LuaScriptMgr.CheckArgsCount(L, 1);
		NpcAttribGroupState obj = (NpcAttribGroupState)LuaScriptMgr.GetNetObjectSelf(L, 1, "NpcAttribGroupState");
		obj.ClearState();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ClearAll(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		NpcAttribGroupState obj = (NpcAttribGroupState)LuaScriptMgr.GetNetObjectSelf(L, 1, "NpcAttribGroupState");
		obj.ClearAll();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetRestTime(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		NpcAttribGroupState obj = (NpcAttribGroupState)LuaScriptMgr.GetNetObjectSelf(L, 1, "NpcAttribGroupState");
		float o = obj.GetRestTime();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetTotalTime(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		NpcAttribGroupState obj = (NpcAttribGroupState)LuaScriptMgr.GetNetObjectSelf(L, 1, "NpcAttribGroupState");
		float o = obj.GetTotalTime();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetResistTime(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		NpcAttribGroupState obj = (NpcAttribGroupState)LuaScriptMgr.GetNetObjectSelf(L, 1, "NpcAttribGroupState");
		// The int getters push their results as Lua numbers.
		int o = obj.GetResistTime();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetResistRate(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		NpcAttribGroupState obj = (NpcAttribGroupState)LuaScriptMgr.GetNetObjectSelf(L, 1, "NpcAttribGroupState");
		int o = obj.GetResistRate();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetAttackTime(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		NpcAttribGroupState obj = (NpcAttribGroupState)LuaScriptMgr.GetNetObjectSelf(L, 1, "NpcAttribGroupState");
		int o = obj.GetAttackTime();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetAttackRate(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		NpcAttribGroupState obj = (NpcAttribGroupState)LuaScriptMgr.GetNetObjectSelf(L, 1, "NpcAttribGroupState");
		int o = obj.GetAttackRate();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetIgnore(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		NpcAttribGroupState obj = (NpcAttribGroupState)LuaScriptMgr.GetNetObjectSelf(L, 1, "NpcAttribGroupState");
		int o = obj.GetIgnore();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddResistTime(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		NpcAttribGroupState obj = (NpcAttribGroupState)LuaScriptMgr.GetNetObjectSelf(L, 1, "NpcAttribGroupState");
		// The C# cast truncates toward zero, so 2.9 passed from Lua becomes 2 and -2.9 becomes -2.
		// The same applies to every Add callback.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.AddResistTime(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddResistRate(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		NpcAttribGroupState obj = (NpcAttribGroupState)LuaScriptMgr.GetNetObjectSelf(L, 1, "NpcAttribGroupState");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.AddResistRate(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddAttackTime(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		NpcAttribGroupState obj = (NpcAttribGroupState)LuaScriptMgr.GetNetObjectSelf(L, 1, "NpcAttribGroupState");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.AddAttackTime(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddAttackRate(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		NpcAttribGroupState obj = (NpcAttribGroupState)LuaScriptMgr.GetNetObjectSelf(L, 1, "NpcAttribGroupState");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.AddAttackRate(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddIgnore(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		NpcAttribGroupState obj = (NpcAttribGroupState)LuaScriptMgr.GetNetObjectSelf(L, 1, "NpcAttribGroupState");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.AddIgnore(arg0);
		return 0;
	}
}
