/*
 * Exposes RankSystem to Lua as a library named "RankSystem". Register builds tables of method and
 * field bindings and passes them to LuaScriptMgr.RegisterLib. Each binding is a static callback
 * that reads its arguments from the Lua stack, calls the matching RankSystem member, pushes any
 * result, and returns how many values it pushed. Instance methods expect the RankSystem object at
 * stack index 1, so Lua calls them with colon syntax.
 */
using System;
using UnityEngine;

using LuaInterface;

public class RankSystemWrap
{
	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("ReqRank", ReqRank),
			new LuaMethod("Clear", Clear),
			new LuaMethod("GetRankData", GetRankData),
			new LuaMethod("AddMsgCallBack", AddMsgCallBack),
			new LuaMethod("RemoveMsgCallBack", RemoveMsgCallBack),
			new LuaMethod("MsgCallBack", MsgCallBack),
			new LuaMethod("GetMyRank", GetMyRank),
			new LuaMethod("New", _CreateRankSystem),
			new LuaMethod("GetClassType", GetClassType),
		};

		LuaField[] fields = new LuaField[]
		{
			new LuaField("Instance", get_Instance, null),
		};

		LuaScriptMgr.RegisterLib(L, "RankSystem", typeof(RankSystem), regs, fields, typeof(object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateRankSystem(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		// New takes no arguments; passing any argument raises a Lua error.
		if (count == 0)
		{
			RankSystem obj = new RankSystem();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: RankSystem.New");
		}

		return 0;
	}

	static System.Type classType = typeof(RankSystem);
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Instance(IntPtr L)
	{
		LuaScriptMgr.PushObject(L, RankSystem.Instance);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ReqRank(IntPtr L)
	{
		// The count includes self, so obj:ReqRank(3) places two values on the stack.
		LuaScriptMgr.CheckArgsCount(L, 2);
		RankSystem obj = (RankSystem)LuaScriptMgr.GetNetObjectSelf(L, 1, "RankSystem");
		// Lua numbers arrive as doubles and the cast truncates toward zero, so 2.9 becomes 2.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.ReqRank(arg0);
		return 0;
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int Clear(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        RankSystem obj = (RankSystem)LuaScriptMgr.GetNetObjectSelf(L, 1, "RankSystem");
        obj.Clear();
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int GetRankData(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        RankSystem obj = (RankSystem)LuaScriptMgr.GetNetObjectSelf(L, 1, "RankSystem");
        int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
        RankDataCache o = obj.GetRankData(arg0);
        // Returning 1 tells Lua that one value, the cache object, is the call's result.
        LuaScriptMgr.PushObject(L, o);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int AddMsgCallBack(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 3);
        RankSystem obj = (RankSystem)LuaScriptMgr.GetNetObjectSelf(L, 1, "RankSystem");
        string arg0 = LuaScriptMgr.GetLuaString(L, 2);
        RankSystem.RankMsgCallBack arg1 = null;
        LuaTypes funcType2 = LuaDLL.lua_type(L, 3);

        // A third argument that is not a Lua function is read as a C# RankMsgCallBack delegate
        // object.
        if (funcType2 != LuaTypes.LUA_TFUNCTION)
        {
            arg1 = (RankSystem.RankMsgCallBack)LuaScriptMgr.GetNetObject(L, 3, typeof(RankSystem.RankMsgCallBack));
        }
        else
        {
            LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 3);

            // The Lua function is wrapped in a parameterless delegate, and the closure keeps func
            // referenced for as long as RankSystem holds the delegate.
            arg1 = delegate()
            {
                func.Call();
            };
        }
        obj.AddMsgCallBack(arg0, arg1);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int RemoveMsgCallBack(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        RankSystem obj = (RankSystem)LuaScriptMgr.GetNetObjectSelf(L, 1, "RankSystem");
        string arg0 = LuaScriptMgr.GetLuaString(L, 2);
        obj.RemoveMsgCallBack(arg0);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int MsgCallBack(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        RankSystem obj = (RankSystem)LuaScriptMgr.GetNetObjectSelf(L, 1, "RankSystem");
        obj.MsgCallBack();
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int GetMyRank(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        RankSystem obj = (RankSystem)LuaScriptMgr.GetNetObjectSelf(L, 1, "RankSystem");
        int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
        int o = obj.GetMyRank(arg0);
        // The int rank is pushed as a Lua number.
        LuaScriptMgr.Push(L, o);
        return 1;
    }
}
