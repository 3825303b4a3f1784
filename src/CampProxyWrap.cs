/*
 * Exposes CampProxy to Lua: Register builds a CampProxy library with three callable entries and no
 * fields. Each entry is a static callback that reads its arguments from the Lua stack of L and
 * returns how many values it pushed.
 */
using System;
using LuaInterface;

public class CampProxyWrap
{
	static Type classType = typeof(CampProxy);

	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("ShowCampInfo", ShowCampInfo),
			new LuaMethod("New", _CreateCampProxy),
			new LuaMethod("GetClassType", GetClassType),
		};

		LuaField[] fields = new LuaField[0];
		LuaScriptMgr.RegisterLib(L, "CampProxy", typeof(CampProxy), regs, fields, typeof(object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateCampProxy(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		// New accepts only zero arguments; any other count raises a Lua error instead of
		// constructing an object.
		if (count == 0)
		{
			CampProxy obj = new CampProxy();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}

		LuaDLL.luaL_error(L, "invalid arguments to method: CampProxy.New");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ShowCampInfo(IntPtr L)
	{
		// Exactly one argument is required, and it is passed on untyped as an object.
		LuaScriptMgr.CheckArgsCount(L, 1);
		object obj = LuaScriptMgr.GetVarObject(L, 1);
		CampProxy.ShowCampInfo(obj);
        return 0;
	}
}
