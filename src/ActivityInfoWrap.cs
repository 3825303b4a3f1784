/*
 * Exposes the ActivityInfo class to Lua scripts through LuaInterface. Register fills a table of
 * callable methods and a table of field accessors, then hands both to LuaScriptMgr.RegisterLib
 * under the global name "ActivityInfo", with object as the base type. Every callback receives the
 * Lua state L, reads its arguments from that state's stack, works on the ActivityInfo found in
 * slot 1, pushes any results and returns how many values it pushed. Getters and setters share one
 * guard that reports an error when slot 1 does not yield an object. The only shared state is the
 * static classType field, which GetClassType returns. Register has to run on a state before any
 * script there touches ActivityInfo.
 */
using System;
using System.Collections.Generic;
using LuaInterface;

/// <summary>
/// A static-only binding class: it holds no instance state, and every member is a Lua C-style
/// callback or a table passed to the registration call.
/// </summary>
public class ActivityInfoWrap
{
	/// <summary>
	/// Builds the method and field tables for one Lua state and registers them. Each state that
	/// should see ActivityInfo needs its own call to Register, because every callback is bound
	/// through the L that RegisterLib receives.
	/// </summary>
	public static void Register(IntPtr L)
	{
		// Maps Lua-visible method names to the static callbacks below. "New" maps to
		// _CreateActivityInfo, so Lua code builds instances with ActivityInfo.New(), and
		// "GetClassType" returns the CLR Type object rather than an instance.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("CompareTo", CompareTo),
			new LuaMethod("TimePeriod", TimePeriod),
			new LuaMethod("TimeInterval", TimeInterval),
			new LuaMethod("New", _CreateActivityInfo),
			new LuaMethod("GetClassType", GetClassType),
		};

		// Each entry pairs a Lua member name with a getter and a setter callback. Read-access from
		// Lua goes to the getter and assignment goes to the setter. The last six entries pass null
		// as the setter, so the binding exposes those names for reading only.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("mActId", get_mActId, set_mActId),
			new LuaField("mMainType", get_mMainType, set_mMainType),
			new LuaField("mActName", get_mActName, set_mActName),
			new LuaField("mTrackImg", get_mTrackImg, set_mTrackImg),
			new LuaField("mActImg", get_mActImg, set_mActImg),
			new LuaField("mSignType", get_mSignType, set_mSignType),
			new LuaField("mSignInfo", get_mSignInfo, set_mSignInfo),
			new LuaField("mTitles", get_mTitles, set_mTitles),
			new LuaField("mRewards", get_mRewards, set_mRewards),
			new LuaField("mActDes", get_mActDes, set_mActDes),
			new LuaField("mTimeLine", get_mTimeLine, set_mTimeLine),
			new LuaField("mTimeType", get_mTimeType, set_mTimeType),
			new LuaField("mTimeParam1", get_mTimeParam1, set_mTimeParam1),
			new LuaField("mTimeParam2", get_mTimeParam2, set_mTimeParam2),
			new LuaField("mDateType", get_mDateType, set_mDateType),
			new LuaField("mDateParam1", get_mDateParam1, set_mDateParam1),
			new LuaField("mDateParam2", get_mDateParam2, set_mDateParam2),
			new LuaField("mLvlLimit", get_mLvlLimit, set_mLvlLimit),
			new LuaField("mMaxTimes", get_mMaxTimes, set_mMaxTimes),
			new LuaField("mMaxTimesDesc", get_mMaxTimesDesc, set_mMaxTimesDesc),
			new LuaField("mTaskGroup", get_mTaskGroup, set_mTaskGroup),
			new LuaField("mTaskIdList", get_mTaskIdList, set_mTaskIdList),
			new LuaField("mActiveValue", get_mActiveValue, set_mActiveValue),
			new LuaField("mIconDiaplayOnUIMain", get_mIconDiaplayOnUIMain, set_mIconDiaplayOnUIMain),
			new LuaField("mCanAddTimes", get_mCanAddTimes, set_mCanAddTimes),
			new LuaField("strDesc", get_strDesc, set_strDesc),
			new LuaField("mSweepLvl", get_mSweepLvl, set_mSweepLvl),
			new LuaField("mSweepCostItem", get_mSweepCostItem, set_mSweepCostItem),
			new LuaField("mSweepCurrency", get_mSweepCurrency, set_mSweepCurrency),
			new LuaField("isFinish", get_isFinish, null),
			new LuaField("startTime", get_startTime, null),
			new LuaField("formatMaxTimesDesc", get_formatMaxTimesDesc, null),
			new LuaField("CheckCurrWeekOfDay", get_CheckCurrWeekOfDay, null),
			new LuaField("CheckTimeLost", get_CheckTimeLost, null),
			new LuaField("checkshowNewIcon", get_checkshowNewIcon, null),
		};

		// Publishes the two tables under the name "ActivityInfo" for the CLR type ActivityInfo,
		// with typeof(object) as its base. A name that is missing from regs or fields cannot be
		// reached from Lua through this library.
		LuaScriptMgr.RegisterLib(L, "ActivityInfo", typeof(ActivityInfo), regs, fields, typeof(object));
	}

	/// <summary>
	/// The MonoPInvokeCallback attribute marks the method as a native callback, so ahead-of-time
	/// compilation under Mono can produce an entry point for it. Without the attribute, passing the
	/// method to native Lua can fail on AOT-only platforms.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateActivityInfo(IntPtr L)
	{
		// lua_gettop gives the number of arguments on the stack for this call. The constructor
		// accepts only the zero-argument form.
		int count = LuaDLL.lua_gettop(L);

		// With ActivityInfo.New() the count is 0, so a new instance is pushed and the function
		// returns 1, meaning one result. ActivityInfo:New() passes the table as an argument, and
		// ActivityInfo.New(5) passes a number. Both give a count of 1 and take the error branch.
		if (count == 0)
		{
			ActivityInfo obj = new ActivityInfo();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			// luaL_error raises a Lua error whose message names the method, so the script sees the
			// failure at the call site.
			LuaDLL.luaL_error(L, "invalid arguments to method: ActivityInfo.New");
		}

		return 0;
	}

	/// <summary>
	/// Return ActivityInfo.Class to lua
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		// Pushes the cached Type object from the static classType field. Lua therefore receives
		// the CLR Type describing ActivityInfo, not an instance of it.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	/// <summary>
	/// Every getter follows the same pattern. It reads the object from stack slot 1, checks it for
	/// null and reports an error, then pushes one field value and returns 1 as the result count.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mActId(System.IntPtr L)
	{
		// GetLuaObject fetches whatever is in slot 1. The direct cast that follows accepts null,
		// but any other CLR type in that slot throws InvalidCastException before the null check
		// runs.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		// A null object means slot 1 did not hold an ActivityInfo. The Lua type of that slot
		// decides which message the script sees.
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			// If slot 1 is a plain Lua table, the message says the member name is unknown. For nil
			// or any other non-table value, it reports indexing a nil value instead. For example,
			// reading mActId on a table gives "unknown member name mActId".
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mActId");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mActId on a nil value");
			}
		}

		// Push selects its Lua representation from the static type of obj.mActId. The return value
		// of 1 tells Lua that exactly one result sits on the stack.
		LuaScriptMgr.Push(L, obj.mActId);
		return 1;
	}

	/// <summary>
	/// Same guard as get_mActId. Only the member name in the messages and the field pushed differ.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mMainType(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mMainType");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mMainType on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.mMainType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mActName(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mActName");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mActName on a nil value");
			}
		}

		// mActName is read through the general Push overload. Its setter reads the replacement
		// with GetString.
		LuaScriptMgr.Push(L, obj.mActName);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mTrackImg(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mTrackImg");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mTrackImg on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.mTrackImg);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mActImg(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mActImg");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mActImg on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.mActImg);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mSignType(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mSignType");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mSignType on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.mSignType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mSignInfo(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mSignInfo");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mSignInfo on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.mSignInfo);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mTitles(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mTitles");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mTitles on a nil value");
			}
		}

		// mTitles goes through PushArray rather than Push. Its setter rebuilds the field from a
		// Lua value with GetArrayObject<ActivityTitleData>, so both directions treat it as an
		// array.
		LuaScriptMgr.PushArray(L, obj.mTitles);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mRewards(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mRewards");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mRewards on a nil value");
			}
		}

		// mRewards is also pushed as an array. Its setter expects elements of type
		// CommonMaterialData.
		LuaScriptMgr.PushArray(L, obj.mRewards);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mActDes(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mActDes");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mActDes on a nil value");
			}
		}

		// Pushes the mActDes text through the general Push overload. set_mActDes writes it back
		// from slot 3 with GetString.
		LuaScriptMgr.Push(L, obj.mActDes);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mTimeLine(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mTimeLine");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mTimeLine on a nil value");
			}
		}

		// mTimeLine is pushed as read. Its setter accepts a string.
		LuaScriptMgr.Push(L, obj.mTimeLine);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mTimeType(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mTimeType");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mTimeType on a nil value");
			}
		}

		// mTimeType is pushed through Push. The matching setter converts with GetNetObject to
		// eActTimeType, so Lua should hand back a value of that enum type.
		LuaScriptMgr.Push(L, obj.mTimeType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mTimeParam1(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mTimeParam1");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mTimeParam1 on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.mTimeParam1);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mTimeParam2(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mTimeParam2");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mTimeParam2 on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.mTimeParam2);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mDateType(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mDateType");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mDateType on a nil value");
			}
		}

		// mDateType mirrors mTimeType. Its setter converts to eActDateType.
		LuaScriptMgr.Push(L, obj.mDateType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mDateParam1(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mDateParam1");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mDateParam1 on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.mDateParam1);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mDateParam2(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mDateParam2");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mDateParam2 on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.mDateParam2);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mLvlLimit(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mLvlLimit");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mLvlLimit on a nil value");
			}
		}

		// mLvlLimit uses PushValue rather than Push. Its setter reads a value of type
		// ItemSetting.BPT_RANGE through GetNetObject, so a round trip keeps that type.
		LuaScriptMgr.PushValue(L, obj.mLvlLimit);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mMaxTimes(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mMaxTimes");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mMaxTimes on a nil value");
			}
		}

		// mMaxTimes is pushed through Push. Its setter stores an Int32 taken from GetNumber.
		LuaScriptMgr.Push(L, obj.mMaxTimes);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mMaxTimesDesc(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mMaxTimesDesc");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mMaxTimesDesc on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.mMaxTimesDesc);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mTaskGroup(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mTaskGroup");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mTaskGroup on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.mTaskGroup);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mTaskIdList(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mTaskIdList");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mTaskIdList on a nil value");
			}
		}

		// mTaskIdList is pushed with PushObject as a CLR List<int>. Its setter expects the same
		// List<int> type back from GetNetObject.
		LuaScriptMgr.PushObject(L, obj.mTaskIdList);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mActiveValue(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mActiveValue");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mActiveValue on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.mActiveValue);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mIconDiaplayOnUIMain(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mIconDiaplayOnUIMain");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mIconDiaplayOnUIMain on a nil value");
			}
		}

		// The getter pushes mIconDiaplayOnUIMain with Push. Its setter reads the value with
		// GetString, so Lua assigns it as a string.
		LuaScriptMgr.Push(L, obj.mIconDiaplayOnUIMain);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mCanAddTimes(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mCanAddTimes");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mCanAddTimes on a nil value");
			}
		}

		// mCanAddTimes is pushed through Push. Its setter reads the new value with GetBoolean.
		LuaScriptMgr.Push(L, obj.mCanAddTimes);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_strDesc(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name strDesc");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index strDesc on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.strDesc);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mSweepLvl(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mSweepLvl");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mSweepLvl on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.mSweepLvl);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mSweepCostItem(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mSweepCostItem");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mSweepCostItem on a nil value");
			}
		}

		// mSweepCostItem uses PushValue, as mLvlLimit does. Its setter expects a
		// CommonMaterialData object.
		LuaScriptMgr.PushValue(L, obj.mSweepCostItem);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mSweepCurrency(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mSweepCurrency");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mSweepCurrency on a nil value");
			}
		}

		// mSweepCurrency is handled exactly like mSweepCostItem, with the same PushValue call and
		// the same CommonMaterialData setter type.
		LuaScriptMgr.PushValue(L, obj.mSweepCurrency);
		return 1;
	}

	/// <summary>
	/// isFinish heads the six members registered with a null setter. Their getters keep the same
	/// guard, but Lua has no setter callback for these names.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isFinish(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name isFinish");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index isFinish on a nil value");
			}
		}

		// obj.isFinish is read at the moment Lua accesses the name. Whatever ActivityInfo does to
		// produce it runs on each read.
		LuaScriptMgr.Push(L, obj.isFinish);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_startTime(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name startTime");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index startTime on a nil value");
			}
		}

		// startTime is read-only from Lua. Its value comes from the member on obj at access time.
		LuaScriptMgr.Push(L, obj.startTime);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_formatMaxTimesDesc(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name formatMaxTimesDesc");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index formatMaxTimesDesc on a nil value");
			}
		}

		// formatMaxTimesDesc sits beside the writable mMaxTimesDesc field. Only the latter has a
		// setter here.
		LuaScriptMgr.Push(L, obj.formatMaxTimesDesc);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_CheckCurrWeekOfDay(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name CheckCurrWeekOfDay");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index CheckCurrWeekOfDay on a nil value");
			}
		}

		// CheckCurrWeekOfDay is exposed as a read-only field, not as a method in regs. Lua reads
		// it as obj.CheckCurrWeekOfDay with no call parentheses.
		LuaScriptMgr.Push(L, obj.CheckCurrWeekOfDay);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_CheckTimeLost(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name CheckTimeLost");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index CheckTimeLost on a nil value");
			}
		}

		// CheckTimeLost is likewise read as a field. Each access evaluates obj.CheckTimeLost
		// again.
		LuaScriptMgr.Push(L, obj.CheckTimeLost);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_checkshowNewIcon(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name checkshowNewIcon");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index checkshowNewIcon on a nil value");
			}
		}

		// checkshowNewIcon is the last read-only accessor. Like the others, it returns 1 after
		// pushing its single value.
		LuaScriptMgr.Push(L, obj.checkshowNewIcon);
		return 1;
	}

	/// <summary>
	/// Every setter shares the getter's guard on slot 1. It then reads the new value from stack
	/// slot 3, while slot 2 is not read, so the assigned value must arrive third.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mActId(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mActId");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mActId on a nil value");
			}
		}

		// The explicit Int32 cast converts whatever GetNumber returns. If that is a floating value
		// such as 2.9, the cast truncates toward zero and stores 2. A negative value such as -2.9
		// becomes -2.
		obj.mActId = (System.Int32)LuaScriptMgr.GetNumber(L, 3);
		// Setters return 0 because they push nothing back onto the Lua stack.
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mMainType(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mMainType");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mMainType on a nil value");
			}
		}

		// mMainType is stored through the same GetNumber-then-cast step as mActId.
		obj.mMainType = (System.Int32)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mActName(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mActName");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mActName on a nil value");
			}
		}

		// GetString reads slot 3 as text for mActName. The other string fields reuse the same
		// call.
		obj.mActName = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mTrackImg(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mTrackImg");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mTrackImg on a nil value");
			}
		}

		obj.mTrackImg = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mActImg(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mActImg");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mActImg on a nil value");
			}
		}

		obj.mActImg = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mSignType(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mSignType");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mSignType on a nil value");
			}
		}

		// GetNetObject is asked for eActBtnClickEventType, and the result is cast to that enum.
		// The value in slot 3 therefore has to convert to that type, or the cast fails.
		obj.mSignType = (eActBtnClickEventType)LuaScriptMgr.GetNetObject(L, 3, typeof(eActBtnClickEventType));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mSignInfo(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mSignInfo");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mSignInfo on a nil value");
			}
		}

		obj.mSignInfo = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mTitles(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mTitles");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mTitles on a nil value");
			}
		}

		// GetArrayObject<ActivityTitleData> turns the Lua value in slot 3 into an array of that
		// element type. The result replaces the whole mTitles field.
		obj.mTitles = LuaScriptMgr.GetArrayObject<ActivityTitleData>(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mRewards(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mRewards");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mRewards on a nil value");
			}
		}

		// mRewards is replaced as a whole array of CommonMaterialData. This matches the PushArray
		// used by its getter.
		obj.mRewards = LuaScriptMgr.GetArrayObject<CommonMaterialData>(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mActDes(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mActDes");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mActDes on a nil value");
			}
		}

		obj.mActDes = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mTimeLine(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mTimeLine");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mTimeLine on a nil value");
			}
		}

		obj.mTimeLine = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mTimeType(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mTimeType");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mTimeType on a nil value");
			}
		}

		// mTimeType takes an eActTimeType through GetNetObject and a cast, in the same way as
		// mSignType.
		obj.mTimeType = (eActTimeType)LuaScriptMgr.GetNetObject(L, 3, typeof(eActTimeType));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mTimeParam1(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mTimeParam1");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mTimeParam1 on a nil value");
			}
		}

		// mTimeParam1 and mTimeParam2 are both stored as strings read from slot 3.
		obj.mTimeParam1 = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mTimeParam2(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mTimeParam2");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mTimeParam2 on a nil value");
			}
		}

		obj.mTimeParam2 = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mDateType(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mDateType");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mDateType on a nil value");
			}
		}

		// mDateType takes an eActDateType value. mDateParam1 and mDateParam2 below are plain
		// strings.
		obj.mDateType = (eActDateType)LuaScriptMgr.GetNetObject(L, 3, typeof(eActDateType));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mDateParam1(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mDateParam1");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mDateParam1 on a nil value");
			}
		}

		obj.mDateParam1 = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mDateParam2(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mDateParam2");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mDateParam2 on a nil value");
			}
		}

		obj.mDateParam2 = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mLvlLimit(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mLvlLimit");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mLvlLimit on a nil value");
			}
		}

		// mLvlLimit is converted to the nested type ItemSetting.BPT_RANGE. This is the type its
		// PushValue getter hands out.
		obj.mLvlLimit = (ItemSetting.BPT_RANGE)LuaScriptMgr.GetNetObject(L, 3, typeof(ItemSetting.BPT_RANGE));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mMaxTimes(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mMaxTimes");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mMaxTimes on a nil value");
			}
		}

		// mMaxTimes is an Int32. A Lua number passes through GetNumber and is then cast, as with
		// mActId.
		obj.mMaxTimes = (System.Int32)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mMaxTimesDesc(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mMaxTimesDesc");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mMaxTimesDesc on a nil value");
			}
		}

		obj.mMaxTimesDesc = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mTaskGroup(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mTaskGroup");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mTaskGroup on a nil value");
			}
		}

		// mTaskGroup is stored as an Int32 through the same cast.
		obj.mTaskGroup = (System.Int32)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mTaskIdList(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mTaskIdList");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mTaskIdList on a nil value");
			}
		}

		// The value in slot 3 must convert to List<int> through GetNetObject. The field then holds
		// whatever list object that call returns.
		obj.mTaskIdList = (System.Collections.Generic.List<System.Int32>)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Collections.Generic.List<System.Int32>));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mActiveValue(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mActiveValue");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mActiveValue on a nil value");
			}
		}

		// mActiveValue follows the integer pattern of GetNumber followed by a cast to Int32.
		obj.mActiveValue = (System.Int32)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mIconDiaplayOnUIMain(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mIconDiaplayOnUIMain");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mIconDiaplayOnUIMain on a nil value");
			}
		}

		// mIconDiaplayOnUIMain is written as a string read with GetString.
		obj.mIconDiaplayOnUIMain = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mCanAddTimes(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mCanAddTimes");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mCanAddTimes on a nil value");
			}
		}

		// GetBoolean reads slot 3 for mCanAddTimes, the only bool written from Lua in this file.
		obj.mCanAddTimes = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_strDesc(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name strDesc");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index strDesc on a nil value");
			}
		}

		obj.strDesc = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mSweepLvl(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mSweepLvl");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mSweepLvl on a nil value");
			}
		}

		// mSweepLvl is an Int32 set from a Lua number.
		obj.mSweepLvl = (System.Int32)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mSweepCostItem(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mSweepCostItem");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mSweepCostItem on a nil value");
			}
		}

		// mSweepCostItem expects a CommonMaterialData object in slot 3. mSweepCurrency below uses
		// the same conversion.
		obj.mSweepCostItem = (CommonMaterialData)LuaScriptMgr.GetNetObject(L, 3, typeof(CommonMaterialData));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mSweepCurrency(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ActivityInfo obj = (ActivityInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mSweepCurrency");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mSweepCurrency on a nil value");
			}
		}

		obj.mSweepCurrency = (CommonMaterialData)LuaScriptMgr.GetNetObject(L, 3, typeof(CommonMaterialData));
		return 0;
	}

	/// <summary>
	/// Forwards a comparison to ActivityInfo.CompareTo and returns its Int32 result to Lua. From
	/// Lua this is called as a:CompareTo(b), which supplies two values.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CompareTo(System.IntPtr L)
	{
		// CheckArgsCount demands exactly two stack values, the receiver and the other operand. A
		// call with the dot form and only one operand would fail this check.
		LuaScriptMgr.CheckArgsCount(L, 2);
		// GetNetObjectSelf fetches the receiver from slot 1. The name "ActivityInfo" is passed
		// along with it for that lookup.
		ActivityInfo obj = (ActivityInfo)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityInfo");
		// GetVarObject accepts any Lua value in slot 2, so the argument is not restricted to
		// ActivityInfo here. ActivityInfo.CompareTo decides how to handle it.
		object arg0 = LuaScriptMgr.GetVarObject(L, 2);
		// The Int32 from CompareTo is pushed unchanged, and one result is reported to Lua.
		System.Int32 o = obj.CompareTo(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Calls the parameterless TimePeriod on the receiver and returns its Int32 result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int TimePeriod(System.IntPtr L)
	{
		// Only the receiver may be on the stack. The colon form obj:TimePeriod() supplies exactly
		// that one value.
		LuaScriptMgr.CheckArgsCount(L, 1);
		ActivityInfo obj = (ActivityInfo)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityInfo");
		System.Int32 o = obj.TimePeriod();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Mirrors TimePeriod. It checks for one argument, fetches self from slot 1 and pushes the
	/// Int32 from TimeInterval.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int TimeInterval(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		ActivityInfo obj = (ActivityInfo)LuaScriptMgr.GetNetObjectSelf(L, 1, "ActivityInfo");
		System.Int32 o = obj.TimeInterval();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// A cached Type for ActivityInfo. GetClassType pushes this field rather than computing typeof
	/// on each call.
	/// </summary>
	static Type classType = typeof(ActivityInfo);
}
