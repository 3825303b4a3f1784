/*
 * Binds FamilyBountyManager to Lua so scripts can drive it and read its data. Register builds a
 * name-to-callback table plus a read-only Instance field and passes both to
 * LuaScriptMgr.RegisterLib. Unlike a constructor-less binding, New here does build a fresh manager
 * when called with no arguments. Every other callback checks the stack size, takes the manager
 * from index 1, reads the remaining arguments in order from index 2 onward, converting numbers to
 * int, and calls the same-named C# method. Each callback returns the count of values it pushed:
 * one for methods with a result and zero for void ones.
 */
using System;
using LuaInterface;

public class FamilyBountyManagerWrap
{
	public static void Register(System.IntPtr L)
	{
		// Lua looks methods up by these exact strings, so scripts must use the names as spelled
		// here, GetMemeberName included.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("GetName", GetName),
			new LuaMethod("Init", Init),
			new LuaMethod("UnInit", UnInit),
			new LuaMethod("Update", Update),
			new LuaMethod("OnLoginOver", OnLoginOver),
			new LuaMethod("OnLogout", OnLogout),
			new LuaMethod("OnSwitchServer", OnSwitchServer),
			new LuaMethod("OnSwitchServerOver", OnSwitchServerOver),
			new LuaMethod("ProtocolProcess", ProtocolProcess),
			new LuaMethod("OnOfferInfoList", OnOfferInfoList),
			new LuaMethod("OnHandInItemResult", OnHandInItemResult),
			new LuaMethod("OnSeekHelpResult", OnSeekHelpResult),
			new LuaMethod("OnOfferRewardResult", OnOfferRewardResult),
			new LuaMethod("OnForHelpResult", OnForHelpResult),
			new LuaMethod("OnHelpDataList", OnHelpDataList),
			new LuaMethod("GetMemeberName", GetMemeberName),
			new LuaMethod("GetSeekCount", GetSeekCount),
			new LuaMethod("GetPayCount", GetPayCount),
			new LuaMethod("GetSeekListData", GetSeekListData),
			new LuaMethod("GetTask", GetTask),
			new LuaMethod("IsPosted", IsPosted),
			new LuaMethod("GetOfferReward", GetOfferReward),
			new LuaMethod("PayItem", PayItem),
			new LuaMethod("SeekHelp", SeekHelp),
			new LuaMethod("ForHelp", ForHelp),
			new LuaMethod("GetTaskInfoList", GetTaskInfoList),
			new LuaMethod("GetSeekHelpList", GetSeekHelpList),
			new LuaMethod("GetTaskList", GetTaskList),
			new LuaMethod("New", _CreateFamilyBountyManager),
			new LuaMethod("GetClassType", GetClassType),
		};

		// Passing null as the setter means Instance can only be read from Lua; get_Instance
		// supplies the value.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("Instance", get_Instance, null),
		};

		LuaScriptMgr.RegisterLib(L, "FamilyBountyManager", typeof(FamilyBountyManager), regs, fields, typeof(object));
	}

	/// <summary>
	/// The attribute lets AOT-compiled Mono builds hand this static method to native Lua as a
	/// function pointer; every callback in the class carries it.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateFamilyBountyManager(IntPtr L)
	{
		// lua_gettop gives the number of values passed to this call. FamilyBountyManager.New()
		// with a dot gives 0. A colon call passes the library table as self, making the count 1
		// and taking the error branch.
		int count = LuaDLL.lua_gettop(L);

		if (count == 0)
		{
			FamilyBountyManager obj = new FamilyBountyManager();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: FamilyBountyManager.New");
		}

		// Reached only on the error path, reporting zero results.
		return 0;
	}

	/// <summary>
	/// Cached once so GetClassType pushes the same Type object on every call.
	/// </summary>
	static Type classType = typeof(FamilyBountyManager);

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Instance(IntPtr L)
	{
		// The C# static is read on each access, so Lua sees whatever object Instance holds at the
		// moment of the call.
		LuaScriptMgr.PushObject(L, FamilyBountyManager.Instance);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetName(IntPtr L)
	{
		// The count includes the manager at index 1, so 1 means the method takes no arguments
		// beyond self.
		LuaScriptMgr.CheckArgsCount(L, 1);
		FamilyBountyManager obj = (FamilyBountyManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "FamilyBountyManager");
		string o = obj.GetName();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Init(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		FamilyBountyManager obj = (FamilyBountyManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "FamilyBountyManager");
		// The bool result goes back to Lua as a single true or false return value.
		bool o = obj.Init();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UnInit(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		FamilyBountyManager obj = (FamilyBountyManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "FamilyBountyManager");
		obj.UnInit();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Update(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		FamilyBountyManager obj = (FamilyBountyManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "FamilyBountyManager");
		obj.Update();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnLoginOver(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		FamilyBountyManager obj = (FamilyBountyManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "FamilyBountyManager");
		obj.OnLoginOver();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnLogout(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		FamilyBountyManager obj = (FamilyBountyManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "FamilyBountyManager");
		obj.OnLogout();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnSwitchServer(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		FamilyBountyManager obj = (FamilyBountyManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "FamilyBountyManager");
		obj.OnSwitchServer();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnSwitchServerOver(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		FamilyBountyManager obj = (FamilyBountyManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "FamilyBountyManager");
		obj.OnSwitchServerOver();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ProtocolProcess(IntPtr L)
	{
		// Three stack values: the manager, an array at index 2 read as bytes, and an int at index
		// 3, passed in that order.
		LuaScriptMgr.CheckArgsCount(L, 3);
		FamilyBountyManager obj = (FamilyBountyManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "FamilyBountyManager");
		byte[] arg0 = LuaScriptMgr.GetArrayNumber<byte>(L, 2);
		// The number is cast to int, which drops any fraction, so 12.9 becomes 12.
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		obj.ProtocolProcess(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnOfferInfoList(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		FamilyBountyManager obj = (FamilyBountyManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "FamilyBountyManager");
		LuaInterface.LuaTable arg0 = LuaScriptMgr.GetLuaTable(L, 2);
		obj.OnOfferInfoList(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnHandInItemResult(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		FamilyBountyManager obj = (FamilyBountyManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "FamilyBountyManager");
		// The fractional part is dropped by the cast, so 2.9 becomes 2 and -2.9 becomes -2.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.OnHandInItemResult(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnSeekHelpResult(IntPtr L)
	{
		// Two ints from indexes 2 and 3 are passed positionally, so swapping them on the Lua side
		// swaps the C# parameters.
		LuaScriptMgr.CheckArgsCount(L, 3);
		FamilyBountyManager obj = (FamilyBountyManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "FamilyBountyManager");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		obj.OnSeekHelpResult(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnOfferRewardResult(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		FamilyBountyManager obj = (FamilyBountyManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "FamilyBountyManager");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.OnOfferRewardResult(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnForHelpResult(IntPtr L)
	{
		// Four stack values: the manager plus three ints read from indexes 2, 3 and 4, in the
		// order the C# method expects.
		LuaScriptMgr.CheckArgsCount(L, 4);
		FamilyBountyManager obj = (FamilyBountyManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "FamilyBountyManager");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		int arg2 = (int)LuaScriptMgr.GetNumber(L, 4);
		obj.OnForHelpResult(arg0, arg1, arg2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnHelpDataList(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		FamilyBountyManager obj = (FamilyBountyManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "FamilyBountyManager");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		// Mixed types: an int at index 2 followed by a table at index 3. The Lua caller must keep
		// this order to match the C# signature.
		LuaInterface.LuaTable arg1 = LuaScriptMgr.GetLuaTable(L, 3);
		obj.OnHelpDataList(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetMemeberName(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		FamilyBountyManager obj = (FamilyBountyManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "FamilyBountyManager");
		string o = obj.GetMemeberName();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetSeekCount(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		FamilyBountyManager obj = (FamilyBountyManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "FamilyBountyManager");
		// The int count is pushed as a Lua number, one return value.
		int o = obj.GetSeekCount();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetPayCount(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		FamilyBountyManager obj = (FamilyBountyManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "FamilyBountyManager");
		int o = obj.GetPayCount();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetSeekListData(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		FamilyBountyManager obj = (FamilyBountyManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "FamilyBountyManager");
		// The list of ints is pushed as a single object, one return value.
		System.Collections.Generic.List<int> o = obj.GetSeekListData();
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetTask(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		FamilyBountyManager obj = (FamilyBountyManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "FamilyBountyManager");
		// The int key read from index 2 selects the task. Whatever FamilyBountyTaskData the
		// manager returns is pushed as one value.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		FamilyBountyTaskData o = obj.GetTask(arg0);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsPosted(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		FamilyBountyManager obj = (FamilyBountyManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "FamilyBountyManager");
		bool o = obj.IsPosted();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetOfferReward(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		FamilyBountyManager obj = (FamilyBountyManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "FamilyBountyManager");
		// The C# method returns nothing here, so the callback reports zero results and a Lua
		// caller receives no values despite the Get prefix.
		obj.GetOfferReward();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PayItem(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		FamilyBountyManager obj = (FamilyBountyManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "FamilyBountyManager");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		// The single int argument at index 2 is forwarded; no result comes back to Lua.
		obj.PayItem(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SeekHelp(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		FamilyBountyManager obj = (FamilyBountyManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "FamilyBountyManager");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.SeekHelp(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ForHelp(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		FamilyBountyManager obj = (FamilyBountyManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "FamilyBountyManager");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		// Both ints are forwarded in stack order, index 2 first, then index 3.
		obj.ForHelp(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetTaskInfoList(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		FamilyBountyManager obj = (FamilyBountyManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "FamilyBountyManager");
		// Like GetOfferReward, this pushes nothing, so Lua gets no return value.
		obj.GetTaskInfoList();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetSeekHelpList(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		FamilyBountyManager obj = (FamilyBountyManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "FamilyBountyManager");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		// Takes one int from index 2 and, being void in C#, returns no values to Lua.
		obj.GetSeekHelpList(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetTaskList(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		FamilyBountyManager obj = (FamilyBountyManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "FamilyBountyManager");
		// Unlike GetTaskInfoList, this one returns data: the task list is pushed as one object.
		System.Collections.Generic.List<FamilyBountyTaskData> o = obj.GetTaskList();
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}
}
