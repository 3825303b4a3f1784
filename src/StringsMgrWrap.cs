/*
 * Exposes StringsMgr to Lua scripts as a library named "StringsMgr", made of static callbacks that
 * take a Lua state pointer. Register builds a table of methods and a table of fields, then hands
 * both to LuaScriptMgr.RegisterLib. Each field getter pushes one value onto the Lua stack and
 * returns 1. Each setter reads the value from the stack into a static StringsMgr member and
 * returns 0. Fields with no setter are read-only from Lua, and their getters push string literals
 * held in this class rather than reading StringsMgr.
 */
using LuaInterface;

public class StringsMgrWrap
{
	/// <summary>
	/// Must run once against a state before any script indexes StringsMgr, since none of these
	/// callbacks can be reached before RegisterLib has bound them under that name.
	/// </summary>
	public static void Register(System.IntPtr L)
	{
		// The Lua-visible name comes first and the C# callback second, so a script's
		// StringsMgr.New() runs _CreateStringsMgr and StringsMgr.GetClassType() runs GetClassType.
		LuaMethod[] regFunctions = new LuaMethod[]
		{
			new LuaMethod("Init", Init),
			new LuaMethod("GetString", GetString),
			new LuaMethod("New", _CreateStringsMgr),
			new LuaMethod("GetClassType", GetClassType),
		};

		// Each entry pairs a Lua field name with a getter and an optional setter. A null setter,
		// as on cstr_ok through cstr_server_close and the cstr_time entries, gives Lua no write
		// path for that name.
		LuaField[] regFields = new LuaField[]
		{
			new LuaField("cstr_ok", get_cstr_ok, null),
			new LuaField("cstr_cancel", get_cstr_cancel, null),
			new LuaField("cstr_Prompt", get_cstr_Prompt, null),
			new LuaField("cstr_server_close", get_cstr_server_close, null),
			new LuaField("cstr_unit", get_cstr_unit, set_cstr_unit),
			new LuaField("cstr_server_item_fmt_arr", get_cstr_server_item_fmt_arr, set_cstr_server_item_fmt_arr),
			new LuaField("cstr_time1", get_cstr_time1, null),
			new LuaField("cstr_time_second1", get_cstr_time_second1, null),
			new LuaField("cstr_time_hour_minu1", get_cstr_time_hour_minu1, null),
			new LuaField("cstr_time_day_hour_minu", get_cstr_time_day_hour_minu, null),
			new LuaField("cstr_time_hour", get_cstr_time_hour, null),
			new LuaField("cstr_time_min", get_cstr_time_min, null),
			new LuaField("btnSpriteName", get_btnSpriteName, set_btnSpriteName),
			new LuaField("SeriesDesc", get_SeriesDesc, set_SeriesDesc),
			new LuaField("UITitleInfo_SomeOnesPet", get_UITitleInfo_SomeOnesPet, set_UITitleInfo_SomeOnesPet),
			new LuaField("UIPetDelete_LeftLab", get_UIPetDelete_LeftLab, set_UIPetDelete_LeftLab),
			new LuaField("UIPet_SetCamp_NoPet", get_UIPet_SetCamp_NoPet, set_UIPet_SetCamp_NoPet),
			new LuaField("UIPet_SetCamp_Lock", get_UIPet_SetCamp_Lock, set_UIPet_SetCamp_Lock),
			new LuaField("UIPet_DeleteFailed", get_UIPet_DeleteFailed, set_UIPet_DeleteFailed),
			new LuaField("MoneyNotEnoughTip", get_MoneyNotEnoughTip, set_MoneyNotEnoughTip),
			new LuaField("CurrencyName", get_CurrencyName, set_CurrencyName),
			new LuaField("BtnState_CanGet", get_BtnState_CanGet, set_BtnState_CanGet),
			new LuaField("BtnState_HasGet", get_BtnState_HasGet, set_BtnState_HasGet),
			new LuaField("LifeSkill_Tip", get_LifeSkill_Tip, set_LifeSkill_Tip),
			new LuaField("item_noEnough", get_item_noEnough, set_item_noEnough),
			new LuaField("item_fulllevel", get_item_fulllevel, set_item_fulllevel),
			new LuaField("item_slothavegem", get_item_slothavegem, set_item_slothavegem),
			new LuaField("item_equipmoregem", get_item_equipmoregem, set_item_equipmoregem),
			new LuaField("item_noEnough_hecheng", get_item_noEnough_hecheng, set_item_noEnough_hecheng),
			new LuaField("showlevelup_tips1", get_showlevelup_tips1, set_showlevelup_tips1),
			new LuaField("showlevelup_tips2", get_showlevelup_tips2, set_showlevelup_tips2),
			new LuaField("showlevelup_tips3", get_showlevelup_tips3, set_showlevelup_tips3),
			new LuaField("TaskTargetShow_txt1", get_TaskTargetShow_txt1, set_TaskTargetShow_txt1),
			new LuaField("TaskTargetShow_txt2", get_TaskTargetShow_txt2, set_TaskTargetShow_txt2),
			new LuaField("TaskTargetShow_txt3", get_TaskTargetShow_txt3, set_TaskTargetShow_txt3),
			new LuaField("TaskTargetShow_txt4", get_TaskTargetShow_txt4, set_TaskTargetShow_txt4),
		};

		// The trailing typeof(object) is passed as the base type, and regFunctions and regFields
		// are the only members a script sees on the StringsMgr library.
		LuaScriptMgr.RegisterLib(L, "StringsMgr", typeof(StringsMgr), regFunctions, regFields, typeof(object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateStringsMgr(System.IntPtr L)
	{
		// lua_gettop returns the number of values on the stack, which on entry is the argument
		// count. For StringsMgr.New() it is 0, and for StringsMgr.New(x) it is 1.
		int count = LuaDLL.lua_gettop(L);

		// Only the zero-argument form is accepted, matching the parameterless StringsMgr
		// constructor used below.
		if (count == 0)
		{
			StringsMgr obj = new StringsMgr();
			// Wraps the new C# instance as a Lua userdata, and the return of 1 tells Lua that one
			// result was pushed.
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			// luaL_error raises a Lua error, so control leaves here through Lua's error handling
			// instead of reaching the next statement.
			LuaDLL.luaL_error(L, "invalid arguments to method: StringsMgr.New");
		}

		// Present because C# needs every path to return a value. The error branch above does not
		// continue normally, so it does not fall through to this line.
		return 0;
	}

	// Get and Set Property ----------------------------- 

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(System.IntPtr L)
	{
		// Pushes the System.Type held in classType, so Lua code gets the StringsMgr type object
		// itself and not an instance.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_cstr_ok(System.IntPtr L)
	{
		// The value is a literal here, so assigning StringsMgr.cstr_ok on the C# side would not
		// change what Lua reads.
		LuaScriptMgr.Push(L, "確定");
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_cstr_cancel(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, "取消");
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_cstr_Prompt(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, "提 示");
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_cstr_server_close(System.IntPtr L)
	{
		// Read-only like the other literal getters. Because no setter is registered, a script
		// cannot override this message through the field.
		LuaScriptMgr.Push(L, "伺服器正在維護中，請耐心等待或者選擇其他伺服器遊戲");
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_cstr_unit(System.IntPtr L)
	{
		// PushArray sends the whole string[] as one Lua value, unlike Push, which is used for
		// single strings.
		LuaScriptMgr.PushArray(L, StringsMgr.cstr_unit);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_cstr_server_item_fmt_arr(System.IntPtr L)
	{
		// Despite the _arr suffix, this member goes through Push and its setter through GetString,
		// so Lua sees and assigns a single string here.
		LuaScriptMgr.Push(L, StringsMgr.cstr_server_item_fmt_arr);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_cstr_time1(System.IntPtr L)
	{
		// Two placeholders, {0} and {1}, are filled by whoever formats the string. The literals in
		// this class use zero to three placeholders.
		LuaScriptMgr.Push(L, "{0}分{1}秒");
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_cstr_time_second1(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, "{0}秒");
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_cstr_time_hour_minu1(System.IntPtr L)
	{
		// Holds two placeholders for a numeric pair, in the order {0} then {1}. Callers must pass
		// arguments in that same order.
		LuaScriptMgr.Push(L, "{0}時{1}分");
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_cstr_time_day_hour_minu(System.IntPtr L)
	{
		// Holds three placeholders, {0}, {1} and {2}. Passing only two arguments to string.Format
		// with this pattern would throw a FormatException.
		LuaScriptMgr.Push(L, "{0}天{1}時{2}分");
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_cstr_time_hour(System.IntPtr L)
	{
		// Holds three colon-separated placeholders. Used with string.Format and the values 1, 5
		// and 9, it gives "1:5:9", because this pattern adds no zero padding.
		LuaScriptMgr.Push(L, "{0}:{1}:{2}");
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_cstr_time_min(System.IntPtr L)
	{
		// Holds two colon-separated placeholders. For example, string.Format with 5 and 30 gives
		// "5:30".
		LuaScriptMgr.Push(L, "{0}:{1}");
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_btnSpriteName(System.IntPtr L)
	{
		// Pushes the array held in StringsMgr, so a later reassignment by set_btnSpriteName
		// changes what this getter returns.
		LuaScriptMgr.PushArray(L, StringsMgr.btnSpriteName);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_SeriesDesc(System.IntPtr L)
	{
		LuaScriptMgr.PushArray(L, StringsMgr.SeriesDesc);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_UITitleInfo_SomeOnesPet(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, StringsMgr.UITitleInfo_SomeOnesPet);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_UIPetDelete_LeftLab(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, StringsMgr.UIPetDelete_LeftLab);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_UIPet_SetCamp_NoPet(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, StringsMgr.UIPet_SetCamp_NoPet);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_UIPet_SetCamp_Lock(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, StringsMgr.UIPet_SetCamp_Lock);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_UIPet_DeleteFailed(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, StringsMgr.UIPet_DeleteFailed);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_MoneyNotEnoughTip(System.IntPtr L)
	{
		LuaScriptMgr.PushArray(L, StringsMgr.MoneyNotEnoughTip);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_CurrencyName(System.IntPtr L)
	{
		LuaScriptMgr.PushArray(L, StringsMgr.CurrencyName);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_BtnState_CanGet(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, StringsMgr.BtnState_CanGet);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_BtnState_HasGet(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, StringsMgr.BtnState_HasGet);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_LifeSkill_Tip(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, StringsMgr.LifeSkill_Tip);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_item_noEnough(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, StringsMgr.item_noEnough);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_item_fulllevel(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, StringsMgr.item_fulllevel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_item_slothavegem(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, StringsMgr.item_slothavegem);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_item_equipmoregem(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, StringsMgr.item_equipmoregem);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_item_noEnough_hecheng(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, StringsMgr.item_noEnough_hecheng);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_showlevelup_tips1(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, StringsMgr.showlevelup_tips1);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_showlevelup_tips2(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, StringsMgr.showlevelup_tips2);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_showlevelup_tips3(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, StringsMgr.showlevelup_tips3);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_TaskTargetShow_txt1(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, StringsMgr.TaskTargetShow_txt1);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_TaskTargetShow_txt2(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, StringsMgr.TaskTargetShow_txt2);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_TaskTargetShow_txt3(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, StringsMgr.TaskTargetShow_txt3);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_TaskTargetShow_txt4(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, StringsMgr.TaskTargetShow_txt4);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_cstr_unit(System.IntPtr L)
	{
		// Stack index 3 is the value slot of a Lua assignment's (table, key, value) arguments. The
		// whole StringsMgr.cstr_unit array is replaced, not changed element by element.
		StringsMgr.cstr_unit = LuaScriptMgr.GetArrayString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_cstr_server_item_fmt_arr(System.IntPtr L)
	{
		// Read as one string to match get_cstr_server_item_fmt_arr. An array assigned from Lua
		// would not fit this path.
		StringsMgr.cstr_server_item_fmt_arr = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_btnSpriteName(System.IntPtr L)
	{
		// Replaces the static array that get_btnSpriteName returns, so the change is seen by every
		// later reader, whether in C# or in Lua.
		StringsMgr.btnSpriteName = LuaScriptMgr.GetArrayString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_SeriesDesc(System.IntPtr L)
	{
		StringsMgr.SeriesDesc = LuaScriptMgr.GetArrayString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_UITitleInfo_SomeOnesPet(System.IntPtr L)
	{
		StringsMgr.UITitleInfo_SomeOnesPet = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_UIPetDelete_LeftLab(System.IntPtr L)
	{
		StringsMgr.UIPetDelete_LeftLab = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_UIPet_SetCamp_NoPet(System.IntPtr L)
	{
		StringsMgr.UIPet_SetCamp_NoPet = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_UIPet_SetCamp_Lock(System.IntPtr L)
	{
		StringsMgr.UIPet_SetCamp_Lock = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_UIPet_DeleteFailed(System.IntPtr L)
	{
		StringsMgr.UIPet_DeleteFailed = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_MoneyNotEnoughTip(System.IntPtr L)
	{
		// Array-typed like CurrencyName and SeriesDesc, so these setters use GetArrayString while
		// the single-string members use GetString.
		StringsMgr.MoneyNotEnoughTip = LuaScriptMgr.GetArrayString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_CurrencyName(System.IntPtr L)
	{
		StringsMgr.CurrencyName = LuaScriptMgr.GetArrayString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_BtnState_CanGet(System.IntPtr L)
	{
		StringsMgr.BtnState_CanGet = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_BtnState_HasGet(System.IntPtr L)
	{
		StringsMgr.BtnState_HasGet = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_LifeSkill_Tip(System.IntPtr L)
	{
		// A single-string setter. The new value lands in the static member and is returned by the
		// next get_LifeSkill_Tip call.
		StringsMgr.LifeSkill_Tip = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_item_noEnough(System.IntPtr L)
	{
		StringsMgr.item_noEnough = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_item_fulllevel(System.IntPtr L)
	{
		StringsMgr.item_fulllevel = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_item_slothavegem(System.IntPtr L)
	{
		StringsMgr.item_slothavegem = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_item_equipmoregem(System.IntPtr L)
	{
		StringsMgr.item_equipmoregem = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_item_noEnough_hecheng(System.IntPtr L)
	{
		StringsMgr.item_noEnough_hecheng = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_showlevelup_tips1(System.IntPtr L)
	{
		StringsMgr.showlevelup_tips1 = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_showlevelup_tips2(System.IntPtr L)
	{
		StringsMgr.showlevelup_tips2 = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_showlevelup_tips3(System.IntPtr L)
	{
		StringsMgr.showlevelup_tips3 = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_TaskTargetShow_txt1(System.IntPtr L)
	{
		StringsMgr.TaskTargetShow_txt1 = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_TaskTargetShow_txt2(System.IntPtr L)
	{
		StringsMgr.TaskTargetShow_txt2 = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_TaskTargetShow_txt3(System.IntPtr L)
	{
		StringsMgr.TaskTargetShow_txt3 = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_TaskTargetShow_txt4(System.IntPtr L)
	{
		StringsMgr.TaskTargetShow_txt4 = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Init(System.IntPtr L)
	{
		// Requires exactly one argument on the stack. Any other count is rejected before the
		// conversion below runs.
		LuaScriptMgr.CheckArgsCount(L, 1);
		// GetNetObject converts stack slot 1 to a List<string[]>. The cast only succeeds for a
		// value of that list type.
		System.Collections.Generic.List<string[]> arg0 = (System.Collections.Generic.List<string[]>)LuaScriptMgr.GetNetObject(L, 1, typeof(System.Collections.Generic.List<string[]>));
		// The bool that StringsMgr.Init returns is passed back to Lua unchanged as the call's
		// single result.
		bool o = StringsMgr.Init(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetString(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// GetLuaString reads slot 1 as a string key, which StringsMgr.GetString then looks up. Its
		// result is pushed as the one return value.
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		string o = StringsMgr.GetString(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Cached once, when the class is initialized, and pushed by GetClassType on each call.
	/// </summary>
	static System.Type classType = typeof(StringsMgr);
}
