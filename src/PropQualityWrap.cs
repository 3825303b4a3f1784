/*
 * Exposes the PropQuality enum to Lua as a library named "PropQuality": Register passes that name,
 * the enum type and the enums table to LuaScriptMgr.RegisterLib. Each getter callback pushes one
 * enum constant onto the Lua stack, and IntToEnum turns a Lua number back into a PropQuality. The
 * enums field is a static initializer, so it is filled before Register reads it.
 */
using System;
using LuaInterface;

public class PropQualityWrap
{
	/// <summary>
	/// L is the native Lua state that receives the library; the callbacks below run against
	/// whatever state later calls them.
	/// </summary>
	public static void Register(IntPtr L)
	{
		LuaScriptMgr.RegisterLib(L, "PropQuality", typeof(PropQuality), enums);
	}

	/// <summary>
	/// The attribute marks each callback as invocable from native code, which Mono and IL2CPP
	/// ahead-of-time builds need for delegates passed to Lua.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetNormal(IntPtr L)
	{
		LuaScriptMgr.Push(L, PropQuality.Normal);
		// Returning 1 tells Lua that exactly one value was pushed as the result.
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetGreen(IntPtr L)
	{
		LuaScriptMgr.Push(L, PropQuality.Green);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetBlue(IntPtr L)
	{
		LuaScriptMgr.Push(L, PropQuality.Blue);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetPurple(IntPtr L)
	{
		LuaScriptMgr.Push(L, PropQuality.Purple);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetOrange(IntPtr L)
	{
		LuaScriptMgr.Push(L, PropQuality.Orange);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetOrange2(IntPtr L)
	{
		LuaScriptMgr.Push(L, PropQuality.Orange2);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetOrange3(IntPtr L)
	{
		LuaScriptMgr.Push(L, PropQuality.Orange3);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetRed1(IntPtr L)
	{
		LuaScriptMgr.Push(L, PropQuality.Red1);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetRed2(IntPtr L)
	{
		LuaScriptMgr.Push(L, PropQuality.Red2);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetRed3(IntPtr L)
	{
		LuaScriptMgr.Push(L, PropQuality.Red3);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetGold1(IntPtr L)
	{
		LuaScriptMgr.Push(L, PropQuality.Gold1);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetGold2(IntPtr L)
	{
		LuaScriptMgr.Push(L, PropQuality.Gold2);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetGold3(IntPtr L)
	{
		LuaScriptMgr.Push(L, PropQuality.Gold3);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Getblack(IntPtr L)
	{
		LuaScriptMgr.Push(L, PropQuality.black);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetLocked(IntPtr L)
	{
		LuaScriptMgr.Push(L, PropQuality.Locked);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetNull(IntPtr L)
	{
		LuaScriptMgr.Push(L, PropQuality.Null);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int IntToEnum(IntPtr L)
	{
		// lua_tonumber reads argument 1 as a double, giving 0 for a non-numeric argument, and the
		// int cast truncates toward zero, so 2.7 becomes 2.
		int arg0 = (int)LuaDLL.lua_tonumber(L, 1);
		// The enum cast does not check that the value is a declared member, so 999 yields
		// PropQuality 999.
		PropQuality o = (PropQuality)arg0;
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Each string is the key Lua code uses, spelled exactly as here, including lowercase "black";
	/// a new enum member needs both a getter above and an entry here.
	/// </summary>
	static LuaMethod[] enums = new LuaMethod[]
	{
		new LuaMethod("Normal", GetNormal),
		new LuaMethod("Green", GetGreen),
		new LuaMethod("Blue", GetBlue),
		new LuaMethod("Purple", GetPurple),
		new LuaMethod("Orange", GetOrange),
		new LuaMethod("Orange2", GetOrange2),
		new LuaMethod("Orange3", GetOrange3),
		new LuaMethod("Red1", GetRed1),
		new LuaMethod("Red2", GetRed2),
		new LuaMethod("Red3", GetRed3),
		new LuaMethod("Gold1", GetGold1),
		new LuaMethod("Gold2", GetGold2),
		new LuaMethod("Gold3", GetGold3),
		new LuaMethod("black", Getblack),
		new LuaMethod("Locked", GetLocked),
		new LuaMethod("Null", GetNull),
		new LuaMethod("IntToEnum", IntToEnum),
	};
}
