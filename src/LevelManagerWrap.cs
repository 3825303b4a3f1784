/*
 * Exposes the static members of LevelManager to Lua scripts as a library table named
 * "LevelManager", so scripts can load levels, change weather, query map and server state, and
 * manage scene-loading waits. Register builds a method table and a field table of callbacks and
 * hands both to LuaScriptMgr.RegisterLib, and scripts can only reach these members after it has
 * run. Each callback reads its arguments from the Lua stack by position, calls the matching
 * LevelManager member, pushes any result back, and returns the number of values it pushed.
 */
using LuaInterface;

public class LevelManagerWrap
{
	public static void Register(System.IntPtr L)
	{
		LuaMethod[] methodList = new LuaMethod[]
		{
		new LuaMethod("RegistWaitLoading", RegistWaitLoading),
		new LuaMethod("UnRegistWaitLoading", UnRegistWaitLoading),
		new LuaMethod("FireSceneLoadedEvent", FireSceneLoadedEvent),
		new LuaMethod("LoadLevel", LoadLevel),
		new LuaMethod("ChangeWeather", ChangeWeather),
		new LuaMethod("ReSetCurMapLayerInfo", ReSetCurMapLayerInfo),
		new LuaMethod("SetCurMapLayerInfo", SetCurMapLayerInfo),
		new LuaMethod("IsCurInDynMap", IsCurInDynMap),
		new LuaMethod("LoadLoginScene", LoadLoginScene),
		new LuaMethod("ResetSceneInfo", ResetSceneInfo),
		new LuaMethod("New", _CreateLevelManager),
		new LuaMethod("GetClassType", GetClassType),
		};

		// Only playerNewWorld gets a setter; every other field passes null for it, so Lua is given
		// no write callback for those fields.
		LuaField[] fieldList = new LuaField[]
		{
		new LuaField("playerNewWorld", get_playerNewWorld, set_playerNewWorld),
		new LuaField("currentLevelScene", get_currentLevelScene, null),
		new LuaField("currentMapId", get_currentMapId, null),
		new LuaField("currentServerId", get_currentServerId, null),
		new LuaField("currentServerStatus", get_currentServerStatus, null),
		new LuaField("currentDynMapId", get_currentDynMapId, null),
		new LuaField("loadMapInfo", get_loadMapInfo, null),
		new LuaField("isLoadingMap", get_isLoadingMap, null),
		};

		LuaScriptMgr.RegisterLib(L, "LevelManager", typeof(LevelManager), methodList, fieldList, null);
	}

	/// <summary>
	/// "New" is mapped here so that constructing a LevelManager from Lua raises a Lua error instead
	/// of producing an instance.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateLevelManager(System.IntPtr L)
	{
		LuaDLL.luaL_error(L, "LevelManager class does not have a constructor function");
		return 0;
	}

	/// <summary>
	/// Cached once so GetClassType can push the same Type object on every call.
	/// </summary>
	static System.Type classType = typeof(LevelManager);

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_playerNewWorld(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, LevelManager.playerNewWorld);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_currentLevelScene(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, LevelManager.currentLevelScene);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_currentMapId(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, LevelManager.currentMapId);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_currentServerId(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, LevelManager.currentServerId);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_currentServerStatus(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, LevelManager.currentServerStatus);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_currentDynMapId(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, LevelManager.currentDynMapId);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_loadMapInfo(System.IntPtr L)
	{
		// Uses PushObject instead of one of the Push overloads used by the other getters.
		LuaScriptMgr.PushObject(L, LevelManager.loadMapInfo);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isLoadingMap(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, LevelManager.isLoadingMap);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_playerNewWorld(System.IntPtr L)
	{
		// The assigned value is read from stack slot 3, not slot 1, so this callback depends on
		// the argument layout RegisterLib uses for field writes.
		LevelManager.playerNewWorld = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RegistWaitLoading(System.IntPtr L)
	{
		// CheckArgsCount requires exactly one argument before slot 1 is read as a string.
		// UnRegistWaitLoading and FireSceneLoadedEvent follow the same pattern.
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		LevelManager.RegistWaitLoading(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UnRegistWaitLoading(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		LevelManager.UnRegistWaitLoading(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FireSceneLoadedEvent(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		LevelManager.FireSceneLoadedEvent(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadLevel(System.IntPtr L)
	{
		// The number of arguments on the stack selects which LoadLevel overload runs.
		int count = LuaDLL.lua_gettop(L);

		if (count == 1)
		{
			// One argument selects the overload that takes a string.
			string arg0 = LuaScriptMgr.GetLuaString(L, 1);
			bool o = LevelManager.LoadLevel(arg0);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 4)
		{
			// Four arguments select the overload that takes four integers. Lua numbers are
			// truncated by the cast, so 2.7 becomes 2.
			int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
			int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
			int arg2 = (int)LuaScriptMgr.GetNumber(L, 3);
			int arg3 = (int)LuaScriptMgr.GetNumber(L, 4);
			bool o = LevelManager.LoadLevel(arg0, arg1, arg2, arg3);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else
		{
			// Any count other than 1 or 4 is rejected with a Lua error naming this method.
			LuaDLL.luaL_error(L, "invalid arguments to method: LevelManager.LoadLevel");
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ChangeWeather(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The number is truncated to a byte before LevelManager.ChangeWeather is called, so 3.9
		// becomes 3.
		byte arg0 = (byte)LuaScriptMgr.GetNumber(L, 1);
		bool o = LevelManager.ChangeWeather(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ReSetCurMapLayerInfo(System.IntPtr L)
	{
		// These methods take no arguments, so passing any argument from Lua fails the count check.
		// The boolean result is pushed as the single return value.
		LuaScriptMgr.CheckArgsCount(L, 0);
		bool o = LevelManager.ReSetCurMapLayerInfo();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetCurMapLayerInfo(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		bool o = LevelManager.SetCurMapLayerInfo();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsCurInDynMap(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		bool o = LevelManager.IsCurInDynMap();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadLoginScene(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		bool o = LevelManager.LoadLoginScene();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ResetSceneInfo(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// Unlike the other zero-argument calls, ResetSceneInfo returns nothing to Lua.
		LevelManager.ResetSceneInfo();
		return 0;
	}
}
