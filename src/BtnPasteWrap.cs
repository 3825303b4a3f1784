/*
 * Registers BtnPaste with Lua under the name "BtnPaste". It binds a zero-argument constructor, a
 * class-type getter and GetBtnPaste, each as a stack callback that returns its pushed-value count.
 */
using System;
using LuaInterface;

public class BtnPasteWrap
{
	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("GetBtnPaste", GetBtnPaste),
			new LuaMethod("New", _CreateBtnPaste),
			new LuaMethod("GetClassType", GetClassType),
		};

		LuaField[] fields = new LuaField[0];

		LuaScriptMgr.RegisterLib(L, "BtnPaste", typeof(BtnPaste), regs, fields, typeof(object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateBtnPaste(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		// Arguments to New are refused with a Lua error, so only an empty call creates an
		// instance.
		if (count == 0)
		{
			BtnPaste obj = new BtnPaste();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: BtnPaste.New");
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	static Type classType = typeof(BtnPaste);
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetBtnPaste(IntPtr L)
	{
		// Takes no Lua arguments and pushes the string the static method returns, so Lua sees
		// exactly one result.
		LuaScriptMgr.CheckArgsCount(L, 0);
		string o = BtnPaste.GetBtnPaste();
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
