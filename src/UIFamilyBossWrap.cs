/*
 * Exposes UIFamilyBoss to Lua: Register binds a library with a constructor, a type getter and the
 * static FamBoss call, and each callback reads its arguments from the Lua stack of L and returns
 * how many results it pushed.
 */
using LuaInterface;

public class UIFamilyBossWrap
{
	private static System.Type classType = typeof(UIFamilyBoss);

	public static void Register(System.IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("FamBoss", FamBoss),
			new LuaMethod("New", _CreateUIFamilyBoss),
			new LuaMethod("GetClassType", GetClassType),
		};

		LuaField[] fields = new LuaField[]
		{
		};

		LuaScriptMgr.RegisterLib(L, "UIFamilyBoss", typeof(UIFamilyBoss), regs, fields, typeof(object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateUIFamilyBoss(System.IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		// New takes no arguments; any argument raises a Lua error instead of constructing.
		if (count == 0)
		{
			UIFamilyBoss obj = new UIFamilyBoss();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: UIFamilyBoss.New");
			return 0;
		}
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FamBoss(System.IntPtr L)
	{
		// Exactly one argument is required, and it is passed on as an untyped object.
		LuaScriptMgr.CheckArgsCount(L, 1);
		object arg0 = LuaScriptMgr.GetVarObject(L, 1);
		UIFamilyBoss.FamBoss(arg0);
		// Zero results, since FamBoss pushes nothing back to Lua.
		return 0;
	}
}
