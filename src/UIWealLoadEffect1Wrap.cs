/*
 * Exposes the UIWealLoadEffect1 component to Lua, registered with MonoBehaviour as its base type.
 * Scripts cannot construct it and use an existing instance to call InitEffect, ResetEffect and
 * ReleaseAllEffect. They read and write the UIWeal and Mobj instance fields and the static
 * m_effectCallBack delegate. __eq lets Lua compare two wrapped values through Unity's object
 * equality.
 */
using System;
using LuaInterface;
using UnityEngine;

public class UIWealLoadEffect1Wrap
{
	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("InitEffect", InitEffect),
			new LuaMethod("ResetEffect", ResetEffect),
			new LuaMethod("ReleaseAllEffect", ReleaseAllEffect),
			new LuaMethod("New", _CreateUIWealLoadEffect1),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		LuaField[] fields = new LuaField[]
		{
			new LuaField("UIWeal", get_UIWeal, set_UIWeal),
			new LuaField("Mobj", get_Mobj, set_Mobj),
			new LuaField("m_effectCallBack", get_m_effectCallBack, set_m_effectCallBack),
		};

		LuaScriptMgr.RegisterLib(L, "UIWealLoadEffect1", typeof(UIWealLoadEffect1), regs, fields, typeof(MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateUIWealLoadEffect1(IntPtr L)
	{
		// New always raises a Lua error; instances come from existing components.
		LuaDLL.luaL_error(L, "UIWealLoadEffect1 class does not have a constructor function");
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
	static int get_UIWeal(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIWealLoadEffect1 obj = (UIWealLoadEffect1)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name UIWeal");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index UIWeal on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.UIWeal);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Mobj(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIWealLoadEffect1 obj = (UIWealLoadEffect1)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name Mobj");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index Mobj on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.Mobj);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_m_effectCallBack(IntPtr L)
	{
		// m_effectCallBack is static, so neither accessor reads an object from slot 1.
		LuaScriptMgr.Push(L, UIWealLoadEffect1.m_effectCallBack);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_UIWeal(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIWealLoadEffect1 obj = (UIWealLoadEffect1)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name UIWeal");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index UIWeal on a nil value");
			}
		}

		// The value is in slot 3; slot 1 is the component whose field is set.
		obj.UIWeal = (UIBase)LuaScriptMgr.GetUnityObject(L, 3, typeof(UIBase));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_Mobj(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIWealLoadEffect1 obj = (UIWealLoadEffect1)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name Mobj");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index Mobj on a nil value");
			}
		}

		obj.Mobj = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.GameObject));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_m_effectCallBack(IntPtr L)
	{
		// Slot 3 holds the assigned value. A Lua function is wrapped in a no-argument
		// EffectCallBack that calls it; any other value is read as an EffectCallBack object.
		LuaTypes funcType = LuaDLL.lua_type(L, 3);

		if (funcType != LuaTypes.LUA_TFUNCTION)
		{
			UIWealLoadEffect1.m_effectCallBack = (UIWealLoadEffect1.EffectCallBack)LuaScriptMgr.GetNetObject(L, 3, typeof(UIWealLoadEffect1.EffectCallBack));
		}
		else
		{
			LuaFunction func = LuaScriptMgr.ToLuaFunction(L, 3);
			UIWealLoadEffect1.m_effectCallBack = () =>
			{
				func.Call();
			};
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int InitEffect(IntPtr L)
	{
		// Eight slots are expected: the component in slot 1 followed by the seven InitEffect
		// arguments.
		LuaScriptMgr.CheckArgsCount(L, 8);
		UIWealLoadEffect1 obj = (UIWealLoadEffect1)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIWealLoadEffect1");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		string arg1 = LuaScriptMgr.GetLuaString(L, 3);
		float arg2 = (float)LuaScriptMgr.GetNumber(L, 4);
		Vector3 arg3 = LuaScriptMgr.GetVector3(L, 5);
		bool arg4 = LuaScriptMgr.GetBoolean(L, 6);
		// Lua numbers arrive as double and the int casts truncate toward zero, so 2.9 becomes 2
		// and -1.5 becomes -1.
		int arg5 = (int)LuaScriptMgr.GetNumber(L, 7);
		int arg6 = (int)LuaScriptMgr.GetNumber(L, 8);
		obj.InitEffect(arg0, arg1, arg2, arg3, arg4, arg5, arg6);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ResetEffect(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UIWealLoadEffect1 obj = (UIWealLoadEffect1)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIWealLoadEffect1");
		obj.ResetEffect();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ReleaseAllEffect(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UIWealLoadEffect1 obj = (UIWealLoadEffect1)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIWealLoadEffect1");
		obj.ReleaseAllEffect();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The as cast turns any value that is not a UnityEngine.Object into null, so comparing two
		// such values gives null == null, which is true.
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// Uses UnityEngine.Object's overloaded ==, not raw reference equality.
		bool o = obj1 == obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Shared type value that GetClassType pushes.
	/// </summary>
	static Type classType = typeof(UIWealLoadEffect1);
}
