/*
 * Exposes TaskProxy to Lua as the library "TaskProxy", with plain object as its base and no
 * fields. Apart from New and GetClassType, the bound calls forward to static TaskProxy methods, so
 * none of them take an instance in slot 1. Each call checks its exact argument count first.
 * Numeric arguments are truncated to int.
 */
using System;
using LuaInterface;

public class TaskProxyWrap {
	public static void Register(IntPtr L) {
		LuaMethod[] regs = new LuaMethod[]{
			new LuaMethod("MsgBoxAcceptDailyTask", MsgBoxAcceptDailyTask),
			new LuaMethod("TreasureMapResult", TreasureMapResult),
			new LuaMethod("PlayTaskAudio", PlayTaskAudio),
			new LuaMethod("StopAutoTask", StopAutoTask),
			new LuaMethod("New", _CreateTaskProxy),
			new LuaMethod("GetClassType", GetClassType),
		};

		LuaField[] fields = new LuaField[0];

		LuaScriptMgr.RegisterLib(L, "TaskProxy", typeof(TaskProxy), regs, fields, typeof(object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateTaskProxy(IntPtr L) {
		// Only a call with no arguments builds an instance; passing anything raises a Lua error.
		int count = LuaDLL.lua_gettop(L);

		if (count == 0) {
			TaskProxy obj = new TaskProxy();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		
		LuaDLL.luaL_error(L, "invalid arguments to method: TaskProxy.New");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L) {
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int MsgBoxAcceptDailyTask(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 4);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		string arg2 = LuaScriptMgr.GetLuaString(L, 3);
		string arg3 = LuaScriptMgr.GetLuaString(L, 4);
		TaskProxy.MsgBoxAcceptDailyTask(arg0, arg1, arg2, arg3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int TreasureMapResult(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Both values are cast from Lua doubles, so fractional parts are dropped: 3.7 becomes 3.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
		TaskProxy.TreasureMapResult(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayTaskAudio(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		TaskProxy.PlayTaskAudio(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StopAutoTask(IntPtr L) {
		// The argument count must be exactly zero.
		LuaScriptMgr.CheckArgsCount(L, 0);
		TaskProxy.StopAutoTask();
		return 0;
	}

	static Type classType = typeof(TaskProxy);
}
