/*
 * Exposes UIPropItemMgr to Lua scripts. Register gives LuaScriptMgr.RegisterLib a table of static
 * callbacks and field accessors under the name "UIPropItemMgr", with MonoBehaviour as the base
 * type. Each callback reads its arguments from the Lua stack by position and calls the matching
 * member of the C# object. It then pushes any result and returns how many values it pushed. Method
 * callbacks take the instance from stack slot 1, field setters read the new value from slot 3, and
 * Instance has no setter, so it is read-only from Lua.
 */
using LuaInterface;

public class UIPropItemMgrWrap
{
	public static void Register(System.IntPtr L)
	{
		LuaMethod[] m = new LuaMethod[]
		{
			new LuaMethod("OnFixedUpdate", OnFixedUpdate),
			new LuaMethod("GetPropItem", GetPropItem),
			new LuaMethod("Release", Release),
			new LuaMethod("ReleaseAll", ReleaseAll),
			new LuaMethod("New", _CreateUIPropItemMgr),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};
		LuaField[] f = new LuaField[]
		{
			new LuaField("mTemp", get_mTemp, set_mTemp),
			new LuaField("mInitCount", get_mInitCount, set_mInitCount),
			new LuaField("mInitCountPerframe", get_mInitCountPerframe, set_mInitCountPerframe),
			new LuaField("Instance", get_Instance, null),
		};
		LuaScriptMgr.RegisterLib(L, "UIPropItemMgr", typeof(UIPropItemMgr), m, f, typeof(UnityEngine.MonoBehaviour));
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateUIPropItemMgr(System.IntPtr L)
	{
		// Lua's "New" is mapped here and only raises a Lua error, so scripts cannot construct the
		// component through this binding.
		LuaDLL.luaL_error(L, "UIPropItemMgr class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int GetClassType(System.IntPtr L)
    {
        LuaScriptMgr.Push(L, classType);
        return 1;
    }

	/// <summary>
	/// GetClassType pushes this one Type object on every call.
	/// </summary>
	static System.Type classType = typeof(UIPropItemMgr);

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mTemp(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIPropItemMgr obj = (UIPropItemMgr)o;
		// When slot 1 does not resolve to a manager, the message tells a Lua table that lacks this
		// member apart from a nil or other receiver; the error is raised before obj is
		// dereferenced.
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mTemp");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mTemp on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.mTemp);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mInitCount(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIPropItemMgr obj = (UIPropItemMgr)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mInitCount");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mInitCount on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.mInitCount);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mInitCountPerframe(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIPropItemMgr obj = (UIPropItemMgr)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mInitCountPerframe");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mInitCountPerframe on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.mInitCountPerframe);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Instance(System.IntPtr L)
	{
		// Static member, so it needs no receiver in slot 1 and skips the null check the instance
		// getters make.
		LuaScriptMgr.Push(L, UIPropItemMgr.Instance);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mTemp(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIPropItemMgr obj = (UIPropItemMgr)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mTemp");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mTemp on a nil value");
			}
		}

		// A field assignment reaches the setter as object, key and value, so the value is in slot
		// 3 and slot 2 holds the field name.
		obj.mTemp = (UIPropItem)LuaScriptMgr.GetUnityObject(L, 3, typeof(UIPropItem));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mInitCount(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIPropItemMgr obj = (UIPropItemMgr)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mInitCount");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mInitCount on a nil value");
			}
		}

		// GetNumber yields a double and the cast truncates toward zero, so assigning 2.9 from Lua
		// stores 2.
		obj.mInitCount = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mInitCountPerframe(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIPropItemMgr obj = (UIPropItemMgr)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mInitCountPerframe");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mInitCountPerframe on a nil value");
			}
		}

		// Same truncation as mInitCount; a value of -1.5 becomes -1.
		obj.mInitCountPerframe = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnFixedUpdate(System.IntPtr L)
	{
		// The single argument is the receiver itself, so Lua must call this with colon syntax,
		// e.g. mgr:OnFixedUpdate().
		LuaScriptMgr.CheckArgsCount(L, 1);
		UIPropItemMgr obj = (UIPropItemMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIPropItemMgr");
		obj.OnFixedUpdate();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetPropItem(System.IntPtr L)
	{
		// Seven slots: the receiver, then UIBase, Transform, Vector3, two strings and a bool,
		// passed to GetPropItem in that same order.
		LuaScriptMgr.CheckArgsCount(L, 7);
		UIPropItemMgr obj = (UIPropItemMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIPropItemMgr");
		UIBase arg0 = (UIBase)LuaScriptMgr.GetUnityObject(L, 2, typeof(UIBase));
		UnityEngine.Transform arg1 = (UnityEngine.Transform)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.Transform));
		UnityEngine.Vector3 arg2 = LuaScriptMgr.GetVector3(L, 4);
		string arg3 = LuaScriptMgr.GetLuaString(L, 5);
		string arg4 = LuaScriptMgr.GetLuaString(L, 6);
		bool arg5 = LuaScriptMgr.GetBoolean(L, 7);
		UIPropItem o = obj.GetPropItem(arg0, arg1, arg2, arg3, arg4, arg5);
		// The returned UIPropItem is the single Lua result, which matches the return value of 1.
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Release(System.IntPtr L)
	{
		// Three slots: the receiver, the UIBase and the UIPropItem to hand back.
		LuaScriptMgr.CheckArgsCount(L, 3);
		UIPropItemMgr obj = (UIPropItemMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIPropItemMgr");
		UIBase arg0 = (UIBase)LuaScriptMgr.GetUnityObject(L, 2, typeof(UIBase));
		UIPropItem arg1 = (UIPropItem)LuaScriptMgr.GetUnityObject(L, 3, typeof(UIPropItem));
		obj.Release(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ReleaseAll(System.IntPtr L)
	{
		// Two slots: the receiver and the UIBase whose items are released.
		LuaScriptMgr.CheckArgsCount(L, 2);
		UIPropItemMgr obj = (UIPropItemMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIPropItemMgr");
		UIBase arg0 = (UIBase)LuaScriptMgr.GetUnityObject(L, 2, typeof(UIBase));
		obj.ReleaseAll(arg0);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int Lua_Eq(System.IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
        UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
        // Both sides are typed as UnityEngine.Object, so Unity's overloaded == is used, and a
        // destroyed object compares equal to null. Any value that is not a Unity object becomes
        // null through the as cast, so two such values compare true.
        bool o = obj1 == obj2;
        LuaScriptMgr.Push(L, o);
        return 1;
    }
}
