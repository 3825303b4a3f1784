/*
 * Exposes TongPartyMgr to Lua. Register gives LuaScriptMgr.RegisterLib a table of static callbacks
 * and a read-only Instance field under the name "TongPartyMgr". Each method callback checks the
 * argument count, takes the target object from stack slot 1 and the remaining arguments from later
 * slots, and calls the matching instance method.
 */
using System;
using LuaInterface;

public class TongPartyMgrWrap
{
	/// <summary>
	/// Must run against a live Lua state before scripts can reach TongPartyMgr.
	/// </summary>
	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("GetMapInfo", GetMapInfo),
			new LuaMethod("ShowRightTipInfo", ShowRightTipInfo),
			new LuaMethod("OnTextProtocol_TongParty", OnTextProtocol_TongParty),
			new LuaMethod("OnSceneLoaded", OnSceneLoaded),
			new LuaMethod("New", _CreateTongPartyMgr),
			new LuaMethod("GetClassType", GetClassType),
		};

		LuaField[] fields = new LuaField[]
		{
			new LuaField("Instance", get_Instance, null),
		};

		LuaScriptMgr.RegisterLib(L, "TongPartyMgr", typeof(TongPartyMgr), regs, fields, typeof(object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateTongPartyMgr(IntPtr L)
	{
		// New raises a Lua error instead of creating an object, so scripts reach the manager
		// through Instance.
		LuaDLL.luaL_error(L, "TongPartyMgr class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Instance(IntPtr L)
	{
		LuaScriptMgr.PushObject(L, TongPartyMgr.Instance);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetMapInfo(IntPtr L)
	{
		// The count includes the object in slot 1, so the Lua call passes three numbers after it.
		LuaScriptMgr.CheckArgsCount(L, 4);
		TongPartyMgr obj = (TongPartyMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "TongPartyMgr");
		// Lua numbers arrive as doubles, and the cast truncates toward zero, so 2.9 becomes 2.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		int arg2 = (int)LuaScriptMgr.GetNumber(L, 4);
		obj.GetMapInfo(arg0, arg1, arg2);
		// Returns 0 because nothing is pushed back to Lua.
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ShowRightTipInfo(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		TongPartyMgr obj = (TongPartyMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "TongPartyMgr");
		System.Object arg0 = LuaScriptMgr.GetVarObject(L, 2);
		obj.ShowRightTipInfo(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnTextProtocol_TongParty(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		TongPartyMgr obj = (TongPartyMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "TongPartyMgr");
		System.Object arg0 = LuaScriptMgr.GetVarObject(L, 2);
		obj.OnTextProtocol_TongParty(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnSceneLoaded(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		TongPartyMgr obj = (TongPartyMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "TongPartyMgr");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.OnSceneLoaded(arg0);
		return 0;
	}

	/// <summary>
	/// GetClassType pushes this stored Type.
	/// </summary>
	static Type classType = typeof(TongPartyMgr);
}
