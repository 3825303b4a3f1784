/*
 * Exposes the game's NpcSet type to Lua scripts through LuaInterface. Register builds tables of
 * method and field callbacks and hands them to LuaScriptMgr.RegisterLib under the Lua name
 * "NpcSet". Each method callback checks the argument count, reads the NpcSet receiver from stack
 * slot 1, converts the remaining slots to C# types in order, and calls the matching NpcSet member.
 * It then pushes any result and returns how many values it pushed. Field callbacks read the
 * receiver from slot 1 and, for setters, the new value from slot 3; instance and
 * MaxLoadCountPerFrame are static on NpcSet, so their callbacks ignore the receiver.
 */
using LuaInterface;

public class NpcSetWrap
{
	/// <summary>
	/// Must run against a live Lua state before any script touches NpcSet, since the methods and
	/// fields below only become reachable from Lua through this registration.
	/// </summary>
	public static void Register(System.IntPtr L)
	{
		// The string in each entry is the name Lua code uses; "New" is routed to _CreateNpcSet,
		// which only raises an error.
		LuaMethod[] methods = new LuaMethod[] {
			new LuaMethod("InitMaxDisPlayCount", InitMaxDisPlayCount),
			new LuaMethod("FixedUpdate", FixedUpdate),
			new LuaMethod("LateUpdate", LateUpdate),
			new LuaMethod("UpdateNpcDistance", UpdateNpcDistance),
			new LuaMethod("GetNpc", GetNpc),
			new LuaMethod("GetPetNpc", GetPetNpc),
			new LuaMethod("GetPlayerCount", GetPlayerCount),
			new LuaMethod("OptimizePetModelByDistance", OptimizePetModelByDistance),
			new LuaMethod("Add", Add),
			new LuaMethod("Remove", Remove),
			new LuaMethod("RemoveAll", RemoveAll),
			new LuaMethod("OnSyncNpcMini", OnSyncNpcMini),
			new LuaMethod("IsNpcRequestExist", IsNpcRequestExist),
			new LuaMethod("InsertNpcRequest", InsertNpcRequest),
			new LuaMethod("RemoveNpcRequest", RemoveNpcRequest),
			new LuaMethod("GetNpcTemplate", GetNpcTemplate),
			new LuaMethod("GetSpTemplate", GetSpTemplate),
			new LuaMethod("GetNpcByTemplateId", GetNpcByTemplateId),
			new LuaMethod("GetNearNpcs", GetNearNpcs),
			new LuaMethod("New", _CreateNpcSet),
			new LuaMethod("GetClassType", GetClassType),
		};

		// instance and Npcs are given a null setter here, so only their getters are registered;
		// the other six fields get both a getter and a setter.
		LuaField[] fields = new LuaField[] {
			new LuaField("instance", get_instance, null),
			new LuaField("MaxLoadCountPerFrame", get_MaxLoadCountPerFrame, set_MaxLoadCountPerFrame),
			new LuaField("startTime", get_startTime, set_startTime),
			new LuaField("maxNpcDisplayCount", get_maxNpcDisplayCount, set_maxNpcDisplayCount),
			new LuaField("maxMonsterDisPlayCount", get_maxMonsterDisPlayCount, set_maxMonsterDisPlayCount),
			new LuaField("mLayerMask", get_mLayerMask, set_mLayerMask),
			new LuaField("mMaxNpcDisplayDistance", get_mMaxNpcDisplayDistance, set_mMaxNpcDisplayDistance),
			new LuaField("Npcs", get_Npcs, null),
		};

		// Binds the method and field tables to the NpcSet type and passes typeof(object) as the
		// last argument.
		LuaScriptMgr.RegisterLib(L, "NpcSet", typeof(NpcSet), methods, fields, typeof(object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateNpcSet(System.IntPtr L)
	{
		// Any Lua call of NpcSet.New fails with this message, so scripts must reach the object
		// through the instance field instead of constructing one.
		LuaDLL.luaL_error(L, "NpcSet class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(System.IntPtr L)
	{
		// Pushes the cached classType from the bottom of this class, which is typeof(NpcSet).
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_instance(System.IntPtr L)
	{
		// Reads the static NpcSet.instance directly, so no receiver is taken from the stack and
		// NpcSet.instance works from Lua without an object.
		LuaScriptMgr.PushObject(L, NpcSet.instance);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_MaxLoadCountPerFrame(System.IntPtr L)
	{
		// Static like instance, so the value is the same whichever object Lua indexes.
		LuaScriptMgr.Push(L, NpcSet.MaxLoadCountPerFrame);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_startTime(System.IntPtr L)
	{
		// For an instance field, slot 1 holds the object being indexed; the cast succeeds for null
		// or an NpcSet, and a non-null object of another type would throw InvalidCastException.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NpcSet obj = (NpcSet)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			// The message depends on what slot 1 was: a Lua table that is not an NpcSet is
			// reported as an unknown member, and anything else as indexing a nil value.
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name startTime");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index startTime on a nil value");
			}
		}

		// startTime is a float and reaches Lua as a number.
		LuaScriptMgr.Push(L, obj.startTime);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_maxNpcDisplayCount(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NpcSet obj = (NpcSet)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name maxNpcDisplayCount");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index maxNpcDisplayCount on a nil value");
			}
		}

		// maxNpcDisplayCount is an int and reaches Lua as a number.
		LuaScriptMgr.Push(L, obj.maxNpcDisplayCount);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_maxMonsterDisPlayCount(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NpcSet obj = (NpcSet)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name maxMonsterDisPlayCount");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index maxMonsterDisPlayCount on a nil value");
			}
		}

		// Same pattern as maxNpcDisplayCount, for the monster count.
		LuaScriptMgr.Push(L, obj.maxMonsterDisPlayCount);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mLayerMask(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NpcSet obj = (NpcSet)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mLayerMask");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mLayerMask on a nil value");
			}
		}

		// mLayerMask is pushed as a plain number; the matching setter converts it back with an int
		// cast.
		LuaScriptMgr.Push(L, obj.mLayerMask);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mMaxNpcDisplayDistance(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NpcSet obj = (NpcSet)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mMaxNpcDisplayDistance");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mMaxNpcDisplayDistance on a nil value");
			}
		}

		// The distance is a float, pushed as a Lua number.
		LuaScriptMgr.Push(L, obj.mMaxNpcDisplayDistance);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Npcs(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NpcSet obj = (NpcSet)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name Npcs");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index Npcs on a nil value");
			}
		}

		// PushObject is used rather than Push because Npcs is a C# object, not a number.
		LuaScriptMgr.PushObject(L, obj.Npcs);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_MaxLoadCountPerFrame(System.IntPtr L)
	{
		// In a Lua assignment the callback receives object, key and value, so the value sits in
		// slot 3; slot 1 is ignored because the field is static. The int cast drops any fraction,
		// so 4.9 stores 4.
		NpcSet.MaxLoadCountPerFrame = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_startTime(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NpcSet obj = (NpcSet)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name startTime");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index startTime on a nil value");
			}
		}

		// GetNumber returns a double, which is narrowed to float here.
		obj.startTime = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_maxNpcDisplayCount(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NpcSet obj = (NpcSet)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name maxNpcDisplayCount");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index maxNpcDisplayCount on a nil value");
			}
		}

		// Truncated like MaxLoadCountPerFrame: a Lua value of 30.6 stores 30.
		obj.maxNpcDisplayCount = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_maxMonsterDisPlayCount(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NpcSet obj = (NpcSet)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name maxMonsterDisPlayCount");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index maxMonsterDisPlayCount on a nil value");
			}
		}

		// Same slot-3 read and int truncation as maxNpcDisplayCount.
		obj.maxMonsterDisPlayCount = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mLayerMask(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NpcSet obj = (NpcSet)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mLayerMask");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mLayerMask on a nil value");
			}
		}

		// Lua numbers are converted to the int mask by truncation, so callers should pass whole
		// numbers.
		obj.mLayerMask = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mMaxNpcDisplayDistance(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NpcSet obj = (NpcSet)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mMaxNpcDisplayDistance");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mMaxNpcDisplayDistance on a nil value");
			}
		}

		// Narrowed from double to float before it is stored.
		obj.mMaxNpcDisplayDistance = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int InitMaxDisPlayCount(System.IntPtr L)
	{
		// Two slots means the receiver plus one argument, which a Lua colon call such as
		// set:InitMaxDisPlayCount(data) supplies.
		LuaScriptMgr.CheckArgsCount(L, 2);
		NpcSet obj = (NpcSet)LuaScriptMgr.GetNetObjectSelf(L, 1, "NpcSet");
		// The settings object is fetched as a C# object of type ModelLoadSettingData and then cast
		// to that type.
		ModelLoadSettingData arg0 = (ModelLoadSettingData)LuaScriptMgr.GetNetObject(L, 2, typeof(ModelLoadSettingData));
		obj.InitMaxDisPlayCount(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FixedUpdate(System.IntPtr L)
	{
		// Only the receiver is expected; any extra argument fails the count check.
		LuaScriptMgr.CheckArgsCount(L, 1);
		NpcSet obj = (NpcSet)LuaScriptMgr.GetNetObjectSelf(L, 1, "NpcSet");
		obj.FixedUpdate();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LateUpdate(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		NpcSet obj = (NpcSet)LuaScriptMgr.GetNetObjectSelf(L, 1, "NpcSet");
		obj.LateUpdate();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UpdateNpcDistance(System.IntPtr L)
	{
		// Three slots: receiver, a numeric id and a position.
		LuaScriptMgr.CheckArgsCount(L, 3);
		NpcSet obj = (NpcSet)LuaScriptMgr.GetNetObjectSelf(L, 1, "NpcSet");
		// The Lua number is cast to uint, dropping any fraction, so 12.7 becomes 12.
		uint arg0 = (uint)LuaScriptMgr.GetNumber(L, 2);
		// Slot 3 must hold something GetVector3 can read as a UnityEngine.Vector3.
		UnityEngine.Vector3 arg1 = LuaScriptMgr.GetVector3(L, 3);
		obj.UpdateNpcDistance(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetNpc(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		NpcSet obj = (NpcSet)LuaScriptMgr.GetNetObjectSelf(L, 1, "NpcSet");
		uint arg0 = (uint)LuaScriptMgr.GetNumber(L, 2);
		// Whatever GetNpc returns for this id is pushed back as a single object.
		Npc o = obj.GetNpc(arg0);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetPetNpc(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		NpcSet obj = (NpcSet)LuaScriptMgr.GetNetObjectSelf(L, 1, "NpcSet");
		Npc o = obj.GetPetNpc();
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetPlayerCount(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		NpcSet obj = (NpcSet)LuaScriptMgr.GetNetObjectSelf(L, 1, "NpcSet");
		// The player count is pushed as a Lua number.
		int o = obj.GetPlayerCount();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OptimizePetModelByDistance(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		NpcSet obj = (NpcSet)LuaScriptMgr.GetNetObjectSelf(L, 1, "NpcSet");
		obj.OptimizePetModelByDistance();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Add(System.IntPtr L)
	{
		// Nine slots are the receiver plus eight arguments, read in order: slots 2, 3, 6, 7 and 8
		// are numbers, 4 and 5 are enum objects, and 9 is a Vector3.
		LuaScriptMgr.CheckArgsCount(L, 9);
		NpcSet obj = (NpcSet)LuaScriptMgr.GetNetObjectSelf(L, 1, "NpcSet");
		uint arg0 = (uint)LuaScriptMgr.GetNumber(L, 2);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		// Both enum arguments come through GetNetObject with their type, unlike the numeric slots,
		// which go through GetNumber.
		NpcKind arg2 = (NpcKind)LuaScriptMgr.GetNetObject(L, 4, typeof(NpcKind));
		SERIES_TYPE arg3 = (SERIES_TYPE)LuaScriptMgr.GetNetObject(L, 5, typeof(SERIES_TYPE));
		int arg4 = (int)LuaScriptMgr.GetNumber(L, 6);
		int arg5 = (int)LuaScriptMgr.GetNumber(L, 7);
		int arg6 = (int)LuaScriptMgr.GetNumber(L, 8);
		UnityEngine.Vector3 arg7 = LuaScriptMgr.GetVector3(L, 9);
		Npc o = obj.Add(arg0, arg1, arg2, arg3, arg4, arg5, arg6, arg7);
		// The Npc returned by Add is pushed so the script can use it right away.
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Remove(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		NpcSet obj = (NpcSet)LuaScriptMgr.GetNetObjectSelf(L, 1, "NpcSet");
		uint arg0 = (uint)LuaScriptMgr.GetNumber(L, 2);
		obj.Remove(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RemoveAll(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		NpcSet obj = (NpcSet)LuaScriptMgr.GetNetObjectSelf(L, 1, "NpcSet");
		// Slot 2 is read as a Lua boolean and passed straight through to RemoveAll.
		bool arg0 = LuaScriptMgr.GetBoolean(L, 2);
		obj.RemoveAll(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnSyncNpcMini(System.IntPtr L)
	{
		// Five slots: receiver, an id, two floats and a final value cast to byte.
		LuaScriptMgr.CheckArgsCount(L, 5);
		NpcSet obj = (NpcSet)LuaScriptMgr.GetNetObjectSelf(L, 1, "NpcSet");
		uint arg0 = (uint)LuaScriptMgr.GetNumber(L, 2);
		float arg1 = (float)LuaScriptMgr.GetNumber(L, 3);
		float arg2 = (float)LuaScriptMgr.GetNumber(L, 4);
		// The byte cast drops any fraction, so 3.0 becomes 3.
		byte arg3 = (byte)LuaScriptMgr.GetNumber(L, 5);
		obj.OnSyncNpcMini(arg0, arg1, arg2, arg3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsNpcRequestExist(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		NpcSet obj = (NpcSet)LuaScriptMgr.GetNetObjectSelf(L, 1, "NpcSet");
		uint arg0 = (uint)LuaScriptMgr.GetNumber(L, 2);
		// The result reaches Lua as a boolean.
		bool o = obj.IsNpcRequestExist(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int InsertNpcRequest(System.IntPtr L)
	{
		// Takes the same kind of uint id that IsNpcRequestExist and RemoveNpcRequest take.
		LuaScriptMgr.CheckArgsCount(L, 2);
		NpcSet obj = (NpcSet)LuaScriptMgr.GetNetObjectSelf(L, 1, "NpcSet");
		uint arg0 = (uint)LuaScriptMgr.GetNumber(L, 2);
		obj.InsertNpcRequest(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RemoveNpcRequest(System.IntPtr L)
	{
		// Mirrors InsertNpcRequest, with the same receiver-plus-id layout.
		LuaScriptMgr.CheckArgsCount(L, 2);
		NpcSet obj = (NpcSet)LuaScriptMgr.GetNetObjectSelf(L, 1, "NpcSet");
		uint arg0 = (uint)LuaScriptMgr.GetNumber(L, 2);
		obj.RemoveNpcRequest(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetNpcTemplate(System.IntPtr L)
	{
		// Four slots: receiver, an int, a SERIES_TYPE enum object and another int.
		LuaScriptMgr.CheckArgsCount(L, 4);
		NpcSet obj = (NpcSet)LuaScriptMgr.GetNetObjectSelf(L, 1, "NpcSet");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		SERIES_TYPE arg1 = (SERIES_TYPE)LuaScriptMgr.GetNetObject(L, 3, typeof(SERIES_TYPE));
		int arg2 = (int)LuaScriptMgr.GetNumber(L, 4);
		NpcTemplate o = obj.GetNpcTemplate(arg0, arg1, arg2);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetSpTemplate(System.IntPtr L)
	{
		// Seven slots: the same first three arguments as GetNpcTemplate, followed by three strings
		// in slots 5 to 7.
		LuaScriptMgr.CheckArgsCount(L, 7);
		NpcSet obj = (NpcSet)LuaScriptMgr.GetNetObjectSelf(L, 1, "NpcSet");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		SERIES_TYPE arg1 = (SERIES_TYPE)LuaScriptMgr.GetNetObject(L, 3, typeof(SERIES_TYPE));
		int arg2 = (int)LuaScriptMgr.GetNumber(L, 4);
		// Each string slot is read with GetLuaString and passed on in order.
		string arg3 = LuaScriptMgr.GetLuaString(L, 5);
		string arg4 = LuaScriptMgr.GetLuaString(L, 6);
		string arg5 = LuaScriptMgr.GetLuaString(L, 7);
		NpcTemplate o = obj.GetSpTemplate(arg0, arg1, arg2, arg3, arg4, arg5);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetNpcByTemplateId(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		NpcSet obj = (NpcSet)LuaScriptMgr.GetNetObjectSelf(L, 1, "NpcSet");
		// The template id is cast to int, dropping any fraction.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		Npc o = obj.GetNpcByTemplateId(arg0);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetNearNpcs(System.IntPtr L)
	{
		// Five slots: receiver, a Vector3, a float, an int and an NpcKind enum object.
		LuaScriptMgr.CheckArgsCount(L, 5);
		NpcSet obj = (NpcSet)LuaScriptMgr.GetNetObjectSelf(L, 1, "NpcSet");
		UnityEngine.Vector3 arg0 = LuaScriptMgr.GetVector3(L, 2);
		float arg1 = (float)LuaScriptMgr.GetNumber(L, 3);
		int arg2 = (int)LuaScriptMgr.GetNumber(L, 4);
		NpcKind arg3 = (NpcKind)LuaScriptMgr.GetNetObject(L, 5, typeof(NpcKind));
		// The List<Npc> result is pushed as one C# object, not unpacked into a Lua table.
		System.Collections.Generic.List<Npc> o = obj.GetNearNpcs(arg0, arg1, arg2, arg3);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	/// <summary>
	/// Holds typeof(NpcSet) once so that GetClassType can push it on every call.
	/// </summary>
	static System.Type classType = typeof(NpcSet);
}
