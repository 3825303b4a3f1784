/*
 * Exposes the static ItemSetting API to Lua scripts as a library table named "ItemSetting".
 * Register binds Lua-callable names to static callbacks and hands them to
 * LuaScriptMgr.RegisterLib. Each callback reads its arguments from the Lua stack by 1-based
 * position, forwards them to the matching ItemSetting static method, and pushes any result back.
 * The callback's return value is the count of values it left on the stack: 1 for queries, and 0
 * for Load, LoadResNameToId and a failed New. Apart from the cached class type, the callbacks
 * share no state.
 */
using System;
using LuaInterface;
using UnityEngine;

public class ItemSettingWrap
{
	/// <summary>
	/// Called with the Lua state during setup. The callbacks below are unreachable from scripts
	/// until this runs.
	/// </summary>
	public static void Register(IntPtr L)
	{
		// Each entry pairs the name scripts will use with its static callback, so renaming a
		// string here changes the Lua-side API. "New" maps to _CreateItemSetting rather than to a
		// method of the same name.
		LuaMethod[] _funcs = new LuaMethod[]
		{
			new LuaMethod ("Load", Load), 
			new LuaMethod ("GetBatchUseCnt", GetBatchUseCnt),
			new LuaMethod ("ParseCommonMaterialData", ParseCommonMaterialData),
			new LuaMethod ("ParseCommonItemData", ParseCommonItemData),
			new LuaMethod ("ParseItemByLua", ParseItemByLua),
			new LuaMethod ("GetCDTime", GetCDTime),
			new LuaMethod ("GetEquipGem", GetEquipGem),
			new LuaMethod ("GetSuiteInfo", GetSuiteInfo),
			new LuaMethod ("GetSuiteList", GetSuiteList),
			new LuaMethod ("GetEquipLvlDiff", GetEquipLvlDiff),
			new LuaMethod ("GetGrowthValue", GetGrowthValue),
			new LuaMethod ("GetEquipStarInfo", GetEquipStarInfo),
			new LuaMethod ("GetEquipRefineCost", GetEquipRefineCost),
			new LuaMethod ("GetEquipOpenSlotCost", GetEquipOpenSlotCost),
			new LuaMethod ("GetGemUpgradeCost", GetGemUpgradeCost),
			new LuaMethod ("GetGemLevelByPlayerLevel", GetGemLevelByPlayerLevel),
			new LuaMethod ("GetGemUpgradeLvlLimit", GetGemUpgradeLvlLimit),
			new LuaMethod ("GetEquipRepairCost", GetEquipRepairCost),
			new LuaMethod ("GetEquipInheritInfo", GetEquipInheritInfo),
			new LuaMethod ("LoadResNameToId", LoadResNameToId),
			new LuaMethod ("ResId2Name", ResId2Name),
			new LuaMethod ("ResName2Id", ResName2Id),
			new LuaMethod ("GetSexByFaction", GetSexByFaction),
			new LuaMethod ("CreateItem", CreateItem),
			new LuaMethod ("GetEquipSellPrice", GetEquipSellPrice),
			new LuaMethod ("GetWrapItemShowData", GetWrapItemShowData),
			new LuaMethod ("New", _CreateItemSetting),
			new LuaMethod ("GetClassType", GetClassType),
		};
		// Empty, so no fields or properties of ItemSetting are reachable from Lua; only the
		// functions above are.
		LuaField[] _fields = new LuaField[]
		{
		};
		// Registers the table under "ItemSetting" for the ItemSetting type, passing System.Object
		// as the third type argument.
		LuaScriptMgr.RegisterLib(L, "ItemSetting", typeof(ItemSetting), _funcs, _fields, typeof(System.Object));
	}
	
	/// <summary>
	/// The attribute lets these static methods be handed to native Lua as function pointers when
	/// the build is compiled ahead of time; removing it can break callbacks on such platforms.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateItemSetting(IntPtr L)
	{
		// In the Lua C API, the stack top equals the number of arguments passed, so
		// ItemSetting.New() gives 0 and ItemSetting.New(5) gives 1.
		int count = LuaDLL.lua_gettop(L);
		
		// Only the no-argument form constructs an object; any argument at all takes the error path
		// below.
		if (count == 0)
		{
			ItemSetting obj = new ItemSetting();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		// Raises a Lua error naming the method, so a bad call is reported to the script instead of
		// silently returning nothing.
		LuaDLL.luaL_error(L, "invalid arguments to method: ItemSetting.New");
		return 0;
	}
	
	/// <summary>
	/// Cached once so GetClassType pushes the same Type object on every call instead of evaluating
	/// typeof each time.
	/// </summary>
	static Type classType = typeof(ItemSetting);
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType (IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}
	
	/// <summary>
	/// Pushes nothing, so the return value is 0 and the Lua caller receives no result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Load(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		string name = LuaScriptMgr.GetLuaString(L, 1);
		// The second argument is read as an array of numbers narrowed to bytes, so the script
		// passes the buffer as a table of numeric values.
		byte[] buf = LuaScriptMgr.GetArrayNumber<byte>(L, 2);
		ItemSetting.Load(name, buf);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetBatchUseCnt(IntPtr L)
	{
		// Each wrapper first checks that the stack holds exactly the expected number of arguments,
		// so extra or missing Lua arguments are rejected before anything is read.
		LuaScriptMgr.CheckArgsCount(L, 1);
		string type = LuaScriptMgr.GetLuaString(L, 1);
		int o = ItemSetting.GetBatchUseCnt(type);
		LuaScriptMgr.Push(L, o);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ParseCommonMaterialData(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Argument 1 must be a Lua array of strings; ParseCommonItemData below reads its input the
		// same way and also yields a CommonMaterialData.
		string[] materialData = LuaScriptMgr.GetArrayString(L, 1);
		CommonMaterialData o = ItemSetting.ParseCommonMaterialData(materialData);
		LuaScriptMgr.PushValue(L, o);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ParseCommonItemData(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string[] itemData = LuaScriptMgr.GetArrayString(L, 1);
		CommonMaterialData o = ItemSetting.ParseCommonItemData(itemData);
		LuaScriptMgr.PushValue(L, o);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ParseItemByLua(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Unlike the two string-array parsers, this one takes the raw LuaTable and leaves its
		// interpretation to ItemSetting.ParseItemByLua.
		LuaTable addition = LuaScriptMgr.GetLuaTable(L, 1);
		CommonMaterialData o = ItemSetting.ParseItemByLua(addition);
		LuaScriptMgr.PushValue(L, o);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetCDTime(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Lua numbers arrive as doubles and the cast truncates toward zero, so 3.9 becomes 3 and
		// -1.5 becomes -1; the same holds for every (int) read below.
		int type = (int)LuaScriptMgr.GetNumber(L, 1);
		int o = ItemSetting.GetCDTime(type);
		LuaScriptMgr.Push(L, o);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetEquipGem(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Object arguments are fetched as .NET objects of the requested type and then cast.
		// GetGemUpgradeCost, GetGemUpgradeLvlLimit and CreateItem take ItemIndex the same way.
		Item item = (Item)LuaScriptMgr.GetNetObject(L, 1, typeof(Item));
		ItemIndex o = ItemSetting.GetEquipGem(item);
		LuaScriptMgr.PushValue(L, o);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetSuiteInfo(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int id = (int)LuaScriptMgr.GetNumber(L, 1);
		ItemSetting.BASICPROP_SUITEINFO o = ItemSetting.GetSuiteInfo(id);
		// Composite results such as suite info, star info and the lists are pushed as objects, so
		// Lua receives a reference to the .NET value rather than a converted table.
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetSuiteList(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int id = (int)LuaScriptMgr.GetNumber(L, 1);
		System.Collections.Generic.List<ItemIndex> o = ItemSetting.GetSuiteList(id);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetEquipLvlDiff(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int part = (int)LuaScriptMgr.GetNumber(L, 1);
		System.Collections.Generic.List<int> o = ItemSetting.GetEquipLvlDiff(part);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetGrowthValue(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		int id = (int)LuaScriptMgr.GetNumber(L, 1);
		// Argument order matters: the id comes first and the growth level second, matching
		// ItemSetting.GetGrowthValue(id, growthLevel).
		int growthLevel = (int)LuaScriptMgr.GetNumber(L, 2);
		ItemSetting.BPT_RANGE o = ItemSetting.GetGrowthValue(id, growthLevel);
		LuaScriptMgr.PushValue(L, o);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetEquipStarInfo(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		int equipId = (int)LuaScriptMgr.GetNumber(L, 1);
		int resId = (int)LuaScriptMgr.GetNumber(L, 2);
		ItemSetting.EquipStarInfo o = ItemSetting.GetEquipStarInfo(equipId, resId);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetEquipRefineCost(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		int part = (int)LuaScriptMgr.GetNumber(L, 1);
		int refineLevel = (int)LuaScriptMgr.GetNumber(L, 2);
		// Returns a single integer cost for a part at a refine level. The list-returning cost
		// queries below push a List of CommonMaterialData instead.
		int o = ItemSetting.GetEquipRefineCost(part, refineLevel);
		LuaScriptMgr.Push(L, o);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetEquipOpenSlotCost(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		int part = (int)LuaScriptMgr.GetNumber(L, 1);
		int currSlotCnt = (int)LuaScriptMgr.GetNumber(L, 2);
		// The second argument is the slot count the equipment has now, not the slot being opened.
		System.Collections.Generic.List<CommonMaterialData> o = ItemSetting.GetEquipOpenSlotCost(part, currSlotCnt);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetGemUpgradeCost(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		ItemIndex index = (ItemIndex)LuaScriptMgr.GetNetObject(L, 1, typeof(ItemIndex));
		System.Collections.Generic.List<CommonMaterialData> o = ItemSetting.GetGemUpgradeCost(index);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetGemLevelByPlayerLevel(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int level = (int)LuaScriptMgr.GetNumber(L, 1);
		int o = ItemSetting.GetGemLevelByPlayerLevel(level);
		LuaScriptMgr.Push(L, o);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetGemUpgradeLvlLimit(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		ItemIndex index = (ItemIndex)LuaScriptMgr.GetNetObject(L, 1, typeof(ItemIndex));
		int o = ItemSetting.GetGemUpgradeLvlLimit(index);
		LuaScriptMgr.Push(L, o);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetEquipRepairCost(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		int level = (int)LuaScriptMgr.GetNumber(L, 1);
		// Mixed argument types: a number first, then an Item object in position 2.
		Item equip = (Item)LuaScriptMgr.GetNetObject(L, 2, typeof(Item));
		System.Collections.Generic.List<CommonMaterialData> o = ItemSetting.GetEquipRepairCost(level, equip);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetEquipInheritInfo(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		int equipId = (int)LuaScriptMgr.GetNumber(L, 1);
		int resId = (int)LuaScriptMgr.GetNumber(L, 2);
		ItemSetting.BPT_RANGE o = ItemSetting.GetEquipInheritInfo(equipId, resId);
		LuaScriptMgr.PushValue(L, o);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadResNameToId(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Argument 1 must already be a .NET List of string arrays, not a plain Lua table. Like
		// Load, this pushes no result.
		System.Collections.Generic.List<string[]> nameIdPairs = (System.Collections.Generic.List<string[]>)LuaScriptMgr.GetNetObject(L, 1, typeof(System.Collections.Generic.List<string[]>));
		ItemSetting.LoadResNameToId(nameIdPairs);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ResId2Name(IntPtr L)
	{
		// Three positional numbers in the order faction, sex, resId; swapping them in Lua silently
		// queries a different entry.
		LuaScriptMgr.CheckArgsCount(L, 3);
		int faction = (int)LuaScriptMgr.GetNumber(L, 1);
		int sex = (int)LuaScriptMgr.GetNumber(L, 2);
		int resId = (int)LuaScriptMgr.GetNumber(L, 3);
		string o = ItemSetting.ResId2Name(faction, sex, resId);
		LuaScriptMgr.Push (L, o);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ResName2Id(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string resName = LuaScriptMgr.GetLuaString(L, 1);
		int o = ItemSetting.ResName2Id(resName);
		LuaScriptMgr.Push(L, o);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetSexByFaction(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int faction = (int)LuaScriptMgr.GetNumber(L, 1);
		int o = ItemSetting.GetSexByFaction(faction);
		LuaScriptMgr.Push(L, o);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CreateItem(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		ItemIndex itemIndex = (ItemIndex)LuaScriptMgr.GetNetObject(L, 1, typeof(ItemIndex));
		Item o = ItemSetting.CreateItem(itemIndex);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetEquipSellPrice(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Takes an equipment definition object plus an integer, which is forwarded as is.
		ItemSetting.BASICPROP_EQUIPMENT equip = (ItemSetting.BASICPROP_EQUIPMENT)LuaScriptMgr.GetNetObject(L, 1, typeof(ItemSetting.BASICPROP_EQUIPMENT));
		int mwc = (int)LuaScriptMgr.GetNumber(L, 2);
		int o = ItemSetting.GetEquipSellPrice(equip, mwc);
		LuaScriptMgr.Push (L, o);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetWrapItemShowData(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Despite its name, itemIndex is read as a plain number here, not as the ItemIndex object
		// that CreateItem expects.
		int itemIndex = (int)LuaScriptMgr.GetNumber(L, 1);
		WrapItemShowData o = ItemSetting.GetWrapItemShowData(itemIndex);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}
}
