/*
 * Exposes the static methods of ClientProxy to Lua scripts as a library named "ClientProxy", so
 * Lua code can only reach these wrappers after Register has run on that Lua state. Register pairs
 * each Lua-visible name with a wrapper and hands the table to LuaScriptMgr.RegisterLib. Each
 * wrapper follows the Lua C-function convention: it checks how many arguments are on the stack,
 * reads them from stack index 1 upward, calls the matching static method, and returns how many
 * values it pushed back to Lua.
 */
using System;
using LuaInterface;

public class ClientProxyWrap
{
	public static void Register(System.IntPtr L)
	{
		// The string in each entry is the name Lua code calls. "New" maps to _CreateClientProxy so
		// scripts can construct an instance, and "GetClassType" hands back the System.Type.
		LuaMethod[] m_regs = new LuaMethod[]
		{
			new LuaMethod("UpdateABTitle", UpdateABTitle),
			new LuaMethod("NormalLogOut", NormalLogOut),
			new LuaMethod("RefreshRankUI", RefreshRankUI),
			new LuaMethod("OnNotifyActivityAward", OnNotifyActivityAward),
			new LuaMethod("OnNotifyActEventTip", OnNotifyActEventTip),
			new LuaMethod("S2cWelfareItemNotify", S2cWelfareItemNotify),
			new LuaMethod("GiftAnchorCallBack", GiftAnchorCallBack),
			new LuaMethod("ShowMarriageEffect", ShowMarriageEffect),
			new LuaMethod("ExchangeSuccessCallback", ExchangeSuccessCallback),
			new LuaMethod("GetVipRewardCallBack", GetVipRewardCallBack),
			new LuaMethod("RefreshRechargeWealTips", RefreshRechargeWealTips),
			new LuaMethod("ShowRmbBox", ShowRmbBox),
			new LuaMethod("SetRmbBoxTimeOut", SetRmbBoxTimeOut),
			new LuaMethod("RmbBoxBuyS2c", RmbBoxBuyS2c),
			new LuaMethod("S2cGetDailyAward", S2cGetDailyAward),
			new LuaMethod("DailyCheckCallBack", DailyCheckCallBack),
			new LuaMethod("FistPayEvent", FistPayEvent),
			new LuaMethod("ShowFiveStar", ShowFiveStar),
			new LuaMethod("SecondDayLogin", SecondDayLogin),
			new LuaMethod("StarKey", StarKey),
			new LuaMethod("New", _CreateClientProxy),
			new LuaMethod("GetClassType", GetClassType),
		};

		// No fields or properties are exposed, so the library carries only the methods above.
		LuaField[] m_fields = new LuaField[]
		{
		};

		// Passing typeof(object) as the base type means the library inherits no members from
		// another wrapped class.
		LuaScriptMgr.RegisterLib(L, "ClientProxy", typeof(ClientProxy), m_regs, m_fields,typeof(object));
	}

	/// <summary>
	/// Unity's MonoPInvokeCallback attribute lets native Lua code call back into this static method
	/// on ahead-of-time platforms. Every wrapper below carries it for the same reason.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateClientProxy(IntPtr L)
	{
		// lua_gettop gives the number of values on the stack, which here equals the number of
		// arguments passed.
		int count = LuaDLL.lua_gettop(L);

		// Only a bare ClientProxy.New() builds an object. It pushes that one object and returns 1.
		// Any argument at all takes the error branch instead.
		if (count == 0)
		{
			ClientProxy obj = new ClientProxy();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: ClientProxy.New");
			return 0;
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		// Pushes the cached System.Type held in classType rather than an instance.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UpdateABTitle(IntPtr L)
	{
		// CheckArgsCount rejects a call whose argument count is not exactly the given number, so
		// each wrapper enforces its method's exact arity before reading the stack.
		LuaScriptMgr.CheckArgsCount(L, 0);
		ClientProxy.UpdateABTitle();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int NormalLogOut(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		ClientProxy.NormalLogOut();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RefreshRankUI(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// GetVarObject hands over whatever value sits at index 1 without a type check. The
		// receiving method gets it as a plain object.
		System.Object obj = LuaScriptMgr.GetVarObject(L, 1);
		ClientProxy.RefreshRankUI(obj);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnNotifyActivityAward(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Lua numbers arrive as doubles, so this cast truncates toward zero. For example, 3.7
		// becomes 3 and -2.9 becomes -2.
		int e = (int)LuaScriptMgr.GetNumber(L, 1);
		ClientProxy.OnNotifyActivityAward(e);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnNotifyActEventTip(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The first argument is converted to uint and the second to int, in stack order 1 then 2.
		uint a1 = (uint)LuaScriptMgr.GetNumber(L, 1);
		int a2 = (int)LuaScriptMgr.GetNumber(L, 2);
		ClientProxy.OnNotifyActEventTip(a1, a2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int S2cWelfareItemNotify(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		System.Object obj = LuaScriptMgr.GetVarObject(L, 1);
		ClientProxy.S2cWelfareItemNotify(obj);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GiftAnchorCallBack(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int e = (int)LuaScriptMgr.GetNumber(L, 1);
		ClientProxy.GiftAnchorCallBack(e);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ShowMarriageEffect(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		ClientProxy.ShowMarriageEffect();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ExchangeSuccessCallback(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		ClientProxy.ExchangeSuccessCallback();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetVipRewardCallBack(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		int a1 = (int)LuaScriptMgr.GetNumber(L, 1);
		int a2 = (int)LuaScriptMgr.GetNumber(L, 2);
		ClientProxy.GetVipRewardCallBack(a1, a2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RefreshRechargeWealTips(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		ClientProxy.RefreshRechargeWealTips();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ShowRmbBox(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		System.Object obj = LuaScriptMgr.GetVarObject(L, 1);
		ClientProxy.ShowRmbBox(obj);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetRmbBoxTimeOut(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int e = (int)LuaScriptMgr.GetNumber(L, 1);
		ClientProxy.SetRmbBoxTimeOut(e);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RmbBoxBuyS2c(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		int a1 = (int)LuaScriptMgr.GetNumber(L, 1);
		// Argument order matters: index 1 feeds the first parameter and index 2 the second.
		int a2 = (int)LuaScriptMgr.GetNumber(L, 2);
		ClientProxy.RmbBoxBuyS2c(a1, a2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int S2cGetDailyAward(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int e = (int)LuaScriptMgr.GetNumber(L, 1);
		ClientProxy.S2cGetDailyAward(e);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DailyCheckCallBack(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int e = (int)LuaScriptMgr.GetNumber(L, 1);
		ClientProxy.DailyCheckCallBack(e);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FistPayEvent(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// total is read from index 1 and payCnt from index 2, matching the order of FistPayEvent's
		// parameters.
		int total = (int)LuaScriptMgr.GetNumber(L, 1);
		int payCnt = (int)LuaScriptMgr.GetNumber(L, 2);
		ClientProxy.FistPayEvent(total, payCnt);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ShowFiveStar(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		ClientProxy.ShowFiveStar();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SecondDayLogin(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		ClientProxy.SecondDayLogin();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StarKey(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The single argument is read as a Lua string.
		string a1 = LuaScriptMgr.GetLuaString(L, 1);
		string str = ClientProxy.StarKey(a1);
		// StarKey is the one wrapper apart from New and GetClassType that returns a value. It
		// pushes the string result and returns 1 so Lua receives it.
		LuaScriptMgr.Push(L, str);
		return 1;
	}

	/// <summary>
	/// Initialized once when ClientProxyWrap is first used. GetClassType reads it on every call.
	/// </summary>
	static System.Type classType = typeof(ClientProxy);
}
