/*
 * Exposes AchieveManager to Lua scripts. Register gathers static callbacks and one Instance field
 * and passes them to LuaScriptMgr.RegisterLib under the name "AchieveManager". Each callback reads
 * its arguments from the Lua stack, with the receiver object at index 1. It then calls the
 * matching AchieveManager member, pushes any result, and returns the number of values it pushed.
 * Register must run on a Lua state before scripts can use these names.
 */
using LuaInterface;

public class AchieveManagerWrap
{
	public static void Register(System.IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("GetAchievementState", GetAchievementState),
			new LuaMethod("GetAchieveMent", GetAchieveMent),
			new LuaMethod("S2CSC_Achievement", S2CSC_Achievement),
			new LuaMethod("GetAchievementCount", GetAchievementCount),
			new LuaMethod("Clear", Clear),
			new LuaMethod("GetAchievementByState", GetAchievementByState),
			new LuaMethod("New", _CreateAchieveManager),
			new LuaMethod("GetClassType", GetClassType),
		};

		LuaField[] fields = new LuaField[]
		{
			new LuaField("Instance", get_Instance, set_Instance),
		};

		LuaScriptMgr.RegisterLib(L, "AchieveManager", typeof(AchieveManager), regs, fields, typeof(System.Object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateAchieveManager(System.IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		// New accepts no arguments, so any nonzero stack count raises a Lua error instead of
		// constructing an object.
		if (count == 0)
		{
			AchieveManager obj = new AchieveManager();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: AchieveManager.New");
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Instance(System.IntPtr L)
	{
		LuaScriptMgr.PushObject(L, AchieveManager.Instance);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_Instance(System.IntPtr L)
	{
		// The new value is read from stack index 3. The setter returns 0 because an assignment
		// gives nothing back to Lua.
		AchieveManager.Instance = (AchieveManager)LuaScriptMgr.GetNetObject(L, 3, typeof(AchieveManager));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetAchievementState(System.IntPtr L)
	{
		// The count includes the receiver, so Lua calls this as obj:GetAchievementState(id) with
		// exactly one extra argument.
		LuaScriptMgr.CheckArgsCount(L, 2);
		AchieveManager obj = (AchieveManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "AchieveManager");
		// Lua numbers are doubles, and the cast truncates them, so 3.7 becomes 3.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		AchiveState o = obj.GetAchievementState(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetAchieveMent(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		AchieveManager obj = (AchieveManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "AchieveManager");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		// Nothing is pushed, so Lua receives no values from this call.
		obj.GetAchieveMent(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int S2CSC_Achievement(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		AchieveManager obj = (AchieveManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "AchieveManager");
		// Whatever Lua value sits at index 2 is passed on as a plain object, with no type check at
		// this point.
		object arg0 = LuaScriptMgr.GetVarObject(L, 2);
		obj.S2CSC_Achievement(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetAchievementCount(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		AchieveManager obj = (AchieveManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "AchieveManager");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		int o = obj.GetAchievementCount(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Clear(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		AchieveManager obj = (AchieveManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "AchieveManager");
		obj.Clear();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetAchievementByState(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		AchieveManager obj = (AchieveManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "AchieveManager");
		// Unlike the int arguments, the state must arrive as an AchiveState object and not as a
		// number.
		AchiveState arg0 = (AchiveState)LuaScriptMgr.GetNetObject(L, 2, typeof(AchiveState));
		System.Collections.Generic.List<AchieveSetting.Achievement> o = obj.GetAchievementByState(arg0);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	/// <summary>
	/// Cached type that GetClassType pushes to Lua.
	/// </summary>
	static System.Type classType = typeof(AchieveManager);
}
