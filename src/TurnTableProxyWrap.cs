/*
 * Exposes the static TurnTableProxy API to Lua under the name "TurnTableProxy", built from a
 * method table and a field table passed to LuaScriptMgr.RegisterLib. Callbacks read positional
 * arguments, truncate Lua numbers to int, and call the matching static method. Among the methods,
 * only GetTicketTaskProcess, New and GetClassType push a value; the other wrappers return 0
 * results. The five fields are static ints that Lua and C# both read and write directly.
 */
using System;
using LuaInterface;
using UnityEngine;

public class TurnTableProxyWrap
{
	/// <summary>
	/// Must run against a Lua state before scripts reference TurnTableProxy. The quoted names are
	/// what Lua code calls, independent of the C# method names.
	/// </summary>
	public static void Register(IntPtr L)
	{
		LuaMethod[] methods = new LuaMethod[]
		{
			new LuaMethod("GetTicketTaskProcess", new LuaCSFunction(TurnTableProxyWrap.GetTicketTaskProcess)),
			new LuaMethod("OnGotoTask", new LuaCSFunction(TurnTableProxyWrap.OnGotoTask)),
			new LuaMethod("DrawALottery", new LuaCSFunction(TurnTableProxyWrap.DrawALottery)),
			new LuaMethod("DoGetAward", new LuaCSFunction(TurnTableProxyWrap.DoGetAward)),
			new LuaMethod("DoGetTicket", new LuaCSFunction(TurnTableProxyWrap.DoGetTicket)),
			new LuaMethod("DrawALotteryCallBack", new LuaCSFunction(TurnTableProxyWrap.DrawALotteryCallBack)),
			new LuaMethod("GetTicketCallBack", new LuaCSFunction(TurnTableProxyWrap.GetTicketCallBack)),
			new LuaMethod("GetAwardCallBack", new LuaCSFunction(TurnTableProxyWrap.GetAwardCallBack)),
			new LuaMethod("New", new LuaCSFunction(TurnTableProxyWrap._CreateTurnTableProxy)),
			new LuaMethod("GetClassType", new LuaCSFunction(TurnTableProxyWrap.GetClassType))
		};
		// All five fields get both a getter and a setter, so Lua can assign any of them.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("BaseLuckyGroupId", new LuaCSFunction(TurnTableProxyWrap.get_BaseLuckyGroupId), new LuaCSFunction(TurnTableProxyWrap.set_BaseLuckyGroupId)),
			new LuaField("GetRewardCountGroupId", new LuaCSFunction(TurnTableProxyWrap.get_GetRewardCountGroupId), new LuaCSFunction(TurnTableProxyWrap.set_GetRewardCountGroupId)),
			new LuaField("HasRewardCountGroupId", new LuaCSFunction(TurnTableProxyWrap.get_HasRewardCountGroupId), new LuaCSFunction(TurnTableProxyWrap.set_HasRewardCountGroupId)),
			new LuaField("RandItemGetedGroupId", new LuaCSFunction(TurnTableProxyWrap.get_RandItemGetedGroupId), new LuaCSFunction(TurnTableProxyWrap.set_RandItemGetedGroupId)),
			new LuaField("LuckyWealId", new LuaCSFunction(TurnTableProxyWrap.get_LuckyWealId), new LuaCSFunction(TurnTableProxyWrap.set_LuckyWealId))
		};
		LuaScriptMgr.RegisterLib(L, "TurnTableProxy", typeof(TurnTableProxy), methods, fields, typeof(object));
	}

	/// <summary>
	/// Zero arguments create an instance; any argument raises a Lua error that names
	/// TurnTableProxy.New.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateTurnTableProxy(IntPtr L)
	{
		int num = LuaDLL.lua_gettop(L);
		if (num == 0)
		{
			TurnTableProxy obj = new TurnTableProxy();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		// luaL_error does not return normally, so this return exists only to satisfy C#'s rule
		// that every path returns a value.
		LuaDLL.luaL_error(L, "invalid arguments to method: TurnTableProxy.New");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, TurnTableProxyWrap.classType);
		return 1;
	}

	/// <summary>
	/// Read fresh on each access, so a value changed from C# is seen on the next Lua read.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_BaseLuckyGroupId(IntPtr L)
	{
		LuaScriptMgr.Push(L, TurnTableProxy.BaseLuckyGroupId);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_GetRewardCountGroupId(IntPtr L)
	{
		LuaScriptMgr.Push(L, TurnTableProxy.GetRewardCountGroupId);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_HasRewardCountGroupId(IntPtr L)
	{
		LuaScriptMgr.Push(L, TurnTableProxy.HasRewardCountGroupId);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_RandItemGetedGroupId(IntPtr L)
	{
		LuaScriptMgr.Push(L, TurnTableProxy.RandItemGetedGroupId);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_LuckyWealId(IntPtr L)
	{
		LuaScriptMgr.Push(L, TurnTableProxy.LuckyWealId);
		return 1;
	}

	/// <summary>
	/// The value is at stack index 3 because field assignment passes the table, the key and the
	/// value. A Lua value of 10.8 is stored as 10.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_BaseLuckyGroupId(IntPtr L)
	{
		TurnTableProxy.BaseLuckyGroupId = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_GetRewardCountGroupId(IntPtr L)
	{
		TurnTableProxy.GetRewardCountGroupId = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_HasRewardCountGroupId(IntPtr L)
	{
		TurnTableProxy.HasRewardCountGroupId = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_RandItemGetedGroupId(IntPtr L)
	{
		TurnTableProxy.RandItemGetedGroupId = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_LuckyWealId(IntPtr L)
	{
		TurnTableProxy.LuckyWealId = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	/// <summary>
	/// The only query method in this table: it truncates the task id, asks GetTicketTaskProcess,
	/// and pushes the int back as one result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetTicketTaskProcess(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int taskId = (int)LuaScriptMgr.GetNumber(L, 1);
		int ticketTaskProcess = TurnTableProxy.GetTicketTaskProcess(taskId);
		LuaScriptMgr.Push(L, ticketTaskProcess);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OnGotoTask(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int taskId = (int)LuaScriptMgr.GetNumber(L, 1);
		TurnTableProxy.OnGotoTask(taskId);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DrawALottery(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		TurnTableProxy.DrawALottery();
		return 0;
	}

	/// <summary>
	/// Arguments are positional: the first becomes pos and the second award, so swapping them in
	/// Lua swaps them here without any error.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DoGetAward(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		int pos = (int)LuaScriptMgr.GetNumber(L, 1);
		int award = (int)LuaScriptMgr.GetNumber(L, 2);
		TurnTableProxy.DoGetAward(pos, award);
		return 0;
	}

	/// <summary>
	/// Requires exactly three arguments, read in order as taskId, param and posID.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DoGetTicket(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		int taskId = (int)LuaScriptMgr.GetNumber(L, 1);
		int param = (int)LuaScriptMgr.GetNumber(L, 2);
		int posID = (int)LuaScriptMgr.GetNumber(L, 3);
		TurnTableProxy.DoGetTicket(taskId, param, posID);
		return 0;
	}

	/// <summary>
	/// The three numbers are passed straight through as done, iRef and posID, each truncated to
	/// int.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DrawALotteryCallBack(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		int done = (int)LuaScriptMgr.GetNumber(L, 1);
		int iRef = (int)LuaScriptMgr.GetNumber(L, 2);
		int posID = (int)LuaScriptMgr.GetNumber(L, 3);
		TurnTableProxy.DrawALotteryCallBack(done, iRef, posID);
		return 0;
	}

	/// <summary>
	/// Takes a single numeric done argument and returns nothing to Lua.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetTicketCallBack(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int done = (int)LuaScriptMgr.GetNumber(L, 1);
		TurnTableProxy.GetTicketCallBack(done);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetAwardCallBack(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int done = (int)LuaScriptMgr.GetNumber(L, 1);
		TurnTableProxy.GetAwardCallBack(done);
		return 0;
	}

	/// <summary>
	/// Cached Type returned by GetClassType.
	/// </summary>
	private static Type classType = typeof(TurnTableProxy);
}
