/*
 * Exposes the static FamilyProxy API to Lua. Register builds a table of Lua-callable method
 * wrappers and a table of field accessors, then hands both to LuaScriptMgr.RegisterLib under the
 * global name "FamilyProxy". Each method wrapper checks the Lua argument count and reads arguments
 * from stack slots 1 upward. It converts them to the C# parameter types and forwards them to the
 * matching static FamilyProxy member. Its int return value is the number of results it left on the
 * Lua stack. The field accessors read or replace FamilyProxy's static fields, so anything a script
 * assigns is what C# code reading those fields sees next.
 */
using System;
using LuaInterface;
using System.Collections.Generic;
public class FamilyProxyWrap
{
	public static void Register(IntPtr L)
	{
		// Each entry pairs the name Lua scripts call with its wrapper. The strings mirror the
		// FamilyProxy member names, except that "New" maps to _CreateFamilyProxy and
		// "GetClassType" is answered here. Editing a string changes the Lua-facing API without any
		// compile error.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("ShowFamilyList", ShowFamilyList),
			new LuaMethod("OnCreateFamilyOk", OnCreateFamilyOk),
			new LuaMethod("ShowApplications", ShowApplications),
			new LuaMethod("NotifyApplyFamily", NotifyApplyFamily),
			new LuaMethod("NotifyFamilyInvite", NotifyFamilyInvite),
			new LuaMethod("ShowActivityInfo", ShowActivityInfo),
			new LuaMethod("ShowFamilyBattleCityInfo", ShowFamilyBattleCityInfo),
			new LuaMethod("ShowCompeteCityResult", ShowCompeteCityResult),
			new LuaMethod("ShowInvite", ShowInvite),
			new LuaMethod("NotifyGroupInvite", NotifyGroupInvite),
			new LuaMethod("FamilyDataChange", FamilyDataChange),
			new LuaMethod("QuitFamily", QuitFamily),
			new LuaMethod("PublishAnnouncement", PublishAnnouncement),
			new LuaMethod("FamilyPositionChange", FamilyPositionChange),
			new LuaMethod("ShowHistory", ShowHistory),
			new LuaMethod("ShowFamilyBattleProgress", ShowFamilyBattleProgress),
			new LuaMethod("SendFamilyMail", SendFamilyMail),
			new LuaMethod("ShowDonateInfo", ShowDonateInfo),
			new LuaMethod("Donate", Donate),
			new LuaMethod("SummonMembers", SummonMembers),
			new LuaMethod("ProcessFamilyBaseInfo", ProcessFamilyBaseInfo),
			new LuaMethod("ShowBankBonusInfo", ShowBankBonusInfo),
			new LuaMethod("OnSetBankBonusSuccess", OnSetBankBonusSuccess),
			new LuaMethod("OnGetBonusSuccess", OnGetBonusSuccess),
			new LuaMethod("OnCultivate", OnCultivate),
			new LuaMethod("OnShowCultivateInfo", OnShowCultivateInfo),
			new LuaMethod("GetFamilyBattleCityInfo", GetFamilyBattleCityInfo),
			new LuaMethod("GetMyFamilyBattleCityInfo", GetMyFamilyBattleCityInfo),
			new LuaMethod("FindMyFamilyCompeteInfo", FindMyFamilyCompeteInfo),
			new LuaMethod("OnNotifyDonateCount", OnNotifyDonateCount),
			new LuaMethod("ShowFamilyUpgradeTime", ShowFamilyUpgradeTime),
			new LuaMethod("ShowLordInfoS2c", ShowLordInfoS2c),
			new LuaMethod("New", _CreateFamilyProxy),
			new LuaMethod("GetClassType", GetClassType),
		};

		// Each field gets a getter and a setter delegate. UINAME is given null for its setter, so
		// this table offers Lua no way to assign it.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("UINAME", get_UINAME, null),
			new LuaField("_mData", get__mData, set__mData),
			new LuaField("mHaveUpgradeSkill", get_mHaveUpgradeSkill, set_mHaveUpgradeSkill),
			new LuaField("mCanUpgradeSkillIds", get_mCanUpgradeSkillIds, set_mCanUpgradeSkillIds),
			new LuaField("mFamilyBattleCityInfo", get_mFamilyBattleCityInfo, set_mFamilyBattleCityInfo),
			new LuaField("mActivityTime", get_mActivityTime, set_mActivityTime),
		};

		// "FamilyProxy" is the name scripts use to reach these methods and fields once
		// registration has run on this Lua state.
		LuaScriptMgr.RegisterLib(L, "FamilyProxy", typeof(FamilyProxy), regs, fields, typeof(object));
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateFamilyProxy(IntPtr L)
	{
		// lua_gettop gives the number of arguments Lua passed, because the stack holds only this
		// call's arguments.
		int count = LuaDLL.lua_gettop(L);

		// Only a zero-argument call builds an object. For example, FamilyProxy.New() succeeds,
		// while FamilyProxy.New(1) reaches luaL_error and raises a Lua error with the message
		// below.
		if (count == 0)
		{
			FamilyProxy obj = new FamilyProxy();
			LuaScriptMgr.PushObject(L, obj);
			// One value, the new object, was pushed, so the wrapper reports one result.
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: FamilyProxy.New");
		}

		// Reports zero results to Lua.
		return 0;
	}

	/// <summary>
	/// Cached once in a static field initializer, so GetClassType pushes the same Type object on
	/// every call.
	/// </summary>
	static Type classType = typeof(FamilyProxy);

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_UINAME(IntPtr L)
	{
		// Pushes a fixed literal and reads no FamilyProxy member, so Lua sees "UIFamily" whatever
		// the C# side holds.
		LuaScriptMgr.Push(L, "UIFamily");
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get__mData(IntPtr L)
	{
		// Each getter reads the static field at the moment of the call and pushes that single
		// value. This and the next four getters follow the same pattern.
		LuaScriptMgr.PushObject(L, FamilyProxy._mData);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_mHaveUpgradeSkill(IntPtr L)
	{
		LuaScriptMgr.PushObject(L, FamilyProxy.mHaveUpgradeSkill);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_mCanUpgradeSkillIds(IntPtr L)
	{
		LuaScriptMgr.PushObject(L, FamilyProxy.mCanUpgradeSkillIds);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_mFamilyBattleCityInfo(IntPtr L)
	{
		LuaScriptMgr.PushObject(L, FamilyProxy.mFamilyBattleCityInfo);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_mActivityTime(IntPtr L)
	{
		LuaScriptMgr.PushObject(L, FamilyProxy.mActivityTime);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set__mData(IntPtr L)
	{
		// The assigned value is read from stack slot 3, the slot the field-setter call places it
		// in. It is cast to the declared list type and replaces the whole static field; the
		// contents of the old list are not edited.
		FamilyProxy._mData = (System.Collections.Generic.List<FendeDex.FamilyInvitedData>)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Collections.Generic.List<FendeDex.FamilyInvitedData>));
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_mHaveUpgradeSkill(IntPtr L)
	{
		// As with _mData, the assignment swaps in a new dictionary reference rather than merging
		// entries into the old one.
		FamilyProxy.mHaveUpgradeSkill = (System.Collections.Generic.Dictionary<int, FendeDex.FamilyMilitarySkillData>)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Collections.Generic.Dictionary<int, FendeDex.FamilyMilitarySkillData>));
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_mCanUpgradeSkillIds(IntPtr L)
	{
		// Replaces the list of ids wholesale with the object taken from slot 3.
		FamilyProxy.mCanUpgradeSkillIds = (System.Collections.Generic.List<int>)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Collections.Generic.List<int>));
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_mFamilyBattleCityInfo(IntPtr L)
	{
		// Later calls to GetFamilyBattleCityInfo and GetMyFamilyBattleCityInfo run against
		// whatever FamilyProxy code reads from this field, so a script assignment here feeds them.
		FamilyProxy.mFamilyBattleCityInfo = (System.Collections.Generic.List<FamilyBattleCityInfomation>)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Collections.Generic.List<FamilyBattleCityInfomation>));
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_mActivityTime(IntPtr L)
	{
		// Replaces the activity time object with the one read from slot 3.
		FamilyProxy.mActivityTime = (FamilyBattleActivityTime)LuaScriptMgr.GetNetObject(L, 3, typeof(FamilyBattleActivityTime));
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ShowFamilyList(IntPtr L)
	{
		// The count is checked before any slot is read. Slot 1 is passed on as an untyped object,
		// and slots 2 and 3 are cast to int, which drops any fraction, so 3.7 arrives as 3.
		LuaScriptMgr.CheckArgsCount(L, 3);
		object o = LuaScriptMgr.GetVarObject(L, 1);
		int first = (int)LuaScriptMgr.GetNumber(L, 2);
		int second = (int)LuaScriptMgr.GetNumber(L, 3);
		FamilyProxy.ShowFamilyList(o, first, second);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int OnCreateFamilyOk(IntPtr L)
	{
		// Zero-argument wrappers only check the count and forward the call; they return 0 because
		// nothing was pushed.
		LuaScriptMgr.CheckArgsCount(L, 0);
		FamilyProxy.OnCreateFamilyOk();
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ShowApplications(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		object o = LuaScriptMgr.GetVarObject(L, 1);
		FamilyProxy.ShowApplications(o);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int NotifyApplyFamily(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		FamilyProxy.NotifyApplyFamily();
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int NotifyFamilyInvite(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		// The Lua arguments must come in the order id, name, invitor. The id is cast to uint, and
		// the two strings come from slots 2 and 3.
		uint id = (uint)LuaScriptMgr.GetNumber(L, 1);
		string name = (string)LuaScriptMgr.GetLuaString(L, 2);
		string invitor = (string)LuaScriptMgr.GetLuaString(L, 3);
		FamilyProxy.NotifyFamilyInvite(id, name, invitor);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ShowActivityInfo(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		object o = LuaScriptMgr.GetVarObject(L, 1);
		FamilyProxy.ShowActivityInfo(o);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ShowFamilyBattleCityInfo(IntPtr L)
	{
		// Hands the raw Lua value to FamilyProxy unconverted; FamilyProxy decides how to interpret
		// it.
		LuaScriptMgr.CheckArgsCount(L, 1);
		object o = LuaScriptMgr.GetVarObject(L, 1);
		FamilyProxy.ShowFamilyBattleCityInfo(o);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ShowCompeteCityResult(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// cityId comes first and result second; swapping them in Lua would not be caught, because
		// both are plain numbers.
		int cityId = (int)LuaScriptMgr.GetNumber(L, 1);
		int result = (int)LuaScriptMgr.GetNumber(L, 2);
		FamilyProxy.ShowCompeteCityResult(cityId, result);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ShowInvite(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		object o = LuaScriptMgr.GetVarObject(L, 1);
		FamilyProxy.ShowInvite(o);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int NotifyGroupInvite(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// A single number, cast to int.
		int value = (int)LuaScriptMgr.GetNumber(L, 1);
		FamilyProxy.NotifyGroupInvite(value);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int FamilyDataChange(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		FamilyProxy.FamilyDataChange();
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int QuitFamily(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		FamilyProxy.QuitFamily();
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int PublishAnnouncement(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// A single number, cast to int before forwarding.
		int value = (int)LuaScriptMgr.GetNumber(L, 1);
		FamilyProxy.PublishAnnouncement(value);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int FamilyPositionChange(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Two numbers, taken in the order first, second and each truncated to int.
		int first = (int)LuaScriptMgr.GetNumber(L, 1);
		int second = (int)LuaScriptMgr.GetNumber(L, 2);
		FamilyProxy.FamilyPositionChange(first, second);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ShowHistory(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Forwards the untyped value in slot 1 unchanged.
		object o = LuaScriptMgr.GetVarObject(L, 1);
		FamilyProxy.ShowHistory(o);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ShowFamilyBattleProgress(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		object o = LuaScriptMgr.GetVarObject(L, 1);
		FamilyProxy.ShowFamilyBattleProgress(o);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SendFamilyMail(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		FamilyProxy.SendFamilyMail();
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ShowDonateInfo(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Passes the untyped Lua value straight through, like the other single-object wrappers.
		object o = LuaScriptMgr.GetVarObject(L, 1);
		FamilyProxy.ShowDonateInfo(o);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Donate(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		FamilyProxy.Donate();
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SummonMembers(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// family_id is converted to uint and map_id to int, matching the two parameter types of
		// SummonMembers.
		uint family_id = (uint)LuaScriptMgr.GetNumber(L, 1);
		int map_id = (int)LuaScriptMgr.GetNumber(L, 2);
		FamilyProxy.SummonMembers(family_id, map_id);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ProcessFamilyBaseInfo(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Forwards slot 1 as an untyped object.
		object o = LuaScriptMgr.GetVarObject(L, 1);
		FamilyProxy.ProcessFamilyBaseInfo(o);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ShowBankBonusInfo(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		object o = LuaScriptMgr.GetVarObject(L, 1);
		FamilyProxy.ShowBankBonusInfo(o);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int OnSetBankBonusSuccess(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		FamilyProxy.OnSetBankBonusSuccess();
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int OnGetBonusSuccess(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		FamilyProxy.OnGetBonusSuccess();
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int OnCultivate(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		int value = (int)LuaScriptMgr.GetNumber(L, 1);
		// Slot 1 is a number truncated to int and slot 2 is read as a boolean.
		bool result = LuaScriptMgr.GetBoolean(L, 2);
		FamilyProxy.OnCultivate(value, result);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int OnShowCultivateInfo(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		object o = LuaScriptMgr.GetVarObject(L, 1);
		FamilyProxy.OnShowCultivateInfo(o);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetFamilyBattleCityInfo(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int cityId = (int)LuaScriptMgr.GetNumber(L, 1);
		// One of the few wrappers with a result. The FamilyProxy lookup is pushed back with
		// PushObject, and the wrapper returns 1 so Lua receives it.
		FamilyBattleCityInfomation o = FamilyProxy.GetFamilyBattleCityInfo(cityId);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetMyFamilyBattleCityInfo(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// Takes no arguments and returns one pushed object.
		FamilyBattleCityInfomation o = FamilyProxy.GetMyFamilyBattleCityInfo();
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int FindMyFamilyCompeteInfo(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		int o = FamilyProxy.FindMyFamilyCompeteInfo();
		// The int result goes out through Push rather than PushObject, so Lua receives it as a
		// number.
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int OnNotifyDonateCount(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// A single count, truncated to int.
		int count = (int)LuaScriptMgr.GetNumber(L, 1);
		FamilyProxy.OnNotifyDonateCount(count);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ShowFamilyUpgradeTime(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The time value is cast to int before forwarding, so any fractional part is lost.
		int time = (int)LuaScriptMgr.GetNumber(L, 1);
		FamilyProxy.ShowFamilyUpgradeTime(time);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ShowLordInfoS2c(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The last wrapper; it forwards the untyped object in slot 1.
		object o = LuaScriptMgr.GetVarObject(L, 1);
		FamilyProxy.ShowLordInfoS2c(o);
		return 0;
	}

}
