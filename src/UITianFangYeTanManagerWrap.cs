/*
 * Exposes UITianFangYeTanManager to Lua without a usable constructor. Scripts reach an object
 * through the read-only Instance field and call OnResultData on it, passing a Lua table that is
 * handed to the C# method unchanged.
 */
using System;
using LuaInterface;

public class UITianFangYeTanManagerWrap
{
	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("OnResultData", OnResultData),
			new LuaMethod("New", _CreateUITianFangYeTanManager),
			new LuaMethod("GetClassType", GetClassType),
		};

		LuaField[] fields = new LuaField[]
		{
			new LuaField("Instance", get_Instance, null),
		};

		LuaScriptMgr.RegisterLib(L, "UITianFangYeTanManager", typeof(UITianFangYeTanManager), regs, fields, typeof(object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateUITianFangYeTanManager(IntPtr L)
	{
		// New always raises a Lua error regardless of its arguments, so Instance is the route this
		// wrapper gives Lua to an object.
		LuaDLL.luaL_error(L, "UITianFangYeTanManager class does not have a constructor function");
		return 0;
	}

	/// <summary>
	/// Put object to stack.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Instance(IntPtr L)
	{
		// The getter is static, so it reads nothing from the stack and ignores the table it is
		// indexed on.
		LuaScriptMgr.PushObject(L, UITianFangYeTanManager.Instance);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnResultData(IntPtr L)
	{
		// Two slots are required, the instance in slot 1 and the table in slot 2, as in
		// mgr:OnResultData(t).
		LuaScriptMgr.CheckArgsCount(L, 2);
		UITianFangYeTanManager obj = (UITianFangYeTanManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "UITianFangYeTanManager");
		LuaTable arg0 = LuaScriptMgr.GetLuaTable(L, 2);
		obj.OnResultData(arg0);
		return 0;
	}

	static Type classType = typeof(UITianFangYeTanManager);
}
