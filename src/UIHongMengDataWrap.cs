#define DLLLua
#if DLLLua
using LuaInterface;
using System;
using System.Collections.Generic;

public class UIHongMengDataWrap
{
	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("OnInit", OnInit),
			new LuaMethod("GetList", GetList),
			new LuaMethod("Load", Load),
			new LuaMethod("GetHongmengAmuletLocalData", GetHongmengAmuletLocalData),
			new LuaMethod("GetListDataNet", GetListDataNet),
			new LuaMethod("CheckIsShowHongmengDataNet", CheckIsShowHongmengDataNet),
			new LuaMethod("GetRefreshMapIdListNet", GetRefreshMapIdListNet),
			new LuaMethod("IsShowRefresh", IsShowRefresh),
			new LuaMethod("OnClose", OnClose),
			new LuaMethod("isDieAll", isDieAll),
			new LuaMethod("New", _CreateUIHongMengData),
			new LuaMethod("GetClassType", GetClassType),
		};

		LuaField[] fields = new LuaField[]
		{
		};

		LuaScriptMgr.RegisterLib(L, "UIHongMengData", typeof(UIHongMengData), regs, fields, typeof(object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateUIHongMengData(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		if (count == 0)
		{
			UIHongMengData obj = new UIHongMengData();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: UIHongMengData.New");
			return 0;
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnInit(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaTable o = LuaScriptMgr.GetLuaTable(L, 1);
		UIHongMengData.OnInit(o);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetList(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int sessionId = (int)LuaScriptMgr.GetNumber(L, 1);
		List<HongmengAmuletData> o = UIHongMengData.GetList(sessionId);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Load(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		byte[] fileText = LuaScriptMgr.GetArrayNumber<byte>(L, 1);
		UIHongMengData.Load(fileText);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetHongmengAmuletLocalData(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		if (count == 0)
		{
			List<HongmengAmuletLocalData> o = UIHongMengData.GetHongmengAmuletLocalData();
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		else if (count == 1)
		{
			int sessionId = (int)LuaScriptMgr.GetNumber(L, 1);
			HongmengAmuletLocalData o = UIHongMengData.GetHongmengAmuletLocalData(sessionId);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: UIHongMengData.GetHongmengAmuletLocalData");
			return 0;
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetListDataNet(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		List<HongmengAmuletData> o = UIHongMengData.GetListDataNet();
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CheckIsShowHongmengDataNet(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		if (count == 1 && LuaScriptMgr.CheckTypes(L, 1, typeof(HongmengAmuletData)))
		{
			HongmengAmuletData p1 = (HongmengAmuletData)LuaScriptMgr.GetLuaObject(L, 1);
			bool o = UIHongMengData.CheckIsShowHongmengDataNet(p1);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 1 && LuaScriptMgr.CheckTypes(L, 1, typeof(List<HongmengAmuletData>)))
		{
			List<HongmengAmuletData> p1 = (List<HongmengAmuletData>)LuaScriptMgr.GetLuaObject(L, 1);
			bool o = UIHongMengData.CheckIsShowHongmengDataNet(p1);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: UIHongMengData.CheckIsShowHongmengDataNet");
			return 0;
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetRefreshMapIdListNet(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		List<int> o = UIHongMengData.GetRefreshMapIdListNet();
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsShowRefresh(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int mapId = (int)LuaScriptMgr.GetNumber(L, 1);
		bool o = UIHongMengData.IsShowRefresh(mapId);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnClose(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		UIHongMengData.OnClose();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int isDieAll(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int sessionId = (int)LuaScriptMgr.GetNumber(L, 1);
		bool o = UIHongMengData.isDieAll(sessionId);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	static Type classType = typeof(UIHongMengData);
}
#endif
