/*
 * Exposes UITextureContext to Lua under that name. Register builds a method table (Release,
 * OnLoaded, New, GetClassType) and a field table (uitex readable and writable, tex read-only) and
 * passes both to LuaScriptMgr.RegisterLib. Each callback reads its inputs from the Lua stack by
 * slot and calls the matching constructor, member or static method. It returns the number of
 * values it pushed back for Lua.
 */
using System;
using LuaInterface;

public class UITextureContextWrap
{
	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("Release", Release),
			new LuaMethod("OnLoaded", OnLoaded),
			new LuaMethod("New", _CreateUITextureContext),
			new LuaMethod("GetClassType", GetClassType),
		};

		LuaField[] fields = new LuaField[]
		{
			new LuaField("uitex", get_uitex, set_uitex),
			new LuaField("tex", get_tex, null),
		};

		LuaScriptMgr.RegisterLib(L, "UITextureContext", typeof(UITextureContext), regs, fields, typeof(object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateUITextureContext(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		// New accepts exactly five arguments; any other count, such as four, raises a Lua error
		// instead of building an object.
		if (count == 5)
		{
			string arg0 = LuaScriptMgr.GetLuaString(L, 1);
			string arg1 = LuaScriptMgr.GetLuaString(L, 2);
			UITexture arg2 = (UITexture)LuaScriptMgr.GetUnityObject(L, 3, typeof(UITexture));
			Action arg3 = null;
			LuaTypes funcType4 = LuaDLL.lua_type(L, 4);

			// Slot 4 may hold either a .NET Action or a Lua function. A Lua function is wrapped in
			// an Action that calls it with no arguments, so the constructor gets a C# delegate
			// type in both cases.
			if (funcType4 != LuaTypes.LUA_TFUNCTION)
			{
				arg3 = (Action)LuaScriptMgr.GetNetObject(L, 4, typeof(Action));
			}
			else
			{
				LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 4);
				arg3 = () =>
				{
					func.Call();
				};
			}

			bool arg4 = LuaScriptMgr.GetBoolean(L, 5);
			UITextureContext obj = new UITextureContext(arg0, arg1, arg2, arg3, arg4);
			LuaScriptMgr.PushObject(L, obj);
			// Returns 1 because only the new object was pushed.
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: UITextureContext.New");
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
	static int get_uitex(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UITextureContext obj = (UITextureContext)o;

		// A null target means slot 1 is not a wrapped UITextureContext. A table gets the
		// unknown-member message and any other value gets the nil message. luaL_error raises a Lua
		// error, so the member access below is not reached in that case.
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name uitex");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index uitex on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.uitex);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_tex(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UITextureContext obj = (UITextureContext)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name tex");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index tex on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.tex);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_uitex(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UITextureContext obj = (UITextureContext)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name uitex");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index uitex on a nil value");
			}
		}

		// The assigned value is read from slot 3, after the object in slot 1; slot 2 is not read.
		obj.uitex = (UITexture)LuaScriptMgr.GetUnityObject(L, 3, typeof(UITexture));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Release(IntPtr L)
	{
		// Instance methods count the object itself, so Release expects exactly one slot, as in
		// ctx:Release().
		LuaScriptMgr.CheckArgsCount(L, 1);
		UITextureContext obj = (UITextureContext)LuaScriptMgr.GetNetObjectSelf(L, 1, "UITextureContext");
		obj.Release();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnLoaded(IntPtr L)
	{
		// OnLoaded is static, so all four slots are its arguments and none is an instance.
		LuaScriptMgr.CheckArgsCount(L, 4);
		UnityEngine.Object arg0 = LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.Object));
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		string arg2 = LuaScriptMgr.GetLuaString(L, 3);
		// Slot 4 accepts any Lua value and is passed on as a plain object.
		object arg3 = LuaScriptMgr.GetVarObject(L, 4);
		UITextureContext.OnLoaded(arg0, arg1, arg2, arg3);
		return 0;
	}

	/// <summary>
	/// Shared type value that GetClassType pushes.
	/// </summary>
	static Type classType = typeof(UITextureContext);
}
