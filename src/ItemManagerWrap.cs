/*
 * Exposes ItemManager to Lua. Register builds a table of Lua-callable C# functions plus a
 * read-only instance field and hands them to LuaScriptMgr.RegisterLib under the name ItemManager.
 * The callbacks read their arguments off the Lua stack, convert them to C# types, call the
 * matching ItemManager member, push any result and return how many values they pushed. Instance
 * callbacks expect the manager at stack index 1, so Lua calls them with colon syntax. Static ones
 * read their first argument from index 1 and are called with a dot. Where ItemManager has
 * overloads, the callback picks one at run time, either by argument count or by checking argument
 * types in a fixed order.
 */
using System;
using LuaInterface;

public class ItemManagerWrap
{
	/// <summary>
	/// Holds the System.Type of ItemManager; GetClassType pushes it to Lua.
	/// </summary>
	static Type classType = typeof(ItemManager);

	/// <summary>
	/// Must run against a Lua state before scripts can use ItemManager. The strings in regs are the
	/// names Lua sees, so renaming one changes the script API while the C# method stays the same.
	/// </summary>
	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("GetItemByID", GetItemByID),
			new LuaMethod("GetItemByIndex", GetItemByIndex),
			new LuaMethod("ForeachItemByIndex", ForeachItemByIndex),
			new LuaMethod("GetItemByIndexAndCheckBind", GetItemByIndexAndCheckBind),
			new LuaMethod("GetPropsCount", GetPropsCount),
			new LuaMethod("GetItemByIndexInAllRoom", GetItemByIndexInAllRoom),
			new LuaMethod("Add", Add),
			new LuaMethod("Remove", Remove),
			new LuaMethod("Clear", Clear),
			new LuaMethod("GetRoundBoxQuality", GetRoundBoxQuality),
			new LuaMethod("GetPropQuality", GetPropQuality),
			new LuaMethod("GetColorStr", GetColorStr),
			new LuaMethod("GetQltColorRGB", GetQltColorRGB),
			new LuaMethod("GetPartDes", GetPartDes),
			new LuaMethod("GetEquipReqDes", GetEquipReqDes),
			new LuaMethod("GetEquipReqTips", GetEquipReqTips),
			new LuaMethod("IsMatchReq", IsMatchReq),
			new LuaMethod("GetEquipPos", GetEquipPos),
			new LuaMethod("GetJobString", GetJobString),
			new LuaMethod("SetStarEx", SetStarEx),
			new LuaMethod("SetStar", SetStar),
			new LuaMethod("ResetStar", ResetStar),
			new LuaMethod("GetStarInfo", GetStarInfo),
			new LuaMethod("GetItemNumInBag", GetItemNumInBag),
			new LuaMethod("GetItemNumInBgByBind", GetItemNumInBgByBind),
			new LuaMethod("IsEquippedEquipment", IsEquippedEquipment),
			new LuaMethod("HasEnoughNum", HasEnoughNum),
			new LuaMethod("GetISpriteNameOfRewardType", GetISpriteNameOfRewardType),
			new LuaMethod("GetNameOfRewardType", GetNameOfRewardType),
			new LuaMethod("GetEmotionNameOfRewardType", GetEmotionNameOfRewardType),
			new LuaMethod("New", _CreateItemManager),
			new LuaMethod("GetClassType", GetClassType),
		};

		// instance has a getter and a null setter, so this table gives scripts a way to read
		// ItemManager.instance but not to assign it.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("instance", get_instance, null),
		};

		LuaScriptMgr.RegisterLib(L, "ItemManager", typeof(ItemManager), regs, fields, typeof(object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateItemManager(IntPtr L)
	{
		// lua_gettop gives the number of arguments Lua passed. ItemManager.New() gives 0 and
		// builds a new manager; any argument at all is rejected.
		int count = LuaDLL.lua_gettop(L);

		if (count == 0)
		{
			ItemManager obj = new ItemManager();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			// luaL_error raises a Lua error instead of returning a result count. The return 0
			// below is only there because C# needs a value on every path.
			LuaDLL.luaL_error(L, "invalid arguments to method: ItemManager.New");
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_instance(IntPtr L)
	{
		// Reads the static ItemManager.instance at the time of each access, so a later change to
		// that static shows up on the next read from Lua.
		LuaScriptMgr.PushObject(L, ItemManager.instance);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetItemByID(IntPtr L)
	{
		// Two arguments are required: the manager at index 1 and the numeric id at index 2, as
		// from mgr:GetItemByID(id). A different count is rejected before anything is read.
		LuaScriptMgr.CheckArgsCount(L, 2);
		ItemManager obj = (ItemManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "ItemManager");
		uint arg0 = (uint)LuaScriptMgr.GetNumber(L, 2);
		Item o = obj.GetItemByID(arg0);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetItemByIndex(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		ItemManager obj = (ItemManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "ItemManager");
		// Arguments follow the C# parameter order: the index at stack position 2 and the room at
		// 3.
		ItemIndex arg0 = (ItemIndex)LuaScriptMgr.GetNetObject(L, 2, typeof(ItemIndex));
		ITEM_ROOM arg1 = (ITEM_ROOM)LuaScriptMgr.GetNetObject(L, 3, typeof(ITEM_ROOM));
		Item o = obj.GetItemByIndex(arg0, arg1);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ForeachItemByIndex(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		ItemManager obj = (ItemManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "ItemManager");
		// The callback can arrive as a Lua function or as an Action<Item> already held on the C#
		// side. The Lua type at index 2 decides which path fills arg0.
		Action<Item> arg0 = null;
		LuaTypes funcType2 = LuaDLL.lua_type(L, 2);

		if (funcType2 != LuaTypes.LUA_TFUNCTION)
		{
			 arg0 = (Action<Item>)LuaScriptMgr.GetNetObject(L, 2, typeof(Action<Item>));
		}
		else
		{
			LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 2);
			// On each invocation the delegate pushes the Item as the single argument and calls the
			// Lua function in protected mode. EndPCall with the saved oldTop brings the stack back
			// to its earlier height, so repeated calls do not leave values piling up.
			arg0 = (param0) =>
			{
				int oldTop = func.BeginPCall();
				LuaScriptMgr.PushObject(L, param0);
				func.PCall(oldTop, 1);
				func.EndPCall(oldTop);
			};
		}

		ItemIndex arg1 = (ItemIndex)LuaScriptMgr.GetNetObject(L, 3, typeof(ItemIndex));
		ITEM_ROOM arg2 = (ITEM_ROOM)LuaScriptMgr.GetNetObject(L, 4, typeof(ITEM_ROOM));
		// Nothing is returned to Lua; the script only sees items through the callback.
		obj.ForeachItemByIndex(arg0, arg1, arg2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetItemByIndexAndCheckBind(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		ItemManager obj = (ItemManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "ItemManager");
		ItemIndex arg0 = (ItemIndex)LuaScriptMgr.GetNetObject(L, 2, typeof(ItemIndex));
		// The bind flag sits at index 3, between the index and the room, matching the C#
		// signature.
		bool arg1 = LuaScriptMgr.GetBoolean(L, 3);
		ITEM_ROOM arg2 = (ITEM_ROOM)LuaScriptMgr.GetNetObject(L, 4, typeof(ITEM_ROOM));
		Item o = obj.GetItemByIndexAndCheckBind(arg0, arg1, arg2);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetPropsCount(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		ItemManager obj = (ItemManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "ItemManager");
		ITEM_ROOM arg0 = (ITEM_ROOM)LuaScriptMgr.GetNetObject(L, 2, typeof(ITEM_ROOM));
		// The Dictionary is passed with PushObject, like the Item results, rather than being
		// copied entry by entry here.
		System.Collections.Generic.Dictionary<ItemIndex, int> o = obj.GetPropsCount(arg0);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetItemByIndexInAllRoom(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		ItemManager obj = (ItemManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "ItemManager");
		ItemIndex arg0 = (ItemIndex)LuaScriptMgr.GetNetObject(L, 2, typeof(ItemIndex));
		Item o = obj.GetItemByIndexInAllRoom(arg0);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Add(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		ItemManager obj = (ItemManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "ItemManager");
		VIEWITEMINFO arg0 = (VIEWITEMINFO)LuaScriptMgr.GetNetObject(L, 2, typeof(VIEWITEMINFO));
		// The Item returned by Add is pushed back, so the Lua caller receives it as the call's
		// result.
		Item o = obj.Add(arg0);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Remove(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		ItemManager obj = (ItemManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "ItemManager");
		uint arg0 = (uint)LuaScriptMgr.GetNumber(L, 2);
		// Remove yields no value, so the callback returns 0 and the Lua caller gets nothing back.
		obj.Remove(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Clear(IntPtr L)
	{
		// Clear takes only the manager, so exactly one argument (self) is accepted.
		LuaScriptMgr.CheckArgsCount(L, 1);
		ItemManager obj = (ItemManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "ItemManager");
		obj.Clear();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetRoundBoxQuality(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// This is a static member with no manager on the stack. The string is therefore at index
		// 1, and the call is written ItemManager.GetRoundBoxQuality(s).
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		RoundBoxQuality o = ItemManager.GetRoundBoxQuality(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetPropQuality(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		PropQuality o = ItemManager.GetPropQuality(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetColorStr(IntPtr L)
	{
		// The GetColorStr overloads are told apart by count alone. Two arguments map to
		// (PropQuality, bool); three map to (string, PropQuality, bool), with the string first.
		// Any other count raises a Lua error.
		int count = LuaDLL.lua_gettop(L);

		if (count == 2)
		{
			PropQuality arg0 = (PropQuality)LuaScriptMgr.GetNetObject(L, 1, typeof(PropQuality));
			bool arg1 = LuaScriptMgr.GetBoolean(L, 2);
			string o = ItemManager.GetColorStr(arg0, arg1);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 3)
		{
			string arg0 = LuaScriptMgr.GetLuaString(L, 1);
			PropQuality arg1 = (PropQuality)LuaScriptMgr.GetNetObject(L, 2, typeof(PropQuality));
			bool arg2 = LuaScriptMgr.GetBoolean(L, 3);
			string o = ItemManager.GetColorStr(arg0, arg1, arg2);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: ItemManager.GetColorStr");
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetQltColorRGB(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		PropQuality arg0 = (PropQuality)LuaScriptMgr.GetNetObject(L, 1, typeof(PropQuality));
		UnityEngine.Color o = ItemManager.GetQltColorRGB(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetPartDes(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		// Both overloads take one argument, so the type at index 1 picks between them. The Int32
		// check runs first, so a number goes to the int overload and only an Item reaches the
		// second branch.
		if (count == 1 && LuaScriptMgr.CheckTypes(L, 1, typeof(System.Int32)))
		{
			// lua_tonumber is called directly because CheckTypes has just confirmed the argument
			// type.
			int arg0 = (int)LuaDLL.lua_tonumber(L, 1);
			string o = ItemManager.GetPartDes(arg0);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 1 && LuaScriptMgr.CheckTypes(L, 1, typeof(Item)))
		{
			Item arg0 = (Item)LuaScriptMgr.GetLuaObject(L, 1);
			string o = ItemManager.GetPartDes(arg0);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: ItemManager.GetPartDes");
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetEquipReqDes(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The requirement array is read from index 1 with GetArrayObject and the Npc from index 2.
		// GetEquipReqTips and IsMatchReq take the same pair.
		ItemSetting.BPT_EQUIP_REQATTR[] arg0 = LuaScriptMgr.GetArrayObject<ItemSetting.BPT_EQUIP_REQATTR>(L, 1);
		Npc arg1 = (Npc)LuaScriptMgr.GetNetObject(L, 2, typeof(Npc));
		string o = ItemManager.GetEquipReqDes(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetEquipReqTips(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		ItemSetting.BPT_EQUIP_REQATTR[] arg0 = LuaScriptMgr.GetArrayObject<ItemSetting.BPT_EQUIP_REQATTR>(L, 1);
		Npc arg1 = (Npc)LuaScriptMgr.GetNetObject(L, 2, typeof(Npc));
		string o = ItemManager.GetEquipReqTips(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsMatchReq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		ItemSetting.BPT_EQUIP_REQATTR[] arg0 = LuaScriptMgr.GetArrayObject<ItemSetting.BPT_EQUIP_REQATTR>(L, 1);
		Npc arg1 = (Npc)LuaScriptMgr.GetNetObject(L, 2, typeof(Npc));
		bool o = ItemManager.IsMatchReq(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetEquipPos(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		int o = ItemManager.GetEquipPos(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetJobString(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		Job arg0 = (Job)LuaScriptMgr.GetNetObject(L, 1, typeof(Job));
		string o = ItemManager.GetJobString(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetStarEx(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		// SetStarEx and SetStar read the same three arguments, a UISprite array followed by two
		// ints, and push nothing back.
		UISprite[] arg0 = LuaScriptMgr.GetArrayObject<UISprite>(L, 1);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
		int arg2 = (int)LuaScriptMgr.GetNumber(L, 3);
		ItemManager.SetStarEx(arg0, arg1, arg2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetStar(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		UISprite[] arg0 = LuaScriptMgr.GetArrayObject<UISprite>(L, 1);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
		int arg2 = (int)LuaScriptMgr.GetNumber(L, 3);
		ItemManager.SetStar(arg0, arg1, arg2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ResetStar(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UISprite[] arg0 = LuaScriptMgr.GetArrayObject<UISprite>(L, 1);
		ItemManager.ResetStar(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetStarInfo(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		int arg1;
		int arg2;
		// The two out ints are pushed in order, arg1 then arg2. Returning 2 hands both to Lua as
		// separate results of one call.
		ItemManager.GetStarInfo(arg0, out arg1, out arg2);
		LuaScriptMgr.Push(L, arg1);
		LuaScriptMgr.Push(L, arg2);
		return 2;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetItemNumInBag(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		ItemManager obj = (ItemManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "ItemManager");
		ItemIndex arg0 = (ItemIndex)LuaScriptMgr.GetNetObject(L, 2, typeof(ItemIndex));
		int o = obj.GetItemNumInBag(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetItemNumInBgByBind(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		ItemManager obj = (ItemManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "ItemManager");
		ItemIndex arg0 = (ItemIndex)LuaScriptMgr.GetNetObject(L, 2, typeof(ItemIndex));
		// The bool at index 3 is passed with the index from position 2 to GetItemNumInBgByBind.
		bool arg1 = LuaScriptMgr.GetBoolean(L, 3);
		int o = obj.GetItemNumInBgByBind(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsEquippedEquipment(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		ItemManager obj = (ItemManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "ItemManager");
		bool arg0 = LuaScriptMgr.GetBoolean(L, 2);
		bool o = obj.IsEquippedEquipment(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int HasEnoughNum(IntPtr L)
	{
		// Overloads are chosen by count. One argument is read as a CommonMaterialData; two are
		// read as an eRewardType and an int, as in ItemManager.HasEnoughNum(kind, 10). Other
		// counts raise a Lua error.
		int count = LuaDLL.lua_gettop(L);

		if (count == 1)
		{
			CommonMaterialData arg0 = (CommonMaterialData)LuaScriptMgr.GetNetObject(L, 1, typeof(CommonMaterialData));
			bool o = ItemManager.HasEnoughNum(arg0);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 2)
		{
			eRewardType arg0 = (eRewardType)LuaScriptMgr.GetNetObject(L, 1, typeof(eRewardType));
			int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
			bool o = ItemManager.HasEnoughNum(arg0, arg1);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: ItemManager.HasEnoughNum");
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetISpriteNameOfRewardType(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		eRewardType arg0 = (eRewardType)LuaScriptMgr.GetNetObject(L, 1, typeof(eRewardType));
		string o = ItemManager.GetISpriteNameOfRewardType(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetNameOfRewardType(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		// Both overloads take one argument, so the type decides. eRewardType is checked before
		// CommonMaterialData, and GetLuaObject reads the value because the type has already been
		// confirmed.
		if (count == 1 && LuaScriptMgr.CheckTypes(L, 1, typeof(eRewardType)))
		{
			eRewardType arg0 = (eRewardType)LuaScriptMgr.GetLuaObject(L, 1);
			string o = ItemManager.GetNameOfRewardType(arg0);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 1 && LuaScriptMgr.CheckTypes(L, 1, typeof(CommonMaterialData)))
		{
			CommonMaterialData arg0 = (CommonMaterialData)LuaScriptMgr.GetLuaObject(L, 1);
			string o = ItemManager.GetNameOfRewardType(arg0);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: ItemManager.GetNameOfRewardType");
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetEmotionNameOfRewardType(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		eRewardType arg0 = (eRewardType)LuaScriptMgr.GetNetObject(L, 1, typeof(eRewardType));
		string o = ItemManager.GetEmotionNameOfRewardType(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
