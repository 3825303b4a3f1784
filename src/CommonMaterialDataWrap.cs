/*
 * Exposes the CommonMaterialData struct to Lua: Register binds a constructor, a type query and a
 * getter/setter pair for each field under the global name CommonMaterialData. Each accessor finds
 * the struct in Lua stack slot 1 through GetSelf. Because the struct is a value type, every setter
 * edits a local copy and then writes it back into slot 1 with SetValueObject; without that
 * write-back, assignments made from Lua would be lost.
 */
using System;
using LuaInterface;

public class CommonMaterialDataWrap
{
    private static Type classType = typeof(CommonMaterialData);

    public static void Register(IntPtr L)
    {
        LuaMethod[] regs = new LuaMethod[]
        {
            new LuaMethod("New", _CreateCommonMaterialData),
            new LuaMethod("GetClassType", GetClassType),
        };

        LuaField[] fields = new LuaField[]
        {
            new LuaField("materialType", get_materialType, set_materialType),
            new LuaField("itemIndex", get_itemIndex, set_itemIndex),
            new LuaField("materialNum", get_materialNum, set_materialNum),
        };

        LuaScriptMgr.RegisterLib(L, "CommonMaterialData", typeof(CommonMaterialData), regs, fields, null);
    }

    /// <summary>
    /// Fetches the struct bound to Lua slot 1. When nothing is found it raises a Lua error, calling
    /// the member unknown if slot 1 is a table, and reporting an index on a nil value otherwise.
    /// </summary>
    private static CommonMaterialData GetSelf(IntPtr L, string member)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);

        if (o == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name " + member);
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index " + member + " on a nil value");
            }
        }

        return (CommonMaterialData)o;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    private static int _CreateCommonMaterialData(IntPtr L)
    {
        // Accepts no arguments, so New() from Lua returns a zero-initialised struct.
        LuaScriptMgr.CheckArgsCount(L, 0);
        CommonMaterialData obj = new CommonMaterialData();
        LuaScriptMgr.PushValue(L, obj);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    private static int GetClassType(IntPtr L)
    {
        LuaScriptMgr.Push(L, classType);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    private static int get_materialType(IntPtr L)
    {
        CommonMaterialData obj = GetSelf(L, "materialType");
        LuaScriptMgr.Push(L, obj.materialType);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    private static int get_itemIndex(IntPtr L)
    {
        CommonMaterialData obj = GetSelf(L, "itemIndex");
        LuaScriptMgr.PushValue(L, obj.itemIndex);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    private static int get_materialNum(IntPtr L)
    {
        CommonMaterialData obj = GetSelf(L, "materialNum");
        LuaScriptMgr.Push(L, obj.materialNum);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    private static int set_materialType(IntPtr L)
    {
        CommonMaterialData obj = GetSelf(L, "materialType");
        // Slot 3 holds the assigned value, following the table, key, value order that a Lua field
        // assignment passes to a setter.
        obj.materialType = (eRewardType)LuaScriptMgr.GetNetObject(L, 3, typeof(eRewardType));
        LuaScriptMgr.SetValueObject(L, 1, obj);
        return 0;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    private static int set_itemIndex(IntPtr L)
    {
        CommonMaterialData obj = GetSelf(L, "itemIndex");
        obj.itemIndex = (ItemIndex)LuaScriptMgr.GetNetObject(L, 3, typeof(ItemIndex));
        LuaScriptMgr.SetValueObject(L, 1, obj);
        return 0;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    private static int set_materialNum(IntPtr L)
    {
        CommonMaterialData obj = GetSelf(L, "materialNum");
        // The cast to int drops any fraction, so assigning 2.7 from Lua stores 2.
        obj.materialNum = (int)LuaScriptMgr.GetNumber(L, 3);
        LuaScriptMgr.SetValueObject(L, 1, obj);
        return 0;
    }
}
