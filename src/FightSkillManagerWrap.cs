/*
 * Exposes FightSkillManager to Lua through the LuaInterface binding layer. Register builds a table
 * of method callbacks and read-only field getters, then hands them to LuaScriptMgr.RegisterLib
 * under the global name "FightSkillManager". Each callback reads its arguments from the Lua stack
 * by position, with the receiver at index 1 for instance methods. It forwards them to the managed
 * object, pushes any result, and returns how many values it left for Lua. Instance field getters
 * raise a Lua error when no object is found at index 1. The error message says whether the
 * receiver was a table or nil.
 */
using System;
using LuaInterface;
using Object = UnityEngine.Object;
using System.Collections.Generic;

public class FightSkillManagerWrap
{
	public static void Register(IntPtr L)
	{
		// These names are what Lua code calls. "New" maps to the constructor wrapper, and
		// "GetClassType" returns the System.Type of the managed class.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("Init", Init),
			new LuaMethod("LoadForbidTransmitSkill", LoadForbidTransmitSkill),
			new LuaMethod("InitFightSkillSetting", InitFightSkillSetting),
			new LuaMethod("GetSkill", GetSkill),
			new LuaMethod("GetSkillName", GetSkillName),
			new LuaMethod("GetSkillIcon", GetSkillIcon),
			new LuaMethod("GetSkillDesc", GetSkillDesc),
			new LuaMethod("IsValidSkill", IsValidSkill),
			new LuaMethod("GetSkillLevelTemplate", GetSkillLevelTemplate),
			new LuaMethod("GetOriginalTemplate", GetOriginalTemplate),
			new LuaMethod("GetSkillMagic", GetSkillMagic),
			new LuaMethod("GetForbidTranSkill", GetForbidTranSkill),
			new LuaMethod("New", _CreateFightSkillManager),
			new LuaMethod("GetClassType", GetClassType),
		};

		// Every field has a getter and a null setter, so Lua can read these values but not assign
		// them. "instance" is read statically, while the other four are read from the object at
		// stack index 1.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("instance", get_instance, null),
			new LuaField("deadlyStrikeBaseRate", get_deadlyStrikeBaseRate, null),
			new LuaField("hitPercentMin", get_hitPercentMin, null),
			new LuaField("hitPercentMax", get_hitPercentMax, null),
			new LuaField("deadlyStrikeDamagePercent", get_deadlyStrikeDamagePercent, null),
		};

		// The last argument registers System.Object as the base type of the library.
		LuaScriptMgr.RegisterLib(L, "FightSkillManager", typeof(FightSkillManager), regs, fields, typeof(System.Object));
	}

	/// <summary>
	/// MonoPInvokeCallback marks this static method as a callback that native Lua code can invoke,
	/// which ahead-of-time compiled platforms require.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateFightSkillManager(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		// Only a zero-argument call is accepted. For example, FightSkillManager.New() pushes a
		// fresh object, while New(1) reaches the error below.
		if (count == 0)
		{
			FightSkillManager obj = new FightSkillManager();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		// luaL_error raises a Lua error and does not return normally, so the return 0 only
		// satisfies the method signature.
		LuaDLL.luaL_error(L, "invalid arguments to method: FightSkillManager.New");
		return 0;
	}

	/// <summary>
	/// This is cached once, so GetClassType pushes the same Type on every call.
	/// </summary>
	static Type classType = typeof(FightSkillManager);

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_instance(IntPtr L)
	{
		// This reads a static field, so no receiver is needed on the stack.
		LuaScriptMgr.PushObject(L, FightSkillManager.instance);
		return 1;
	}


	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_deadlyStrikeBaseRate(IntPtr L)
	{
		// Index 1 holds the value being indexed, and the getter reads the field from whatever
		// managed object it maps to.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		FightSkillManager obj = (FightSkillManager)o;

		// A Lua table that lacks the member is told apart from a nil receiver, so the message
		// shows which mistake was made.
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name deadlyStrikeBaseRate");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index deadlyStrikeBaseRate on a nil value");
			}
		}

		// This line is reached only with a non-null obj, because luaL_error does not return.
		LuaScriptMgr.Push(L, obj.deadlyStrikeBaseRate);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_hitPercentMin(IntPtr L)
	{
		// This uses the same receiver lookup and null handling as get_deadlyStrikeBaseRate.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		FightSkillManager obj = (FightSkillManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name hitPercentMin");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index hitPercentMin on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.hitPercentMin);
		return 1;
	}


	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_hitPercentMax(IntPtr L)
	{
		// This uses the same receiver lookup and null handling as get_deadlyStrikeBaseRate.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		FightSkillManager obj = (FightSkillManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name hitPercentMax");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index hitPercentMax on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.hitPercentMax);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_deadlyStrikeDamagePercent(IntPtr L)
	{
		// This uses the same receiver lookup and null handling as get_deadlyStrikeBaseRate.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		FightSkillManager obj = (FightSkillManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name deadlyStrikeDamagePercent");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index deadlyStrikeDamagePercent on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.deadlyStrikeDamagePercent);
		return 1;
	}


	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Init(IntPtr L)
	{
		// Exactly two stack values are required, the receiver and the byte array; CheckArgsCount
		// raises a Lua error for any other count.
		LuaScriptMgr.CheckArgsCount(L, 2);
		// GetNetObjectSelf fetches the receiver at index 1, and the type name is used in its error
		// message.
		FightSkillManager obj = (FightSkillManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "FightSkillManager");
		// Converts a Lua array of numbers into a managed byte[] before passing it on.
		byte[] arg0 = LuaScriptMgr.GetArrayNumber<byte>(L, 2);
		obj.Init(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadForbidTransmitSkill(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		FightSkillManager obj = (FightSkillManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "FightSkillManager");
		// This follows the same two-argument byte-array pattern as Init, but targets a different
		// loader.
		byte[] arg0 = LuaScriptMgr.GetArrayNumber<byte>(L, 2);
		obj.LoadForbidTransmitSkill(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int InitFightSkillSetting(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		FightSkillManager obj = (FightSkillManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "FightSkillManager");
		// This follows the same two-argument byte-array pattern as Init, but targets a different
		// loader.
		byte[] arg0 = LuaScriptMgr.GetArrayNumber<byte>(L, 2);
		obj.InitFightSkillSetting(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetSkill(IntPtr L)
	{
		// Four values are required: the receiver, two numbers, and a HashSet<EnhantSkillItem>. The
		// set must already be a managed object, not a Lua table.
		LuaScriptMgr.CheckArgsCount(L, 4);
		FightSkillManager obj = (FightSkillManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "FightSkillManager");
		// Lua numbers are doubles, so the cast truncates toward zero; for example, 3.9 becomes 3.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		HashSet<EnhantSkillItem> arg2 = (HashSet<EnhantSkillItem>)LuaScriptMgr.GetNetObject(L, 4, typeof(HashSet<EnhantSkillItem>));
		FightSkill o = obj.GetSkill(arg0, arg1, arg2);
		// PushObject wraps the returned FightSkill as userdata for Lua.
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetSkillName(IntPtr L)
	{
		// The receiver plus two truncated numbers is the same shape used by GetSkillIcon,
		// GetSkillDesc, IsValidSkill, GetSkillLevelTemplate and GetSkillMagic.
		LuaScriptMgr.CheckArgsCount(L, 3);
		FightSkillManager obj = (FightSkillManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "FightSkillManager");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		string o = obj.GetSkillName(arg0, arg1);
		// The returned string is pushed as a Lua string.
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetSkillIcon(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		FightSkillManager obj = (FightSkillManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "FightSkillManager");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		string o = obj.GetSkillIcon(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetSkillDesc(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		FightSkillManager obj = (FightSkillManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "FightSkillManager");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		string o = obj.GetSkillDesc(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsValidSkill(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		FightSkillManager obj = (FightSkillManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "FightSkillManager");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		// The result is pushed as a Lua boolean.
		bool o = obj.IsValidSkill(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetSkillLevelTemplate(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		FightSkillManager obj = (FightSkillManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "FightSkillManager");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		FightSkillTemplate o = obj.GetSkillLevelTemplate(arg0, arg1);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetOriginalTemplate(IntPtr L)
	{
		// Only one number follows the receiver here, unlike the other template lookup.
		LuaScriptMgr.CheckArgsCount(L, 2);
		FightSkillManager obj = (FightSkillManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "FightSkillManager");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		FightSkillTemplate o = obj.GetOriginalTemplate(arg0);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetSkillMagic(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		FightSkillManager obj = (FightSkillManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "FightSkillManager");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		FightSkillMagic o = obj.GetSkillMagic(arg0, arg1);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetForbidTranSkill(IntPtr L)
	{
		// Only the receiver is expected on the stack.
		LuaScriptMgr.CheckArgsCount(L, 1);
		FightSkillManager obj = (FightSkillManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "FightSkillManager");
		int[] o = obj.GetForbidTranSkill();
		// PushArray hands the returned int[] to Lua.
		LuaScriptMgr.PushArray(L, o);
		return 1;
	}
}
