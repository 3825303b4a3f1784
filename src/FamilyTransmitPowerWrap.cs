/*
 * Exposes FamilyTransmitPower to Lua under the global name "FamilyTransmitPower": its instance
 * methods, a zero-argument constructor and a read-only Instance field. Each method wrapper takes
 * the receiver from stack slot 1 through GetNetObjectSelf. Scripts must therefore call with the
 * object first, as in obj:SyncTime(t), and every argument count includes that object. Scripts
 * usually obtain the receiver through the Instance field, which pushes the object stored in the
 * static FamilyTransmitPower.Instance.
 */
using System;
using LuaInterface;
public class FamilyTransmitPowerWrap
{
	public static void Register(IntPtr L)
	{
		// Lua names must match these strings exactly as spelled, including TagetTransmitPowToMe,
		// ImmediatelyFinshiTransmitPower and FamilyrPracticeBegin.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("RegisterEvent", RegisterEvent),
			new LuaMethod("TagetTransmitPowToMe", TagetTransmitPowToMe),
			new LuaMethod("SetUIMainClick", SetUIMainClick),
			new LuaMethod("ImmediatelyFinshiTransmitPower", ImmediatelyFinshiTransmitPower),
			new LuaMethod("BeginTransmitPower", BeginTransmitPower),
			new LuaMethod("AskTargetInfo", AskTargetInfo),
			new LuaMethod("FinishTransmitPowerCallBack", FinishTransmitPowerCallBack),
			new LuaMethod("ForbidPlayerClickAndMove", ForbidPlayerClickAndMove),
			new LuaMethod("ShowErrorInfo", ShowErrorInfo),
			new LuaMethod("SyncTime", SyncTime),
			new LuaMethod("FamilyrPracticeBegin", FamilyrPracticeBegin),
			new LuaMethod("FamilyPracticeFinish", FamilyPracticeFinish),
			new LuaMethod("New", _CreateFamilyTransmitPower),
			new LuaMethod("GetClassType", GetClassType),
		};

		// The only field, with a null setter, so this table gives Lua no way to replace Instance.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("Instance", get_Instance, null),
		};

		LuaScriptMgr.RegisterLib(L, "FamilyTransmitPower", typeof(FamilyTransmitPower), regs, fields, typeof(object));
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateFamilyTransmitPower(IntPtr L)
	{
		// As with the other constructor wrappers, only a call with no arguments creates an object;
		// any other count raises a Lua error.
		int count = LuaDLL.lua_gettop(L);

		if (count == 0)
		{
			FamilyTransmitPower obj = new FamilyTransmitPower();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: FamilyTransmitPower.New");
		}

		return 0;
	}

	/// <summary>
	/// Cached once, so every GetClassType call pushes the same Type.
	/// </summary>
	static Type classType = typeof(FamilyTransmitPower);

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_Instance(IntPtr L)
	{
		// Reads the static Instance at each call, so a script sees whatever object it holds at
		// that moment.
		LuaScriptMgr.PushObject(L, FamilyTransmitPower.Instance);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int RegisterEvent(IntPtr L)
	{
		// A count of 1 means only the receiver. GetNetObjectSelf fetches it from slot 1, with the
		// type name given for its check.
		LuaScriptMgr.CheckArgsCount(L, 1);
		FamilyTransmitPower oFamilyTransmitPower = (FamilyTransmitPower)LuaScriptMgr.GetNetObjectSelf(L, 1, "FamilyTransmitPower");
		oFamilyTransmitPower.RegisterEvent();
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int TagetTransmitPowToMe(IntPtr L)
	{
		// Four stack values are the receiver plus three arguments. For example,
		// obj:TagetTransmitPowToMe(2, "n", 30) puts obj in slot 1, 2 in slot 2, "n" in slot 3 and
		// 30 in slot 4.
		LuaScriptMgr.CheckArgsCount(L, 4);
		FamilyTransmitPower oFamilyTransmitPower = (FamilyTransmitPower)LuaScriptMgr.GetNetObjectSelf(L, 1, "FamilyTransmitPower");
		int target_type = (int)LuaScriptMgr.GetNumber(L, 2);
		string target_name = (string)LuaScriptMgr.GetLuaString(L, 3);
		int time_length = (int)LuaScriptMgr.GetNumber(L, 4);
		oFamilyTransmitPower.TagetTransmitPowToMe(target_type, target_name, time_length);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SetUIMainClick(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		FamilyTransmitPower oFamilyTransmitPower = (FamilyTransmitPower)LuaScriptMgr.GetNetObjectSelf(L, 1, "FamilyTransmitPower");
		oFamilyTransmitPower.SetUIMainClick();
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ImmediatelyFinshiTransmitPower(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Receiver only; nothing is returned to Lua.
		FamilyTransmitPower oFamilyTransmitPower = (FamilyTransmitPower)LuaScriptMgr.GetNetObjectSelf(L, 1, "FamilyTransmitPower");
		oFamilyTransmitPower.ImmediatelyFinshiTransmitPower();
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int BeginTransmitPower(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		FamilyTransmitPower oFamilyTransmitPower = (FamilyTransmitPower)LuaScriptMgr.GetNetObjectSelf(L, 1, "FamilyTransmitPower");
		// Slot 2 is narrowed to float, so duration_sec keeps fractions, unlike the int casts in
		// the other wrappers.
		float duration_sec = (float)LuaScriptMgr.GetNumber(L, 2);
		oFamilyTransmitPower.BeginTransmitPower(duration_sec);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int AskTargetInfo(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		FamilyTransmitPower oFamilyTransmitPower = (FamilyTransmitPower)LuaScriptMgr.GetNetObjectSelf(L, 1, "FamilyTransmitPower");
		// The coordinates come from slots 2 and 3 and are truncated to int.
		int x = (int)LuaScriptMgr.GetNumber(L, 2);
		int y = (int)LuaScriptMgr.GetNumber(L, 3);
		oFamilyTransmitPower.AskTargetInfo(x, y);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int FinishTransmitPowerCallBack(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		FamilyTransmitPower oFamilyTransmitPower = (FamilyTransmitPower)LuaScriptMgr.GetNetObjectSelf(L, 1, "FamilyTransmitPower");
		// format is cast to int from slot 2, and data is read as a string from slot 3.
		int format = (int)LuaScriptMgr.GetNumber(L, 2);
		string data = (string)LuaScriptMgr.GetLuaString(L, 3);
		oFamilyTransmitPower.FinishTransmitPowerCallBack(format, data);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ForbidPlayerClickAndMove(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		FamilyTransmitPower oFamilyTransmitPower = (FamilyTransmitPower)LuaScriptMgr.GetNetObjectSelf(L, 1, "FamilyTransmitPower");
		// Slot 2 is read as a boolean.
		bool bForbid = LuaScriptMgr.GetBoolean(L, 2);
		oFamilyTransmitPower.ForbidPlayerClickAndMove(bForbid);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ShowErrorInfo(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		FamilyTransmitPower oFamilyTransmitPower = (FamilyTransmitPower)LuaScriptMgr.GetNetObjectSelf(L, 1, "FamilyTransmitPower");
		// The message string comes from slot 2, after the receiver.
		string str = (string)LuaScriptMgr.GetLuaString(L, 2);
		oFamilyTransmitPower.ShowErrorInfo(str);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int SyncTime(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		FamilyTransmitPower oFamilyTransmitPower = (FamilyTransmitPower)LuaScriptMgr.GetNetObjectSelf(L, 1, "FamilyTransmitPower");
		// The time is narrowed to float before forwarding.
		float time = (float)LuaScriptMgr.GetNumber(L, 2);
		oFamilyTransmitPower.SyncTime(time);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int FamilyrPracticeBegin(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		FamilyTransmitPower oFamilyTransmitPower = (FamilyTransmitPower)LuaScriptMgr.GetNetObjectSelf(L, 1, "FamilyTransmitPower");
		// Same shape as SyncTime: receiver plus one float.
		float time = (float)LuaScriptMgr.GetNumber(L, 2);
		oFamilyTransmitPower.FamilyrPracticeBegin(time);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int FamilyPracticeFinish(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The receiver is the only argument; the wrapper pushes nothing and returns 0.
		FamilyTransmitPower oFamilyTransmitPower = (FamilyTransmitPower)LuaScriptMgr.GetNetObjectSelf(L, 1, "FamilyTransmitPower");
		oFamilyTransmitPower.FamilyPracticeFinish();
		return 0;
	}

}
