/*
 * Exposes VipManager to Lua as a library named "VipManager". Register pairs Lua-visible names with
 * static callbacks, adds two read-only fields, and hands both tables to LuaScriptMgr.RegisterLib.
 * Every instance callback follows the same path: check the argument count, take the VipManager
 * from stack slot 1, convert the remaining slots to C# types, call the matching method, and push
 * any result. The int each callback returns is the number of values it leaves on the Lua stack, so
 * methods returning void return 0. Register must run against a Lua state before Lua code can reach
 * any of these entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;

public class VipManagerWrap
{
	/// <summary>
	/// The strings in regs are the names Lua code calls. Renaming one of them breaks Lua callers,
	/// while the C# callback it points to can be renamed freely.
	/// </summary>
	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("GetName", GetName),
			new LuaMethod("Init", Init),
			new LuaMethod("UnInit", UnInit),
			new LuaMethod("Update", Update),
			new LuaMethod("OnLoginOver", OnLoginOver),
			new LuaMethod("OnLogout", OnLogout),
			new LuaMethod("OnSwitchServer", OnSwitchServer),
			new LuaMethod("OnSwitchServerOver", OnSwitchServerOver),
			new LuaMethod("ProtocolProcess", ProtocolProcess),
			new LuaMethod("GetVipDescribes", GetVipDescribes),
			new LuaMethod("LoadBuyNum", LoadBuyNum),
			new LuaMethod("GetVipLevel", GetVipLevel),
			new LuaMethod("GetMaxVipLevel", GetMaxVipLevel),
			new LuaMethod("GetVipInfoByVip", GetVipInfoByVip),
			new LuaMethod("GetVipExpByLevel", GetVipExpByLevel),
			new LuaMethod("GetVipBuyNum", GetVipBuyNum),
			new LuaMethod("GetNextVipBuyNum", GetNextVipBuyNum),
			new LuaMethod("LoadVipLevelInfo", LoadVipLevelInfo),
			new LuaMethod("ShowBtnRedTip", ShowBtnRedTip),
			new LuaMethod("GetVipIconLevel", GetVipIconLevel),
			new LuaMethod("New", _CreateVipManager),
			new LuaMethod("GetClassType", GetClassType),
		};

		// Both fields pass null as the setter, so Lua can read TASK_GROUPID and Instance but has
		// no setter registered for either.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("TASK_GROUPID", get_TASK_GROUPID, null),
			new LuaField("Instance", get_Instance, null),
		};

		LuaScriptMgr.RegisterLib(L, "VipManager", typeof(VipManager), regs, fields, typeof(System.Object));
	}

	/// <summary>
	/// Backs VipManager.New. Only a call with zero arguments builds a VipManager, so a call such as
	/// VipManager.New(5) takes the luaL_error branch instead.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateVipManager(IntPtr L)
	{
		// lua_gettop gives the number of values on the stack, which for this call is the number of
		// arguments passed.
		int count = LuaDLL.lua_gettop(L);

		if (count == 0)
		{
			VipManager obj = new VipManager();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: VipManager.New");
			return 0;
		}
	}

	/// <summary>
	/// Pushes the cached Type from classType, not an instance.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	/// <summary>
	/// Pushes the literal 3190 on every read. Nothing is looked up on VipManager, so this value
	/// changes only here.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_TASK_GROUPID(IntPtr L)
	{
		LuaScriptMgr.Push(L, 3190);
		return 1;
	}

	/// <summary>
	/// Reads VipManager.Instance on each access, so Lua gets whatever the property holds at that
	/// moment rather than a value captured at registration.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Instance(IntPtr L)
	{
		LuaScriptMgr.PushObject(L, VipManager.Instance);
		return 1;
	}

	/// <summary>
	/// The count of 1 is the self object alone, because a Lua call obj:GetName() places obj in slot
	/// 1. The same layout holds for every instance callback below, so each count is one more than
	/// the number of C# parameters.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetName(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		VipManager obj = (VipManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "VipManager");
		string o = obj.GetName();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Init(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		VipManager obj = (VipManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "VipManager");
		bool o = obj.Init();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UnInit(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		VipManager obj = (VipManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "VipManager");
		obj.UnInit();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Update(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		VipManager obj = (VipManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "VipManager");
		obj.Update();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnLoginOver(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		VipManager obj = (VipManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "VipManager");
		obj.OnLoginOver();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnLogout(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		VipManager obj = (VipManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "VipManager");
		obj.OnLogout();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnSwitchServer(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		VipManager obj = (VipManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "VipManager");
		obj.OnSwitchServer();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnSwitchServerOver(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		VipManager obj = (VipManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "VipManager");
		obj.OnSwitchServerOver();
		return 0;
	}

	/// <summary>
	/// Expects self, a Lua array of numbers converted to byte[], and a number. For example,
	/// obj:ProtocolProcess(bytes, 7.9) passes the array and 7, because the int cast truncates
	/// toward zero.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ProtocolProcess(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		VipManager obj = (VipManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "VipManager");
		byte[] arg0 = LuaScriptMgr.GetArrayNumber<byte>(L, 2);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		obj.ProtocolProcess(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetVipDescribes(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		VipManager obj = (VipManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "VipManager");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		// The List<string> goes out through PushObject, the same call used for VipManager
		// instances, rather than through the Push overloads used for ints and bools.
		List<string> o = obj.GetVipDescribes(arg0);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadBuyNum(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		VipManager obj = (VipManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "VipManager");
		byte[] arg0 = LuaScriptMgr.GetArrayNumber<byte>(L, 2);
		obj.LoadBuyNum(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetVipLevel(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		VipManager obj = (VipManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "VipManager");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		int o = obj.GetVipLevel(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetMaxVipLevel(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		VipManager obj = (VipManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "VipManager");
		int o = obj.GetMaxVipLevel();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetVipInfoByVip(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		VipManager obj = (VipManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "VipManager");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		// The VipLevelInfo result is pushed with PushObject as well.
		VipLevelInfo o = obj.GetVipInfoByVip(arg0);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetVipExpByLevel(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		VipManager obj = (VipManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "VipManager");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		int o = obj.GetVipExpByLevel(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetVipBuyNum(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		VipManager obj = (VipManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "VipManager");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		int o = obj.GetVipBuyNum(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Checks for six values but reads only slots 1 to 4. The two out parameters are filled by the
	/// call and handed back to Lua, so a caller writes ok, a, b = obj:GetNextVipBuyNum(...).
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetNextVipBuyNum(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 6);
		VipManager obj = (VipManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "VipManager");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		int arg2 = (int)LuaScriptMgr.GetNumber(L, 4);
		int arg3;
		int arg4;
		bool o = obj.GetNextVipBuyNum(arg0, arg1, arg2, out arg3, out arg4);
		LuaScriptMgr.Push(L, o);
		LuaScriptMgr.Push(L, arg3);
		LuaScriptMgr.Push(L, arg4);
		// 3 matches the three Push calls above. Lua's multiple assignment receives the values in
		// the order bool, arg3, arg4.
		return 3;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadVipLevelInfo(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		VipManager obj = (VipManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "VipManager");
		byte[] arg0 = LuaScriptMgr.GetArrayNumber<byte>(L, 2);
		obj.LoadVipLevelInfo(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ShowBtnRedTip(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		VipManager obj = (VipManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "VipManager");
		bool o = obj.ShowBtnRedTip();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetVipIconLevel(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		VipManager obj = (VipManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "VipManager");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		int o = obj.GetVipIconLevel(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Returned by GetClassType. Register passes typeof(VipManager) directly rather than reading
	/// this field.
	/// </summary>
	static Type classType = typeof(VipManager);
}
