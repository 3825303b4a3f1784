/*
 * Exposes the eLoginState enum to Lua as a library whose entries each push one fixed member, plus
 * IntToEnum to turn a plain number into that enum type.
 */
using UnityEngine;
using LuaInterface;
using System;


public class eLoginStateWrap
{
	/// <summary>
	/// Built once as a static field and reused by Register; each getter returns 1 for the single
	/// value it pushes.
	/// </summary>
	static LuaMethod[] enums = new LuaMethod[]
	{
		new LuaMethod("l_none", Getl_none),
		new LuaMethod("l_account_login", Getl_account_login),
		new LuaMethod("l_connect_server", Getl_connect_server),
		new LuaMethod("l_game_login", Getl_game_login),
		new LuaMethod("l_faild", Getl_faild),
		new LuaMethod("IntToEnum", IntToEnum),
	};

	public static void Register(IntPtr L)
	{
		LuaScriptMgr.RegisterLib(L, "eLoginState", typeof(eLoginState), enums);
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Getl_none(IntPtr L)
	{
		LuaScriptMgr.Push(L, eLoginState.l_none);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Getl_account_login(IntPtr L)
	{
		LuaScriptMgr.Push(L, eLoginState.l_account_login);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Getl_connect_server(IntPtr L)
	{
		LuaScriptMgr.Push(L, eLoginState.l_connect_server);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Getl_game_login(IntPtr L)
	{
		LuaScriptMgr.Push(L, eLoginState.l_game_login);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Getl_faild(IntPtr L)
	{
		LuaScriptMgr.Push(L, eLoginState.l_faild);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IntToEnum(IntPtr L)
	{
		// lua_tonumber reads a non-number as 0, and the cast truncates toward zero, so 2.7 gives
		// 2; nothing checks that the resulting integer names a declared member.
		int arg0 = (int)LuaDLL.lua_tonumber(L, 1);
		eLoginState o = (eLoginState)arg0;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
