/*
 * Exposes the ActivityMgr class to Lua scripts through the LuaInterface binding layer. Register
 * builds two tables: one that maps Lua method names to the static callbacks below, and one of
 * getter and setter pairs for fields. It passes both to LuaScriptMgr.RegisterLib under the Lua
 * name "ActivityMgr". A callback reads its arguments off the Lua stack by position, converts them
 * to CLR types, calls into ActivityMgr, pushes any results, and returns how many values it pushed.
 * Instance callbacks read the ActivityMgr from stack index 1, and their argument-count checks
 * include that self slot.
 */
using System;
using LuaInterface;

/// <summary>
/// Holds only static callbacks and a cached Type, so it keeps no per-object state; the ActivityMgr
/// objects it works on always come from the Lua stack or from ActivityMgr's own statics.
/// </summary>
public class ActivityMgrWrap {
	/// <summary>
	/// Has to run with a live Lua state before any script touches ActivityMgr. The strings in the
	/// tables are the names Lua sees, so renaming a C# method does not rename it for Lua, and the
	/// reverse is also true.
	/// </summary>
	public static void Register(System.IntPtr L) {
		// Each entry pairs a Lua-visible name with the wrapper that unpacks the stack for it.
		// "New" maps to _CreateActivityMgr and "GetClassType" returns the CLR Type rather than an
		// ActivityMgr member. Overloaded C# methods such as ParseDayParam get a single entry whose
		// wrapper picks the overload from the argument count.
		LuaMethod[] Methods = new LuaMethod[] {
			new LuaMethod("LoadActivityTitle", new LuaInterface.LuaCSFunction(LoadActivityTitle)),
			new LuaMethod("LoadActivityNotice", new LuaInterface.LuaCSFunction(LoadActivityNotice)),
			new LuaMethod("GetActNoticeListByLevel", new LuaInterface.LuaCSFunction(GetActNoticeListByLevel)),
			new LuaMethod("GetIncreaseLevel", new LuaInterface.LuaCSFunction(GetIncreaseLevel)),
			new LuaMethod("LoadActivity", new LuaInterface.LuaCSFunction(LoadActivity)),
			new LuaMethod("GetFunctionType", new LuaInterface.LuaCSFunction(GetFunctionType)),
			new LuaMethod("LoadActivityValue", new LuaInterface.LuaCSFunction(LoadActivityValue)),
			new LuaMethod("LoadActivityBaseInfo", new LuaInterface.LuaCSFunction(LoadActivityBaseInfo)),
			new LuaMethod("GetActivityInfo", new LuaInterface.LuaCSFunction(GetActivityInfo)),
			new LuaMethod("GetEnumerator", new LuaInterface.LuaCSFunction(GetEnumerator)),
			new LuaMethod("GetTabEnumerators", new LuaInterface.LuaCSFunction(GetTabEnumerators)),
			new LuaMethod("GetActValueData", new LuaInterface.LuaCSFunction(GetActValueData)),
			new LuaMethod("GetActValueEnumerator", new LuaInterface.LuaCSFunction(GetActValueEnumerator)),
			new LuaMethod("GetInfoListByTab", new LuaInterface.LuaCSFunction(GetInfoListByTab)),
			new LuaMethod("GetAllInfoList", new LuaInterface.LuaCSFunction(GetAllInfoList)),
			new LuaMethod("GetAllCanDisplayActivityInfos", new LuaInterface.LuaCSFunction(GetAllCanDisplayActivityInfos)),
			new LuaMethod("SortInfoByOpenTime", new LuaInterface.LuaCSFunction(SortInfoByOpenTime)),
			new LuaMethod("CheckTabCanShowNotice", new LuaInterface.LuaCSFunction(CheckTabCanShowNotice)),
			new LuaMethod("TabContainActivityID", new LuaInterface.LuaCSFunction(TabContainActivityID)),
			new LuaMethod("ParseDayParam", new LuaInterface.LuaCSFunction(ParseDayParam)),
			new LuaMethod("ParseTimeParam", new LuaInterface.LuaCSFunction(ParseTimeParam)),
			new LuaMethod("SortInfoList", new LuaInterface.LuaCSFunction(SortInfoList)),
			new LuaMethod("ParseActOpen", new LuaInterface.LuaCSFunction(ParseActOpen)),
			new LuaMethod("ParseToDateTime", new LuaInterface.LuaCSFunction(ParseToDateTime)),
			new LuaMethod("OnGetServerActList", new LuaInterface.LuaCSFunction(OnGetServerActList)),
			new LuaMethod("GetActListFromServer", new LuaInterface.LuaCSFunction(GetActListFromServer)),
			new LuaMethod("IsAnyActOpened", new LuaInterface.LuaCSFunction(IsAnyActOpened)),
			new LuaMethod("CheckTabActIsOpen", new LuaInterface.LuaCSFunction(CheckTabActIsOpen)),
			new LuaMethod("CanShowActivity", new LuaInterface.LuaCSFunction(CanShowActivity)),
			new LuaMethod("GetCurrentActValue", new LuaInterface.LuaCSFunction(GetCurrentActValue)),
			new LuaMethod("GetTaskGroupId", new LuaInterface.LuaCSFunction(GetTaskGroupId)),
			new LuaMethod("GetSpicyTaskId", new LuaInterface.LuaCSFunction(GetSpicyTaskId)),
			new LuaMethod("GetRefreshTimeDesc", new LuaInterface.LuaCSFunction(GetRefreshTimeDesc)),
			new LuaMethod("GetSpicyAward", new LuaInterface.LuaCSFunction(GetSpicyAward)),
			new LuaMethod("ParseClickEvent", new LuaInterface.LuaCSFunction(ParseClickEvent)),
			new LuaMethod("HasTips", new LuaInterface.LuaCSFunction(HasTips)),
			new LuaMethod("AddRedNotice", new LuaInterface.LuaCSFunction(AddRedNotice)),
			new LuaMethod("RemoveRedNotice", new LuaInterface.LuaCSFunction(RemoveRedNotice)),
			new LuaMethod("CanShowRedNotice", new LuaInterface.LuaCSFunction(CanShowRedNotice)),
			new LuaMethod("LoadWeekCalendar", new LuaInterface.LuaCSFunction(LoadWeekCalendar)),
			new LuaMethod("GetWeekCalendarDescribe", new LuaInterface.LuaCSFunction(GetWeekCalendarDescribe)),
			new LuaMethod("OnActivityExperience", new LuaInterface.LuaCSFunction(OnActivityExperience)),
			new LuaMethod("LoadActivityBuff", new LuaInterface.LuaCSFunction(LoadActivityBuff)),
			new LuaMethod("GetBuffBuyLimitNum", new LuaInterface.LuaCSFunction(GetBuffBuyLimitNum)),
			new LuaMethod("GetBuffBuyCost", new LuaInterface.LuaCSFunction(GetBuffBuyCost)),
			new LuaMethod("LoadActTreasureInfo", new LuaInterface.LuaCSFunction(LoadActTreasureInfo)),
			new LuaMethod("GetActTreasureData", new LuaInterface.LuaCSFunction(GetActTreasureData)),
			new LuaMethod("GetActTreasureReward", new LuaInterface.LuaCSFunction(GetActTreasureReward)),
			new LuaMethod("OnActTreasureDataArrive", new LuaInterface.LuaCSFunction(OnActTreasureDataArrive)),
			new LuaMethod("GetActMiGongInfo", new LuaInterface.LuaCSFunction(GetActMiGongInfo)),
			new LuaMethod("OnActMiGongDataInfo", new LuaInterface.LuaCSFunction(OnActMiGongDataInfo)),
			new LuaMethod("GetApplyXunBao", new LuaInterface.LuaCSFunction(GetApplyXunBao)),
			new LuaMethod("OnActMiGongXunBaoStep", new LuaInterface.LuaCSFunction(OnActMiGongXunBaoStep)),
			new LuaMethod("OnActMiGongXunBaoReward", new LuaInterface.LuaCSFunction(OnActMiGongXunBaoReward)),
			new LuaMethod("GetApplyXunBaoReward", new LuaInterface.LuaCSFunction(GetApplyXunBaoReward)),
			new LuaMethod("GetXunBaoContents", new LuaInterface.LuaCSFunction(GetXunBaoContents)),
			new LuaMethod("OnXunBaContents", new LuaInterface.LuaCSFunction(OnXunBaContents)),
			new LuaMethod("New", new LuaInterface.LuaCSFunction(_CreateActivityMgr)),
			new LuaMethod("GetClassType", new LuaInterface.LuaCSFunction(GetClassType)),
		};

		// The first callback in each entry handles reads and the second handles assignment.
		// Entries with a null setter, such as MaxActivityValue and the ActTreasure* entries after
		// it, give Lua no way to assign through this binding. TaskGroupId, ActTreasureGroupId,
		// ActTreasureWealType, ActTreasureClientIndex and Instance are read statically from
		// ActivityMgr, while the rest need an ActivityMgr object at stack index 1.
		LuaField[] Fields = new LuaField[] {
			new LuaField("TaskGroupId", new LuaInterface.LuaCSFunction(get_TaskGroupId), new LuaInterface.LuaCSFunction(set_TaskGroupId)),
			new LuaField("ServerActList", new LuaInterface.LuaCSFunction(get_ServerActList), new LuaInterface.LuaCSFunction(set_ServerActList)),
			new LuaField("ActivityItemIDs", new LuaInterface.LuaCSFunction(get_ActivityItemIDs), new LuaInterface.LuaCSFunction(set_ActivityItemIDs)),
			new LuaField("ActTreasureGroupId", new LuaInterface.LuaCSFunction(get_ActTreasureGroupId), null),
			new LuaField("ActTreasureWealType", new LuaInterface.LuaCSFunction(get_ActTreasureWealType), null),
			new LuaField("ActTreasureClientIndex", new LuaInterface.LuaCSFunction(get_ActTreasureClientIndex), null),
			new LuaField("Instance", new LuaInterface.LuaCSFunction(get_Instance), new LuaInterface.LuaCSFunction(set_Instance)),
			new LuaField("MaxActivityValue", new LuaInterface.LuaCSFunction(get_MaxActivityValue), null),
			new LuaField("ActTreasureDataList", new LuaInterface.LuaCSFunction(get_ActTreasureDataList), null),
			new LuaField("ActTreasureRewardDataList", new LuaInterface.LuaCSFunction(get_ActTreasureRewardDataList), null),
			new LuaField("ActTreasureProgress", new LuaInterface.LuaCSFunction(get_ActTreasureProgress), null),
			new LuaField("ActTreasureGotTaskId", new LuaInterface.LuaCSFunction(get_ActTreasureGotTaskId), null),
			new LuaField("ActTreasureHasTips", new LuaInterface.LuaCSFunction(get_ActTreasureHasTips), null),
		};

		// Registers both tables under the Lua name "ActivityMgr", tied to typeof(ActivityMgr),
		// with typeof(object) given as the base type.
		LuaScriptMgr.RegisterLib(L, "ActivityMgr", typeof(ActivityMgr), Methods, Fields, typeof(object));
	}

	/// <summary>
	/// Backs ActivityMgr.New in Lua. The MonoPInvokeCallback attribute marks the method as a
	/// callback from native Lua code, which ahead-of-time compiled platforms need for functions
	/// handed to native code. Only the zero-argument call is accepted: New() pushes a freshly
	/// constructed ActivityMgr and reports 1 result, while New(x) with any argument raises the
	/// "invalid arguments" Lua error.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateActivityMgr(IntPtr L) {
		// lua_gettop gives the number of values on this call's stack, which equals the number of
		// arguments Lua passed.
		int count = LuaDLL.lua_gettop(L);

		if (count == 0) {
			ActivityMgr obj = new ActivityMgr();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}

		LuaDLL.luaL_error(L, "invalid arguments to method: ActivityMgr.New");
		return 0;
	}

	/// <summary>
	/// Cached once, so GetClassType pushes the same Type object on every call instead of evaluating
	/// typeof each time.
	/// </summary>
	static Type classType = typeof(ActivityMgr);

	/// <summary>
	/// Lets Lua obtain the System.Type of ActivityMgr; it ignores any arguments and always pushes
	/// exactly one value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L) {
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	/// <summary>
	/// Static getter. Lua indexes the class table, but the value comes straight from the static
	/// ActivityMgr.TaskGroupId, so stack index 1 is never read.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_TaskGroupId(IntPtr L) {
		LuaScriptMgr.Push(L, ActivityMgr.TaskGroupId);
		return 1;
	}

	/// <summary>
	/// Instance getter, where index 1 holds whatever ServerActList was read from. When it does not
	/// resolve to an ActivityMgr, the error message separates a plain Lua table, reported as an
	/// unknown member, from any other value, reported as indexing nil. A non-null CLR object of
	/// another type fails the direct cast with an InvalidCastException before the null test is
	/// reached.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ServerActList(IntPtr L) {
		// GetLuaObject resolves the stack slot to its CLR object, or null when the slot holds no
		// wrapped object.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityMgr obj = (ActivityMgr)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name ServerActList");
			} else {
				LuaDLL.luaL_error(L, "attempt to index ServerActList on a nil value");
			}
		}

		// The List<int> goes to Lua with PushObject, as a CLR object rather than a number or
		// string.
		LuaScriptMgr.PushObject(L, obj.ServerActList);
		return 1;
	}

	/// <summary>
	/// Same null-object handling as get_ServerActList, for the ActivityItemIDs list.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ActivityItemIDs(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityMgr obj = (ActivityMgr)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name ActivityItemIDs");
			} else {
				LuaDLL.luaL_error(L, "attempt to index ActivityItemIDs on a nil value");
			}
		}

		LuaScriptMgr.PushObject(L, obj.ActivityItemIDs);
		return 1;
	}

	/// <summary>
	/// Static read-only field. There is no setter in the Fields table, so Lua can read this value
	/// but cannot assign it.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ActTreasureGroupId(IntPtr L) {
		LuaScriptMgr.Push(L, ActivityMgr.ActTreasureGroupId);
		return 1;
	}

	/// <summary>
	/// Static read-only field, pushed the same way as ActTreasureGroupId.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ActTreasureWealType(IntPtr L) {
		LuaScriptMgr.Push(L, ActivityMgr.ActTreasureWealType);
		return 1;
	}

	/// <summary>
	/// Static read-only field, pushed the same way as ActTreasureGroupId.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ActTreasureClientIndex(IntPtr L) {
		LuaScriptMgr.Push(L, ActivityMgr.ActTreasureClientIndex);
		return 1;
	}

	/// <summary>
	/// Returns the shared instance held in the static ActivityMgr.Instance; Lua code typically
	/// calls the instance methods below on this object.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Instance(IntPtr L) {
		LuaScriptMgr.PushObject(L, ActivityMgr.Instance);
		return 1;
	}

	/// <summary>
	/// Read-only instance getter. It uses Push rather than PushObject, so the value goes through
	/// the overload chosen by its C# type.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_MaxActivityValue(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityMgr obj = (ActivityMgr)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name MaxActivityValue");
			} else {
				LuaDLL.luaL_error(L, "attempt to index MaxActivityValue on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.MaxActivityValue);
		return 1;
	}

	/// <summary>
	/// Read-only instance getter that pushes the treasure data list as a CLR object.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ActTreasureDataList(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityMgr obj = (ActivityMgr)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name ActTreasureDataList");
			} else {
				LuaDLL.luaL_error(L, "attempt to index ActTreasureDataList on a nil value");
			}
		}

		LuaScriptMgr.PushObject(L, obj.ActTreasureDataList);
		return 1;
	}

	/// <summary>
	/// Read-only instance getter for the treasure reward list, with the same null-object messages
	/// as the other instance getters.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ActTreasureRewardDataList(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityMgr obj = (ActivityMgr)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name ActTreasureRewardDataList");
			} else {
				LuaDLL.luaL_error(L, "attempt to index ActTreasureRewardDataList on a nil value");
			}
		}

		LuaScriptMgr.PushObject(L, obj.ActTreasureRewardDataList);
		return 1;
	}

	/// <summary>
	/// Read-only instance getter that pushes the progress value with Push.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ActTreasureProgress(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityMgr obj = (ActivityMgr)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name ActTreasureProgress");
			} else {
				LuaDLL.luaL_error(L, "attempt to index ActTreasureProgress on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.ActTreasureProgress);
		return 1;
	}

	/// <summary>
	/// Read-only instance getter that pushes the claimed task id with Push.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ActTreasureGotTaskId(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityMgr obj = (ActivityMgr)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name ActTreasureGotTaskId");
			} else {
				LuaDLL.luaL_error(L, "attempt to index ActTreasureGotTaskId on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.ActTreasureGotTaskId);
		return 1;
	}

	/// <summary>
	/// Read-only instance getter that pushes the tips flag with Push.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ActTreasureHasTips(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityMgr obj = (ActivityMgr)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name ActTreasureHasTips");
			} else {
				LuaDLL.luaL_error(L, "attempt to index ActTreasureHasTips on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.ActTreasureHasTips);
		return 1;
	}

	/// <summary>
	/// Lua's assignment handler receives table, key and value, so the new value sits at index 3 and
	/// indices 1 and 2 are ignored. The Lua number is cast to int, which drops any fraction toward
	/// zero, so 2.9 stores 2 and -2.9 stores -2.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_TaskGroupId(IntPtr L) {
		ActivityMgr.TaskGroupId = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	/// <summary>
	/// Instance setter. Index 1 must resolve to an ActivityMgr, with the same error split as the
	/// getters, and the value at index 3 is fetched as a List&lt;int&gt; CLR object.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_ServerActList(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityMgr obj = (ActivityMgr)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name ServerActList");
			} else {
				LuaDLL.luaL_error(L, "attempt to index ServerActList on a nil value");
			}
		}

		// GetNetObject is told the expected type, and the result is cast to List<int> before it
		// replaces the field.
		obj.ServerActList = (System.Collections.Generic.List<int>)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Collections.Generic.List<int>));
		return 0;
	}

	/// <summary>
	/// Same pattern as set_ServerActList, replacing the ActivityItemIDs list with the
	/// List&lt;int&gt; found at index 3.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_ActivityItemIDs(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityMgr obj = (ActivityMgr)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name ActivityItemIDs");
			} else {
				LuaDLL.luaL_error(L, "attempt to index ActivityItemIDs on a nil value");
			}
		}

		obj.ActivityItemIDs = (System.Collections.Generic.List<int>)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Collections.Generic.List<int>));
		return 0;
	}

	/// <summary>
	/// Replaces the static shared instance. Later ActivityMgr.Instance reads, from Lua or from C#,
	/// see the object assigned here.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_Instance(IntPtr L) {
		ActivityMgr.Instance = (ActivityMgr)LuaScriptMgr.GetNetObject(L, 3, typeof(ActivityMgr));
		return 0;
	}

	/// <summary>
	/// CheckArgsCount(L, 2) counts self plus one argument, so Lua calls this as
	/// mgr:LoadActivityTitle(bytes). The bytes at index 2 are gathered into a byte[] by
	/// GetArrayNumber&lt;byte&gt;, and no result is pushed.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadActivityTitle(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		ActivityMgr obj = (ActivityMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityMgr");
		byte[] arg0 = LuaScriptMgr.GetArrayNumber<byte>(L, 2);
		obj.LoadActivityTitle(arg0);
		return 0;
	}

	/// <summary>
	/// The argument has to be a CLR List&lt;string[]&gt; object, fetched by type from index 2;
	/// nothing is returned to Lua.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadActivityNotice(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		ActivityMgr obj = (ActivityMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityMgr");
		System.Collections.Generic.List<string[]> arg0 = (System.Collections.Generic.List<string[]>)LuaScriptMgr.GetNetObject(L, 2, typeof(System.Collections.Generic.List<string[]>));
		obj.LoadActivityNotice(arg0);
		return 0;
	}

	/// <summary>
	/// Takes one level number, truncated to int, and pushes the resulting List&lt;ActivityInfo&gt;
	/// as a CLR object.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetActNoticeListByLevel(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		ActivityMgr obj = (ActivityMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityMgr");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		System.Collections.Generic.List<ActivityInfo> o = obj.GetActNoticeListByLevel(arg0);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	/// <summary>
	/// Expects self plus two numbers, passed in stack order as the first and second int parameters;
	/// the int result is pushed as a single value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetIncreaseLevel(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 3);
		ActivityMgr obj = (ActivityMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityMgr");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		int o = obj.GetIncreaseLevel(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Byte-array loader with the same stack layout as LoadActivityTitle: self at 1 and the bytes
	/// at 2.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadActivity(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		ActivityMgr obj = (ActivityMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityMgr");
		byte[] arg0 = LuaScriptMgr.GetArrayNumber<byte>(L, 2);
		obj.LoadActivity(arg0);
		return 0;
	}

	/// <summary>
	/// Maps one int argument to an int result. The cast to int happens here, before ActivityMgr
	/// sees the value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetFunctionType(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		ActivityMgr obj = (ActivityMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityMgr");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		int o = obj.GetFunctionType(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Byte-array loader with the same stack layout as LoadActivityTitle.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadActivityValue(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		ActivityMgr obj = (ActivityMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityMgr");
		byte[] arg0 = LuaScriptMgr.GetArrayNumber<byte>(L, 2);
		obj.LoadActivityValue(arg0);
		return 0;
	}

	/// <summary>
	/// Byte-array loader with the same stack layout as LoadActivityTitle.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadActivityBaseInfo(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		ActivityMgr obj = (ActivityMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityMgr");
		byte[] arg0 = LuaScriptMgr.GetArrayNumber<byte>(L, 2);
		obj.LoadActivityBaseInfo(arg0);
		return 0;
	}

	/// <summary>
	/// Looks up one ActivityInfo by an int id and pushes it with PushObject.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetActivityInfo(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		ActivityMgr obj = (ActivityMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityMgr");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		ActivityInfo o = obj.GetActivityInfo(arg0);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	/// <summary>
	/// Dictionary&lt;int, ActivityInfo&gt;.Enumerator is a struct, and casting it to IEnumerator
	/// boxes it so Lua holds one reference it can advance with MoveNext and read through Current.
	/// Through the non-generic interface, Current yields a boxed KeyValuePair&lt;int,
	/// ActivityInfo&gt;. If the dictionary is modified between steps, MoveNext throws
	/// InvalidOperationException.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetEnumerator(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		ActivityMgr obj = (ActivityMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityMgr");
		System.Collections.Generic.Dictionary<int, ActivityInfo>.Enumerator o = obj.GetEnumerator();
		LuaScriptMgr.Push(L, (System.Collections.IEnumerator)o);
		return 1;
	}

	/// <summary>
	/// Same boxing as GetEnumerator, but over the Dictionary&lt;int, ActivityTab&gt; entries, each
	/// yielded as a KeyValuePair&lt;int, ActivityTab&gt;.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetTabEnumerators(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		ActivityMgr obj = (ActivityMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityMgr");
		System.Collections.Generic.Dictionary<int, ActivityTab>.Enumerator o = obj.GetTabEnumerators();
		LuaScriptMgr.Push(L, (System.Collections.IEnumerator)o);
		return 1;
	}

	/// <summary>
	/// The ActivityValue result is pushed with PushValue rather than PushObject, the same call used
	/// for the DateTime result of ParseToDateTime.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetActValueData(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		ActivityMgr obj = (ActivityMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityMgr");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		ActivityValue o = obj.GetActValueData(arg0);
		LuaScriptMgr.PushValue(L, o);
		return 1;
	}

	/// <summary>
	/// Boxed enumerator over Dictionary&lt;int, ActivityValue&gt;, with the same modification rule
	/// as GetEnumerator.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetActValueEnumerator(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		ActivityMgr obj = (ActivityMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityMgr");
		System.Collections.Generic.Dictionary<int, ActivityValue>.Enumerator o = obj.GetActValueEnumerator();
		LuaScriptMgr.Push(L, (System.Collections.IEnumerator)o);
		return 1;
	}

	/// <summary>
	/// Takes a tab id and pushes the List&lt;ActivityInfo&gt; returned for it.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetInfoListByTab(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		ActivityMgr obj = (ActivityMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityMgr");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		System.Collections.Generic.List<ActivityInfo> o = obj.GetInfoListByTab(arg0);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	/// <summary>
	/// No arguments beyond self; pushes a List&lt;ActivityInfo&gt; as a CLR object.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetAllInfoList(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		ActivityMgr obj = (ActivityMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityMgr");
		System.Collections.Generic.List<ActivityInfo> o = obj.GetAllInfoList();
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	/// <summary>
	/// No arguments beyond self; pushes the List&lt;ActivityInfo&gt; the method returns.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetAllCanDisplayActivityInfos(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		ActivityMgr obj = (ActivityMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityMgr");
		System.Collections.Generic.List<ActivityInfo> o = obj.GetAllCanDisplayActivityInfos();
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	/// <summary>
	/// Takes a CLR List&lt;ActivityInfo&gt; and pushes the list the method returns. Whether that is
	/// the same list object is decided inside ActivityMgr, not here.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SortInfoByOpenTime(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		ActivityMgr obj = (ActivityMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityMgr");
		System.Collections.Generic.List<ActivityInfo> arg0 = (System.Collections.Generic.List<ActivityInfo>)LuaScriptMgr.GetNetObject(L, 2, typeof(System.Collections.Generic.List<ActivityInfo>));
		System.Collections.Generic.List<ActivityInfo> o = obj.SortInfoByOpenTime(arg0);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	/// <summary>
	/// Takes a tab id and pushes a single boolean.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CheckTabCanShowNotice(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		ActivityMgr obj = (ActivityMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityMgr");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		bool o = obj.CheckTabCanShowNotice(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Expects self plus two ints, passed in order to TabContainActivityID, and pushes a boolean.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int TabContainActivityID(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 3);
		ActivityMgr obj = (ActivityMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityMgr");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		bool o = obj.TabContainActivityID(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Picks an overload by total stack size, including self. With 2 values, (ActivityInfo) returns
	/// a string. With 3, (string, DateTime) returns a bool. With 4, (eActDateType, string, string)
	/// returns a string. Any other count raises the "invalid arguments" error. Callers therefore
	/// get a different result type depending on how many arguments they pass.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ParseDayParam(IntPtr L) {
		int count = LuaDLL.lua_gettop(L);

		if (count == 2) {
			ActivityMgr obj = (ActivityMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityMgr");
			ActivityInfo arg0 = (ActivityInfo)LuaScriptMgr.GetNetObject(L, 2, typeof(ActivityInfo));
			string o = obj.ParseDayParam(arg0);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 3) {
			ActivityMgr obj = (ActivityMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityMgr");
			string arg0 = LuaScriptMgr.GetLuaString(L, 2);
			// The DateTime is fetched as an object and unboxed. A missing CLR DateTime in slot 3
			// makes the unbox of null throw NullReferenceException.
			System.DateTime arg1 = (System.DateTime)LuaScriptMgr.GetNetObject(L, 3, typeof(System.DateTime));
			bool o = obj.ParseDayParam(arg0, arg1);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 4) {
			ActivityMgr obj = (ActivityMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityMgr");
			// The enum is fetched through GetNetObject with its type and then unboxed to
			// eActDateType.
			eActDateType arg0 = (eActDateType)LuaScriptMgr.GetNetObject(L, 2, typeof(eActDateType));
			string arg1 = LuaScriptMgr.GetLuaString(L, 3);
			string arg2 = LuaScriptMgr.GetLuaString(L, 4);
			string o = obj.ParseDayParam(arg0, arg1, arg2);
			LuaScriptMgr.Push(L, o);
			return 1;
		}

		LuaDLL.luaL_error(L, "invalid arguments to method: ActivityMgr.ParseDayParam");
		return 0;
	}

	/// <summary>
	/// Only totals of 2 (ActivityInfo) and 4 (eActTimeType, string, string) are accepted; both
	/// return a string. A total of 3, valid for ParseDayParam, falls through to the error here.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ParseTimeParam(IntPtr L) {
		int count = LuaDLL.lua_gettop(L);

		if (count == 2) {
			ActivityMgr obj = (ActivityMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityMgr");
			ActivityInfo arg0 = (ActivityInfo)LuaScriptMgr.GetNetObject(L, 2, typeof(ActivityInfo));
			string o = obj.ParseTimeParam(arg0);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 4) {
			ActivityMgr obj = (ActivityMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityMgr");
			eActTimeType arg0 = (eActTimeType)LuaScriptMgr.GetNetObject(L, 2, typeof(eActTimeType));
			string arg1 = LuaScriptMgr.GetLuaString(L, 3);
			string arg2 = LuaScriptMgr.GetLuaString(L, 4);
			string o = obj.ParseTimeParam(arg0, arg1, arg2);
			LuaScriptMgr.Push(L, o);
			return 1;
		}

		LuaDLL.luaL_error(L, "invalid arguments to method: ActivityMgr.ParseTimeParam");
		return 0;
	}

	/// <summary>
	/// Same stack shape as SortInfoByOpenTime: a CLR List&lt;ActivityInfo&gt; in, the list returned
	/// by SortInfoList pushed out.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SortInfoList(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		ActivityMgr obj = (ActivityMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityMgr");
		System.Collections.Generic.List<ActivityInfo> arg0 = (System.Collections.Generic.List<ActivityInfo>)LuaScriptMgr.GetNetObject(L, 2, typeof(System.Collections.Generic.List<ActivityInfo>));
		System.Collections.Generic.List<ActivityInfo> o = obj.SortInfoList(arg0);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	/// <summary>
	/// Takes an eActTimeType and two strings after self, giving a total of 4, and pushes an int.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ParseActOpen(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 4);
		ActivityMgr obj = (ActivityMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityMgr");
		eActTimeType arg0 = (eActTimeType)LuaScriptMgr.GetNetObject(L, 2, typeof(eActTimeType));
		string arg1 = LuaScriptMgr.GetLuaString(L, 3);
		string arg2 = LuaScriptMgr.GetLuaString(L, 4);
		int o = obj.ParseActOpen(arg0, arg1, arg2);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Takes a CLR DateTime and an int. The returned DateTime goes back with PushValue.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ParseToDateTime(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 3);
		ActivityMgr obj = (ActivityMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityMgr");
		System.DateTime arg0 = (System.DateTime)LuaScriptMgr.GetNetObject(L, 2, typeof(System.DateTime));
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		System.DateTime o = obj.ParseToDateTime(arg0, arg1);
		LuaScriptMgr.PushValue(L, o);
		return 1;
	}

	/// <summary>
	/// Passes the Lua string at index 2 to the C# handler and pushes nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnGetServerActList(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		ActivityMgr obj = (ActivityMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityMgr");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.OnGetServerActList(arg0);
		return 0;
	}

	/// <summary>
	/// Takes only self and returns no values to Lua.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetActListFromServer(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		ActivityMgr obj = (ActivityMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityMgr");
		obj.GetActListFromServer();
		return 0;
	}

	/// <summary>
	/// Takes only self and pushes one boolean.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsAnyActOpened(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		ActivityMgr obj = (ActivityMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityMgr");
		bool o = obj.IsAnyActOpened();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Takes a tab id, truncated to int, and pushes one boolean.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CheckTabActIsOpen(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		ActivityMgr obj = (ActivityMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityMgr");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		bool o = obj.CheckTabActIsOpen(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// The ActivityInfo must be a CLR object at index 2; the boolean result is pushed.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CanShowActivity(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		ActivityMgr obj = (ActivityMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityMgr");
		ActivityInfo arg0 = (ActivityInfo)LuaScriptMgr.GetNetObject(L, 2, typeof(ActivityInfo));
		bool o = obj.CanShowActivity(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Takes only self and pushes one int.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetCurrentActValue(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		ActivityMgr obj = (ActivityMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityMgr");
		int o = obj.GetCurrentActValue();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// This is the instance method GetTaskGroupId, separate from the static TaskGroupId field
	/// accessor registered above.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetTaskGroupId(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		ActivityMgr obj = (ActivityMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityMgr");
		int o = obj.GetTaskGroupId();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Takes only self and pushes one int.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetSpicyTaskId(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		ActivityMgr obj = (ActivityMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityMgr");
		int o = obj.GetSpicyTaskId();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Takes only self and pushes one string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetRefreshTimeDesc(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		ActivityMgr obj = (ActivityMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityMgr");
		string o = obj.GetRefreshTimeDesc();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Takes one int and pushes nothing, so Lua gets no return value from this call.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetSpicyAward(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		ActivityMgr obj = (ActivityMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityMgr");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.GetSpicyAward(arg0);
		return 0;
	}

	/// <summary>
	/// Static method, so there is no self slot and the four arguments fill indices 1 to 4. Lua has
	/// to call it with a dot, as ActivityMgr.ParseClickEvent(type, a, b, info). A colon call would
	/// put an extra value first, give a total of 5, and fail CheckArgsCount.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ParseClickEvent(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 4);
		eActBtnClickEventType arg0 = (eActBtnClickEventType)LuaScriptMgr.GetNetObject(L, 1, typeof(eActBtnClickEventType));
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		string arg2 = LuaScriptMgr.GetLuaString(L, 3);
		ActivityInfo arg3 = (ActivityInfo)LuaScriptMgr.GetNetObject(L, 4, typeof(ActivityInfo));
		ActivityMgr.ParseClickEvent(arg0, arg1, arg2, arg3);
		return 0;
	}

	/// <summary>
	/// Takes only self and pushes one boolean.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int HasTips(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		ActivityMgr obj = (ActivityMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityMgr");
		bool o = obj.HasTips();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Passes an int id and pushes nothing; it pairs with RemoveRedNotice and CanShowRedNotice,
	/// which take the same id.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddRedNotice(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		ActivityMgr obj = (ActivityMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityMgr");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.AddRedNotice(arg0);
		return 0;
	}

	/// <summary>
	/// Same shape as AddRedNotice: self plus one int id, no results.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RemoveRedNotice(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		ActivityMgr obj = (ActivityMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityMgr");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.RemoveRedNotice(arg0);
		return 0;
	}

	/// <summary>
	/// Same id argument as AddRedNotice; pushes one boolean.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CanShowRedNotice(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		ActivityMgr obj = (ActivityMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityMgr");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		bool o = obj.CanShowRedNotice(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Byte-array loader with the same stack layout as LoadActivityTitle.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadWeekCalendar(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		ActivityMgr obj = (ActivityMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityMgr");
		byte[] arg0 = LuaScriptMgr.GetArrayNumber<byte>(L, 2);
		obj.LoadWeekCalendar(arg0);
		return 0;
	}

	/// <summary>
	/// Takes one int and pushes one string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetWeekCalendarDescribe(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		ActivityMgr obj = (ActivityMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityMgr");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		string o = obj.GetWeekCalendarDescribe(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Expects self, two ints and a callback at index 4. The callback may be a CLR UnityAction or a
	/// Lua function, and the Lua type of slot 4 decides which path builds the delegate.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnActivityExperience(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 4);
		ActivityMgr obj = (ActivityMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityMgr");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		UnityEngine.Events.UnityAction arg2 = null;
		LuaTypes funcType4 = LuaDLL.lua_type(L, 4);

		if (funcType4 != LuaTypes.LUA_TFUNCTION)  {
			// Any slot-4 value that is not a Lua function is taken as an existing UnityAction CLR
			// object.
			arg2 = (UnityEngine.Events.UnityAction)LuaScriptMgr.GetNetObject(L, 4, typeof(UnityEngine.Events.UnityAction));
		} else {
			// A Lua function is wrapped in a C# closure that captures the LuaFunction reference.
			// When C# invokes the UnityAction, func.Call() runs with no arguments and any values
			// the Lua function returns are discarded.
			LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 4);
			arg2 = () =>	{
				func.Call();
			};
		}

		obj.OnActivityExperience(arg0, arg1, arg2);
		return 0;
	}

	/// <summary>
	/// Byte-array loader with the same stack layout as LoadActivityTitle.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadActivityBuff(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		ActivityMgr obj = (ActivityMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityMgr");
		byte[] arg0 = LuaScriptMgr.GetArrayNumber<byte>(L, 2);
		obj.LoadActivityBuff(arg0);
		return 0;
	}

	/// <summary>
	/// Takes one int and pushes one int.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetBuffBuyLimitNum(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		ActivityMgr obj = (ActivityMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityMgr");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		int o = obj.GetBuffBuyLimitNum(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// CheckArgsCount requires 4 values, but only index 2 is read, so Lua must pass two placeholder
	/// arguments after the id, for example mgr:GetBuffBuyCost(id, nil, nil). The two out parameters
	/// come back as extra results in this order: the bool return, then the eCurrencyType, then the
	/// int. That makes ok, currency, amount the Lua-side pattern.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetBuffBuyCost(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 4);
		ActivityMgr obj = (ActivityMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityMgr");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		eCurrencyType arg1;
		int arg2;
		// C# requires out parameters to be assigned, so currency and amount are always pushed,
		// even when the method returns false.
		bool o = obj.GetBuffBuyCost(arg0, out arg1, out arg2);
		LuaScriptMgr.Push(L, o);
		LuaScriptMgr.Push(L, arg1);
		LuaScriptMgr.Push(L, arg2);
		return 3;
	}

	/// <summary>
	/// Byte-array loader with the same stack layout as LoadActivityTitle.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadActTreasureInfo(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		ActivityMgr obj = (ActivityMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityMgr");
		byte[] arg0 = LuaScriptMgr.GetArrayNumber<byte>(L, 2);
		obj.LoadActTreasureInfo(arg0);
		return 0;
	}

	/// <summary>
	/// Takes only self and pushes nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetActTreasureData(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		ActivityMgr obj = (ActivityMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityMgr");
		obj.GetActTreasureData();
		return 0;
	}

	/// <summary>
	/// Takes one int and pushes nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetActTreasureReward(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		ActivityMgr obj = (ActivityMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityMgr");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.GetActTreasureReward(arg0);
		return 0;
	}

	/// <summary>
	/// After self, expects an int and two Lua tables. GetLuaTable hands the tables to C# as
	/// LuaTable objects rather than converting them to CLR collections.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnActTreasureDataArrive(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 4);
		ActivityMgr obj = (ActivityMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityMgr");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		LuaTable arg1 = LuaScriptMgr.GetLuaTable(L, 3);
		LuaTable arg2 = LuaScriptMgr.GetLuaTable(L, 4);
		obj.OnActTreasureDataArrive(arg0, arg1, arg2);
		return 0;
	}

	/// <summary>
	/// Takes only self and pushes nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetActMiGongInfo(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		ActivityMgr obj = (ActivityMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityMgr");
		obj.GetActMiGongInfo();
		return 0;
	}

	/// <summary>
	/// Needs a total of 6 values: self, two ints at indices 2 and 3, and three Lua tables at
	/// indices 4 to 6, passed in that order.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnActMiGongDataInfo(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 6);
		ActivityMgr obj = (ActivityMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityMgr");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		LuaTable arg2 = LuaScriptMgr.GetLuaTable(L, 4);
		LuaTable arg3 = LuaScriptMgr.GetLuaTable(L, 5);
		LuaTable arg4 = LuaScriptMgr.GetLuaTable(L, 6);
		obj.OnActMiGongDataInfo(arg0, arg1, arg2, arg3, arg4);
		return 0;
	}

	/// <summary>
	/// Takes only self and pushes nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetApplyXunBao(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		ActivityMgr obj = (ActivityMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityMgr");
		obj.GetApplyXunBao();
		return 0;
	}

	/// <summary>
	/// Takes one int step value and pushes nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnActMiGongXunBaoStep(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		ActivityMgr obj = (ActivityMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityMgr");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.OnActMiGongXunBaoStep(arg0);
		return 0;
	}

	/// <summary>
	/// Takes only self and pushes nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnActMiGongXunBaoReward(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		ActivityMgr obj = (ActivityMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityMgr");
		obj.OnActMiGongXunBaoReward();
		return 0;
	}

	/// <summary>
	/// Takes only self and pushes nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetApplyXunBaoReward(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		ActivityMgr obj = (ActivityMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityMgr");
		obj.GetApplyXunBaoReward();
		return 0;
	}

	/// <summary>
	/// Takes one int and pushes nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetXunBaoContents(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		ActivityMgr obj = (ActivityMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityMgr");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.GetXunBaoContents(arg0);
		return 0;
	}

	/// <summary>
	/// Expects self, two ints and one Lua table, a total of 4. The table is passed on as a
	/// LuaTable, and nothing is pushed.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnXunBaContents(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 4);
		ActivityMgr obj = (ActivityMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityMgr");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		LuaTable arg2 = LuaScriptMgr.GetLuaTable(L, 4);
		obj.OnXunBaContents(arg0, arg1, arg2);
		return 0;
	}
}
