/*
 * Exposes the eRewardType enum to Lua under the name eRewardType. The static enums table maps each
 * member name to a getter that pushes that member, and IntToEnum converts a Lua number into the
 * enum. Register only hands this table to LuaScriptMgr.RegisterLib, so making a new member visible
 * in Lua needs both a getter and an entry here.
 */
using UnityEngine;
using LuaInterface;
using System;


public class eRewardTypeWrap
{
	/// <summary>
	/// The Lua-visible strings match the C# member names, since Lua scripts look members up by
	/// these keys; IntToEnum sits in the same table, so no member can share that name.
	/// </summary>
	static LuaMethod[] enums = new LuaMethod[]
	{
		new LuaMethod("REWARD_Type_None", GetREWARD_Type_None),
		new LuaMethod("REWARD_Type_Exp", GetREWARD_Type_Exp),
		new LuaMethod("REWARD_Type_Jinbi", GetREWARD_Type_Jinbi),
		new LuaMethod("REWARD_Type_Yinbi", GetREWARD_Type_Yinbi),
		new LuaMethod("REWARD_Type_Xianyu", GetREWARD_Type_Xianyu),
		new LuaMethod("REWARD_Type_Lingyu", GetREWARD_Type_Lingyu),
		new LuaMethod("REWARD_Type_Item", GetREWARD_Type_Item),
		new LuaMethod("REWARD_Type_XiaYi", GetREWARD_Type_XiaYi),
		new LuaMethod("REWARD_Type_WuXun", GetREWARD_Type_WuXun),
		new LuaMethod("REWARD_Type_FamilyDonate", GetREWARD_Type_FamilyDonate),
		new LuaMethod("REWARD_Type_FamilyMoney", GetREWARD_Type_FamilyMoney),
		new LuaMethod("REWARD_Type_CuLian", GetREWARD_Type_CuLian),
		new LuaMethod("REWARD_Type_JiangXin", GetREWARD_Type_JiangXin),
		new LuaMethod("REWARD_Type_Max", GetREWARD_Type_Max),
		new LuaMethod("IntToEnum", IntToEnum),
	};

	/// <summary>
	/// Unlike the class wrapper, no field list or base type is passed here; the enum's values reach
	/// Lua only through the getter entries.
	/// </summary>
	public static void Register(IntPtr L)
	{
		LuaScriptMgr.RegisterLib(L, "eRewardType", typeof(eRewardType), enums);
	}

	/// <summary>
	/// Each getter ignores the stack contents, pushes one constant and returns 1 as its result
	/// count.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetREWARD_Type_None(IntPtr L)
	{
		LuaScriptMgr.Push(L, eRewardType.REWARD_Type_None);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetREWARD_Type_Exp(IntPtr L)
	{
		LuaScriptMgr.Push(L, eRewardType.REWARD_Type_Exp);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetREWARD_Type_Jinbi(IntPtr L)
	{
		LuaScriptMgr.Push(L, eRewardType.REWARD_Type_Jinbi);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetREWARD_Type_Yinbi(IntPtr L)
	{
		LuaScriptMgr.Push(L, eRewardType.REWARD_Type_Yinbi);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetREWARD_Type_Xianyu(IntPtr L)
	{
		LuaScriptMgr.Push(L, eRewardType.REWARD_Type_Xianyu);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetREWARD_Type_Lingyu(IntPtr L)
	{
		LuaScriptMgr.Push(L, eRewardType.REWARD_Type_Lingyu);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetREWARD_Type_Item(IntPtr L)
	{
		LuaScriptMgr.Push(L, eRewardType.REWARD_Type_Item);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetREWARD_Type_XiaYi(IntPtr L)
	{
		LuaScriptMgr.Push(L, eRewardType.REWARD_Type_XiaYi);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetREWARD_Type_WuXun(IntPtr L)
	{
		LuaScriptMgr.Push(L, eRewardType.REWARD_Type_WuXun);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetREWARD_Type_FamilyDonate(IntPtr L)
	{
		LuaScriptMgr.Push(L, eRewardType.REWARD_Type_FamilyDonate);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetREWARD_Type_FamilyMoney(IntPtr L)
	{
		LuaScriptMgr.Push(L, eRewardType.REWARD_Type_FamilyMoney);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetREWARD_Type_CuLian(IntPtr L)
	{
		LuaScriptMgr.Push(L, eRewardType.REWARD_Type_CuLian);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetREWARD_Type_JiangXin(IntPtr L)
	{
		LuaScriptMgr.Push(L, eRewardType.REWARD_Type_JiangXin);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetREWARD_Type_Max(IntPtr L)
	{
		LuaScriptMgr.Push(L, eRewardType.REWARD_Type_Max);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IntToEnum(IntPtr L)
	{
		// A non-number reads as 0 and a fraction truncates toward zero, so 3.9 becomes 3. An
		// integer outside the declared members still yields an eRewardType holding that raw value.
		int arg0 = (int)LuaDLL.lua_tonumber(L, 1);
		eRewardType o = (eRewardType)arg0;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
