/*
 * Makes a FamilyBossRankManager object usable from Lua under the name FamilyBossRankManager.
 * Register pairs each Lua-side name with a static callback, adds a read-only Instance field, and
 * hands both tables to LuaScriptMgr.RegisterLib. Scripts reach the manager only through Instance,
 * because New raises an error. Each method callback then takes the manager from stack slot 1,
 * forwards the call, and returns how many values it pushed.
 */
using System;
using LuaInterface;

public class FamilyBossRankManagerWrap
{
	public static void Register(System.IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("RequireFamilyData", RequireFamilyData),
			new LuaMethod("RequireMemberData", RequireMemberData),
			new LuaMethod("GetFamilyData", GetFamilyData),
			new LuaMethod("GetMemberData", GetMemberData),
			new LuaMethod("OnFamilyData", OnFamilyData),
			new LuaMethod("OnMemberData", OnMemberData),
			new LuaMethod("New", _CreateFamilyBossRankManager),
			new LuaMethod("GetClassType", GetClassType),
		};

		// A null setter makes Instance read-only from Lua; reads go through get_Instance.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("Instance", get_Instance, null),
		};

		LuaScriptMgr.RegisterLib(L, "FamilyBossRankManager", typeof(FamilyBossRankManager), regs, fields, typeof(object));
	}

	/// <summary>
	/// Lua cannot construct this manager: New raises a Lua error, so scripts must use the Instance
	/// field instead.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateFamilyBossRankManager(IntPtr L)
	{
		LuaDLL.luaL_error(L, "FamilyBossRankManager class does not have a constructor function");
		return 0;
	}

	static Type classType = typeof(FamilyBossRankManager);

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Instance(IntPtr L)
	{
		LuaScriptMgr.PushObject(L, FamilyBossRankManager.Instance);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RequireFamilyData(IntPtr L)
	{
		// The count includes the manager itself at index 1, so 1 means a colon call with no
		// further arguments.
		LuaScriptMgr.CheckArgsCount(L, 1);
		FamilyBossRankManager obj = (FamilyBossRankManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "FamilyBossRankManager");
		obj.RequireFamilyData();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RequireMemberData(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		FamilyBossRankManager obj = (FamilyBossRankManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "FamilyBossRankManager");
		obj.RequireMemberData();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetFamilyData(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		FamilyBossRankManager obj = (FamilyBossRankManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "FamilyBossRankManager");
		// Returns one value to Lua, the list object pushed as-is.
		System.Collections.Generic.List<FamilyBossDamageRankData> o = obj.GetFamilyData();
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetMemberData(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		FamilyBossRankManager obj = (FamilyBossRankManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "FamilyBossRankManager");
		System.Collections.Generic.List<FamilyBossDamageRankData> o = obj.GetMemberData();
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnFamilyData(IntPtr L)
	{
		// Two stack values: the manager at index 1 and a table at index 2, handed to the C# method
		// as a LuaTable.
		LuaScriptMgr.CheckArgsCount(L, 2);
		FamilyBossRankManager obj = (FamilyBossRankManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "FamilyBossRankManager");
		LuaInterface.LuaTable arg0 = LuaScriptMgr.GetLuaTable(L, 2);
		obj.OnFamilyData(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnMemberData(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		FamilyBossRankManager obj = (FamilyBossRankManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "FamilyBossRankManager");
		LuaInterface.LuaTable arg0 = LuaScriptMgr.GetLuaTable(L, 2);
		obj.OnMemberData(arg0);
		return 0;
	}
}
