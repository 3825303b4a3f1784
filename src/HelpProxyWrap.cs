/*
 * Registers HelpProxy with Lua under the name HelpProxy, exposing two static helpers plus New and
 * GetClassType; no fields are exposed, so the field table is empty.
 */
using System;
using LuaInterface;

public class HelpProxyWrap
{ 
	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[] 
		{
			new LuaMethod("DragTargetToPanel", DragTargetToPanel),
			new LuaMethod("OpenTeamTarget", OpenTeamTarget),
			new LuaMethod("New", _CreateHelpProxy),
			new LuaMethod("GetClassType", GetClassType),
		};

		LuaField[] fields = new LuaField[] 
		{
		};

		LuaScriptMgr.RegisterLib(L, "HelpProxy", typeof(HelpProxy), regs, fields, typeof(object));
	}

	/// <summary>
	/// New builds a HelpProxy only when called with no arguments; any other count raises a Lua
	/// error.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateHelpProxy(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		if (count == 0)
		{
			HelpProxy obj = new HelpProxy();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}

		LuaDLL.luaL_error(L, "invalid arguments to method: HelpProxy.New");
		return 0;
	}

	static Type classType = typeof(HelpProxy);

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DragTargetToPanel(IntPtr L)
	{
		// The overload is chosen by argument count: 2 calls DragTargetToPanel(panel, transform),
		// and 3 adds a float from slot 3. Any other count raises a Lua error. Slots 1 and 2 are
		// read as Unity objects of type UIPanel and Transform.
		int count = LuaDLL.lua_gettop(L);

		if (count == 2)
		{
			UIPanel arg0 = (UIPanel)LuaScriptMgr.GetUnityObject(L, 1, typeof(UIPanel));
			UnityEngine.Transform arg1 = (UnityEngine.Transform)LuaScriptMgr.GetUnityObject(L, 2, typeof(UnityEngine.Transform));
			HelpProxy.DragTargetToPanel(arg0, arg1);
			return 0;
		}
		else if (count == 3)
		{
			UIPanel arg0 = (UIPanel)LuaScriptMgr.GetUnityObject(L, 1, typeof(UIPanel));
			UnityEngine.Transform arg1 = (UnityEngine.Transform)LuaScriptMgr.GetUnityObject(L, 2, typeof(UnityEngine.Transform));
			float arg2 = (float)LuaScriptMgr.GetNumber(L, 3);
			HelpProxy.DragTargetToPanel(arg0, arg1, arg2);
			return 0;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: HelpProxy.DragTargetToPanel");
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OpenTeamTarget(IntPtr L)
	{
		// Exactly one argument is expected, truncated to int, so 7.5 becomes 7.
		LuaScriptMgr.CheckArgsCount(L, 1);
		int nId = (int)LuaScriptMgr.GetNumber(L, 1);

		HelpProxy.OpenTeamTarget(nId);
		return 0;
	}
}
