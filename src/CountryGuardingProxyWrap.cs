/*
 * Binds the static CountryGuardingProxy to Lua under the name CountryGuardingProxy, with object as
 * its base type. The method wrappers check the argument count, read their arguments from the Lua
 * stack and call the static methods. The field wrappers read or overwrite the two static fields
 * directly. New creates an instance, but every registered member acts on static state, so
 * instances carry nothing of their own.
 */
using System;
using LuaInterface;

public class CountryGuardingProxyWrap
{
    private static Type classType = typeof(CountryGuardingProxy);

    public static void Register(IntPtr L)
    {
        LuaMethod[] regs = new LuaMethod[]
        {
            new LuaMethod("ShowCountryGuardingProgress", ShowCountryGuardingProgress),
            new LuaMethod("OnRefreshEnd", OnRefreshEnd),
            new LuaMethod("OnUpdateTime", OnUpdateTime),
            new LuaMethod("New", _CreateCountryGuardingProxy),
            new LuaMethod("GetClassType", GetClassType),
        };

        LuaField[] fields = new LuaField[]
        {
            new LuaField("mCountryGuardingData", get_mCountryGuardingData, set_mCountryGuardingData),
            new LuaField("mState", get_mState, set_mState),
        };

        LuaScriptMgr.RegisterLib(L, "CountryGuardingProxy", typeof(CountryGuardingProxy), regs, fields, typeof(object));
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    private static int _CreateCountryGuardingProxy(IntPtr L)
    {
        // Counts every value on the Lua stack. Only a call with no arguments builds an instance;
        // any other count raises an error naming CountryGuardingProxy.New.
        int count = LuaDLL.lua_gettop(L);

        if (count == 0)
        {
            CountryGuardingProxy obj = new CountryGuardingProxy();
            LuaScriptMgr.PushObject(L, obj);
            return 1;
        }

        LuaDLL.luaL_error(L, "invalid arguments to method: CountryGuardingProxy.New");
        return 0;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    private static int GetClassType(IntPtr L)
    {
        LuaScriptMgr.Push(L, classType);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    private static int get_mCountryGuardingData(IntPtr L)
    {
        LuaScriptMgr.PushObject(L, CountryGuardingProxy.mCountryGuardingData);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    private static int get_mState(IntPtr L)
    {
        LuaScriptMgr.Push(L, CountryGuardingProxy.mState);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    private static int set_mCountryGuardingData(IntPtr L)
    {
        // Slot 3 is the assigned value in a Lua field assignment, and it replaces the cached data
        // for every later reader on both the Lua and C# sides.
        CountryGuardingProxy.mCountryGuardingData = (CountryGuardingData)LuaScriptMgr.GetNetObject(L, 3, typeof(CountryGuardingData));
        return 0;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    private static int set_mState(IntPtr L)
    {
        CountryGuardingProxy.mState = LuaScriptMgr.GetString(L, 3);
        return 0;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    private static int ShowCountryGuardingProgress(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        // Slot 1 may hold any object, and the proxy loads no data unless it is a
        // ProActivityCountryProgressResp. The state string in slot 2 is stored either way.
        object response = LuaScriptMgr.GetVarObject(L, 1);
        string state = LuaScriptMgr.GetLuaString(L, 2);
        CountryGuardingProxy.ShowCountryGuardingProgress(response, state);
        return 0;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    private static int OnRefreshEnd(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 0);
        CountryGuardingProxy.OnRefreshEnd();
        return 0;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    private static int OnUpdateTime(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        // The number is narrowed to float before it is forwarded to UpdateActivityTime on
        // ActivityMgr.mData.
        float time = (float)LuaScriptMgr.GetNumber(L, 1);
        CountryGuardingProxy.OnUpdateTime(time);
        return 0;
    }
}
