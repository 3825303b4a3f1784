/*
 * Exposes UITheBrave to Lua as a library with a no-argument New, GetClassType and a static
 * TheBrave call, and with an empty field table.
 */
using System;
using LuaInterface;

public class UITheBraveWrap
{
	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("TheBrave", TheBrave),
			new LuaMethod("New", _CreateUITheBrave),
			new LuaMethod("GetClassType", GetClassType),
		};

		LuaField[] fields = new LuaField[0];
		LuaScriptMgr.RegisterLib(L, "UITheBrave", typeof(UITheBrave), regs, fields, typeof(object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateUITheBrave(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		// New accepts only zero arguments; passing any argument raises a Lua error.
		if (count == 0)
		{
			UITheBrave obj = new UITheBrave();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: UITheBrave.New");
			return 0;
		}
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
	static int TheBrave(IntPtr L)
	{
		// TheBrave is static, so its single slot holds the argument itself, read as any Lua value.
		// It returns 0 because nothing is pushed back to Lua.
		LuaScriptMgr.CheckArgsCount(L, 1);
		object arg0 = LuaScriptMgr.GetVarObject(L, 1);
		UITheBrave.TheBrave(arg0);
		return 0;
	}

	static Type classType = typeof(UITheBrave);
}
