/*
 * Exposes the MapManager class to Lua scripts. It registers a library named MapManager whose
 * entries are static callbacks that receive a Lua state pointer. Register must run first: it pairs
 * each Lua-visible method name with a wrapper and each field name with a getter and setter, then
 * hands both tables to LuaScriptMgr.RegisterLib. Most wrappers read the MapManager object from
 * stack slot 1 and convert later slots to C# types. They then call the matching MapManager member,
 * push any result back and return how many values they pushed. The field accessors all share one
 * null-object check, and the only state kept here is the cached class type.
 */
using System;
using LuaInterface;

/// <summary>
/// Holds only static callbacks and the cached type, so any data Lua reads or writes lives on the
/// MapManager objects passed in.
/// </summary>
public class MapManagerWrap
{
	/// <summary>
	/// Call this with the target Lua state before any script uses MapManager. After it, scripts can
	/// call MapManager.New(), read MapManager.Instance, and call the listed methods with the object
	/// first, as Lua's colon syntax supplies it.
	/// </summary>
	public static void Register(IntPtr L)
	{
		// The string is the name Lua sees, so renaming a MapManager method leaves scripts calling
		// the old name until the string here changes too. "New" routes to _CreateMapManager, and
		// "GetClassType" returns the wrapped type rather than calling a MapManager member.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("StartLoad", StartLoad),
			new LuaMethod("ResourceReadyCallbackInOne", ResourceReadyCallbackInOne),
			new LuaMethod("LoadConfig", LoadConfig),
			new LuaMethod("GetTypeMaps", GetTypeMaps),
			new LuaMethod("ServerToUnityPosition", ServerToUnityPosition),
			new LuaMethod("GetMapTrans", GetMapTrans),
			new LuaMethod("GetChuanSongFuData", GetChuanSongFuData),
			new LuaMethod("GetCheFuData", GetCheFuData),
			new LuaMethod("LoadMapLevel", LoadMapLevel),
			new LuaMethod("LoadRevivePos", LoadRevivePos),
			new LuaMethod("LoadMapForbitItem", LoadMapForbitItem),
			new LuaMethod("GetMapRevivePos", GetMapRevivePos),
			new LuaMethod("CheckCanCallIn", CheckCanCallIn),
			new LuaMethod("CheckCanCallOut", CheckCanCallOut),
			new LuaMethod("CheckCanJump", CheckCanJump),
			new LuaMethod("CheckCanBattleFirst", CheckCanBattleFirst),
			new LuaMethod("PlayCurrSceneBGM", PlayCurrSceneBGM),
			new LuaMethod("LoadMapToolbar", LoadMapToolbar),
			new LuaMethod("LoadMapCamp", LoadMapCamp),
			new LuaMethod("LoadTransmitData", LoadTransmitData),
			new LuaMethod("LoadChuanSongFuData", LoadChuanSongFuData),
			new LuaMethod("LoadCheFuData", LoadCheFuData),
			new LuaMethod("LoadNativeMapInfo", LoadNativeMapInfo),
			new LuaMethod("GetRandomNaviveMap", GetRandomNaviveMap),
			new LuaMethod("LoadMapList", LoadMapList),
			new LuaMethod("FixedDngAniStr", FixedDngAniStr),
			new LuaMethod("GetMapInfoFileName", GetMapInfoFileName),
			new LuaMethod("GetMapSettingInfo", GetMapSettingInfo),
			new LuaMethod("GetNpcPos", GetNpcPos),
			new LuaMethod("GetNpcsPos", GetNpcsPos),
			new LuaMethod("GetNpcPoss", GetNpcPoss),
			new LuaMethod("GetNearestNpcPos", GetNearestNpcPos),
			new LuaMethod("GetInRegonNpcPos", GetInRegonNpcPos),
			new LuaMethod("GetWorldNameFromID", GetWorldNameFromID),
			new LuaMethod("IsDngMap", IsDngMap),
			new LuaMethod("IsFamilyMap", IsFamilyMap),
			new LuaMethod("GetCampMap", GetCampMap),
			new LuaMethod("IsShowTaskTrace", IsShowTaskTrace),
			new LuaMethod("GetMapToolbar", GetMapToolbar),
			new LuaMethod("LoadCityInfos", LoadCityInfos),
			new LuaMethod("IsMapFlyable", IsMapFlyable),
			new LuaMethod("New", _CreateMapManager),
			new LuaMethod("GetClassType", GetClassType),
		};

		// Each field gets a getter and a setter under the same name. Instance passes null as its
		// setter, so this binding gives Lua read access only.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("dicAllTrans", get_dicAllTrans, set_dicAllTrans),
			new LuaField("dicCampMaps", get_dicCampMaps, set_dicCampMaps),
			new LuaField("dicMapForbitItem", get_dicMapForbitItem, set_dicMapForbitItem),
			new LuaField("dicMapList", get_dicMapList, set_dicMapList),
			new LuaField("dicMapNpcPos", get_dicMapNpcPos, set_dicMapNpcPos),
			new LuaField("dicMapToolbar", get_dicMapToolbar, set_dicMapToolbar),
			new LuaField("dicRevivePos", get_dicRevivePos, set_dicRevivePos),
			new LuaField("dicTypeMaps", get_dicTypeMaps, set_dicTypeMaps),
			new LuaField("mCityInfosList", get_mCityInfosList, set_mCityInfosList),
			new LuaField("Instance", get_Instance, null),
		};

		// Binds the table to typeof(MapManager) under the global name MapManager, with
		// typeof(object) as the base type.
		LuaScriptMgr.RegisterLib(L, "MapManager", typeof(MapManager), regs, fields, typeof(object));
	}

	/// <summary>
	/// The attribute lets this static method be handed to native Lua as a function pointer when the
	/// runtime compiles ahead of time; every callback in this class carries it.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateMapManager(IntPtr L)
	{
		// lua_gettop gives the number of arguments on the stack. The constructor accepts none, so
		// MapManager.New() builds an object and MapManager.New(x) falls through to the error.
		int count = LuaDLL.lua_gettop(L);

		if (count == 0)
		{
			MapManager obj = new MapManager();
			// The new object is pushed as the single return value, hence return 1.
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}

		// luaL_error raises a Lua error with this text. The return after it only satisfies the C#
		// compiler.
		LuaDLL.luaL_error(L, "invalid arguments to method: MapManager.New");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		// Pushes the Type cached in classType, so it needs no object argument and works before any
		// MapManager exists.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_dicAllTrans(IntPtr L)
	{
		// Slot 1 is the object being indexed. The cast throws for a non-null value that is not a
		// MapManager, so only a MapManager or null gets past it.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MapManager obj = (MapManager)o;

		// A null here means slot 1 did not resolve to an object. The messages separate a Lua
		// table, reported as an unknown member, from anything else such as nil.
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name dicAllTrans");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index dicAllTrans on a nil value");
			}
		}

		// Reached for a real object only, because luaL_error does not return normally. Exactly one
		// value is pushed, hence return 1.
		LuaScriptMgr.PushObject(L, obj.dicAllTrans);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_dicCampMaps(IntPtr L)
	{
		// Same check as get_dicAllTrans. Only the message text and the field pushed differ, so
		// keep the names in both messages matching the name registered in Register.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MapManager obj = (MapManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name dicCampMaps");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index dicCampMaps on a nil value");
			}
		}

		LuaScriptMgr.PushObject(L, obj.dicCampMaps);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_dicMapForbitItem(IntPtr L)
	{
		// Slot 1 resolves the receiver for dicMapForbitItem. The error branches below must stay
		// ahead of the field access.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MapManager obj = (MapManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name dicMapForbitItem");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index dicMapForbitItem on a nil value");
			}
		}

		LuaScriptMgr.PushObject(L, obj.dicMapForbitItem);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_dicMapList(IntPtr L)
	{
		// Reads dicMapList, the dictionary keyed by int that GetMapSettingInfo-style lookups
		// appear to share. It uses the same null guard as the other getters.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MapManager obj = (MapManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name dicMapList");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index dicMapList on a nil value");
			}
		}

		LuaScriptMgr.PushObject(L, obj.dicMapList);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_dicMapNpcPos(IntPtr L)
	{
		// Guards access to dicMapNpcPos, the nested dictionary whose inner lists hold
		// MapNpcPosInfo entries.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MapManager obj = (MapManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name dicMapNpcPos");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index dicMapNpcPos on a nil value");
			}
		}

		LuaScriptMgr.PushObject(L, obj.dicMapNpcPos);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_dicMapToolbar(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MapManager obj = (MapManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name dicMapToolbar");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index dicMapToolbar on a nil value");
			}
		}

		// The dictionary is pushed with PushObject, like every other collection getter here.
		LuaScriptMgr.PushObject(L, obj.dicMapToolbar);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_dicRevivePos(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MapManager obj = (MapManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name dicRevivePos");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index dicRevivePos on a nil value");
			}
		}

		LuaScriptMgr.PushObject(L, obj.dicRevivePos);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_dicTypeMaps(IntPtr L)
	{
		// The getter for dicTypeMaps follows the same slot-1 pattern; its setter below replaces
		// the whole Dictionary<string, List<int>>.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MapManager obj = (MapManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name dicTypeMaps");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index dicTypeMaps on a nil value");
			}
		}

		LuaScriptMgr.PushObject(L, obj.dicTypeMaps);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mCityInfosList(IntPtr L)
	{
		// mCityInfosList is the only list field exposed. Its getter and setter follow the
		// dictionary fields' pattern.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MapManager obj = (MapManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mCityInfosList");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mCityInfosList on a nil value");
			}
		}

		LuaScriptMgr.PushObject(L, obj.mCityInfosList);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Instance(IntPtr L)
	{
		// Reads the static Instance without looking at the stack or checking for null, so
		// MapManager.Instance in Lua yields whatever the static member currently holds.
		LuaScriptMgr.PushObject(L, MapManager.Instance);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_dicAllTrans(IntPtr L)
	{
		// A Lua assignment such as obj.dicAllTrans = v lands here. Slot 1 is the object, slot 2
		// the key and slot 3 the new value, matching Lua's (object, key, value) order for
		// assignments.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MapManager obj = (MapManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name dicAllTrans");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index dicAllTrans on a nil value");
			}
		}

		// Slot 3 is fetched as the nested Dictionary type and cast. The field is replaced
		// outright, not merged, and nothing is pushed, so the setter returns 0.
		obj.dicAllTrans = (System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, MapTransInfo>>)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, MapTransInfo>>));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_dicCampMaps(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MapManager obj = (MapManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name dicCampMaps");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index dicCampMaps on a nil value");
			}
		}

		// Replaces dicCampMaps with the string-keyed dictionary of string lists read from slot 3.
		obj.dicCampMaps = (System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_dicMapForbitItem(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MapManager obj = (MapManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name dicMapForbitItem");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index dicMapForbitItem on a nil value");
			}
		}

		// The same replacement applies to dicMapForbitItem, keyed by string with MapForbitItem
		// values.
		obj.dicMapForbitItem = (System.Collections.Generic.Dictionary<string, MapForbitItem>)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Collections.Generic.Dictionary<string, MapForbitItem>));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_dicMapList(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MapManager obj = (MapManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name dicMapList");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index dicMapList on a nil value");
			}
		}

		// A value that GetNetObject returns as some other type makes this cast throw, instead of
		// storing a wrong-typed dictionary.
		obj.dicMapList = (System.Collections.Generic.Dictionary<int, MapSettingInfo>)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Collections.Generic.Dictionary<int, MapSettingInfo>));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_dicMapNpcPos(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MapManager obj = (MapManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name dicMapNpcPos");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index dicMapNpcPos on a nil value");
			}
		}

		// The three-level type (int, then int, then a list of MapNpcPosInfo) must match the
		// field's declaration exactly, or the cast fails.
		obj.dicMapNpcPos = (System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<MapNpcPosInfo>>>)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<MapNpcPosInfo>>>));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_dicMapToolbar(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MapManager obj = (MapManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name dicMapToolbar");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index dicMapToolbar on a nil value");
			}
		}

		// Swaps in a new string-keyed MapToolbar dictionary from slot 3.
		obj.dicMapToolbar = (System.Collections.Generic.Dictionary<string, MapToolbar>)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Collections.Generic.Dictionary<string, MapToolbar>));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_dicRevivePos(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MapManager obj = (MapManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name dicRevivePos");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index dicRevivePos on a nil value");
			}
		}

		// Replaces the int-keyed lists of MapRevivePos.
		obj.dicRevivePos = (System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<MapRevivePos>>)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<MapRevivePos>>));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_dicTypeMaps(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MapManager obj = (MapManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name dicTypeMaps");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index dicTypeMaps on a nil value");
			}
		}

		// Replaces dicTypeMaps, the string-keyed lists of ints that GetTypeMaps reads from.
		obj.dicTypeMaps = (System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<int>>)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<int>>));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mCityInfosList(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MapManager obj = (MapManager)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mCityInfosList");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mCityInfosList on a nil value");
			}
		}

		// Replaces the whole city list; elements are not copied one by one here.
		obj.mCityInfosList = (System.Collections.Generic.List<CityData>)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Collections.Generic.List<CityData>));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StartLoad(IntPtr L)
	{
		// CheckArgsCount counts the object itself, so 1 means the call passes nothing besides obj,
		// as in obj:StartLoad().
		LuaScriptMgr.CheckArgsCount(L, 1);
		// GetNetObjectSelf reads slot 1 as the MapManager receiver, passing the type name along
		// with it.
		MapManager obj = (MapManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "MapManager");
		obj.StartLoad();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ResourceReadyCallbackInOne(IntPtr L)
	{
		// Five slots: the object, then four arguments read in order from slots 2 to 5. Slot 4 goes
		// through GetUnityObject because it is a UnityEngine.Object.
		LuaScriptMgr.CheckArgsCount(L, 5);
		MapManager obj = (MapManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "MapManager");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		string arg1 = LuaScriptMgr.GetLuaString(L, 3);
		UnityEngine.Object arg2 = (UnityEngine.Object)LuaScriptMgr.GetUnityObject(L, 4, typeof(UnityEngine.Object));
		string arg3 = LuaScriptMgr.GetLuaString(L, 5);
		obj.ResourceReadyCallbackInOne(arg0, arg1, arg2, arg3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadConfig(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		MapManager obj = (MapManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "MapManager");
		// The asset bundle in slot 2 is fetched as a Unity object and cast to AssetBundle.
		UnityEngine.AssetBundle arg0 = (UnityEngine.AssetBundle)LuaScriptMgr.GetUnityObject(L, 2, typeof(UnityEngine.AssetBundle));
		bool o = obj.LoadConfig(arg0);
		// The bool result becomes one Lua boolean, so the wrapper returns 1.
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetTypeMaps(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		MapManager obj = (MapManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "MapManager");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		// The string from slot 2 selects the list. It is pushed with PushObject, unlike
		// FixedDngAniStr's int[], which goes through PushArray.
		System.Collections.Generic.List<int> o = obj.GetTypeMaps(arg0);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ServerToUnityPosition(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		MapManager obj = (MapManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "MapManager");
		// Slot 2 must convert to MapTransInfo. The converted value goes in and a MapTransInfo
		// comes back.
		MapTransInfo arg0 = (MapTransInfo)LuaScriptMgr.GetNetObject(L, 2, typeof(MapTransInfo));
		MapTransInfo o = obj.ServerToUnityPosition(arg0);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetMapTrans(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		MapManager obj = (MapManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "MapManager");
		// The number is cast to int, which truncates toward zero: 12.9 becomes 12 and -3.5 becomes
		// -3.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		System.Collections.Generic.Dictionary<int, MapTransInfo> o = obj.GetMapTrans(arg0);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetChuanSongFuData(IntPtr L)
	{
		// This overload is chosen by argument count. With only the object (count 1), the whole
		// int-keyed dictionary is returned. With one extra number (count 2), only the list for
		// that key is returned, so obj:GetChuanSongFuData(5) takes the second branch with arg0 =
		// 5.
		int count = LuaDLL.lua_gettop(L);

		if (count == 1)
		{
			MapManager obj = (MapManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "MapManager");
			System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<ChuanSongFuData>> o = obj.GetChuanSongFuData();
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		else if (count == 2)
		{
			MapManager obj = (MapManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "MapManager");
			int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
			System.Collections.Generic.List<ChuanSongFuData> o = obj.GetChuanSongFuData(arg0);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}

		// Any other count, such as zero or three, ends here with a Lua error.
		LuaDLL.luaL_error(L, "invalid arguments to method: MapManager.GetChuanSongFuData");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetCheFuData(IntPtr L)
	{
		// Uses the same count-based dispatch as GetChuanSongFuData, applied to CheFuData.
		int count = LuaDLL.lua_gettop(L);

		if (count == 1)
		{
			MapManager obj = (MapManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "MapManager");
			System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<CheFuData>> o = obj.GetCheFuData();
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		else if (count == 2)
		{
			MapManager obj = (MapManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "MapManager");
			int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
			System.Collections.Generic.List<CheFuData> o = obj.GetCheFuData(arg0);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}

		LuaDLL.luaL_error(L, "invalid arguments to method: MapManager.GetCheFuData");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadMapLevel(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		MapManager obj = (MapManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "MapManager");
		// GetArrayNumber<byte> turns slot 2 into a byte array that goes straight to LoadMapLevel.
		// Nothing is pushed back.
		byte[] arg0 = LuaScriptMgr.GetArrayNumber<byte>(L, 2);
		obj.LoadMapLevel(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadRevivePos(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		MapManager obj = (MapManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "MapManager");
		// The revive-position bytes follow the same path; MapRevivePos lookups later come from
		// GetMapRevivePos.
		byte[] arg0 = LuaScriptMgr.GetArrayNumber<byte>(L, 2);
		obj.LoadRevivePos(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadMapForbitItem(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		MapManager obj = (MapManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "MapManager");
		// Each Load* wrapper takes exactly the object and one byte array, two slots in total.
		byte[] arg0 = LuaScriptMgr.GetArrayNumber<byte>(L, 2);
		obj.LoadMapForbitItem(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetMapRevivePos(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		MapManager obj = (MapManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "MapManager");
		// The int id from slot 2 selects one MapRevivePos, which is pushed as an object.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		MapRevivePos o = obj.GetMapRevivePos(arg0);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CheckCanCallIn(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		MapManager obj = (MapManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "MapManager");
		// The four CheckCan* wrappers share this shape: one string from slot 2 and one bool pushed
		// back.
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		bool o = obj.CheckCanCallIn(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CheckCanCallOut(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		MapManager obj = (MapManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "MapManager");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		bool o = obj.CheckCanCallOut(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CheckCanJump(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		MapManager obj = (MapManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "MapManager");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		bool o = obj.CheckCanJump(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CheckCanBattleFirst(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		MapManager obj = (MapManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "MapManager");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		bool o = obj.CheckCanBattleFirst(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayCurrSceneBGM(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		MapManager obj = (MapManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "MapManager");
		// GetBoolean reads slot 2 as a Lua boolean. PlayCurrSceneBGM returns nothing, so nothing
		// is pushed.
		bool arg0 = LuaScriptMgr.GetBoolean(L, 2);
		obj.PlayCurrSceneBGM(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadMapToolbar(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		MapManager obj = (MapManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "MapManager");
		byte[] arg0 = LuaScriptMgr.GetArrayNumber<byte>(L, 2);
		// Toolbar bytes are loaded here; GetMapToolbar reads one entry back by int id.
		obj.LoadMapToolbar(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadMapCamp(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		MapManager obj = (MapManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "MapManager");
		byte[] arg0 = LuaScriptMgr.GetArrayNumber<byte>(L, 2);
		// The camp bytes feed the data that GetCampMap queries by string and int.
		obj.LoadMapCamp(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadTransmitData(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		MapManager obj = (MapManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "MapManager");
		byte[] arg0 = LuaScriptMgr.GetArrayNumber<byte>(L, 2);
		// The transmit bytes are handed to LoadTransmitData unchanged.
		obj.LoadTransmitData(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadChuanSongFuData(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		MapManager obj = (MapManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "MapManager");
		byte[] arg0 = LuaScriptMgr.GetArrayNumber<byte>(L, 2);
		// The bytes for ChuanSongFuData pass through here, and GetChuanSongFuData reads the
		// results.
		obj.LoadChuanSongFuData(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadCheFuData(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		MapManager obj = (MapManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "MapManager");
		byte[] arg0 = LuaScriptMgr.GetArrayNumber<byte>(L, 2);
		// Likewise, CheFuData bytes load here for GetCheFuData to read.
		obj.LoadCheFuData(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadNativeMapInfo(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		MapManager obj = (MapManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "MapManager");
		byte[] arg0 = LuaScriptMgr.GetArrayNumber<byte>(L, 2);
		// The native map info bytes load here; GetRandomNaviveMap then returns an int from
		// MapManager.
		obj.LoadNativeMapInfo(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetRandomNaviveMap(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		MapManager obj = (MapManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "MapManager");
		// Takes nothing beyond the object and pushes the int result as a Lua number.
		int o = obj.GetRandomNaviveMap();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadMapList(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		MapManager obj = (MapManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "MapManager");
		byte[] arg0 = LuaScriptMgr.GetArrayNumber<byte>(L, 2);
		// The map list bytes are passed to LoadMapList.
		obj.LoadMapList(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FixedDngAniStr(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		MapManager obj = (MapManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "MapManager");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		// The string from slot 2 yields an int[], the only array result in this binding, pushed
		// with PushArray.
		int[] o = obj.FixedDngAniStr(arg0);
		LuaScriptMgr.PushArray(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetMapInfoFileName(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		MapManager obj = (MapManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "MapManager");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		// Takes an int id in and pushes a string out with Push.
		string o = obj.GetMapInfoFileName(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetMapSettingInfo(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		MapManager obj = (MapManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "MapManager");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		// The int id selects one MapSettingInfo, which is pushed as an object.
		MapSettingInfo o = obj.GetMapSettingInfo(arg0);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetNpcPos(IntPtr L)
	{
		// Three slots: the object and two ints, passed in order as GetNpcPos's two arguments.
		LuaScriptMgr.CheckArgsCount(L, 3);
		MapManager obj = (MapManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "MapManager");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		MapNpcPosInfo o = obj.GetNpcPos(arg0, arg1);
		// Uses PushValue rather than PushObject for MapNpcPosInfo, as GetNearestNpcPos does, while
		// the list-returning NPC lookups use PushObject.
		LuaScriptMgr.PushValue(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetNpcsPos(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		MapManager obj = (MapManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "MapManager");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		// Takes the same two int arguments as GetNpcPos but pushes the whole matching list.
		System.Collections.Generic.List<MapNpcPosInfo> o = obj.GetNpcsPos(arg0, arg1);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetNpcPoss(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		MapManager obj = (MapManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "MapManager");
		// Unlike GetNpcsPos, this takes one int and returns the int-keyed dictionary of lists.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<MapNpcPosInfo>> o = obj.GetNpcPoss(arg0);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetNearestNpcPos(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 5);
		MapManager obj = (MapManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "MapManager");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		// Slots 4 and 5 are cast to float, which keeps about seven significant digits, so
		// 1234.5678 becomes about 1234.568.
		float arg2 = (float)LuaScriptMgr.GetNumber(L, 4);
		float arg3 = (float)LuaScriptMgr.GetNumber(L, 5);
		MapNpcPosInfo o = obj.GetNearestNpcPos(arg0, arg1, arg2, arg3);
		LuaScriptMgr.PushValue(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetInRegonNpcPos(IntPtr L)
	{
		// Six slots: the object, two ints, then three floats, in the order GetInRegonNpcPos
		// declares its parameters.
		LuaScriptMgr.CheckArgsCount(L, 6);
		MapManager obj = (MapManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "MapManager");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		float arg2 = (float)LuaScriptMgr.GetNumber(L, 4);
		float arg3 = (float)LuaScriptMgr.GetNumber(L, 5);
		float arg4 = (float)LuaScriptMgr.GetNumber(L, 6);
		System.Collections.Generic.List<MapNpcPosInfo> o = obj.GetInRegonNpcPos(arg0, arg1, arg2, arg3, arg4);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetWorldNameFromID(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		MapManager obj = (MapManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "MapManager");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		// Turns an int id into a string, pushed with Push.
		string o = obj.GetWorldNameFromID(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsDngMap(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		MapManager obj = (MapManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "MapManager");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		// IsDngMap and IsFamilyMap share this int-in, bool-out shape.
		bool o = obj.IsDngMap(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsFamilyMap(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		MapManager obj = (MapManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "MapManager");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		bool o = obj.IsFamilyMap(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetCampMap(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		MapManager obj = (MapManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "MapManager");
		// The argument types are mixed, a string in slot 2 and an int in slot 3, so callers must
		// keep that order.
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		string o = obj.GetCampMap(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsShowTaskTrace(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		MapManager obj = (MapManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "MapManager");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		// Two ints go in and a bool comes out.
		bool o = obj.IsShowTaskTrace(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetMapToolbar(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		MapManager obj = (MapManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "MapManager");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		// The int id selects one MapToolbar, which is pushed as an object.
		MapToolbar o = obj.GetMapToolbar(arg0);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadCityInfos(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		MapManager obj = (MapManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "MapManager");
		// The city bytes load here; the resulting entries are reachable from Lua through the
		// mCityInfosList field.
		byte[] arg0 = LuaScriptMgr.GetArrayNumber<byte>(L, 2);
		obj.LoadCityInfos(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsMapFlyable(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		MapManager obj = (MapManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "MapManager");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		// Takes one int id and pushes the bool result.
		bool o = obj.IsMapFlyable(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Set once when the wrapper type is initialized and read only by GetClassType.
	/// </summary>
	static Type classType = typeof(MapManager);
}
