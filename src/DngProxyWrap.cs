/*
 * Exposes static methods of DngProxy to Lua scripts as a library named "DngProxy". Register pairs
 * each script-visible name with a callback and hands the list to LuaScriptMgr.RegisterLib, with no
 * fields and object as the base type. Every callback follows one pattern: check the argument
 * count, read arguments by stack position starting at 1, forward them to the matching DngProxy
 * static method, then return how many values were pushed back to Lua. Register has to run on a Lua
 * state before scripts there can call any of these names.
 */
using System;
using LuaInterface;

public class DngProxyWrap
{
	public static void Register(IntPtr L)
	{
		// The string keys are the names Lua code calls. "New" maps to the constructor wrapper
		// rather than to a DngProxy method of the same name.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("OnSetBattleTimer", OnSetBattleTimer),
			new LuaMethod("OnSetBattleMsg", OnSetBattleMsg),
			new LuaMethod("OnSetBattleMsgEx", OnSetBattleMsgEx),
			new LuaMethod("OnShowBattleMsg", OnShowBattleMsg),
			new LuaMethod("OnShowBattleNewBieGuid", OnShowBattleNewBieGuid),
			new LuaMethod("OnShowBattleSay", OnShowBattleSay),
			new LuaMethod("OnSetAutoFight", OnSetAutoFight),
			new LuaMethod("OnSetTeamInMissionName", OnSetTeamInMissionName),
			new LuaMethod("OnShowDngRankData", OnShowDngRankData),
			new LuaMethod("OnComboKill", OnComboKill),
			new LuaMethod("OnBefroeTheBattle", OnBefroeTheBattle),
			new LuaMethod("OnReceiveAreaCollision", OnReceiveAreaCollision),
			new LuaMethod("OnPlayCutSceneAni", OnPlayCutSceneAni),
			new LuaMethod("New", _CreateDngProxy),
			new LuaMethod("GetClassType", GetClassType),
		};

		// An empty array, so Lua sees no properties or fields on DngProxy, only the methods listed
		// above.
		LuaField[] fields = new LuaField[0];

		LuaScriptMgr.RegisterLib(L, "DngProxy", typeof(DngProxy), regs, fields, typeof(object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateDngProxy(IntPtr L)
	{
		// lua_gettop returns the number of values on the Lua stack, which at entry is the number
		// of arguments passed.
		int count = LuaDLL.lua_gettop(L);

		// Only the no-argument form is accepted. A call such as DngProxy.New(5) has a count of 1
		// and takes the error branch.
		if (count == 0)
		{
			DngProxy obj = new DngProxy();
			LuaScriptMgr.PushObject(L, obj);
			// Returning 1 tells Lua that the pushed instance is the single result.
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: DngProxy.New");
		}

		// Reached only after luaL_error. It gives the method a return value on every path.
		return 0;
	}

	/// <summary>
	/// Kept in a static field so GetClassType can push the same System.Type on each call.
	/// </summary>
	static Type classType = typeof(DngProxy);

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnSetBattleTimer(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		string strType = LuaScriptMgr.GetLuaString(L, 1);
		// The cast to int drops any fractional part, so a Lua value of 2.9 arrives as 2.
		int nNumber = (int)LuaScriptMgr.GetNumber(L, 2);
		DngProxy.OnSetBattleTimer(strType, nNumber);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnSetBattleMsg(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		string strType = LuaScriptMgr.GetLuaString(L, 1);
		string strMsg = LuaScriptMgr.GetLuaString(L, 2);
		DngProxy.OnSetBattleMsg(strType, strMsg);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnSetBattleMsgEx(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The table is forwarded whole. Its keys and contents are read only by
		// DngProxy.OnSetBattleMsgEx.
		LuaTable talbe = LuaScriptMgr.GetLuaTable(L, 1);
		DngProxy.OnSetBattleMsgEx(talbe);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnShowBattleMsg(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string strMsg = LuaScriptMgr.GetLuaString(L, 1);
		DngProxy.OnShowBattleMsg(strMsg);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnShowBattleNewBieGuid(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string strMsg = LuaScriptMgr.GetLuaString(L, 1);
		DngProxy.OnShowBattleNewBieGuid(strMsg);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnShowBattleSay(IntPtr L)
	{
		// The four strings are read by position in this order: name, description, picture, spoken
		// line.
		LuaScriptMgr.CheckArgsCount(L, 4);
		string strMonsterName = LuaScriptMgr.GetLuaString(L, 1);
		string strMonsterDesc = LuaScriptMgr.GetLuaString(L, 2);
		string strMonsterPic = LuaScriptMgr.GetLuaString(L, 3);
		string strMonsterSay = LuaScriptMgr.GetLuaString(L, 4);
		DngProxy.OnShowBattleSay(strMonsterName, strMonsterDesc, strMonsterPic, strMonsterSay);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnSetAutoFight(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The same truncation applies here. For example, 0.5 becomes 0.
		int nAutoBattle = (int)LuaScriptMgr.GetNumber(L, 1);
		DngProxy.OnSetAutoFight(nAutoBattle);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnSetTeamInMissionName(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string strMissionName = LuaScriptMgr.GetLuaString(L, 1);
		DngProxy.OnSetTeamInMissionName(strMissionName);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnShowDngRankData(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// GetVarObject reads the argument as a general object, so the rank data is not limited to
		// one Lua type.
		object rankData = LuaScriptMgr.GetVarObject(L, 1);
		DngProxy.OnShowDngRankData(rankData);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnComboKill(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The kill count is truncated to an int in the same way.
		int nKillCount = (int)LuaScriptMgr.GetNumber(L, 1);
		DngProxy.OnComboKill(nKillCount);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnBefroeTheBattle(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string missionid = LuaScriptMgr.GetLuaString(L, 1);
		DngProxy.OnBefroeTheBattle(missionid);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnReceiveAreaCollision(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string areaParam = LuaScriptMgr.GetLuaString(L, 1);
		DngProxy.OnReceiveAreaCollision(areaParam);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnPlayCutSceneAni(IntPtr L)
	{
		// The object parameter comes first and the clip name second. Swapping them in Lua would
		// pass each string to the wrong parameter.
		LuaScriptMgr.CheckArgsCount(L, 2);
		string gameObjParam = LuaScriptMgr.GetLuaString(L, 1);
		string clipName = LuaScriptMgr.GetLuaString(L, 2);
		DngProxy.OnPlayCutSceneAni(gameObjParam, clipName);
		return 0;
	}
}
