/*
 * Exposes NpcSetting to Lua, whose registered methods and fields are static, so these callbacks
 * read their arguments from slot 1 onward with no self object. The field accessors read or replace
 * the static fields directly, and setters take the new value from slot 3. The loader and Init
 * methods receive Lua arrays of numbers converted to byte[]. GetNpcNameColor and
 * GetNpcGoldTemplateInfo choose the C# overload by argument count or argument type and raise a Lua
 * error when nothing matches.
 */
using System;
using LuaInterface;

public class NpcSettingWrap
{
	private static Type classType = typeof(NpcSetting);

	public static void Register(IntPtr L)
	{
		// Entries other than New call static NpcSetting members, so they work without creating an
		// instance.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("InitNpcData", InitNpcData),
			new LuaMethod("InitMonsterAttrData", InitMonsterAttrData),
			new LuaMethod("IsContainTemplateId", IsContainTemplateId),
			new LuaMethod("LoadNpcTemplateData", LoadNpcTemplateData),
			new LuaMethod("LoadNpcGoldTemplate", LoadNpcGoldTemplate),
			new LuaMethod("LoadNpcTypeInfo", LoadNpcTypeInfo),
			new LuaMethod("LoadNpcRelationInfo", LoadNpcRelationInfo),
			new LuaMethod("LoadNpcNameColor", LoadNpcNameColor),
			new LuaMethod("GetNpcNameColor", GetNpcNameColor),
			new LuaMethod("GetNpcGoldTemplateInfo", GetNpcGoldTemplateInfo),
			new LuaMethod("GetNpcTypeInfo", GetNpcTypeInfo),
			new LuaMethod("New", _CreateNpcSetting),
			new LuaMethod("GetClassType", GetClassType),
		};

		LuaField[] fields = new LuaField[]
		{
			new LuaField("tabNpcFile", get_tabNpcFile, set_tabNpcFile),
			new LuaField("arrTemplateRowId", get_arrTemplateRowId, set_arrTemplateRowId),
			new LuaField("templateRowIDInMonsterAttr", get_templateRowIDInMonsterAttr, set_templateRowIDInMonsterAttr),
		};

		LuaScriptMgr.RegisterLib(L, "NpcSetting", typeof(NpcSetting), regs, fields, typeof(object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateNpcSetting(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		// New only accepts zero arguments; any argument raises a Lua error.
		if (count == 0)
		{
			NpcSetting obj = new NpcSetting();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: NpcSetting.New");
		}

		// luaL_error does not return, so this return is only a formal endpoint.
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_tabNpcFile(IntPtr L)
	{
		// The static field is pushed without looking at the stack, so it does not matter which
		// object Lua indexed.
		LuaScriptMgr.PushObject(L, NpcSetting.tabNpcFile);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_arrTemplateRowId(IntPtr L)
	{
		// PushArray hands the int array itself to Lua.
		LuaScriptMgr.PushArray(L, NpcSetting.arrTemplateRowId);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_templateRowIDInMonsterAttr(IntPtr L)
	{
		LuaScriptMgr.PushArray(L, NpcSetting.templateRowIDInMonsterAttr);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_tabNpcFile(IntPtr L)
	{
		// The assigned value sits in slot 3, and GetNetObject checks it against TabFileEx.
		NpcSetting.tabNpcFile = (TabFileEx)LuaScriptMgr.GetNetObject(L, 3, typeof(TabFileEx));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_arrTemplateRowId(IntPtr L)
	{
		// The Lua array replaces the whole static array with a newly read Int32 array rather than
		// editing the existing one in place.
		NpcSetting.arrTemplateRowId = LuaScriptMgr.GetArrayNumber<Int32>(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_templateRowIDInMonsterAttr(IntPtr L)
	{
		NpcSetting.templateRowIDInMonsterAttr = LuaScriptMgr.GetArrayNumber<Int32>(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int InitNpcData(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Slot 1 holds the data as a Lua array of numbers, converted element by element to byte[].
		byte[] arg0 = LuaScriptMgr.GetArrayNumber<byte>(L, 1);
		NpcSetting.InitNpcData(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int InitMonsterAttrData(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		byte[] arg0 = LuaScriptMgr.GetArrayNumber<byte>(L, 1);
		NpcSetting.InitMonsterAttrData(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsContainTemplateId(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The template id is truncated to int, so 1001.7 is looked up as 1001.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		bool o = NpcSetting.IsContainTemplateId(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadNpcTemplateData(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		NpcTemplate o = NpcSetting.LoadNpcTemplateData(arg0);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadNpcGoldTemplate(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		byte[] arg0 = LuaScriptMgr.GetArrayNumber<byte>(L, 1);
		NpcSetting.LoadNpcGoldTemplate(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadNpcTypeInfo(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		byte[] arg0 = LuaScriptMgr.GetArrayNumber<byte>(L, 1);
		NpcSetting.LoadNpcTypeInfo(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadNpcRelationInfo(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		byte[] arg0 = LuaScriptMgr.GetArrayNumber<byte>(L, 1);
		NpcSetting.LoadNpcRelationInfo(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadNpcNameColor(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		byte[] arg0 = LuaScriptMgr.GetArrayNumber<byte>(L, 1);
		NpcSetting.LoadNpcNameColor(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetNpcNameColor(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		// Two arguments select the (Npc, bool) overload and three select (Npc, Npc, bool). For
		// example, GetNpcNameColor(a, b, false) takes the second branch, and any other count
		// raises an error.
		if (count == 2)
		{
			Npc arg0 = (Npc)LuaScriptMgr.GetNetObject(L, 1, typeof(Npc));
			bool arg1 = LuaScriptMgr.GetBoolean(L, 2);
			string o = NpcSetting.GetNpcNameColor(arg0,arg1);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 3)
		{
			Npc arg0 = (Npc)LuaScriptMgr.GetNetObject(L, 1, typeof(Npc));
			Npc arg1 = (Npc)LuaScriptMgr.GetNetObject(L, 2, typeof(Npc));
			bool arg2 = LuaScriptMgr.GetBoolean(L, 3);
			string o = NpcSetting.GetNpcNameColor(arg0,arg1,arg2);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: NpcSetting.GetNpcNameColor");
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetNpcGoldTemplateInfo(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		// The NpcGold object form is tested before the numeric id form. A single argument of any
		// other type, or a different argument count, falls through to the error.
		if (count == 1 && LuaScriptMgr.CheckTypes(L, 1, typeof(NpcGold)))
		{
			NpcGold arg0 = (NpcGold)LuaScriptMgr.GetLuaObject(L, 1);
			NpcGoldTemplateInfo o = NpcSetting.GetNpcGoldTemplateInfo(arg0);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		else if (count == 1 && LuaScriptMgr.CheckTypes(L, 1, typeof(Int32)))
		{
			// The type was already checked as Int32, so lua_tonumber reads the number directly and
			// the cast drops any fraction.
			int arg0 = (int)LuaDLL.lua_tonumber(L, 1);
			NpcGoldTemplateInfo o = NpcSetting.GetNpcGoldTemplateInfo(arg0);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: NpcSetting.GetNpcGoldTemplateInfo");
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetNpcTypeInfo(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The lookup key is a Lua string in slot 1, and the matching NpcTypeInfo is pushed back as
		// an object.
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		NpcTypeInfo o = NpcSetting.GetNpcTypeInfo(arg0);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}
}
