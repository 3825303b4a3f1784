/*
 * Exposes ServerLstMgr to Lua scripts through the LuaInterface binding layer. Register builds a
 * table of callable methods and a table of fields, each field paired with a getter and, where one
 * is given, a setter, then hands both to LuaScriptMgr.RegisterLib under the Lua name ServerLstMgr.
 * Each callback receives the raw Lua state, reads its arguments from the stack, forwards to the
 * managed ServerLstMgr, and returns how many results it pushed. Instance methods expect the object
 * in stack slot 1, so Lua calls them with colon syntax. Field accessors also take the object from
 * slot 1, and setters read the new value from slot 3.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;

public class ServerLstMgrWrap
{
	/// <summary>
	/// Must run before any Lua code touches ServerLstMgr. The strings in both tables are the names
	/// Lua sees, and they need not match the C# callbacks: Lua's New is served by
	/// _CreateServerLstMgr.
	/// </summary>
	public static void Register(IntPtr L)
	{
		// Each entry pairs a Lua-visible name with the static callback below. Renaming a string
		// here changes the Lua API without touching the managed class.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("IsCurSelServerLogined", IsCurSelServerLogined),
			new LuaMethod("ReadLastLoginInfo", ReadLastLoginInfo),
			new LuaMethod("enableDisplayServer", enableDisplayServer),
			new LuaMethod("WriteLastLoginInfo", WriteLastLoginInfo),
			new LuaMethod("GetServerLstUrl", GetServerLstUrl),
			new LuaMethod("ResetGetServerState", ResetGetServerState),
			new LuaMethod("FixedUpdate", FixedUpdate),
			new LuaMethod("SetServerLst", SetServerLst),
			new LuaMethod("getServerInfo", getServerInfo),
			new LuaMethod("SetResUrl", SetResUrl),
			new LuaMethod("SetRecommendServer", SetRecommendServer),
			new LuaMethod("New", _CreateServerLstMgr),
			new LuaMethod("GetClassType", GetClassType),
		};

		// Instance and CurentServerUrl pass null as their setter, so Lua can read them but has no
		// assignment path. Every other field has a matching set_ callback.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("mServerInfoLst", get_mServerInfoLst, set_mServerInfoLst),
			new LuaField("mLastLoginDic", get_mLastLoginDic, set_mLastLoginDic),
			new LuaField("mLastLoginInfo", get_mLastLoginInfo, set_mLastLoginInfo),
			new LuaField("mCurServerInfo", get_mCurServerInfo, set_mCurServerInfo),
			new LuaField("mServerLstIdx", get_mServerLstIdx, set_mServerLstIdx),
			new LuaField("mWwwServerLst", get_mWwwServerLst, set_mWwwServerLst),
			new LuaField("mServerLstHost", get_mServerLstHost, set_mServerLstHost),
			new LuaField("mhttpUrl", get_mhttpUrl, set_mhttpUrl),
			new LuaField("mServerListPath", get_mServerListPath, set_mServerListPath),
			new LuaField("mhttpUrlBak", get_mhttpUrlBak, set_mhttpUrlBak),
			new LuaField("mPermissionPath", get_mPermissionPath, set_mPermissionPath),
			new LuaField("mSaveFilePath", get_mSaveFilePath, set_mSaveFilePath),
			new LuaField("mStep", get_mStep, set_mStep),
			new LuaField("mBeginGetServerLst", get_mBeginGetServerLst, set_mBeginGetServerLst),
			new LuaField("Instance", get_Instance, null),
			new LuaField("CurentServerUrl", get_CurentServerUrl, null),
		};

		// Binds both tables to the ServerLstMgr type. Until this call, none of the names above
		// resolve in Lua.
		LuaScriptMgr.RegisterLib(L, "ServerLstMgr", typeof(ServerLstMgr), regs, fields, typeof(object));
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateServerLstMgr(IntPtr L)
	{
		// lua_gettop gives the number of values on the stack, which here is the number of
		// arguments Lua passed to New.
		int count = LuaDLL.lua_gettop(L);

		// Only the parameterless form is supported. ServerLstMgr.New() succeeds, while
		// ServerLstMgr.New(1) goes to the error branch.
		if (count == 0)
		{
			// Builds a fresh managed object. This is separate from the shared object that
			// get_Instance returns.
			ServerLstMgr obj = new ServerLstMgr();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			// In the Lua C API, luaL_error raises a Lua error and does not return normally, so the
			// return 0 below is not reached on this path.
			LuaDLL.luaL_error(L, "invalid arguments to method: ServerLstMgr.New");
		}

		return 0;
	}

	/// <summary>
	/// Holds the ServerLstMgr Type that GetClassType hands to Lua.
	/// </summary>
	static Type classType = typeof(ServerLstMgr);

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		// Pushes the Type object itself, not an instance, and reports one result.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_mServerInfoLst(IntPtr L)
	{
		// Slot 1 is the value being indexed. A non-null object of another type would make the cast
		// throw, so only a ServerLstMgr or null reaches the check below.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ServerLstMgr obj = (ServerLstMgr)o;

		if (obj == null)
		{
			// Looks at the raw Lua type in slot 1 to choose the error message.
			LuaTypes types = LuaDLL.lua_type(L, 1);

			// A table in slot 1 means a plain Lua table was indexed with this name and is reported
			// as an unknown member. Anything else, such as nil, is reported as indexing a nil
			// value.
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mServerInfoLst");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mServerInfoLst on a nil value");
			}
		}

		// Reached only with a non-null obj, because luaL_error does not return. Reference-typed
		// fields go through PushObject.
		LuaScriptMgr.PushObject(L, obj.mServerInfoLst);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_mLastLoginDic(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ServerLstMgr obj = (ServerLstMgr)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mLastLoginDic");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mLastLoginDic on a nil value");
			}
		}

		// Uses the same null handling as get_mServerInfoLst, then pushes the dictionary of
		// last-login records.
		LuaScriptMgr.PushObject(L, obj.mLastLoginDic);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_mLastLoginInfo(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ServerLstMgr obj = (ServerLstMgr)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mLastLoginInfo");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mLastLoginInfo on a nil value");
			}
		}

		// Pushes the single CPlayerLastLoginInfo held in the field, which may differ from any
		// entry in mLastLoginDic.
		LuaScriptMgr.PushObject(L, obj.mLastLoginInfo);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_mCurServerInfo(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ServerLstMgr obj = (ServerLstMgr)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mCurServerInfo");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mCurServerInfo on a nil value");
			}
		}

		// Pushes the ServerInfo object the manager currently holds as mCurServerInfo.
		LuaScriptMgr.PushObject(L, obj.mCurServerInfo);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_mServerLstIdx(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ServerLstMgr obj = (ServerLstMgr)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mServerLstIdx");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mServerLstIdx on a nil value");
			}
		}

		// An int field, so it goes through Push rather than PushObject and reaches Lua as a
		// number.
		LuaScriptMgr.Push(L, obj.mServerLstIdx);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_mWwwServerLst(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ServerLstMgr obj = (ServerLstMgr)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mWwwServerLst");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mWwwServerLst on a nil value");
			}
		}

		// Pushes the WWW object stored in the field as a reference.
		LuaScriptMgr.PushObject(L, obj.mWwwServerLst);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_mServerLstHost(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ServerLstMgr obj = (ServerLstMgr)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mServerLstHost");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mServerLstHost on a nil value");
			}
		}

		// String fields use Push, which gives Lua a string value.
		LuaScriptMgr.Push(L, obj.mServerLstHost);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_mhttpUrl(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ServerLstMgr obj = (ServerLstMgr)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mhttpUrl");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mhttpUrl on a nil value");
			}
		}

		// Same pattern as the other string getters. Slot 1 must be a ServerLstMgr.
		LuaScriptMgr.Push(L, obj.mhttpUrl);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_mServerListPath(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ServerLstMgr obj = (ServerLstMgr)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mServerListPath");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mServerListPath on a nil value");
			}
		}

		// Returns the stored path string as-is, with no processing here.
		LuaScriptMgr.Push(L, obj.mServerListPath);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_mhttpUrlBak(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ServerLstMgr obj = (ServerLstMgr)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mhttpUrlBak");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mhttpUrlBak on a nil value");
			}
		}

		// Reads mhttpUrlBak independently of mhttpUrl, and neither getter consults the other.
		LuaScriptMgr.Push(L, obj.mhttpUrlBak);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_mPermissionPath(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ServerLstMgr obj = (ServerLstMgr)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mPermissionPath");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mPermissionPath on a nil value");
			}
		}

		// Same shape as the other string getters.
		LuaScriptMgr.Push(L, obj.mPermissionPath);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_mSaveFilePath(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ServerLstMgr obj = (ServerLstMgr)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mSaveFilePath");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mSaveFilePath on a nil value");
			}
		}

		// Pushes mSaveFilePath unchanged.
		LuaScriptMgr.Push(L, obj.mSaveFilePath);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_mStep(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ServerLstMgr obj = (ServerLstMgr)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mStep");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mStep on a nil value");
			}
		}

		// The eServerLstStep enum goes through Push, unlike its setter, which reads it with
		// GetNetObject.
		LuaScriptMgr.Push(L, obj.mStep);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_mBeginGetServerLst(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ServerLstMgr obj = (ServerLstMgr)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mBeginGetServerLst");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mBeginGetServerLst on a nil value");
			}
		}

		// A bool field pushed through Push, so Lua receives a boolean.
		LuaScriptMgr.Push(L, obj.mBeginGetServerLst);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Instance(IntPtr L)
	{
		// Static member, so nothing is read from slot 1 and no null check is needed. It pushes
		// whatever ServerLstMgr.Instance holds at the time of the call.
		LuaScriptMgr.PushObject(L, ServerLstMgr.Instance);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_CurentServerUrl(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ServerLstMgr obj = (ServerLstMgr)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name CurentServerUrl");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index CurentServerUrl on a nil value");
			}
		}

		// Reads the CurentServerUrl property, spelled as the managed class spells it. Having no
		// setter, it cannot be assigned from Lua.
		LuaScriptMgr.Push(L, obj.CurentServerUrl);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_mServerInfoLst(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ServerLstMgr obj = (ServerLstMgr)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mServerInfoLst");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mServerInfoLst on a nil value");
			}
		}

		// The value is taken from slot 3, after the object in slot 1. Assigning replaces the whole
		// dictionary reference instead of merging entries into the old one.
		obj.mServerInfoLst = (Dictionary<int, ServerInfo>)LuaScriptMgr.GetNetObject(L, 3, typeof(Dictionary<int, ServerInfo>));
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_mLastLoginDic(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ServerLstMgr obj = (ServerLstMgr)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mLastLoginDic");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mLastLoginDic on a nil value");
			}
		}

		// Replaces mLastLoginDic as a whole with the dictionary in slot 3, cast to the
		// string-keyed type.
		obj.mLastLoginDic = (Dictionary<string, CPlayerLastLoginInfo>)LuaScriptMgr.GetNetObject(L, 3, typeof(Dictionary<string, CPlayerLastLoginInfo>));
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_mLastLoginInfo(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ServerLstMgr obj = (ServerLstMgr)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mLastLoginInfo");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mLastLoginInfo on a nil value");
			}
		}

		// The value in slot 3 is cast to CPlayerLastLoginInfo. A non-null value of another type
		// would throw at the cast.
		obj.mLastLoginInfo = (CPlayerLastLoginInfo)LuaScriptMgr.GetNetObject(L, 3, typeof(CPlayerLastLoginInfo));
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_mCurServerInfo(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ServerLstMgr obj = (ServerLstMgr)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mCurServerInfo");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mCurServerInfo on a nil value");
			}
		}

		// Sets the current ServerInfo directly and calls no other manager method.
		obj.mCurServerInfo = (ServerInfo)LuaScriptMgr.GetNetObject(L, 3, typeof(ServerInfo));
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_mServerLstIdx(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ServerLstMgr obj = (ServerLstMgr)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mServerLstIdx");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mServerLstIdx on a nil value");
			}
		}

		// GetNumber returns a double, and the cast truncates toward zero. Assigning 2.9 stores 2,
		// and -1.5 stores -1.
		obj.mServerLstIdx = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_mWwwServerLst(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ServerLstMgr obj = (ServerLstMgr)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mWwwServerLst");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mWwwServerLst on a nil value");
			}
		}

		// Stores the WWW object from slot 3 without starting or checking any request here.
		obj.mWwwServerLst = (WWW)LuaScriptMgr.GetNetObject(L, 3, typeof(WWW));
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_mServerLstHost(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ServerLstMgr obj = (ServerLstMgr)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mServerLstHost");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mServerLstHost on a nil value");
			}
		}

		// String setters read slot 3 with GetString and assign it straight to the field.
		obj.mServerLstHost = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_mhttpUrl(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ServerLstMgr obj = (ServerLstMgr)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mhttpUrl");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mhttpUrl on a nil value");
			}
		}

		// Same as set_mServerLstHost, but targets mhttpUrl.
		obj.mhttpUrl = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_mServerListPath(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ServerLstMgr obj = (ServerLstMgr)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mServerListPath");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mServerListPath on a nil value");
			}
		}

		// Overwrites mServerListPath with the string in slot 3.
		obj.mServerListPath = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_mhttpUrlBak(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ServerLstMgr obj = (ServerLstMgr)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mhttpUrlBak");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mhttpUrlBak on a nil value");
			}
		}

		// Overwrites only mhttpUrlBak and leaves mhttpUrl untouched.
		obj.mhttpUrlBak = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_mPermissionPath(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ServerLstMgr obj = (ServerLstMgr)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mPermissionPath");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mPermissionPath on a nil value");
			}
		}

		// Assigns the string from slot 3 to mPermissionPath.
		obj.mPermissionPath = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_mSaveFilePath(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ServerLstMgr obj = (ServerLstMgr)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mSaveFilePath");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mSaveFilePath on a nil value");
			}
		}

		// Assigns the string from slot 3 to mSaveFilePath.
		obj.mSaveFilePath = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_mStep(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ServerLstMgr obj = (ServerLstMgr)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mStep");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mStep on a nil value");
			}
		}

		// Read through GetNetObject and unboxed as eServerLstStep, not through GetNumber like
		// mServerLstIdx.
		obj.mStep = (eServerLstStep)LuaScriptMgr.GetNetObject(L, 3, typeof(eServerLstStep));
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_mBeginGetServerLst(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ServerLstMgr obj = (ServerLstMgr)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mBeginGetServerLst");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mBeginGetServerLst on a nil value");
			}
		}

		// GetBoolean reads slot 3 as a Lua boolean.
		obj.mBeginGetServerLst = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int IsCurSelServerLogined(IntPtr L)
	{
		// A count of 1 means the object alone, so Lua writes mgr:IsCurSelServerLogined() with no
		// further arguments.
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Fetches the object from slot 1. The name string matches the registered library name.
		ServerLstMgr obj = (ServerLstMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ServerLstMgr");
		// The managed method's bool result is pushed back as the single Lua return value.
		bool o = obj.IsCurSelServerLogined();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ReadLastLoginInfo(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		ServerLstMgr obj = (ServerLstMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ServerLstMgr");
		// Same shape as IsCurSelServerLogined. The bool result is passed through to Lua unchanged.
		bool o = obj.ReadLastLoginInfo();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int enableDisplayServer(IntPtr L)
	{
		// Two slots: the object and the ServerInfo to test. A call with any other count is
		// rejected before the object is read.
		LuaScriptMgr.CheckArgsCount(L, 2);
		ServerLstMgr obj = (ServerLstMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ServerLstMgr");
		// The ServerInfo argument sits in slot 2, right after the object.
		ServerInfo arg0 = (ServerInfo)LuaScriptMgr.GetNetObject(L, 2, typeof(ServerInfo));
		bool o = obj.enableDisplayServer(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int WriteLastLoginInfo(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		ServerLstMgr obj = (ServerLstMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ServerLstMgr");
		// A void method, so nothing is pushed and the callback reports zero results.
		obj.WriteLastLoginInfo();
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetServerLstUrl(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		ServerLstMgr obj = (ServerLstMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ServerLstMgr");
		// Forwards with no arguments. Any result of this step stays on the managed side and can be
		// read through the field getters.
		obj.GetServerLstUrl();
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ResetGetServerState(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		ServerLstMgr obj = (ServerLstMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ServerLstMgr");
		// Forwards with no arguments and returns nothing to Lua. The fields it affects, if any,
		// can be inspected through the getters afterwards.
		obj.ResetGetServerState();
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int FixedUpdate(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		ServerLstMgr obj = (ServerLstMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ServerLstMgr");
		// Runs the managed FixedUpdate once per Lua call; nothing in this wrapper schedules it.
		obj.FixedUpdate();
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetServerLst(IntPtr L)
	{
		// Expects the object plus one string argument.
		LuaScriptMgr.CheckArgsCount(L, 2);
		ServerLstMgr obj = (ServerLstMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ServerLstMgr");
		// Slot 2 is read with GetLuaString, unlike the field setters, which use GetString.
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.SetServerLst(arg0);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int getServerInfo(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		ServerLstMgr obj = (ServerLstMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ServerLstMgr");
		// The Lua number is truncated to an int key before the lookup, so 3.7 is looked up as 3.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		ServerInfo o = obj.getServerInfo(arg0);
		// The returned ServerInfo is pushed as an object, giving Lua one result.
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetResUrl(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		ServerLstMgr obj = (ServerLstMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ServerLstMgr");
		// Takes only the object, calls SetResUrl, and returns no values to Lua.
		obj.SetResUrl();
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetRecommendServer(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		ServerLstMgr obj = (ServerLstMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "ServerLstMgr");
		// Like SetResUrl, this forwards with the object alone and pushes nothing.
		obj.SetRecommendServer();
		return 0;
	}
}
