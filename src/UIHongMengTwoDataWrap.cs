#define DLLLua
#if DLLLua
using LuaInterface;
using System;

public class UIHongMengTwoDataWrap
{
	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("LoadItemNpc", LoadItemNpc),
			new LuaMethod("LoadCultivate", LoadCultivate),
			new LuaMethod("GetLocalCultivateDataByItemId", GetLocalCultivateDataByItemId),
			new LuaMethod("GetLocalNpcDataByItemId", GetLocalNpcDataByItemId),
			new LuaMethod("OnInit", OnInit),
			new LuaMethod("AnalyzeToData2", AnalyzeToData2),
			new LuaMethod("State", State),
			new LuaMethod("New", _CreateUIHongMengTwoData),
			new LuaMethod("GetClassType", GetClassType),
		};

		LuaField[] fields = new LuaField[]
		{
			new LuaField("data", get_data, set_data),
			new LuaField("HongmengTwoDataMeaasge", get_HongmengTwoDataMeaasge, set_HongmengTwoDataMeaasge),
			new LuaField("HongmengTwoDataErrorMeaasge", get_HongmengTwoDataErrorMeaasge, set_HongmengTwoDataErrorMeaasge),
			new LuaField("HongmengTwoDownTimeKey", get_HongmengTwoDownTimeKey, set_HongmengTwoDownTimeKey),
		};

		LuaScriptMgr.RegisterLib(L, "UIHongMengTwoData", typeof(UIHongMengTwoData), regs, fields, typeof(UIData));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateUIHongMengTwoData(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		if (count == 0)
		{
			UIHongMengTwoData obj = new UIHongMengTwoData();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: UIHongMengTwoData.New");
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
	static int get_data(IntPtr L)
	{
		LuaScriptMgr.PushObject(L, UIHongMengTwoData.data);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_HongmengTwoDataMeaasge(IntPtr L)
	{
		LuaScriptMgr.Push(L, UIHongMengTwoData.HongmengTwoDataMeaasge);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_HongmengTwoDataErrorMeaasge(IntPtr L)
	{
		LuaScriptMgr.Push(L, UIHongMengTwoData.HongmengTwoDataErrorMeaasge);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_HongmengTwoDownTimeKey(IntPtr L)
	{
		LuaScriptMgr.Push(L, UIHongMengTwoData.HongmengTwoDownTimeKey);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_data(IntPtr L)
	{
		UIHongMengTwoData.data = (HongmengAmuletTwoData)LuaScriptMgr.GetNetObject(L, 3, typeof(HongmengAmuletTwoData));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_HongmengTwoDataMeaasge(IntPtr L)
	{
		UIHongMengTwoData.HongmengTwoDataMeaasge = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_HongmengTwoDataErrorMeaasge(IntPtr L)
	{
		UIHongMengTwoData.HongmengTwoDataErrorMeaasge = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_HongmengTwoDownTimeKey(IntPtr L)
	{
		UIHongMengTwoData.HongmengTwoDownTimeKey = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadItemNpc(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		byte[] fileText = LuaScriptMgr.GetArrayNumber<byte>(L, 1);
		UIHongMengTwoData.LoadItemNpc(fileText);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadCultivate(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		byte[] fileText = LuaScriptMgr.GetArrayNumber<byte>(L, 1);
		UIHongMengTwoData.LoadCultivate(fileText);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetLocalCultivateDataByItemId(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string itemId = LuaScriptMgr.GetLuaString(L, 1);
		HongMengLocalCultivateData o = UIHongMengTwoData.GetLocalCultivateDataByItemId(itemId);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetLocalNpcDataByItemId(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string itemId = LuaScriptMgr.GetLuaString(L, 1);
		HongMengLocalItemNpcData o = UIHongMengTwoData.GetLocalNpcDataByItemId(itemId);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnInit(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaTable o = LuaScriptMgr.GetLuaTable(L, 1);
		UIHongMengTwoData.OnInit(o);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AnalyzeToData2(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UIHongMengTwoData obj = (UIHongMengTwoData)LuaScriptMgr.GetNetObjectSelf(L, 1, "UIHongMengTwoData");
		LuaTable p2 = LuaScriptMgr.GetLuaTable(L, 2);
		obj.AnalyzeToData2(p2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int State(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int state = (int)LuaScriptMgr.GetNumber(L, 1);
		UIHongMengTwoData.State(state);
		return 0;
	}

	static Type classType = typeof(UIHongMengTwoData);
}
#endif
