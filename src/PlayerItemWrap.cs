/*
 * Exposes the static PlayerItem API to Lua scripts through the LuaInterface binding layer.
 * Register builds one table of callable functions and one of getter/setter field pairs, then
 * passes both to LuaScriptMgr.RegisterLib under the name "PlayerItem", so it has to run on a Lua
 * state before scripts can use that table. Each callback reads its arguments off the Lua stack and
 * converts them to the C# types PlayerItem expects. It then forwards the call, pushes any result
 * back, and returns how many values it pushed. The wrapper keeps no state of its own beyond a
 * cached Type; all item data lives in PlayerItem's static members.
 */
using UnityEngine;
using System;
using LuaInterface;
using System.Collections.Generic;

/// <summary>
/// Every member is static, so the class carries no per-instance data and acts only as a holder for
/// the Lua callbacks.
/// </summary>
public class PlayerItemWrap
{
	/// <summary>
	/// Call once per Lua state L; the strings in both tables are the keys scripts look up, so
	/// renaming one breaks any script that still uses the old name.
	/// </summary>
	public static void Register(IntPtr L)
	{
		// Maps each Lua-visible name to its callback; "New" is the one entry whose Lua name
		// differs from the C# method it reaches, pointing at _CreatePlayerItem.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("Init", Init),
			new LuaMethod("Clear", Clear),
			new LuaMethod("ClearAttrib", ClearAttrib),
			new LuaMethod("GetRoom", GetRoom),
			new LuaMethod("GetItemPos", GetItemPos),
			new LuaMethod("GetAllItemsByGDPL", GetAllItemsByGDPL),
			new LuaMethod("GetAllItemsByGDP", GetAllItemsByGDP),
			new LuaMethod("Add", Add),
			new LuaMethod("Remove", Remove),
			new LuaMethod("ApplyNpcRes", ApplyNpcRes),
			new LuaMethod("ApplyWardrobeItemRes", ApplyWardrobeItemRes),
			new LuaMethod("ApplyHairItemRes", ApplyHairItemRes),
			new LuaMethod("RemoveWardrobeItemRes", RemoveWardrobeItemRes),
			new LuaMethod("GetItemByPos", GetItemByPos),
			new LuaMethod("CheckItemUseable", CheckItemUseable),
			new LuaMethod("SetCDTypeTime", SetCDTypeTime),
			new LuaMethod("FixedUpdate", FixedUpdate),
			new LuaMethod("GetCDTypeTime", GetCDTypeTime),
			new LuaMethod("ApplyUseItem", ApplyUseItem),
			new LuaMethod("ApplyEnhance", ApplyEnhance),
			new LuaMethod("ApplyInherit", ApplyInherit),
			new LuaMethod("ApplyBreakUp", ApplyBreakUp),
			new LuaMethod("ApplyRefine", ApplyRefine),
			new LuaMethod("ApplyGemOption", ApplyGemOption),
			new LuaMethod("ApplyAddRune", ApplyAddRune),
			new LuaMethod("ApplyEnhanceRideEquip", ApplyEnhanceRideEquip),
			new LuaMethod("S2CEnhanceResult", S2CEnhanceResult),
			new LuaMethod("S2CBreakUpResult", S2CBreakUpResult),
			new LuaMethod("PickUpObj", PickUpObj),
			new LuaMethod("ChangeMesh", ChangeMesh),
			new LuaMethod("ModifyAttrib", ModifyAttrib),
			new LuaMethod("ModifySuiteInfo", ModifySuiteInfo),
			new LuaMethod("GetLeftNum", GetLeftNum),
			new LuaMethod("GetEquip", GetEquip),
			new LuaMethod("UpdateRideHorse", UpdateRideHorse),
			new LuaMethod("s2cChangeDurability", s2cChangeDurability),
			new LuaMethod("SetEquipAutoDecomposeState", SetEquipAutoDecomposeState),
			new LuaMethod("IsSelPropQuality", IsSelPropQuality),
			new LuaMethod("DecomposeEquip", DecomposeEquip),
			new LuaMethod("New", _CreatePlayerItem),
			new LuaMethod("GetClassType", GetClassType),
		};

		// Each field pairs a getter with a setter, so scripts can both read and replace these
		// static members; assigning allItems or suiteCount swaps the whole dictionary object
		// rather than editing its entries.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("allItems", get_allItems, set_allItems),
			new LuaField("switchItem", get_switchItem, set_switchItem),
			new LuaField("suiteCount", get_suiteCount, set_suiteCount),
			new LuaField("IsAutoDecomposeEquip", get_IsAutoDecomposeEquip, set_IsAutoDecomposeEquip),
		};

		// The final argument passes object as the parent type of the registered library.
		LuaScriptMgr.RegisterLib(L, "PlayerItem", typeof(PlayerItem), regs, fields, typeof(object));
	}

	/// <summary>
	/// The attribute marks the method as a native callback so it can be handed to the Lua runtime
	/// on ahead-of-time compiled platforms; every callback below carries it for the same reason.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreatePlayerItem(IntPtr L)
	{
		// lua_gettop returns how many arguments the script passed, since they sit on the stack
		// from slot 1 upward.
		int count = LuaDLL.lua_gettop(L);

		// New accepts only an empty call: PlayerItem.New() yields a fresh instance, while
		// PlayerItem.New(1) falls to the error branch.
		if (count == 0)
		{
			PlayerItem obj = new PlayerItem();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			// luaL_error raises a Lua error and does not return normally, so the return 0 after it
			// only satisfies the method's int return type.
			LuaDLL.luaL_error(L, "invalid arguments to method: PlayerItem.New");
			return 0;
		}
	}

	/// <summary>
	/// Cached once so GetClassType pushes the same Type object on every call instead of evaluating
	/// typeof each time.
	/// </summary>
	static Type classType = typeof(PlayerItem);

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_allItems(IntPtr L)
	{
		// Getters read nothing from the stack and push the current static value; returning 1 tells
		// Lua that one result is waiting.
		LuaScriptMgr.PushObject(L, PlayerItem.allItems);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_switchItem(IntPtr L)
	{
		LuaScriptMgr.PushObject(L, PlayerItem.switchItem);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_suiteCount(IntPtr L)
	{
		LuaScriptMgr.PushObject(L, PlayerItem.suiteCount);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_IsAutoDecomposeEquip(IntPtr L)
	{
		// This field is pushed with Push, so Lua receives a plain boolean, while the other three
		// fields go through PushObject.
		LuaScriptMgr.Push(L, PlayerItem.IsAutoDecomposeEquip);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_allItems(IntPtr L)
	{
		// Slot 3 holds the assigned value, following the table and key in Lua's assignment order
		// of table, key, value; the same slot is read by every setter here.
		PlayerItem.allItems = (Dictionary<uint, ItemPos>)LuaScriptMgr.GetNetObject(L, 3, typeof(Dictionary<uint, ItemPos>));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_switchItem(IntPtr L)
	{
		PlayerItem.switchItem = (SwitchItem)LuaScriptMgr.GetNetObject(L, 3, typeof(SwitchItem));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_suiteCount(IntPtr L)
	{
		PlayerItem.suiteCount = (Dictionary<int, int>)LuaScriptMgr.GetNetObject(L, 3, typeof(Dictionary<int, int>));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_IsAutoDecomposeEquip(IntPtr L)
	{
		// GetBoolean reads slot 3 as a Lua boolean rather than through GetNetObject, matching the
		// plain boolean the getter pushes.
		PlayerItem.IsAutoDecomposeEquip = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Init(IntPtr L)
	{
		// CheckArgsCount rejects the call unless exactly the stated number of arguments is on the
		// stack, so Init(x) is refused rather than silently dropping x.
		LuaScriptMgr.CheckArgsCount(L, 0);
		PlayerItem.Init();
		// Returning 0 means the script receives no results from this call; every void PlayerItem
		// method below is wrapped the same way.
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Clear(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		PlayerItem.Clear();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ClearAttrib(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		PlayerItem.ClearAttrib();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetRoom(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Enum arguments come through GetNetObject, which returns object, and are then unboxed to
		// ITEM_ROOM instead of being read with GetNumber.
		ITEM_ROOM arg0 = (ITEM_ROOM)LuaScriptMgr.GetNetObject(L, 1, typeof(ITEM_ROOM));
		ItemRoom obj = PlayerItem.GetRoom(arg0);
		LuaScriptMgr.PushObject(L, obj);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetItemPos(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// GetNumber yields the Lua number as a double and the cast to uint drops any fraction, so
		// an id passed as 12.9 arrives as 12; the other numeric arguments in this file are
		// truncated the same way.
		uint arg0 = (uint)LuaScriptMgr.GetNumber(L, 1);
		ItemPos o = PlayerItem.GetItemPos(arg0);
		LuaScriptMgr.PushValue(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetAllItemsByGDPL(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		ITEM_ROOM arg0 = (ITEM_ROOM)LuaScriptMgr.GetNetObject(L, 1, typeof(ITEM_ROOM));
		ItemIndex arg1 = (ItemIndex)LuaScriptMgr.GetNetObject(L, 2, typeof(ItemIndex));
		List<Item> obj = PlayerItem.GetAllItemsByGDPL(arg0, arg1);
		LuaScriptMgr.PushObject(L, obj);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetAllItemsByGDP(IntPtr L)
	{
		// All four arguments are required in this order, the room and then three ints, because
		// CheckArgsCount demands an exact count.
		LuaScriptMgr.CheckArgsCount(L, 4);
		ITEM_ROOM arg0 = (ITEM_ROOM)LuaScriptMgr.GetNetObject(L, 1, typeof(ITEM_ROOM));
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
		int arg2 = (int)LuaScriptMgr.GetNumber(L, 3);
		int arg3 = (int)LuaScriptMgr.GetNumber(L, 4);
		List<Item> obj = PlayerItem.GetAllItemsByGDP(arg0, arg1, arg2, arg3);
		LuaScriptMgr.PushObject(L, obj);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Add(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Item arg0 = (Item)LuaScriptMgr.GetNetObject(L, 1, typeof(Item));
		ItemPos arg1 = (ItemPos)LuaScriptMgr.GetNetObject(L, 2, typeof(ItemPos));
		// PlayerItem.Add's bool result goes back to the script as a Lua boolean, and the 1
		// returned below counts that single value.
		bool o = PlayerItem.Add(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Remove(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		uint arg0 = (uint)LuaScriptMgr.GetNumber(L, 1);
		bool o = PlayerItem.Remove(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ApplyNpcRes(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		PlayerItem.ApplyNpcRes(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ApplyWardrobeItemRes(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		// Overloads are tried in order and the first match wins: two numbers select
		// ApplyWardrobeItemRes(int, int), and a number followed by a WardrobeItem object selects
		// the other overload; any other count or mix raises an error.
		if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(int), typeof(int)))
		{
			// lua_tonumber is read directly here because CheckTypes has already confirmed both
			// slots hold the expected types.
			int arg0 = (int)LuaDLL.lua_tonumber(L, 1);
			int arg1 = (int)LuaDLL.lua_tonumber(L, 2);
			bool o = PlayerItem.ApplyWardrobeItemRes(arg0, arg1);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(int), typeof(WardrobeItem)))
		{
			int arg0 = (int)LuaDLL.lua_tonumber(L, 1);
			// GetLuaObject fetches the object in slot 2, which CheckTypes has already matched
			// against WardrobeItem, before the cast.
			WardrobeItem arg1 = (WardrobeItem)LuaScriptMgr.GetLuaObject(L, 2);
			bool o = PlayerItem.ApplyWardrobeItemRes(arg0, arg1);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: PlayerItem.ApplyWardrobeItemRes");
			return 0;
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ApplyHairItemRes(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		// The second argument becomes a uint while the first stays an int, so the two slots are
		// converted differently even though both arrive as Lua numbers.
		uint arg1 = (uint)LuaScriptMgr.GetNumber(L, 2);
		bool o = PlayerItem.ApplyHairItemRes(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RemoveWardrobeItemRes(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		bool o = PlayerItem.RemoveWardrobeItemRes(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetItemByPos(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		ItemPos arg0 = (ItemPos)LuaScriptMgr.GetNetObject(L, 1, typeof(ItemPos));
		Item obj = PlayerItem.GetItemByPos(arg0);
		LuaScriptMgr.PushObject(L, obj);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CheckItemUseable(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		Item arg0 = (Item)LuaScriptMgr.GetNetObject(L, 1, typeof(Item));
		bool o = PlayerItem.CheckItemUseable(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetCDTypeTime(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		// The double from Lua is narrowed to float, so a value such as 0.1 is stored as the
		// nearest float and may read back slightly different through GetCDTypeTime.
		float arg1 = (float)LuaScriptMgr.GetNumber(L, 2);
		PlayerItem.SetCDTypeTime(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FixedUpdate(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// Exposes PlayerItem.FixedUpdate as a call that takes no arguments and returns nothing to
		// Lua.
		PlayerItem.FixedUpdate();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetCDTypeTime(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		// The float result widens back to a Lua number when pushed.
		float o = PlayerItem.GetCDTypeTime(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ApplyUseItem(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		uint arg0 = (uint)LuaScriptMgr.GetNumber(L, 1);
		bool o = PlayerItem.ApplyUseItem(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ApplyEnhance(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		// Argument order is the reward-type enum, then a uint, then an int; slots are read
		// strictly by position.
		eRewardType arg0 = (eRewardType)LuaScriptMgr.GetNetObject(L, 1, typeof(eRewardType));
		uint arg1 = (uint)LuaScriptMgr.GetNumber(L, 2);
		int arg2 = (int)LuaScriptMgr.GetNumber(L, 3);
		bool o = PlayerItem.ApplyEnhance(arg0, arg1, arg2);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ApplyInherit(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		// MONEYTYPE is an enum nested in PlayerItem, so both the cast and the requested type name
		// it through the class.
		PlayerItem.MONEYTYPE arg0 = (PlayerItem.MONEYTYPE)LuaScriptMgr.GetNetObject(L, 1, typeof(PlayerItem.MONEYTYPE));
		uint arg1 = (uint)LuaScriptMgr.GetNumber(L, 2);
		uint arg2 = (uint)LuaScriptMgr.GetNumber(L, 3);
		bool o = PlayerItem.ApplyInherit(arg0, arg1, arg2);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ApplyBreakUp(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// GetNetObject fetches slot 1 as a List<uint> object and passes it to
		// PlayerItem.ApplyBreakUp.
		List<uint> arg0 = (List<uint>)LuaScriptMgr.GetNetObject(L, 1, typeof(List<uint>));
		bool o = PlayerItem.ApplyBreakUp(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ApplyRefine(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		uint arg0 = (uint)LuaScriptMgr.GetNumber(L, 1);
		uint arg1 = (uint)LuaScriptMgr.GetNumber(L, 2);
		int arg2 = (int)LuaScriptMgr.GetNumber(L, 3);
		int arg3 = (int)LuaScriptMgr.GetNumber(L, 4);
		bool o = PlayerItem.ApplyRefine(arg0, arg1, arg2, arg3);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ApplyGemOption(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		uint arg0 = (uint)LuaScriptMgr.GetNumber(L, 1);
		uint arg1 = (uint)LuaScriptMgr.GetNumber(L, 2);
		// The third slot is an eGemOption enum fetched as an object, between the two uints before
		// it and the int after it.
		eGemOption arg2 = (eGemOption)LuaScriptMgr.GetNetObject(L, 3, typeof(eGemOption));
		int arg3 = (int)LuaScriptMgr.GetNumber(L, 4);
		bool o = PlayerItem.ApplyGemOption(arg0, arg1, arg2, arg3);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ApplyAddRune(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		uint arg0 = (uint)LuaScriptMgr.GetNumber(L, 1);
		bool o = PlayerItem.ApplyAddRune(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ApplyEnhanceRideEquip(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The first argument narrows to byte, so a fractional 2.5 arrives as 2.
		byte arg0 = (byte)LuaScriptMgr.GetNumber(L, 1);
		List<uint> arg1 = (List<uint>)LuaScriptMgr.GetNetObject(L, 2, typeof(List<uint>));
		bool o = PlayerItem.ApplyEnhanceRideEquip(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int S2CEnhanceResult(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Server sync messages from the Networking namespace are fetched as C# objects, letting
		// Lua pass them into PlayerItem's result handlers.
		Networking.ITEM_ENHANCE_RESULT_SYNC arg0 = (Networking.ITEM_ENHANCE_RESULT_SYNC)LuaScriptMgr.GetNetObject(L, 1, typeof(Networking.ITEM_ENHANCE_RESULT_SYNC));
		PlayerItem.S2CEnhanceResult(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int S2CBreakUpResult(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		Networking.ITEM_S2C_BREAKUP_RESULT_SYNC arg0 = (Networking.ITEM_S2C_BREAKUP_RESULT_SYNC)LuaScriptMgr.GetNetObject(L, 1, typeof(Networking.ITEM_S2C_BREAKUP_RESULT_SYNC));
		PlayerItem.S2CBreakUpResult(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PickUpObj(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The int argument is forwarded to PlayerItem.PickUpObj, and no result is pushed back.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		PlayerItem.PickUpObj(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ChangeMesh(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		ItemPos arg0 = (ItemPos)LuaScriptMgr.GetNetObject(L, 1, typeof(ItemPos));
		PlayerItem.ChangeMesh(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ModifyAttrib(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Item arg0 = (Item)LuaScriptMgr.GetNetObject(L, 1, typeof(Item));
		// GetBoolean reads slot 2 as the flag passed alongside the item; ModifySuiteInfo below
		// reads its arguments the same way.
		bool arg1 = LuaScriptMgr.GetBoolean(L, 2);
		PlayerItem.ModifyAttrib(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ModifySuiteInfo(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Item arg0 = (Item)LuaScriptMgr.GetNetObject(L, 1, typeof(Item));
		bool arg1 = LuaScriptMgr.GetBoolean(L, 2);
		PlayerItem.ModifySuiteInfo(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetLeftNum(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		ITEM_ROOM arg0 = (ITEM_ROOM)LuaScriptMgr.GetNetObject(L, 1, typeof(ITEM_ROOM));
		// The int count from GetLeftNum for the given room is pushed as a Lua number.
		int o = PlayerItem.GetLeftNum(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetEquip(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		// The uint result is pushed as a Lua number for the int slot index passed in slot 1.
		uint o = PlayerItem.GetEquip(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UpdateRideHorse(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		emRIDEMODE arg0 = (emRIDEMODE)LuaScriptMgr.GetNetObject(L, 1, typeof(emRIDEMODE));
		// The Npc in slot 2 is fetched by type after the ride-mode enum in slot 1.
		Npc arg1 = (Npc)LuaScriptMgr.GetNetObject(L, 2, typeof(Npc));
		PlayerItem.UpdateRideHorse(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int s2cChangeDurability(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Networking.ITEM_DURABILITY_CHANGE arg0 = (Networking.ITEM_DURABILITY_CHANGE)LuaScriptMgr.GetNetObject(L, 1, typeof(Networking.ITEM_DURABILITY_CHANGE));
		// Takes a durability-change message plus an Npc, both fetched as C# objects.
		Npc arg1 = (Npc)LuaScriptMgr.GetNetObject(L, 2, typeof(Npc));
		PlayerItem.s2cChangeDurability(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetEquipAutoDecomposeState(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Takes a PropQuality and a flag; IsSelPropQuality below takes the same enum and returns a
		// bool.
		PropQuality arg0 = (PropQuality)LuaScriptMgr.GetNetObject(L, 1, typeof(PropQuality));
		bool arg1 = LuaScriptMgr.GetBoolean(L, 2);
		PlayerItem.SetEquipAutoDecomposeState(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsSelPropQuality(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		PropQuality arg0 = (PropQuality)LuaScriptMgr.GetNetObject(L, 1, typeof(PropQuality));
		bool o = PlayerItem.IsSelPropQuality(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DecomposeEquip(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		Item arg0 = (Item)LuaScriptMgr.GetNetObject(L, 1, typeof(Item));
		// The bool from PlayerItem.DecomposeEquip is pushed, so the script receives one result.
		bool o = PlayerItem.DecomposeEquip(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
