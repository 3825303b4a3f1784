/*
 * Exposes the UILink component to Lua scripts. Register gathers the method callbacks and the links
 * field accessors and hands them to LuaScriptMgr.RegisterLib under the Lua name "UILink", with
 * MonoBehaviour as the base type. Each callback reads its arguments from the Lua stack, calls into
 * the UILink instance, pushes any result and returns how many values it pushed.
 */
using System;
using LuaInterface;
using UnityEngine;

public class UILinkWrap
{
    /// <summary>
    /// Cached once and handed back to Lua by GetClassType.
    /// </summary>
    static Type classType = typeof(UILink);

    public static void Register(IntPtr L)
    {
        LuaMethod[] methods = new LuaMethod[]
        {
            new LuaMethod("Get", Get),
            new LuaMethod("ShowKeys", ShowKeys),
            new LuaMethod("New", _CreateUILink),
            new LuaMethod("GetClassType", GetClassType),
            new LuaMethod("__eq", Lua_Eq),
        };

        LuaField[] fields = new LuaField[]
        {
            new LuaField("links", get_links, set_links),
        };

        LuaScriptMgr.RegisterLib(L, "UILink", typeof(UILink), methods, fields, typeof(MonoBehaviour));
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int _CreateUILink(IntPtr L)
    {
        // Calling New always raises a Lua error, so Lua scripts cannot create a UILink through
        // this binding.
        LuaDLL.luaL_error(L, "UILink class does not have a constructor function");
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int GetClassType(IntPtr L)
    {
        LuaScriptMgr.Push(L, classType);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_links(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        UILink obj = (UILink)o;

        // The error message depends on what is in slot 1: a Lua table that is not a UILink gets
        // "unknown member name links", while any other value, such as nil, gets the nil-index
        // message.
        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name links");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index links on a nil value");
            }
        }

        LuaScriptMgr.PushArray(L, obj.links);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_links(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        UILink obj = (UILink)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name links");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index links on a nil value");
            }
        }

        // Slot 1 holds the UILink and the new array is read from slot 3.
        obj.links = LuaScriptMgr.GetArrayObject<UILink.Link>(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int Get(IntPtr L)
    {
        int count = LuaDLL.lua_gettop(L);

        // The count includes the instance itself. For example, link:Get("a") gives a count of 2
        // and returns a GameObject, and link:Get("a", "b") gives 3 and returns a Component. Any
        // other count raises an error.
        if (count == 2)
        {
            UILink obj = (UILink)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UILink");
            string arg0 = LuaScriptMgr.GetLuaString(L, 2);
            UnityEngine.GameObject o = obj.Get(arg0);
            LuaScriptMgr.Push(L, o);
            return 1;
        }
        else if (count == 3)
        {
            UILink obj = (UILink)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UILink");
            string arg0 = LuaScriptMgr.GetLuaString(L, 2);
            string arg1 = LuaScriptMgr.GetLuaString(L, 3);
            UnityEngine.Component o = obj.Get(arg0, arg1);
            LuaScriptMgr.Push(L, o);
            return 1;
        }
        else
        {
            LuaDLL.luaL_error(L, "invalid arguments to method: UILink.Get");
        }

        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int ShowKeys(IntPtr L)
    {
        // Only the instance may be passed, as in link:ShowKeys().
        LuaScriptMgr.CheckArgsCount(L, 1);
        UILink obj = (UILink)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UILink");
        obj.ShowKeys();
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int Lua_Eq(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
        UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
        // This uses Unity's overloaded ==, so a destroyed object compares equal to null. Values
        // that are not UnityEngine.Object become null through the as casts, so two such values
        // compare equal.
        bool o = obj1 == obj2;
        LuaScriptMgr.Push(L, o);
        return 1;
    }
}
