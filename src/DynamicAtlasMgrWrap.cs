/*
 * Exposes DynamicAtlasMgr to Lua. Register binds Lua-visible names to static callbacks. Each
 * callback reads its arguments from the Lua stack, forwards them to a DynamicAtlasMgr instance or
 * its statics, and pushes any result back. Every callback returns the count of values it pushed,
 * which tells Lua how many results to take. Instance methods expect the object itself in stack
 * slot 1, so Lua code must call them with colon syntax.
 */
using UnityEngine;
using LuaInterface;
using System;


public class DynamicAtlasMgrWrap
{
	public static void Register(IntPtr L)
	{
		// Each entry pairs a Lua-side name with its callback; Lua's "New" reaches
		// _CreateDynamicAtlasMgr rather than a method of the same name.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("CreateOftenUseDynAtlas", CreateOftenUseDynAtlas),
			new LuaMethod("SetUISprite", SetUISprite),
			new LuaMethod("DelUISprite", DelUISprite),
			new LuaMethod("LoadIconAsset", LoadIconAsset),
			new LuaMethod("SetTitle", SetTitle),
			new LuaMethod("New", _CreateDynamicAtlasMgr),
			new LuaMethod("GetClassType", GetClassType),
		};

		// Instance and IsIconAssetLoadOver pass null as the setter, so Lua can read them but not
		// assign them.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("MaxOftenUseDynAtlasCount", get_MaxOftenUseDynAtlasCount, set_MaxOftenUseDynAtlasCount),
			new LuaField("UseResource", get_UseResource, set_UseResource),
			new LuaField("Instance", get_Instance, null),
			new LuaField("IsIconAssetLoadOver", get_IsIconAssetLoadOver, null),
		};

		LuaScriptMgr.RegisterLib(L, "DynamicAtlasMgr", typeof(DynamicAtlasMgr), regs, fields, typeof(object));
	}

	/// <summary>
	/// The attribute lets native Lua code call this static method as a callback, and every callback
	/// in this class carries it.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateDynamicAtlasMgr(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		// Only a call with no arguments builds a new manager; any argument makes the call raise a
		// Lua error instead.
		if (count == 0)
		{
			DynamicAtlasMgr obj = new DynamicAtlasMgr();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: DynamicAtlasMgr.New");
		}

		return 0;
	}

	static Type classType = typeof(DynamicAtlasMgr);

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_MaxOftenUseDynAtlasCount(IntPtr L)
	{
		LuaScriptMgr.Push(L, DynamicAtlasMgr.MaxOftenUseDynAtlasCount);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_UseResource(IntPtr L)
	{
		LuaScriptMgr.Push(L, DynamicAtlasMgr.UseResource);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Instance(IntPtr L)
	{
		LuaScriptMgr.PushObject(L, DynamicAtlasMgr.Instance);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_IsIconAssetLoadOver(IntPtr L)
	{
		// Slot 1 holds the object being indexed; when nothing usable is found there, obj is null
		// and the Lua type of slot 1 picks which error message is raised.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		DynamicAtlasMgr obj = (DynamicAtlasMgr)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name IsIconAssetLoadOver");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index IsIconAssetLoadOver on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.IsIconAssetLoadOver);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_MaxOftenUseDynAtlasCount(IntPtr L)
	{
		// Setters read slot 3 because a Lua field assignment hands them the table, then the key,
		// then the value. The number is truncated toward zero by the cast, so 4.9 stores 4.
		DynamicAtlasMgr.MaxOftenUseDynAtlasCount = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_UseResource(IntPtr L)
	{
		DynamicAtlasMgr.UseResource = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CreateOftenUseDynAtlas(IntPtr L)
	{
		// The count includes the object itself, so two Lua arguments plus self make three.
		LuaScriptMgr.CheckArgsCount(L, 3);
		DynamicAtlasMgr obj = (DynamicAtlasMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "DynamicAtlasMgr");
		int iAdaptIndex = (int)LuaScriptMgr.GetNumber(L, 2);
		int iMaxSprNum = (int)LuaScriptMgr.GetNumber(L, 3);
		DynAtlasInfo o = obj.CreateOftenUseDynAtlas(iAdaptIndex, iMaxSprNum);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetUISprite(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		DynamicAtlasMgr obj = (DynamicAtlasMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "DynamicAtlasMgr");
		UISprite arg0 = (UISprite)LuaScriptMgr.GetUnityObject(L, 2, typeof(UISprite));
		string arg1 = LuaScriptMgr.GetLuaString(L, 3);
		UIAtlas arg2 = (UIAtlas)LuaScriptMgr.GetUnityObject(L, 4, typeof(UIAtlas));
		obj.SetUISprite(arg0, arg1, arg2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DelUISprite(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		DynamicAtlasMgr obj = (DynamicAtlasMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "DynamicAtlasMgr");
		UISprite arg0 = (UISprite)LuaScriptMgr.GetUnityObject(L, 2, typeof(UISprite));
		string arg1 = LuaScriptMgr.GetLuaString(L, 3);
		obj.DelUISprite(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadIconAsset(IntPtr L)
	{
		// Takes only the object itself and pushes nothing, so the Lua call yields no result.
		LuaScriptMgr.CheckArgsCount(L, 1);
		DynamicAtlasMgr obj = (DynamicAtlasMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "DynamicAtlasMgr");
		obj.LoadIconAsset();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetTitle(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		DynamicAtlasMgr obj = (DynamicAtlasMgr)LuaScriptMgr.GetNetObjectSelf(L, 1, "DynamicAtlasMgr");
		UITexture arg0 = (UITexture)LuaScriptMgr.GetUnityObject(L, 2, typeof(UITexture));
		string arg1 = LuaScriptMgr.GetLuaString(L, 3);
		obj.SetTitle(arg0, arg1);
		return 0;
	}
}
