/*
 * Exposes instance and static methods of Npc to Lua scripts as native callbacks. Each wrapper
 * checks how many values are on the Lua stack, reads the Npc receiver from slot 1 where the method
 * is an instance one, converts the remaining slots to C# arguments, calls the matching Npc method
 * and pushes any result back. Each wrapper returns how many values it pushed, following the Lua C
 * function convention. Only ChangeFeature picks between two overloads, using the stack size.
 * GetCampDes is static and takes its number from slot 1, so its Lua call has no receiver.
 */
using System;
using LuaInterface;
using System.Collections.Generic;

public partial class NpcWrap
{
    /// <summary>
    /// Static Type of Npc, shared by every part of this partial class.
    /// </summary>
    private static Type classType = typeof(Npc);

    /// <summary>
    /// The attribute lets native Lua code call this static method through a LuaCSFunction delegate.
    /// The same pattern repeats for every wrapper below.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int GetCurResist(IntPtr L)
    {
        // The count includes the receiver, so 2 means obj:GetCurResist(type) with one real
        // argument.
        LuaScriptMgr.CheckArgsCount(L, 2);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        // The damage type comes in as a boxed C# object in slot 2, not as a Lua number, so the
        // script must pass the enum value itself.
        DAMAGE_TYPE arg0 = (DAMAGE_TYPE)LuaScriptMgr.GetNetObject(L, 2, typeof(DAMAGE_TYPE));
        int o = obj.GetCurResist(arg0);
        LuaScriptMgr.Push(L, o);
        // Returning 1 tells Lua that one value, the resist just pushed, is the call's result.
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int GetResist(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        DAMAGE_TYPE arg0 = (DAMAGE_TYPE)LuaScriptMgr.GetNetObject(L, 2, typeof(DAMAGE_TYPE));
        int o = obj.GetResist(arg0);
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int AddCurResist(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 3);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        DAMAGE_TYPE arg0 = (DAMAGE_TYPE)LuaScriptMgr.GetNetObject(L, 2, typeof(DAMAGE_TYPE));
        // GetNumber yields a Lua number, and the cast drops any fraction toward zero, so 2.7 adds
        // 2 and -2.7 adds -2.
        int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
        obj.AddCurResist(arg0, arg1);
        // Nothing is pushed, so returning 0 gives the Lua caller no result values.
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int AddResist(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 3);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        DAMAGE_TYPE arg0 = (DAMAGE_TYPE)LuaScriptMgr.GetNetObject(L, 2, typeof(DAMAGE_TYPE));
        int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
        obj.AddResist(arg0, arg1);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int GetCurrCampDes(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        string o = obj.GetCurrCampDes();
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int GetCampDes(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        // This method is static and has no receiver, so slot 1 holds the camp number itself. A
        // camp id of 3.9 from Lua reaches Npc.GetCampDes as 3.
        int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
        string o = Npc.GetCampDes(arg0);
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int GetCurABTitleLevel(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        int o = obj.GetCurABTitleLevel();
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int GetCurABTitle(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        string o = obj.GetCurABTitle();
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int GetCurABInfo(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        AbilityTitle o = obj.GetCurABInfo();
        // PushObject hands the returned AbilityTitle to Lua as an object, while the scalar results
        // elsewhere use Push.
        LuaScriptMgr.PushObject(L, o);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int IsInDisguise(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        bool o = obj.IsInDisguise();
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int IsInCollect(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        bool o = obj.IsInCollect();
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int ChangeFeature(IntPtr L)
    {
        // The overload is chosen from the raw stack size because the two Npc.ChangeFeature
        // overloads take different numbers of arguments.
        int count = LuaDLL.lua_gettop(L);

        // Two slots are the receiver plus one NpcFeature.
        if (count == 2)
        {
            Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
            NpcFeature arg0 = (NpcFeature)LuaScriptMgr.GetNetObject(L, 2, typeof(NpcFeature));
            bool o = obj.ChangeFeature(arg0);
            LuaScriptMgr.Push(L, o);
            return 1;
        }
        else if (count == 3)
        {
            Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
            NpcTemplate arg0 = (NpcTemplate)LuaScriptMgr.GetNetObject(L, 2, typeof(NpcTemplate));
            Dictionary<ePlayerActorEquipPart, int> arg1 = (Dictionary<ePlayerActorEquipPart, int>)LuaScriptMgr.GetNetObject(L, 3, typeof(Dictionary<ePlayerActorEquipPart, int>));
            bool o = obj.ChangeFeature(arg0, arg1);
            LuaScriptMgr.Push(L, o);
            return 1;
        }
        else
        {
            // Any other count, such as a call with no arguments, raises a Lua error naming the
            // method.
            LuaDLL.luaL_error(L, "invalid arguments to method: Npc.ChangeFeature");
            // C# requires every path to return a value, so this return follows the error call.
            return 0;
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int ChangeFeatureState(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        NpcFeature arg0 = (NpcFeature)LuaScriptMgr.GetNetObject(L, 2, typeof(NpcFeature));
        bool o = obj.ChangeFeatureState(arg0);
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int ClientDoRide(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        // GetBoolean reads slot 2 as a Lua boolean, and the value is passed straight to the Npc
        // method.
        bool arg0 = LuaScriptMgr.GetBoolean(L, 2);
        obj.ClientDoRide(arg0);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int ClientDoFly(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        bool arg0 = LuaScriptMgr.GetBoolean(L, 2);
        obj.ClientDoFly(arg0);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int HideHorse(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        bool arg0 = LuaScriptMgr.GetBoolean(L, 2);
        obj.HideHorse(arg0);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int Optimize(IntPtr L)
    {
        // Optimize, UnOptimize and IsOptimize each take only the receiver and do no work in the
        // wrapper beyond forwarding the call.
        LuaScriptMgr.CheckArgsCount(L, 1);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        obj.Optimize();
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int UnOptimize(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        obj.UnOptimize();
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int IsOptimize(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        bool o = obj.IsOptimize();
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int DomainChangeself(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 3);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        // Both ints are truncated from Lua numbers in the same way, and their order in Lua matches
        // the order passed to DomainChangeself.
        int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
        int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
        bool o = obj.DomainChangeself(arg0, arg1);
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int CheckIsSetSkeletonForHide(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        bool o = obj.CheckIsSetSkeletonForHide();
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int CheckIsDisplayNpc(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        bool o = obj.CheckIsDisplayNpc();
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int DeleteActor(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        // Only the receiver is read. The call's effects belong to Npc.DeleteActor, and the wrapper
        // pushes nothing.
        obj.DeleteActor();
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int GetJobInt(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        // The int from GetJobInt reaches Lua as a plain number.
        int o = obj.GetJobInt();
        LuaScriptMgr.Push(L, o);
        return 1;
    }
}
