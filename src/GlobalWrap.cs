/*
 * Exposes the static members of the Global class to Lua scripts by wrapping each one in a C#
 * callback that moves values between the Lua stack and Global. Register builds two tables, one of
 * callable functions and one of get/set field pairs, and hands both to LuaScriptMgr.RegisterLib
 * under the Lua name "Global". Every wrapper takes only the Lua state pointer, reads its arguments
 * from the stack by position and returns how many results it pushed back. The wrappers keep no
 * state of their own apart from the cached Type used by GetClassType.
 */
using System;
using System.Collections.Generic;
using LuaInterface;

public class GlobalWrap
{
	/// <summary>
	/// Must run against a Lua state before scripts touch Global, since this is the only place the
	/// wrappers are attached to Lua names.
	/// </summary>
	public static void Register(IntPtr L)
	{
		// Each entry pairs the name Lua code calls with the static wrapper below; "New" is routed
		// to _CreateGlobal, so Lua has a constructor name that only reports an error.
		LuaMethod[] regs = new LuaMethod[]
		{
            new LuaMethod("LeftTimeSecond", LeftTimeSecond),
            new LuaMethod("GetNpcIconPath", GetNpcIconPath),
            new LuaMethod("getUIPath", getUIPath),
            new LuaMethod("getUIEffectPath", getUIEffectPath),
            new LuaMethod("GetUIFont", GetUIFont),
            new LuaMethod("GetBGMABName", GetBGMABName),
            new LuaMethod("PopSort", PopSort),
            new LuaMethod("BattlePointChange", BattlePointChange),
            new LuaMethod("New", _CreateGlobal),
            new LuaMethod("GetClassType", GetClassType),
		};

		// Each entry gives the Lua-visible field name, its getter and its setter; a null setter,
		// as for u3dExtName, leaves that field with no write callback, so it is read-only from
		// Lua.
		LuaField[] fields = new LuaField[]
		{
            new LuaField("useAppStore", get_useAppStore, set_useAppStore),
            new LuaField("g_HighlightingOpen", get_g_HighlightingOpen, set_g_HighlightingOpen),
            new LuaField("unityFontPath", get_unityFontPath, set_unityFontPath),
            new LuaField("lastClickYwButton", get_lastClickYwButton, set_lastClickYwButton),
            new LuaField("u3dExtName", get_u3dExtName, null),
            new LuaField("ShadowPath", get_ShadowPath, set_ShadowPath),
            new LuaField("ReChargeChannel", get_ReChargeChannel, set_ReChargeChannel),
            new LuaField("UserId", get_UserId, set_UserId),
            new LuaField("AppKey", get_AppKey, set_AppKey),
            new LuaField("SdkVersion", get_SdkVersion, set_SdkVersion),
            new LuaField("Account", get_Account, set_Account),
            new LuaField("ExtraData", get_ExtraData, set_ExtraData),
            new LuaField("mUICameraZoom", get_mUICameraZoom, set_mUICameraZoom),
            new LuaField("WebApiUrl", get_WebApiUrl, set_WebApiUrl),
            new LuaField("GameId", get_GameId, set_GameId),
		};

		// The last argument passes null for the remaining library table.
		LuaScriptMgr.RegisterLib(L, "Global", typeof(Global), regs, fields, null);
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateGlobal(IntPtr L)
	{
		// Global is used from Lua only through its static members, so Lua code calling Global.New
		// gets a Lua error instead of an instance.
		LuaDLL.luaL_error(L, "Global class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		// Pushes the Type cached in classType, which lets scripts get the Global type without a
		// fresh typeof on each call.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_useAppStore(IntPtr L)
	{
		// Getters push the current static value and return 1, the number of results left on the
		// Lua stack.
		LuaScriptMgr.Push(L, Global.useAppStore);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_g_HighlightingOpen(IntPtr L)
	{
		LuaScriptMgr.Push(L, Global.g_HighlightingOpen);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_unityFontPath(IntPtr L)
	{
		LuaScriptMgr.Push(L, Global.unityFontPath);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_lastClickYwButton(IntPtr L)
	{
		// The cast to UnityEngine.Object selects the Push overload for Unity objects rather than
		// the plain object overload.
		LuaScriptMgr.Push(L, (UnityEngine.Object)Global.lastClickYwButton);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_u3dExtName(IntPtr L)
	{
		LuaScriptMgr.Push(L, Global.u3dExtName);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ShadowPath(IntPtr L)
	{
		LuaScriptMgr.Push(L, Global.ShadowPath);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ReChargeChannel(IntPtr L)
	{
		LuaScriptMgr.Push(L, Global.ReChargeChannel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_UserId(IntPtr L)
	{
		LuaScriptMgr.Push(L, Global.UserId);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_AppKey(IntPtr L)
	{
		LuaScriptMgr.Push(L, Global.AppKey);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_SdkVersion(IntPtr L)
	{
		LuaScriptMgr.Push(L, Global.SdkVersion);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Account(IntPtr L)
	{
		LuaScriptMgr.Push(L, Global.Account);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ExtraData(IntPtr L)
	{
		LuaScriptMgr.Push(L, Global.ExtraData);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mUICameraZoom(IntPtr L)
	{
		LuaScriptMgr.Push(L, Global.mUICameraZoom);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_WebApiUrl(IntPtr L)
	{
		LuaScriptMgr.Push(L, Global.WebApiUrl);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_GameId(IntPtr L)
	{
		LuaScriptMgr.Push(L, Global.GameId);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_useAppStore(IntPtr L)
	{
		// Setters take the assigned value from stack index 3 and return 0 because they push
		// nothing back.
		Global.useAppStore = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_g_HighlightingOpen(IntPtr L)
	{
		Global.g_HighlightingOpen = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_unityFontPath(IntPtr L)
	{
		Global.unityFontPath = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_lastClickYwButton(IntPtr L)
	{
		// The value is fetched as a GameObject and cast to that type before it is stored.
		Global.lastClickYwButton = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.GameObject));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_ShadowPath(IntPtr L)
	{
		Global.ShadowPath = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_ReChargeChannel(IntPtr L)
	{
		Global.ReChargeChannel = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_UserId(IntPtr L)
	{
		Global.UserId = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_AppKey(IntPtr L)
	{
		Global.AppKey = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_SdkVersion(IntPtr L)
	{
		Global.SdkVersion = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_Account(IntPtr L)
	{
		Global.Account = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_ExtraData(IntPtr L)
	{
		Global.ExtraData = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mUICameraZoom(IntPtr L)
	{
		// The Lua number is narrowed to float, so precision beyond float range is lost on
		// assignment.
		Global.mUICameraZoom = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_WebApiUrl(IntPtr L)
	{
		Global.WebApiUrl = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_GameId(IntPtr L)
	{
		// The cast to int drops any fraction, so assigning 7.9 from Lua stores 7.
		Global.GameId = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LeftTimeSecond(IntPtr L)
	{
		// Rejects calls whose argument count is not exactly one before the argument is read.
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The Lua number is truncated to int before being passed on; the Int64 result is pushed
		// unchanged.
		int time = (int)LuaScriptMgr.GetNumber(L, 1);
		System.Int64 o = Global.LeftTimeSecond(time);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetNpcIconPath(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The string is read from position 1 and passed as is; the returned path string is the
		// single result.
		string batch_icon = LuaScriptMgr.GetLuaString(L, 1);
		string o = Global.GetNpcIconPath(batch_icon);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getUIPath(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string icon = LuaScriptMgr.GetLuaString(L, 1);
		string o = Global.getUIPath(icon);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getUIEffectPath(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string icon = LuaScriptMgr.GetLuaString(L, 1);
		string o = Global.getUIEffectPath(icon);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetUIFont(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// A fractional id is truncated, so 3.5 requests font 3; the returned UIFont is pushed
		// through the Unity object overload.
		int fontId = (int)LuaScriptMgr.GetNumber(L, 1);
		UIFont o = Global.GetUIFont(fontId);
		LuaScriptMgr.Push(L, (UnityEngine.Object)o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetBGMABName(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string path_name = LuaScriptMgr.GetLuaString(L, 1);
		string o = Global.GetBGMABName(path_name);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PopSort(IntPtr L)
	{
		// The argument count drives overload selection, since Global.PopSort has separate versions
		// for float and int lists.
		int count = LuaDLL.lua_gettop(L);

		// The float list version is tried first; a List<float> fails the second check, so each
		// list type reaches only its own branch.
		if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(List<float>), typeof(bool)))
		{
			List<float> data = (List<float>)LuaScriptMgr.GetLuaObject(L, 1);
			// The second argument chooses the sort direction and is passed straight through.
			bool desc = LuaDLL.lua_toboolean(L, 2);
			List<float> o = Global.PopSort(data, desc);
			// The sorted list is pushed as a C# object reference, so Lua receives a userdata
			// wrapper, not a Lua table.
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		else if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(List<int>), typeof(bool)))
		{
			List<int> data = (List<int>)LuaScriptMgr.GetLuaObject(L, 1);
			bool desc = LuaDLL.lua_toboolean(L, 2);
			List<int> o = Global.PopSort(data, desc);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		else
		{
			// Reached when there are not exactly two arguments or when the first is neither list
			// type paired with a boolean.
			LuaDLL.luaL_error(L, "invalid arguments to method: Global.PopSort");
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int BattlePointChange(IntPtr L)
	{
		// Both arguments are needed; the second is narrowed to a byte before the call, so a Lua
		// value of 1 arrives as byte 1.
		LuaScriptMgr.CheckArgsCount(L, 2);
		int battlePoint = (int)LuaScriptMgr.GetNumber(L, 1);
		byte sign = (byte)LuaScriptMgr.GetNumber(L, 2);
		string o = Global.BattlePointChange(battlePoint, sign);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Holds the Type that GetClassType pushes, computed once when GlobalWrap is first used.
	/// </summary>
	static Type classType = typeof(Global);
}
