/*
 * Exposes GemManager to Lua as a library named "GemManager": a constructor, a type getter, the
 * instance methods Load and GetGemNameByGDP, the static UpdateShopGemInfo, a read-write
 * mGemShowDataList field and a read-only Instance field. Register must run first; after that, each
 * callback reads its arguments from the Lua stack, calls GemManager, and returns the number of
 * values pushed. Field accessors get the target object through GetSelf, while instance methods use
 * GetNetObjectSelf with slot 1 as self.
 */
using System;
using System.Collections.Generic;
using LuaInterface;

public class GemManagerWrap
{
    private static Type classType = typeof(GemManager);

    public static void Register(IntPtr L)
    {
        LuaMethod[] methods = new LuaMethod[]
        {
            new LuaMethod("Load", Load),
            new LuaMethod("GetGemNameByGDP", GetGemNameByGDP),
            new LuaMethod("UpdateShopGemInfo", UpdateShopGemInfo),
            new LuaMethod("New", _CreateGemManager),
            new LuaMethod("GetClassType", GetClassType),
        };
        // mGemShowDataList has both a getter and setter; Instance has a null setter and is
        // read-only from Lua.
        LuaField[] fields = new LuaField[]
        {
            new LuaField("mGemShowDataList", get_mGemShowDataList, set_mGemShowDataList),
            new LuaField("Instance", get_Instance, null),
        };
        LuaScriptMgr.RegisterLib(L, "GemManager", typeof(GemManager), methods, fields, typeof(object));
    }

    /// <summary>
    /// Only the zero-argument form is supported; any other count raises a Lua error naming
    /// GemManager.New.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int _CreateGemManager(IntPtr L)
    {
        int count = LuaDLL.lua_gettop(L);
        if (count == 0)
        {
            GemManager obj = new GemManager();
            LuaScriptMgr.PushObject(L, obj);
            return 1;
        }
        LuaDLL.luaL_error(L, "invalid arguments to method: GemManager.New");
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int GetClassType(IntPtr L)
    {
        LuaScriptMgr.Push(L, classType);
        return 1;
    }

    /// <summary>
    /// 取出自身对象，为空时报错
    /// </summary>
    private static GemManager GetSelf(IntPtr L)
    {
        GemManager self = (GemManager)LuaScriptMgr.GetLuaObject(L, 1);
        if (self == null)
        {
            LuaTypes type = LuaDLL.lua_type(L, 1);
            if (type == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name mGemShowDataList");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index mGemShowDataList on a nil value");
            }
        }
        return self;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_mGemShowDataList(IntPtr L)
    {
        GemManager self = GetSelf(L);
        LuaScriptMgr.PushObject(L, self.mGemShowDataList);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_Instance(IntPtr L)
    {
        LuaScriptMgr.PushObject(L, GemManager.Instance);
        return 1;
    }

    /// <summary>
    /// The new value comes from stack slot 3, with the target object in slot 1, and nothing is
    /// returned to Lua.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int set_mGemShowDataList(IntPtr L)
    {
        GemManager self = GetSelf(L);
        self.mGemShowDataList = (List<GemShowData>)LuaScriptMgr.GetNetObject(L, 3, typeof(List<GemShowData>));
        return 0;
    }

    /// <summary>
    /// Slot 1 is the GemManager and slot 2 a Lua array read as bytes; the method pushes nothing
    /// back.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int Load(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        GemManager self = (GemManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "GemManager");
        byte[] data = LuaScriptMgr.GetArrayNumber<byte>(L, 2);
        self.Load(data);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int GetGemNameByGDP(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        GemManager self = (GemManager)LuaScriptMgr.GetNetObjectSelf(L, 1, "GemManager");
        // The id must be an ItemIndex object, not a plain number.
        ItemIndex id = (ItemIndex)LuaScriptMgr.GetNetObject(L, 2, typeof(ItemIndex));
        LuaScriptMgr.Push(L, self.GetGemNameByGDP(id));
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int UpdateShopGemInfo(IntPtr L)
    {
        // Static call: no self is read, so Lua passes only the shop id, truncated to int.
        LuaScriptMgr.CheckArgsCount(L, 1);
        int shopID = (int)LuaScriptMgr.GetNumber(L, 1);
        GemManager.UpdateShopGemInfo(shopID);
        return 0;
    }
}
