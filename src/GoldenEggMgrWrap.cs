/*
 * Exposes GoldenEggMgr to Lua as a library named GoldenEggMgr. Register builds a table of method
 * callbacks and a table of field accessors, then hands both to LuaScriptMgr.RegisterLib, which
 * must run before any Lua script uses that name. Each callback reads its arguments off the Lua
 * stack, converts them to C# types, calls the matching static or instance member of GoldenEggMgr,
 * and pushes any result. It returns the number of values it pushed. Static members take their
 * arguments from slot 1 onward, while instance members expect the GoldenEggMgr object itself at
 * slot 1.
 */
using System;
using System.Collections.Generic;
using LuaInterface;

public class GoldenEggMgrWrap
{ 
	public static void Register(IntPtr L)
	{
		// Lua-side names map to callbacks and need not match the C# member name; for example, New
		// maps to _CreateGoldenEggMgr.
		LuaMethod[] regs = new LuaMethod[] 
		{
			new LuaMethod("TASK_DAN_POS1", TASK_DAN_POS1),
			new LuaMethod("EggState", EggState),
			new LuaMethod("GetGoldenEggInfo", GetGoldenEggInfo),
			new LuaMethod("SmashEgg", SmashEgg),
			new LuaMethod("GetReward", GetReward),
			new LuaMethod("GetSmashingRecord", GetSmashingRecord),
			new LuaMethod("S2cApplyActInfo", S2cApplyActInfo),
			new LuaMethod("S2cSmashingRecord", S2cSmashingRecord),
			new LuaMethod("S2cApplyGetRewards", S2cApplyGetRewards),
			new LuaMethod("S2cApplyZaDan", S2cApplyZaDan),
			new LuaMethod("LoadRankModelInfo", LoadRankModelInfo),
			new LuaMethod("GetModelInfo", GetModelInfo),
			new LuaMethod("New", _CreateGoldenEggMgr),
			new LuaMethod("GetClassType", GetClassType),
		};

		// Each entry pairs a getter with a setter callback; Instance is registered with a null
		// setter, so only its getter is provided.
		LuaField[] fields = new LuaField[] 
		{
			new LuaField("nClientIndex", get_nClientIndex, set_nClientIndex),
			new LuaField("nWealType", get_nWealType, set_nWealType),
			new LuaField("nRankId", get_nRankId, set_nRankId),
			new LuaField("TaskGroupId", get_TaskGroupId, set_TaskGroupId),
			new LuaField("TASK_ID_ZaDanTotalNum", get_TASK_ID_ZaDanTotalNum, set_TASK_ID_ZaDanTotalNum),
			new LuaField("TASK_ID_ZaDanLunNum", get_TASK_ID_ZaDanLunNum, set_TASK_ID_ZaDanLunNum),
			new LuaField("mCostItem", get_mCostItem, set_mCostItem),
			new LuaField("mPreviewItemList", get_mPreviewItemList, set_mPreviewItemList),
			new LuaField("mEggWealItemList", get_mEggWealItemList, set_mEggWealItemList),
			new LuaField("mRecordList", get_mRecordList, set_mRecordList),
			new LuaField("Instance", get_Instance, null),
		};

		// Registers the class under the Lua name GoldenEggMgr, passing typeof(object) as the base
		// type.
		LuaScriptMgr.RegisterLib(L, "GoldenEggMgr", typeof(GoldenEggMgr), regs, fields, typeof(object));
	}

	/// <summary>
	/// Backs GoldenEggMgr.New. It succeeds only when Lua passes zero arguments, pushing one new
	/// instance and returning 1 as the result count; any other argument count raises a Lua error.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateGoldenEggMgr(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		if (count == 0)
		{
			GoldenEggMgr obj = new GoldenEggMgr();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}

		LuaDLL.luaL_error(L, "invalid arguments to method: GoldenEggMgr.New");
		return 0;
	}

	/// <summary>
	/// Cached Type that GetClassType pushes on each call.
	/// </summary>
	static Type classType = typeof(GoldenEggMgr);

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	/// <summary>
	/// Getters for static fields read nothing from the stack; each one pushes the current static
	/// value and reports one result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_nClientIndex(IntPtr L)
	{
		LuaScriptMgr.Push(L, GoldenEggMgr.nClientIndex);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_nWealType(IntPtr L)
	{
		LuaScriptMgr.Push(L, GoldenEggMgr.nWealType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_nRankId(IntPtr L)
	{
		LuaScriptMgr.Push(L, GoldenEggMgr.nRankId);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_TaskGroupId(IntPtr L)
	{
		LuaScriptMgr.Push(L, GoldenEggMgr.TaskGroupId);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_TASK_ID_ZaDanTotalNum(IntPtr L)
	{
		LuaScriptMgr.Push(L, GoldenEggMgr.TASK_ID_ZaDanTotalNum);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_TASK_ID_ZaDanLunNum(IntPtr L)
	{
		LuaScriptMgr.Push(L, GoldenEggMgr.TASK_ID_ZaDanLunNum);
		return 1;
	}

	/// <summary>
	/// Instance getters take the object from slot 1. When that value is not a GoldenEggMgr, the
	/// error depends on its Lua type: a table gets an unknown-member message, and any other value
	/// gets a nil-index message.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mCostItem(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		GoldenEggMgr obj = (GoldenEggMgr)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mCostItem");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mCostItem on a nil value");
			}
		}

		LuaScriptMgr.PushValue(L, obj.mCostItem);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mPreviewItemList(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		GoldenEggMgr obj = (GoldenEggMgr)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mPreviewItemList");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mPreviewItemList on a nil value");
			}
		}

		LuaScriptMgr.PushObject(L, obj.mPreviewItemList);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mEggWealItemList(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		GoldenEggMgr obj = (GoldenEggMgr)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mEggWealItemList");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mEggWealItemList on a nil value");
			}
		}

		LuaScriptMgr.PushObject(L, obj.mEggWealItemList);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mRecordList(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		GoldenEggMgr obj = (GoldenEggMgr)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mRecordList");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mRecordList on a nil value");
			}
		}

		LuaScriptMgr.PushObject(L, obj.mRecordList);
		return 1;
	}

	/// <summary>
	/// Instance is pushed as an object reference, and no setter exists for it.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Instance(IntPtr L)
	{
		LuaScriptMgr.PushObject(L, GoldenEggMgr.Instance);
		return 1;
	}

	/// <summary>
	/// Setters take the new value from slot 3, which is where the assigned value sits in a Lua
	/// index-assignment call (table, key, value). The number is cast to int, which truncates toward
	/// zero: 3.9 becomes 3 and -3.9 becomes -3.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_nClientIndex(IntPtr L)
	{
		GoldenEggMgr.nClientIndex = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_nWealType(IntPtr L)
	{
		GoldenEggMgr.nWealType = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_nRankId(IntPtr L)
	{
		GoldenEggMgr.nRankId = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_TaskGroupId(IntPtr L)
	{
		GoldenEggMgr.TaskGroupId = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_TASK_ID_ZaDanTotalNum(IntPtr L)
	{
		GoldenEggMgr.TASK_ID_ZaDanTotalNum = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_TASK_ID_ZaDanLunNum(IntPtr L)
	{
		GoldenEggMgr.TASK_ID_ZaDanLunNum = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	/// <summary>
	/// Instance setters check slot 1 the same way the getters do, then convert slot 3 with
	/// GetNetObject to the field's declared type before assigning it.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mCostItem(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		GoldenEggMgr obj = (GoldenEggMgr)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mCostItem");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mCostItem on a nil value");
			}
		}

		obj.mCostItem = (CommonMaterialData)LuaScriptMgr.GetNetObject(L, 3, typeof(CommonMaterialData));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mPreviewItemList(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		GoldenEggMgr obj = (GoldenEggMgr)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mPreviewItemList");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mPreviewItemList on a nil value");
			}
		}

		// Replaces the whole list reference with the converted value rather than editing the
		// existing list.
		obj.mPreviewItemList = (List<CommonMaterialData>)LuaScriptMgr.GetNetObject(L, 3, typeof(List<CommonMaterialData>));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mEggWealItemList(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		GoldenEggMgr obj = (GoldenEggMgr)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mEggWealItemList");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mEggWealItemList on a nil value");
			}
		}

		obj.mEggWealItemList = (List<GoldenEggMgr.EggWeal>)LuaScriptMgr.GetNetObject(L, 3, typeof(List<GoldenEggMgr.EggWeal>));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mRecordList(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		GoldenEggMgr obj = (GoldenEggMgr)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mRecordList");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mRecordList on a nil value");
			}
		}

		obj.mRecordList = (List<System.String>)LuaScriptMgr.GetNetObject(L, 3, typeof(List<System.String>));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int TASK_DAN_POS1(IntPtr L)
	{
		// Static wrappers check for an exact argument count first; no self object is expected, so
		// arguments start at slot 1.
		LuaScriptMgr.CheckArgsCount(L, 1);
		int nIndex = (int)LuaScriptMgr.GetNumber(L, 1);

		// The int result is pushed back as a Lua number, giving Lua one return value.
		int o = GoldenEggMgr.TASK_DAN_POS1(nIndex);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int EggState(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The state number is truncated to int before the lookup, for example 2.5 becomes 2.
		int nState = (int)LuaScriptMgr.GetNumber(L, 1);

		int o = GoldenEggMgr.EggState(nState);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetGoldenEggInfo(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);

		// Returns 0 because GetGoldenEggInfo yields no value to Lua.
		GoldenEggMgr.GetGoldenEggInfo();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SmashEgg(IntPtr L)
	{
		// Weal type is read from slot 1 and index from slot 2, each truncated to int, and they are
		// passed to SmashEgg in that order.
		LuaScriptMgr.CheckArgsCount(L, 2);
		int nWealType = (int)LuaScriptMgr.GetNumber(L, 1);
		int nIndex = (int)LuaScriptMgr.GetNumber(L, 2);

		GoldenEggMgr.SmashEgg(nWealType, nIndex);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetReward(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The single index argument is truncated to int, and GetReward returns nothing to Lua.
		int nIndex = (int)LuaScriptMgr.GetNumber(L, 1);

		GoldenEggMgr.GetReward(nIndex);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetSmashingRecord(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);

		GoldenEggMgr.GetSmashingRecord();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int S2cApplyActInfo(IntPtr L)
	{
		// Instance wrappers count self in CheckArgsCount, so 4 here means the GoldenEggMgr at slot
		// 1 plus three arguments. GetNetObjectSelf fetches self by the type name given.
		LuaScriptMgr.CheckArgsCount(L, 4);
		GoldenEggMgr obj = (GoldenEggMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "GoldenEggMgr");
		// The three arguments are read with GetVarObject and passed on as plain object; this
		// wrapper does no type conversion on them.
		object o1 = LuaScriptMgr.GetVarObject(L, 2);
		object o2 = LuaScriptMgr.GetVarObject(L, 3);
		object o3 = LuaScriptMgr.GetVarObject(L, 4);
		obj.S2cApplyActInfo(o1,o2,o3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int S2cSmashingRecord(IntPtr L)
	{
		// A count of 2 means self plus one argument, which is handed on as an object.
		LuaScriptMgr.CheckArgsCount(L, 2);
		GoldenEggMgr obj = (GoldenEggMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "GoldenEggMgr");
		object o1 = LuaScriptMgr.GetVarObject(L, 2);
		obj.S2cSmashingRecord(o1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int S2cApplyGetRewards(IntPtr L)
	{
		// A count of 1 is self alone, because S2cApplyGetRewards takes no further arguments.
		LuaScriptMgr.CheckArgsCount(L, 1);
		GoldenEggMgr obj = (GoldenEggMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "GoldenEggMgr");
		obj.S2cApplyGetRewards();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int S2cApplyZaDan(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		GoldenEggMgr obj = (GoldenEggMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "GoldenEggMgr");
		// Slots 2 and 3 are read as numbers and truncated to int, keeping their order in the call.
		int O2 = (int)LuaScriptMgr.GetNumber(L, 2);
		int O3 = (int)LuaScriptMgr.GetNumber(L, 3);
		obj.S2cApplyZaDan(O2,O3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadRankModelInfo(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		GoldenEggMgr obj = (GoldenEggMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "GoldenEggMgr");
		// Reads slot 2 as a System.Byte array through GetArrayNumber.
		System.Byte[] arg0 = LuaScriptMgr.GetArrayNumber<System.Byte>(L, 2);
		obj.LoadRankModelInfo(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetModelInfo(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GoldenEggMgr obj = (GoldenEggMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "GoldenEggMgr");
		// GetModelInfo takes only self, and its ModelInfo result is pushed as an object, giving
		// Lua one return value.
		ModelInfo o = obj.GetModelInfo();
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}
}
