/*
 * Exposes the static helpers of UIHelper to Lua scripts. Register collects every wrapper below
 * under a Lua-visible name, together with getter and setter pairs for the GrayColor and
 * FarPosition statics, and hands them to LuaScriptMgr under the library name UIHelper. Each
 * wrapper follows the same path: it reads arguments from Lua stack slots starting at 1, converts
 * them to the C# parameter types, calls the matching UIHelper method, pushes any result and
 * returns how many values it pushed. Overloaded helpers are chosen by the number of arguments on
 * the stack and, where two overloads take the same number, by checking slot types. The only state
 * held here is the cached classType.
 */
using LuaInterface;

public class UIHelperWrap
{
	/// <summary>
	/// Lua code can reach these wrappers only after this has run on the same state L that they
	/// later receive. The quoted strings are the names scripts call. Renaming a C# wrapper is
	/// harmless as long as its entry is updated, but editing a string changes the name every script
	/// must use.
	/// </summary>
	public static void Register(System.IntPtr L)
	{
		// Each entry pairs a Lua name with the wrapper to invoke. Names are matched exactly as
		// written, so a script must spell a name such as MoveGameoObjectZero the same way. New is
		// the one entry whose Lua name differs from its wrapper's name.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("GetNameByJob", GetNameByJob),
			new LuaMethod("SetTaskNpcState", SetTaskNpcState),
			new LuaMethod("SetPetTitleInfo", SetPetTitleInfo),
			new LuaMethod("FixedBgSizeByLabel", FixedBgSizeByLabel),
			new LuaMethod("ShowPlayerReflectModel", ShowPlayerReflectModel),
			new LuaMethod("ChangeTimeSencond", ChangeTimeSencond),
			new LuaMethod("GetSklDesc", GetSklDesc),
			new LuaMethod("GetSklDescWithChild", GetSklDescWithChild),
			new LuaMethod("GetDesc", GetDesc),
			new LuaMethod("GetMagicDesc", GetMagicDesc),
			new LuaMethod("ClearColorSymbol", ClearColorSymbol),
			new LuaMethod("StringToRGBAColor", StringToRGBAColor),
			new LuaMethod("String2Vector2", String2Vector2),
			new LuaMethod("String2Vector3", String2Vector3),
			new LuaMethod("GetOwnCostNumShowString", GetOwnCostNumShowString),
			new LuaMethod("NotEnoughWhiteAndRedString", NotEnoughWhiteAndRedString),
			new LuaMethod("GetMoneySpriteName", GetMoneySpriteName),
			new LuaMethod("CheckMoney", CheckMoney),
			new LuaMethod("NormalizeCountFor6", NormalizeCountFor6),
			new LuaMethod("NormalizeCountFor5", NormalizeCountFor5),
			new LuaMethod("NormalizeCountFor8", NormalizeCountFor8),
			new LuaMethod("Min2Hour24Format", Min2Hour24Format),
			new LuaMethod("Sec2Min24Format", Sec2Min24Format),
			new LuaMethod("Sec2Hour24Format", Sec2Hour24Format),
			new LuaMethod("ParseLeftTime2String", ParseLeftTime2String),
			new LuaMethod("GetJobNameSprite", GetJobNameSprite),
			new LuaMethod("GetJobHeadSprite", GetJobHeadSprite),
			new LuaMethod("GetJobSmallIcon", GetJobSmallIcon),
			new LuaMethod("GetJobDes", GetJobDes),
			new LuaMethod("SetJobHeadSprite", SetJobHeadSprite),
			new LuaMethod("SetJobSprite", SetJobSprite),
			new LuaMethod("SetJobSmallIcon", SetJobSmallIcon),
			new LuaMethod("SetCampSprite", SetCampSprite),
			new LuaMethod("SetABTitle", SetABTitle),
			new LuaMethod("LoadTex", LoadTex),
			new LuaMethod("GetStringFormat", GetStringFormat),
			new LuaMethod("SetButtonState", SetButtonState),
			new LuaMethod("PlayAlpha", PlayAlpha),
			new LuaMethod("PlayPosition", PlayPosition),
			new LuaMethod("PlayScale", PlayScale),
			new LuaMethod("SetTitle", SetTitle),
			new LuaMethod("GetFiveAttrSprName", GetFiveAttrSprName),
			new LuaMethod("SetCameraGray", SetCameraGray),
			new LuaMethod("SetMoneySprite", SetMoneySprite),
			new LuaMethod("GetMoneyLableSprite", GetMoneyLableSprite),
			new LuaMethod("GetMoneyName", GetMoneyName),
			new LuaMethod("ShowLabColor", ShowLabColor),
			new LuaMethod("SetBgColor", SetBgColor),
			new LuaMethod("floatToInt", floatToInt),
			new LuaMethod("SetMeshCameraActive", SetMeshCameraActive),
			new LuaMethod("ParseCustomTitle", ParseCustomTitle),
			new LuaMethod("HexColorToColor", HexColorToColor),
			new LuaMethod("GetEC_IconName", GetEC_IconName),
			new LuaMethod("GetLabColor", GetLabColor),
			new LuaMethod("ParseCurrency2LabelName", ParseCurrency2LabelName),
			new LuaMethod("Parse2ItemIndex", Parse2ItemIndex),
			new LuaMethod("ParseSignAction", ParseSignAction),
			new LuaMethod("RewardType2CurrencyType", RewardType2CurrencyType),
			new LuaMethod("CurrencyType2RewardType", CurrencyType2RewardType),
			new LuaMethod("SetActive", SetActive),
			new LuaMethod("ProcessUse", ProcessUse),
			new LuaMethod("RenderToTexture", RenderToTexture),
			new LuaMethod("TrickHide", TrickHide),
			new LuaMethod("ChangeTime", ChangeTime),
			new LuaMethod("GetRoleCameraConfigIndex", GetRoleCameraConfigIndex),
			new LuaMethod("GameObjectIsFar", GameObjectIsFar),
			new LuaMethod("MoveGameObjectFar", MoveGameObjectFar),
			new LuaMethod("MoveGameoObjectZero", MoveGameoObjectZero),
			new LuaMethod("GetGodWeaponModelResName", GetGodWeaponModelResName),
			new LuaMethod("GetGodWeaponModelAbName", GetGodWeaponModelAbName),
			new LuaMethod("GetGodWeaponEffectResName", GetGodWeaponEffectResName),
			new LuaMethod("GetGodWeaponEffectAbName", GetGodWeaponEffectAbName),
			new LuaMethod("GetNormalizeCount", GetNormalizeCount),
			new LuaMethod("SetVIPIcon", SetVIPIcon),
			new LuaMethod("SetVipInfo", SetVipInfo),
			new LuaMethod("ShowUIModel", ShowUIModel),
			new LuaMethod("ReleaseUIModel", ReleaseUIModel),
			new LuaMethod("GetActBeginTime", GetActBeginTime),
			new LuaMethod("GetAwardId", GetAwardId),
			new LuaMethod("GetActEndTime", GetActEndTime),
			new LuaMethod("GetShowFlagType", GetShowFlagType),
			new LuaMethod("GetWealId", GetWealId),
			new LuaMethod("MainUIOperate", MainUIOperate),
			new LuaMethod("GetCardQltBg", GetCardQltBg),
			new LuaMethod("GetCardTexBg", GetCardTexBg),
			new LuaMethod("GetGemQltBg", GetGemQltBg),
			new LuaMethod("GetItemQltBg", GetItemQltBg),
			new LuaMethod("SetLabelOffset", SetLabelOffset),
			new LuaMethod("New", _CreateUIHelper),
			new LuaMethod("GetClassType", GetClassType),
		};

		// Reading one of these fields from Lua goes through its get_ wrapper, and assigning it
		// goes through its set_ wrapper. Both act on the UIHelper statics directly, so a change
		// made from either side is seen by the other on the next access.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("GrayColor", get_GrayColor, set_GrayColor),
			new LuaField("FarPosition", get_FarPosition, set_FarPosition),
		};

		// Both tables are bound under the single name UIHelper. For example, a Lua call
		// UIHelper.GetMoneyName(1) lands in the GetMoneyName wrapper below with 1 in slot 1. The
		// final argument is passed as null.
		LuaScriptMgr.RegisterLib(L, "UIHelper", typeof(UIHelper), regs, fields, null);
	}

	/// <summary>
	/// The MonoPInvokeCallback attribute on every wrapper lets AOT-compiled runtimes hand these
	/// static methods to native Lua as callbacks. This one is registered as New so that
	/// UIHelper.New() fails with a readable message instead of building an instance. luaL_error
	/// raises the Lua error and does not return, so the return 0 here and after every other
	/// luaL_error call only satisfies the C# compiler.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateUIHelper(System.IntPtr L)
	{
		LuaDLL.luaL_error(L, "UIHelper class does not have a constructor function");
		return 0;
	}

	/// <summary>
	/// No slot is read. The method pushes the cached UIHelper Type and returns 1 because exactly
	/// one value is left on the stack for Lua.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	/// <summary>
	/// The static is read at call time, so a value set from C# after registration is what Lua sees
	/// on its next read.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_GrayColor(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, UIHelper.GrayColor);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_FarPosition(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, UIHelper.FarPosition);
		return 1;
	}

	/// <summary>
	/// The assigned value is read from slot 3; slots 1 and 2 are not read. The wrapper returns 0
	/// because an assignment leaves nothing for Lua.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_GrayColor(System.IntPtr L)
	{
		UIHelper.GrayColor = LuaScriptMgr.GetColor(L, 3);
		return 0;
	}

	/// <summary>
	/// The value is read from slot 3 in the same way as set_GrayColor, but with the Vector3 getter.
	/// That is the same getter PlayPosition and PlayScale use for their vector arguments.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_FarPosition(System.IntPtr L)
	{
		UIHelper.FarPosition = LuaScriptMgr.GetVector3(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetNameByJob(System.IntPtr L)
	{
		// The argument count is checked before any slot is read, so a call with the wrong number
		// of arguments goes no further than this line.
		LuaScriptMgr.CheckArgsCount(L, 1);
		string a1 = LuaScriptMgr.GetLuaString(L, 1);
		string o = UIHelper.GetNameByJob(a1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// The Npc is read with GetNetObject as a plain .NET object, while the sprite, a Unity
	/// component, is read with GetUnityObject. The getter must match the kind of type expected in
	/// each slot.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetTaskNpcState(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Npc a1 = (Npc)LuaScriptMgr.GetNetObject(L, 1, typeof(Npc));
		UISprite a2 = (UISprite)LuaScriptMgr.GetUnityObject(L, 2, typeof(UISprite));
		bool o = UIHelper.SetTaskNpcState(a1, a2);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// This wrapper returns 0, so Lua receives no result even though the helper is called.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetPetTitleInfo(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UILabel a1 = (UILabel)LuaScriptMgr.GetUnityObject(L, 1, typeof(UILabel));
		// The Lua number is narrowed to int, which drops any fraction toward zero: 2.7 becomes 2
		// and -2.7 becomes -2. Every (int) cast in this class behaves the same way.
		int a2 = (int)LuaScriptMgr.GetNumber(L, 2);
		UIHelper.SetPetTitleInfo(a1, a2);
		return 0;
	}

	/// <summary>
	/// Both overloads take three arguments, so the type in slot 1 decides which one runs. A Lua
	/// table in slot 1 is read as a Vector2, while a UILabel is passed through as-is. Slots 2 and 3
	/// must hold a UISprite and a table in both forms. Any other shape, including a call with two
	/// arguments, fails both tests and reaches the luaL_error at the end.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FixedBgSizeByLabel(System.IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		// CheckTypes starts at slot 1 and takes one type per slot, so this test matches only a
		// table, a sprite and a table, in that order.
		if (count == 3 && LuaScriptMgr.CheckTypes(L, 1, typeof(LuaTable), typeof(UISprite), typeof(LuaTable)))
		{
			UnityEngine.Vector2 a1 = LuaScriptMgr.GetVector2(L, 1);
			// The untyped GetLuaObject is enough here because CheckTypes has already confirmed the
			// type in slot 2; the cast only narrows the reference.
			UISprite a2 = (UISprite)LuaScriptMgr.GetLuaObject(L, 2);
			UnityEngine.Vector2 a3 = LuaScriptMgr.GetVector2(L, 3);
			UIHelper.FixedBgSizeByLabel(a1, a2, a3);
			return 0;
		}
		else if (count == 3 && LuaScriptMgr.CheckTypes(L, 1, typeof(UILabel), typeof(UISprite), typeof(LuaTable)))
		{
			UILabel a1 = (UILabel)LuaScriptMgr.GetLuaObject(L, 1);
			UISprite a2 = (UISprite)LuaScriptMgr.GetLuaObject(L, 2);
			UnityEngine.Vector2 a3 = LuaScriptMgr.GetVector2(L, 3);
			UIHelper.FixedBgSizeByLabel(a1, a2, a3);
			return 0;
		}

		LuaDLL.luaL_error(L, "invalid arguments to method: UIHelper.FixedBgSizeByLabel");
		return 0;
	}

	/// <summary>
	/// The count is checked against zero, so a call from Lua must pass no arguments at all. The
	/// boolean result becomes the single return value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ShowPlayerReflectModel(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		bool o = UIHelper.ShowPlayerReflectModel();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ChangeTimeSencond(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The cast to long keeps whole numbers exact up to 2^53, the largest range a double holds
		// without gaps. A fraction is dropped toward zero, so 90.9 arrives as 90.
		long a1 = (long)LuaScriptMgr.GetNumber(L, 1);
		string o = UIHelper.ChangeTimeSencond(a1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetSklDesc(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The two ints are passed to the helper in slot order: slot 1 first, then slot 2.
		int a1 = (int)LuaScriptMgr.GetNumber(L, 1);
		int a2 = (int)LuaScriptMgr.GetNumber(L, 2);
		string o = UIHelper.GetSklDesc(a1, a2);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetSklDescWithChild(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		int a1 = (int)LuaScriptMgr.GetNumber(L, 1);
		int a2 = (int)LuaScriptMgr.GetNumber(L, 2);
		// Slot 3 is read as a .NET object and cast to List<int>. The value there must therefore be
		// an actual List<int>, or null, for the cast to pass. ProcessUse reads a Lua array of ints
		// with GetArrayNumber instead.
		System.Collections.Generic.List<int> a3 = (System.Collections.Generic.List<int>)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Collections.Generic.List<int>));
		string o = UIHelper.GetSklDescWithChild(a1, a2, a3);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetDesc(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		string a1 = LuaScriptMgr.GetLuaString(L, 1);
		// Slot 2 is cast to the nested dictionary type, so the value must be that exact generic
		// dictionary object rather than a Lua table shaped like one.
		System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, float>> a2 = (System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, float>>)LuaScriptMgr.GetNetObject(L, 2, typeof(System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, float>>));
		int a3 = (int)LuaScriptMgr.GetNumber(L, 3);
		string o = UIHelper.GetDesc(a1, a2, a3);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// The overload is chosen by argument count alone, with no type check. One argument is read as
	/// an array of MagicAttrib. Two arguments are read as a single MagicAttrib followed by a
	/// boolean. A lone MagicAttrib passed without the flag therefore goes to the array branch.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetMagicDesc(System.IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		if (count == 1)
		{
			MagicAttrib[] a1 = LuaScriptMgr.GetArrayObject<MagicAttrib>(L, 1);
			string o = UIHelper.GetMagicDesc(a1);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 2)
		{
			MagicAttrib a1 = (MagicAttrib)LuaScriptMgr.GetNetObject(L, 1, typeof(MagicAttrib));
			// GetBoolean turns the Lua value in slot 2 into the flag required by the two-parameter
			// overload.
			bool a2 = LuaScriptMgr.GetBoolean(L, 2);
			string o = UIHelper.GetMagicDesc(a1, a2);
			LuaScriptMgr.Push(L, o);
			return 1;
		}

		LuaDLL.luaL_error(L, "invalid arguments to method: UIHelper.GetMagicDesc");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ClearColorSymbol(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The string in slot 1 goes to the helper unchanged, and the helper's string result is the
		// only value returned.
		string a1 = LuaScriptMgr.GetLuaString(L, 1);
		string o = UIHelper.ClearColorSymbol(a1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StringToRGBAColor(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string a1 = LuaScriptMgr.GetLuaString(L, 1);
		// The Push overload is chosen by the static type of o, which is UnityEngine.Color, so Lua
		// receives the color form rather than a generic object.
		UnityEngine.Color o = UIHelper.StringToRGBAColor(a1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int String2Vector2(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string a1 = LuaScriptMgr.GetLuaString(L, 1);
		// String2Vector2 and String2Vector3 differ only in the vector type returned and the Push
		// overload it selects.
		UnityEngine.Vector2 o = UIHelper.String2Vector2(a1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int String2Vector3(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string a1 = LuaScriptMgr.GetLuaString(L, 1);
		UnityEngine.Vector3 o = UIHelper.String2Vector3(a1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetOwnCostNumShowString(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		int a1 = (int)LuaScriptMgr.GetNumber(L, 1);
		int a2 = (int)LuaScriptMgr.GetNumber(L, 2);
		// The two counts are passed as ints in slot order. Any fractional part of either value is
		// dropped before the helper sees it.
		string o = UIHelper.GetOwnCostNumShowString(a1, a2);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int NotEnoughWhiteAndRedString(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		int a1 = (int)LuaScriptMgr.GetNumber(L, 1);
		int a2 = (int)LuaScriptMgr.GetNumber(L, 2);
		string o = UIHelper.NotEnoughWhiteAndRedString(a1, a2);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetMoneySpriteName(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int a1 = (int)LuaScriptMgr.GetNumber(L, 1);
		string o = UIHelper.GetMoneySpriteName(a1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CheckMoney(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The first argument is narrowed to byte, so callers are expected to pass a value in the
		// range 0 to 255. A fractional value such as 3.9 arrives as 3.
		byte a1 = (byte)LuaScriptMgr.GetNumber(L, 1);
		int a2 = (int)LuaScriptMgr.GetNumber(L, 2);
		bool o = UIHelper.CheckMoney(a1, a2);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int NormalizeCountFor6(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The single int is read from slot 1 and the helper's string result is pushed back.
		int a1 = (int)LuaScriptMgr.GetNumber(L, 1);
		string o = UIHelper.NormalizeCountFor6(a1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int NormalizeCountFor5(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int a1 = (int)LuaScriptMgr.GetNumber(L, 1);
		string o = UIHelper.NormalizeCountFor5(a1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Unlike the 5 and 6 variants, this wrapper takes a boolean second argument, so its count
	/// check expects two arguments.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int NormalizeCountFor8(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		int a1 = (int)LuaScriptMgr.GetNumber(L, 1);
		bool a2 = LuaScriptMgr.GetBoolean(L, 2);
		string o = UIHelper.NormalizeCountFor8(a1, a2);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Min2Hour24Format(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The count is cast to uint, so a value of zero or above is expected; 90.5 arrives as 90.
		uint a1 = (uint)LuaScriptMgr.GetNumber(L, 1);
		string o = UIHelper.Min2Hour24Format(a1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Sec2Min24Format(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The value is narrowed to uint in the same way as Min2Hour24Format.
		uint a1 = (uint)LuaScriptMgr.GetNumber(L, 1);
		string o = UIHelper.Sec2Min24Format(a1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Sec2Hour24Format(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Unlike the two uint wrappers above, this one casts to int, so a negative value reaches
		// the helper as a negative int.
		int a1 = (int)LuaScriptMgr.GetNumber(L, 1);
		string o = UIHelper.Sec2Hour24Format(a1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ParseLeftTime2String(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// A float keeps about seven significant digits, so 16777217 arrives as 16777216. Fractions
		// survive, unlike in the integer wrappers.
		float a1 = (float)LuaScriptMgr.GetNumber(L, 1);
		string o = UIHelper.ParseLeftTime2String(a1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetJobNameSprite(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The job getters below all read one int from slot 1 and return a single string.
		int a1 = (int)LuaScriptMgr.GetNumber(L, 1);
		string o = UIHelper.GetJobNameSprite(a1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetJobHeadSprite(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int a1 = (int)LuaScriptMgr.GetNumber(L, 1);
		string o = UIHelper.GetJobHeadSprite(a1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetJobSmallIcon(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int a1 = (int)LuaScriptMgr.GetNumber(L, 1);
		string o = UIHelper.GetJobSmallIcon(a1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetJobDes(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int a1 = (int)LuaScriptMgr.GetNumber(L, 1);
		string o = UIHelper.GetJobDes(a1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetJobHeadSprite(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The job setters take the target sprite first and the int second, and they return nothing
		// to Lua.
		UISprite a1 = (UISprite)LuaScriptMgr.GetUnityObject(L, 1, typeof(UISprite));
		int a2 = (int)LuaScriptMgr.GetNumber(L, 2);
		UIHelper.SetJobHeadSprite(a1, a2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetJobSprite(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UISprite a1 = (UISprite)LuaScriptMgr.GetUnityObject(L, 1, typeof(UISprite));
		int a2 = (int)LuaScriptMgr.GetNumber(L, 2);
		UIHelper.SetJobSprite(a1, a2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetJobSmallIcon(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UISprite a1 = (UISprite)LuaScriptMgr.GetUnityObject(L, 1, typeof(UISprite));
		int a2 = (int)LuaScriptMgr.GetNumber(L, 2);
		UIHelper.SetJobSmallIcon(a1, a2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetCampSprite(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// This wrapper has the same sprite-then-int layout as the job setters.
		UISprite a1 = (UISprite)LuaScriptMgr.GetUnityObject(L, 1, typeof(UISprite));
		int a2 = (int)LuaScriptMgr.GetNumber(L, 2);
		UIHelper.SetCampSprite(a1, a2);
		return 0;
	}

	/// <summary>
	/// The two-argument form is chosen by the type in slot 1. A UISprite selects one overload and a
	/// UIMainGeneralItem selects the other, and both take an AbilityTitle in slot 2. The
	/// three-argument form is chosen by count alone. It relies on the typed getters to check the
	/// label, the sprite and the int, and it is the only form that returns a value, a boolean.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetABTitle(System.IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(UISprite), typeof(AbilityTitle)))
		{
			UISprite a1 = (UISprite)LuaScriptMgr.GetLuaObject(L, 1);
			AbilityTitle a2 = (AbilityTitle)LuaScriptMgr.GetLuaObject(L, 2);
			UIHelper.SetABTitle(a1, a2);
			return 0;
		}
		else if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(UIMainGeneralItem), typeof(AbilityTitle)))
		{
			UIMainGeneralItem a1 = (UIMainGeneralItem)LuaScriptMgr.GetLuaObject(L, 1);
			AbilityTitle a2 = (AbilityTitle)LuaScriptMgr.GetLuaObject(L, 2);
			UIHelper.SetABTitle(a1, a2);
			return 0;
		}
		else if (count == 3)
		{
			UILabel a1 = (UILabel)LuaScriptMgr.GetUnityObject(L, 1, typeof(UILabel));
			UISprite a2 = (UISprite)LuaScriptMgr.GetUnityObject(L, 2, typeof(UISprite));
			int a3 = (int)LuaScriptMgr.GetNumber(L, 3);
			// Only this branch pushes a result, so Lua receives one value here and none from the
			// two-argument forms.
			bool o = UIHelper.SetABTitle(a1, a2, a3);
			LuaScriptMgr.Push(L, o);
			return 1;
		}

		LuaDLL.luaL_error(L, "invalid arguments to method: UIHelper.SetABTitle");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadTex(System.IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		// The overload is chosen by count alone: three arguments select the basic form, and four
		// select the form with a trailing boolean.
		if (count == 3)
		{
			string a1 = LuaScriptMgr.GetLuaString(L, 1);
			string a2 = LuaScriptMgr.GetLuaString(L, 2);
			UITexture a3 = (UITexture)LuaScriptMgr.GetUnityObject(L, 3, typeof(UITexture));
			UITextureContext o = UIHelper.LoadTex(a1, a2, a3);
			// The UITextureContext result is pushed with PushObject rather than Push.
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		else if (count == 4)
		{
			string a1 = LuaScriptMgr.GetLuaString(L, 1);
			string a2 = LuaScriptMgr.GetLuaString(L, 2);
			UITexture a3 = (UITexture)LuaScriptMgr.GetUnityObject(L, 3, typeof(UITexture));
			bool a4 = LuaScriptMgr.GetBoolean(L, 4);
			UITextureContext o = UIHelper.LoadTex(a1, a2, a3, a4);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}

		LuaDLL.luaL_error(L, "invalid arguments to method: UIHelper.LoadTex");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetStringFormat(System.IntPtr L)
	{
		// This wrapper has no count check. Slot 1 holds the format string, and every slot from 2
		// up to the stack top is gathered into the object array. For example, with a format string
		// and two values the top is 3, so count - 1 = 2 items are collected starting at slot 2.
		int count = LuaDLL.lua_gettop(L);
		string a1 = LuaScriptMgr.GetLuaString(L, 1);
		object[] a2 = LuaScriptMgr.GetParamsObject(L, 2, count - 1);
		string o = UIHelper.GetStringFormat(a1, a2);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetButtonState(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		// The button, the sprite and the boolean are read from slots 1 to 3 in that order.
		UIButton a1 = (UIButton)LuaScriptMgr.GetUnityObject(L, 1, typeof(UIButton));
		UISprite a2 = (UISprite)LuaScriptMgr.GetUnityObject(L, 2, typeof(UISprite));
		bool a3 = LuaScriptMgr.GetBoolean(L, 3);
		UIHelper.SetButtonState(a1, a2, a3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayAlpha(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 5);
		// Four numbers follow the tween in slots 2 to 5, each narrowed to float and passed in slot
		// order.
		TweenAlpha a1 = (TweenAlpha)LuaScriptMgr.GetUnityObject(L, 1, typeof(TweenAlpha));
		float a2 = (float)LuaScriptMgr.GetNumber(L, 2);
		float a3 = (float)LuaScriptMgr.GetNumber(L, 3);
		float a4 = (float)LuaScriptMgr.GetNumber(L, 4);
		float a5 = (float)LuaScriptMgr.GetNumber(L, 5);
		UIHelper.PlayAlpha(a1, a2, a3, a4, a5);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayPosition(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 5);
		// Slots 3 and 4 are read as vectors, while slots 2 and 5 are read as numbers narrowed to
		// float. PlayScale uses the same layout.
		TweenPosition a1 = (TweenPosition)LuaScriptMgr.GetUnityObject(L, 1, typeof(TweenPosition));
		float a2 = (float)LuaScriptMgr.GetNumber(L, 2);
		UnityEngine.Vector3 a3 = LuaScriptMgr.GetVector3(L, 3);
		UnityEngine.Vector3 a4 = LuaScriptMgr.GetVector3(L, 4);
		float a5 = (float)LuaScriptMgr.GetNumber(L, 5);
		UIHelper.PlayPosition(a1, a2, a3, a4, a5);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayScale(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 5);
		TweenScale a1 = (TweenScale)LuaScriptMgr.GetUnityObject(L, 1, typeof(TweenScale));
		float a2 = (float)LuaScriptMgr.GetNumber(L, 2);
		UnityEngine.Vector3 a3 = LuaScriptMgr.GetVector3(L, 3);
		UnityEngine.Vector3 a4 = LuaScriptMgr.GetVector3(L, 4);
		float a5 = (float)LuaScriptMgr.GetNumber(L, 5);
		UIHelper.PlayScale(a1, a2, a3, a4, a5);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetTitle(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Here the title comes first and the sprite second, the reverse of SetABTitle's
		// two-argument forms.
		AbilityTitle a1 = (AbilityTitle)LuaScriptMgr.GetNetObject(L, 1, typeof(AbilityTitle));
		UISprite a2 = (UISprite)LuaScriptMgr.GetUnityObject(L, 2, typeof(UISprite));
		UIHelper.SetTitle(a1, a2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetFiveAttrSprName(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The cast unboxes the object read from slot 1. Unboxing succeeds only when the object is
		// a boxed SERIES_TYPE or a boxed value of its underlying integer type, so a plain Lua
		// number that arrives as some other boxed numeric type is rejected by the cast. The same
		// holds for every enum read with GetNetObject below.
		SERIES_TYPE a1 = (SERIES_TYPE)LuaScriptMgr.GetNetObject(L, 1, typeof(SERIES_TYPE));
		string o = UIHelper.GetFiveAttrSprName(a1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetCameraGray(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		// The camera, the boolean and the float are read from slots 1 to 3 in that order.
		UnityEngine.Camera a1 = (UnityEngine.Camera)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.Camera));
		bool a2 = LuaScriptMgr.GetBoolean(L, 2);
		float a3 = (float)LuaScriptMgr.GetNumber(L, 3);
		UIHelper.SetCameraGray(a1, a2, a3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetMoneySprite(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UISprite a1 = (UISprite)LuaScriptMgr.GetUnityObject(L, 1, typeof(UISprite));
		// The reward type is unboxed from slot 2, after the sprite in slot 1.
		eRewardType a2 = (eRewardType)LuaScriptMgr.GetNetObject(L, 2, typeof(eRewardType));
		UIHelper.SetMoneySprite(a1, a2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetMoneyLableSprite(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		eRewardType a1 = (eRewardType)LuaScriptMgr.GetNetObject(L, 1, typeof(eRewardType));
		string o = UIHelper.GetMoneyLableSprite(a1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetMoneyName(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Unlike GetMoneyLableSprite, which takes an eRewardType, this wrapper takes a plain int.
		int a1 = (int)LuaScriptMgr.GetNumber(L, 1);
		string o = UIHelper.GetMoneyName(a1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ShowLabColor(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		string a1 = LuaScriptMgr.GetLuaString(L, 1);
		// The number in slot 2 is narrowed to float before the helper sees it.
		float a2 = (float)LuaScriptMgr.GetNumber(L, 2);
		string o = UIHelper.ShowLabColor(a1, a2);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetBgColor(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UISprite a1 = (UISprite)LuaScriptMgr.GetUnityObject(L, 1, typeof(UISprite));
		// The sprite comes first and the float second; nothing is returned to Lua.
		float a2 = (float)LuaScriptMgr.GetNumber(L, 2);
		UIHelper.SetBgColor(a1, a2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int floatToInt(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The argument is narrowed to float here, before the helper's own conversion, so any
		// precision beyond a float is already lost when the helper receives it.
		float a1 = (float)LuaScriptMgr.GetNumber(L, 1);
		int o = UIHelper.floatToInt(a1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetMeshCameraActive(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The single boolean is read from slot 1 and the wrapper returns nothing.
		bool a1 = LuaScriptMgr.GetBoolean(L, 1);
		UIHelper.SetMeshCameraActive(a1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ParseCustomTitle(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		string a1 = LuaScriptMgr.GetLuaString(L, 1);
		string a2 = LuaScriptMgr.GetLuaString(L, 2);
		string a3 = LuaScriptMgr.GetLuaString(L, 3);
		// The list of TitleData is pushed with PushObject, so Lua receives the List object itself.
		System.Collections.Generic.List<PlayerProfileSettingMgr.TitleData> o = UIHelper.ParseCustomTitle(a1, a2, a3);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int HexColorToColor(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string a1 = LuaScriptMgr.GetLuaString(L, 1);
		// The Color result is pushed through the same Color overload used by StringToRGBAColor.
		UnityEngine.Color o = UIHelper.HexColorToColor(a1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetEC_IconName(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The currency type is unboxed from slot 1, under the same enum rule as
		// GetFiveAttrSprName.
		eCurrencyType a1 = (eCurrencyType)LuaScriptMgr.GetNetObject(L, 1, typeof(eCurrencyType));
		string o = UIHelper.GetEC_IconName(a1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetLabColor(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		int a1 = (int)LuaScriptMgr.GetNumber(L, 1);
		int a2 = (int)LuaScriptMgr.GetNumber(L, 2);
		// The two ints are passed in slot order and one string is returned.
		string o = UIHelper.GetLabColor(a1, a2);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ParseCurrency2LabelName(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The single int is read from slot 1 and one string is returned.
		int a1 = (int)LuaScriptMgr.GetNumber(L, 1);
		string o = UIHelper.ParseCurrency2LabelName(a1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Parse2ItemIndex(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Slot 1 is read as a string array with GetArrayString. The ItemIndex result is then
		// pushed with PushValue, whereas ProcessUse reads an ItemIndex back with GetNetObject.
		string[] a1 = LuaScriptMgr.GetArrayString(L, 1);
		ItemIndex o = UIHelper.Parse2ItemIndex(a1);
		LuaScriptMgr.PushValue(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ParseSignAction(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		// The enum, the string and the UIData object are read from slots 1 to 3 in that order.
		eActBtnClickEventType a1 = (eActBtnClickEventType)LuaScriptMgr.GetNetObject(L, 1, typeof(eActBtnClickEventType));
		string a2 = LuaScriptMgr.GetLuaString(L, 2);
		UIData a3 = (UIData)LuaScriptMgr.GetNetObject(L, 3, typeof(UIData));
		UIHelper.ParseSignAction(a1, a2, a3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RewardType2CurrencyType(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		eRewardType a1 = (eRewardType)LuaScriptMgr.GetNetObject(L, 1, typeof(eRewardType));
		eCurrencyType o = UIHelper.RewardType2CurrencyType(a1);
		// Casting to System.Enum selects the Push overload that takes an Enum. Without the cast,
		// C# overload resolution would pick a different Push.
		LuaScriptMgr.Push(L, (System.Enum)o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CurrencyType2RewardType(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		eCurrencyType a1 = (eCurrencyType)LuaScriptMgr.GetNetObject(L, 1, typeof(eCurrencyType));
		// This wrapper performs the reverse conversion of RewardType2CurrencyType and pushes its
		// result in the same Enum form.
		eRewardType o = UIHelper.CurrencyType2RewardType(a1);
		LuaScriptMgr.Push(L, (System.Enum)o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetActive(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.GameObject a1 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		// The GameObject and the boolean are read from slots 1 and 2.
		bool a2 = LuaScriptMgr.GetBoolean(L, 2);
		UIHelper.SetActive(a1, a2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ProcessUse(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		ItemIndex a1 = (ItemIndex)LuaScriptMgr.GetNetObject(L, 1, typeof(ItemIndex));
		string a2 = LuaScriptMgr.GetLuaString(L, 2);
		// Slot 3 is read as a Lua array converted to int[] by GetArrayNumber. The boolean result
		// is the only value returned.
		int[] a3 = LuaScriptMgr.GetArrayNumber<int>(L, 3);
		bool o = UIHelper.ProcessUse(a1, a2, a3);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RenderToTexture(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Camera a1 = (UnityEngine.Camera)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.Camera));
		// The camera comes first and the texture second; nothing is returned to Lua.
		UITexture a2 = (UITexture)LuaScriptMgr.GetUnityObject(L, 2, typeof(UITexture));
		UIHelper.RenderToTexture(a1, a2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int TrickHide(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// One GameObject is read from slot 1 and the wrapper returns nothing.
		UnityEngine.GameObject a1 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		UIHelper.TrickHide(a1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ChangeTime(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The argument is narrowed to float, so precision is lost in the same way as in
		// ParseLeftTime2String.
		float a1 = (float)LuaScriptMgr.GetNumber(L, 1);
		string o = UIHelper.ChangeTime(a1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetRoleCameraConfigIndex(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The string key is read from slot 1 and the int result is pushed as a Lua number.
		string a1 = LuaScriptMgr.GetLuaString(L, 1);
		int o = UIHelper.GetRoleCameraConfigIndex(a1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GameObjectIsFar(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// GameObjectIsFar returns a boolean, while MoveGameObjectFar and MoveGameoObjectZero below
		// return nothing.
		UnityEngine.GameObject a1 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		bool o = UIHelper.GameObjectIsFar(a1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int MoveGameObjectFar(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UnityEngine.GameObject a1 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		UIHelper.MoveGameObjectFar(a1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int MoveGameoObjectZero(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UnityEngine.GameObject a1 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		UIHelper.MoveGameoObjectZero(a1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetGodWeaponModelResName(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// This wrapper takes only the int, while the three related wrappers below each take a
		// second argument.
		int a1 = (int)LuaScriptMgr.GetNumber(L, 1);
		string o = UIHelper.GetGodWeaponModelResName(a1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetGodWeaponModelAbName(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		int a1 = (int)LuaScriptMgr.GetNumber(L, 1);
		// The second argument here is a string, whereas GetGodWeaponEffectResName takes a second
		// int in the same slot.
		string a2 = LuaScriptMgr.GetLuaString(L, 2);
		string o = UIHelper.GetGodWeaponModelAbName(a1, a2);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetGodWeaponEffectResName(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		int a1 = (int)LuaScriptMgr.GetNumber(L, 1);
		int a2 = (int)LuaScriptMgr.GetNumber(L, 2);
		string o = UIHelper.GetGodWeaponEffectResName(a1, a2);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetGodWeaponEffectAbName(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		int a1 = (int)LuaScriptMgr.GetNumber(L, 1);
		string a2 = LuaScriptMgr.GetLuaString(L, 2);
		string o = UIHelper.GetGodWeaponEffectAbName(a1, a2);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetNormalizeCount(System.IntPtr L)
	{
		// The single int is read from slot 1 and one string is returned.
		LuaScriptMgr.CheckArgsCount(L, 1);
		int a1 = (int)LuaScriptMgr.GetNumber(L, 1);
		string o = UIHelper.GetNormalizeCount(a1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetVIPIcon(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		// The int comes first here, then two sprites. SetVipInfo below takes sprite, label and int
		// instead, so the two wrappers' argument orders differ.
		int a1 = (int)LuaScriptMgr.GetNumber(L, 1);
		UISprite a2 = (UISprite)LuaScriptMgr.GetUnityObject(L, 2, typeof(UISprite));
		UISprite a3 = (UISprite)LuaScriptMgr.GetUnityObject(L, 3, typeof(UISprite));
		UIHelper.SetVIPIcon(a1, a2, a3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetVipInfo(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		UISprite a1 = (UISprite)LuaScriptMgr.GetUnityObject(L, 1, typeof(UISprite));
		UILabel a2 = (UILabel)LuaScriptMgr.GetUnityObject(L, 2, typeof(UILabel));
		int a3 = (int)LuaScriptMgr.GetNumber(L, 3);
		UIHelper.SetVipInfo(a1, a2, a3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ShowUIModel(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// ShowUIModel and ReleaseUIModel both read a UIModelArgs object from slot 1.
		UIModelArgs a1 = (UIModelArgs)LuaScriptMgr.GetNetObject(L, 1, typeof(UIModelArgs));
		UIHelper.ShowUIModel(a1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ReleaseUIModel(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UIModelArgs a1 = (UIModelArgs)LuaScriptMgr.GetNetObject(L, 1, typeof(UIModelArgs));
		UIHelper.ReleaseUIModel(a1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetActBeginTime(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The activity wrappers below each read two ints in slot order and push one int back.
		int a1 = (int)LuaScriptMgr.GetNumber(L, 1);
		int a2 = (int)LuaScriptMgr.GetNumber(L, 2);
		int o = UIHelper.GetActBeginTime(a1, a2);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetAwardId(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		int a1 = (int)LuaScriptMgr.GetNumber(L, 1);
		int a2 = (int)LuaScriptMgr.GetNumber(L, 2);
		int o = UIHelper.GetAwardId(a1, a2);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetActEndTime(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		int a1 = (int)LuaScriptMgr.GetNumber(L, 1);
		int a2 = (int)LuaScriptMgr.GetNumber(L, 2);
		int o = UIHelper.GetActEndTime(a1, a2);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetShowFlagType(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		int a1 = (int)LuaScriptMgr.GetNumber(L, 1);
		int a2 = (int)LuaScriptMgr.GetNumber(L, 2);
		int o = UIHelper.GetShowFlagType(a1, a2);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetWealId(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		int a1 = (int)LuaScriptMgr.GetNumber(L, 1);
		int a2 = (int)LuaScriptMgr.GetNumber(L, 2);
		int o = UIHelper.GetWealId(a1, a2);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int MainUIOperate(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The single int is read from slot 1 and nothing is returned.
		int a1 = (int)LuaScriptMgr.GetNumber(L, 1);
		UIHelper.MainUIOperate(a1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetCardQltBg(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The four quality-background wrappers each unbox a PropQuality from slot 1 and return one
		// string.
		PropQuality a1 = (PropQuality)LuaScriptMgr.GetNetObject(L, 1, typeof(PropQuality));
		string o = UIHelper.GetCardQltBg(a1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetCardTexBg(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		PropQuality a1 = (PropQuality)LuaScriptMgr.GetNetObject(L, 1, typeof(PropQuality));
		string o = UIHelper.GetCardTexBg(a1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetGemQltBg(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		PropQuality a1 = (PropQuality)LuaScriptMgr.GetNetObject(L, 1, typeof(PropQuality));
		string o = UIHelper.GetGemQltBg(a1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetItemQltBg(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		PropQuality a1 = (PropQuality)LuaScriptMgr.GetNetObject(L, 1, typeof(PropQuality));
		string o = UIHelper.GetItemQltBg(a1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetLabelOffset(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		UILabel a1 = (UILabel)LuaScriptMgr.GetUnityObject(L, 1, typeof(UILabel));
		// Lua cannot hold a reference to a C# float, so the in/out value comes in as argument 2
		// and is read here. Argument 2 is an ordinary Lua number narrowed to float.
		float o = (float)LuaScriptMgr.GetNumber(L, 2);
		float a2 = (float)LuaScriptMgr.GetNumber(L, 3);
		UIHelper.SetLabelOffset(a1, ref o, a2);
		// After the call, o holds whatever the helper wrote through ref, and that value is the
		// single return. A Lua caller therefore writes offset = UIHelper.SetLabelOffset(label,
		// offset, x) to keep the update.
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// This cached Type is the only field kept by the wrapper and is the value GetClassType pushes.
	/// As a static initializer, it is set before the field is first read.
	/// </summary>
	static System.Type classType = typeof(UIHelper);
}
