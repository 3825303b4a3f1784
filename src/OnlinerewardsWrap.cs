/*
 * Exposes the Onlinerewards class to Lua scripts through LuaInterface. Register installs a
 * constructor, a type query, four instance methods and a static Instance field under the Lua name
 * "Onlinerewards". Each callback reads its arguments from the Lua stack, calls the matching C#
 * member and returns the number of values it pushed back.
 */
using System;
using LuaInterface;

public class OnlinerewardsWrap {
    public static void Register(IntPtr L) {
        // Each entry pairs the name Lua scripts call with the static callback that handles it.
        LuaMethod[] regs = new LuaMethod[]{
            new LuaMethod("SetProcess_Time", SetProcess_Time),
            new LuaMethod("ShowTrun", ShowTrun),
            new LuaMethod("IsFull", IsFull),
            new LuaMethod("NoticeToWealBtn", NoticeToWealBtn),
            new LuaMethod("New", _CreateOnlinerewards),
            new LuaMethod("GetClassType", GetClassType),
        };

        LuaField[] fields = new LuaField[]{
            new LuaField("Instance", get_Instance, set_Instance),
        };

        // The final typeof(object) is passed as the base type registered for Onlinerewards.
        LuaScriptMgr.RegisterLib(L, "Onlinerewards", typeof(Onlinerewards), regs, fields, typeof(object));
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int _CreateOnlinerewards(IntPtr L) {
        int count = LuaDLL.lua_gettop(L);

        // Only a call with no arguments builds a new instance; any argument raises a Lua error.
        if (count == 0) {
            Onlinerewards obj = new Onlinerewards();
            LuaScriptMgr.PushObject(L, obj);
            return 1;
        } else {
            LuaDLL.luaL_error(L, "invalid arguments to method: Onlinerewards.New");
        }

        return 0;
    }

    static Type classType = typeof(Onlinerewards);

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int GetClassType(IntPtr L) {
        LuaScriptMgr.Push(L, classType);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_Instance(IntPtr L) {
        LuaScriptMgr.PushObject(L, Onlinerewards.Instance);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_Instance(IntPtr L) {
        // The new value is read from stack slot 3, which follows the target and the field name
        // passed to the setter.
        Onlinerewards.Instance = (Onlinerewards)LuaScriptMgr.GetNetObject(L, 3, typeof(Onlinerewards));
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int SetProcess_Time(IntPtr L) {
        // The count includes the object itself in slot 1, so 2 means self plus one number.
        LuaScriptMgr.CheckArgsCount(L, 2);
        Onlinerewards obj = (Onlinerewards)LuaScriptMgr.GetNetObjectSelf(L, 1, "Onlinerewards");
        // The Lua number is cast to int, which drops any fraction toward zero, so 3.7 becomes 3.
        int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
        obj.SetProcess_Time(arg0);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int ShowTrun(IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 2);
        Onlinerewards obj = (Onlinerewards)LuaScriptMgr.GetNetObjectSelf(L, 1, "Onlinerewards");
        int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
        obj.ShowTrun(arg0);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int IsFull(IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 2);
        Onlinerewards obj = (Onlinerewards)LuaScriptMgr.GetNetObjectSelf(L, 1, "Onlinerewards");
        int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
        obj.IsFull(arg0);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int NoticeToWealBtn(IntPtr L) {
        // Slot 1 holds the object and slots 2 to 4 hold the three numbers, each truncated to int.
        LuaScriptMgr.CheckArgsCount(L, 4);
        Onlinerewards obj = (Onlinerewards)LuaScriptMgr.GetNetObjectSelf(L, 1, "Onlinerewards");
        int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
        int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
        int arg2 = (int)LuaScriptMgr.GetNumber(L, 4);
        obj.NoticeToWealBtn(arg0,arg1,arg2);
        return 0;
    }
}
