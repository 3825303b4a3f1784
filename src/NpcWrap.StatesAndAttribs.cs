/*
 * Exposes many instance methods of Npc to Lua as static callbacks of the form int f(IntPtr L).
 * Every callback follows the same path: it checks the exact number of values on the Lua stack,
 * takes the Npc receiver from stack index 1, reads the remaining arguments from index 2 upward and
 * converts them to C# types, then calls the Npc method of the same name. If that method returns a
 * bool, the callback pushes it. The integer each callback returns is the number of values left for
 * Lua: 0 after void methods and 1 after bool ones. No state is kept here between calls; everything
 * a call changes lives on the Npc object.
 */
using System;
using System.Collections.Generic;
using LuaInterface;

public partial class NpcWrap
{
    /// <summary>
    /// The MonoPInvokeCallback attribute with the LuaCSFunction delegate type lets this static
    /// method be handed to native Lua as a function pointer on ahead-of-time compiled Unity
    /// platforms. Every callback below carries it for the same reason, and a new wrapper added
    /// without it may run in the editor but not on those platforms.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int SetActorHeightFix(IntPtr L)
    {
        // The count includes the receiver, so 2 means the Npc plus one boolean. Lua must call this
        // with method syntax, as npc:SetActorHeightFix(true), or pass the Npc explicitly as the
        // first argument; npc.SetActorHeightFix(true) shifts every value down one slot.
        LuaScriptMgr.CheckArgsCount(L, 2);
        // Every wrapper reads the receiver first at index 1 and its arguments from index 2 on. Lua
        // argument k, counting the receiver as 1, is therefore always stack index k.
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        System.Boolean flag = LuaScriptMgr.GetBoolean(L, 2);
        obj.SetActorHeightFix(flag);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int JumpTo(IntPtr L)
    {
        // Self plus one Vector3; JumpTo has the same argument shape as NewJump below but returns
        // nothing, so this wrapper pushes no result.
        LuaScriptMgr.CheckArgsCount(L, 2);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        UnityEngine.Vector3 arg0 = LuaScriptMgr.GetVector3(L, 2);
        obj.JumpTo(arg0);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int NewJump(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        UnityEngine.Vector3 arg0 = LuaScriptMgr.GetVector3(L, 2);
        // NewJump reports a bool, which is pushed so the Lua caller receives it as the call's
        // return value; returning 1 tells Lua that exactly one value was pushed.
        System.Boolean o = obj.NewJump(arg0);
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int ClearCommand(IntPtr L)
    {
        // A count of 1 means the receiver only; calls that pass extra arguments are checked
        // against this exact count, not a minimum.
        LuaScriptMgr.CheckArgsCount(L, 1);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        obj.ClearCommand();
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int SendCommand(IntPtr L)
    {
        // Seven values: the receiver, an NPC_DOING, three integers, a Vector3 and a string, read
        // in that order from indices 2 through 7.
        LuaScriptMgr.CheckArgsCount(L, 7);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        // The enum is fetched as a wrapped .NET object and unboxed by the cast, so index 2 must
        // hold a value the library returns as a boxed NPC_DOING rather than something of another
        // type.
        NPC_DOING arg0 = (NPC_DOING)LuaScriptMgr.GetNetObject(L, 2, typeof(NPC_DOING));
        // Lua numbers arrive as double and the int cast truncates toward zero: 3.7 becomes 3 and
        // -3.7 becomes -3, so any fraction a script passes is dropped before Npc sees it.
        System.Int32 arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
        System.Int32 arg2 = (int)LuaScriptMgr.GetNumber(L, 4);
        System.Int32 arg3 = (int)LuaScriptMgr.GetNumber(L, 5);
        // The vector is read as one Vector3 argument at index 6, so it occupies a single stack
        // slot rather than three separate numbers.
        UnityEngine.Vector3 arg4 = LuaScriptMgr.GetVector3(L, 6);
        System.String strName = LuaScriptMgr.GetLuaString(L, 7);
        // Stack positions map to parameters in order, 2 through 7 onto the six parameters, so
        // reordering these reads changes what every existing Lua caller means by each position.
        obj.SendCommand(arg0, arg1, arg2, arg3, arg4, strName);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int ProcessNetCommand(IntPtr L)
    {
        // Six values: the same leading enum and three integers as SendCommand, then a fourth
        // integer where SendCommand takes a Vector3 and string.
        LuaScriptMgr.CheckArgsCount(L, 6);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        NPC_DOING arg0 = (NPC_DOING)LuaScriptMgr.GetNetObject(L, 2, typeof(NPC_DOING));
        System.Int32 arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
        System.Int32 arg2 = (int)LuaScriptMgr.GetNumber(L, 4);
        System.Int32 arg3 = (int)LuaScriptMgr.GetNumber(L, 5);
        System.Int32 arg4 = (int)LuaScriptMgr.GetNumber(L, 6);
        obj.ProcessNetCommand(arg0, arg1, arg2, arg3, arg4);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int ForceProcessCommand(IntPtr L)
    {
        // Receiver only; the Npc decides what command, if any, to run, and the wrapper forwards no
        // arguments.
        LuaScriptMgr.CheckArgsCount(L, 1);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        obj.ForceProcessCommand();
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int SetDoing(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        // Same enum read as in SendCommand; a value of the wrong type at index 2 fails at the
        // unboxing cast before SetDoing is reached.
        NPC_DOING arg0 = (NPC_DOING)LuaScriptMgr.GetNetObject(L, 2, typeof(NPC_DOING));
        obj.SetDoing(arg0);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int DoRun(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        // Index 2 is the run target as a Vector3, read the same way as the JumpTo and NewJump
        // arguments.
        UnityEngine.Vector3 arg0 = LuaScriptMgr.GetVector3(L, 2);
        obj.DoRun(arg0);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int DoRevive(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        obj.DoRevive();
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int DoFlyAnim(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        obj.DoFlyAnim();
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int DoKnockBack(IntPtr L)
    {
        // Four values: the receiver, one float and two integers, in the same shape as DoDrag
        // below.
        LuaScriptMgr.CheckArgsCount(L, 4);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        // The double from Lua is narrowed to float, so values keep about seven significant digits;
        // 0.123456789 reaches DoKnockBack as roughly 0.1234568.
        System.Single arg0 = (float)LuaScriptMgr.GetNumber(L, 2);
        // Both integer arguments are truncated toward zero in the same way as every int read in
        // this class.
        System.Int32 arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
        System.Int32 arg2 = (int)LuaScriptMgr.GetNumber(L, 4);
        obj.DoKnockBack(arg0, arg1, arg2);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int DoDrag(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 4);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        System.Single arg0 = (float)LuaScriptMgr.GetNumber(L, 2);
        System.Int32 arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
        System.Int32 arg2 = (int)LuaScriptMgr.GetNumber(L, 4);
        obj.DoDrag(arg0, arg1, arg2);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int OnDrag(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        obj.OnDrag();
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int DoFloat(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        // A single float argument, narrowed from double as in DoKnockBack.
        System.Single arg0 = (float)LuaScriptMgr.GetNumber(L, 2);
        obj.DoFloat(arg0);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int DoHurt(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        obj.DoHurt();
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int SetProcessAI(IntPtr L)
    {
        // SetProcessAI and ClearProcessAI below both take only the receiver; the wrappers pass
        // nothing through, and whatever toggling they do happens inside Npc.
        LuaScriptMgr.CheckArgsCount(L, 1);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        obj.SetProcessAI();
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int ClearProcessAI(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        obj.ClearProcessAI();
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int LoadModel(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        obj.LoadModel();
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int LoadDataFromTemplate(IntPtr L)
    {
        // Four values: the receiver, two integers and a SERIES_TYPE enum unboxed from the wrapped
        // object at index 4.
        LuaScriptMgr.CheckArgsCount(L, 4);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        System.Int32 arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
        System.Int32 arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
        SERIES_TYPE arg2 = (SERIES_TYPE)LuaScriptMgr.GetNetObject(L, 4, typeof(SERIES_TYPE));
        // The bool result of the template load is pushed so Lua can branch on it; the wrapper
        // itself does not inspect it.
        System.Boolean o = obj.LoadDataFromTemplate(arg0, arg1, arg2);
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int SetCamp(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        // SetCamp, SetCurrentCamp and SetAlliance share this shape: one integer truncated from the
        // Lua number and forwarded unchanged.
        System.Int32 arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
        obj.SetCamp(arg0);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int SetCurrentCamp(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        System.Int32 arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
        obj.SetCurrentCamp(arg0);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int SetAlliance(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        System.Int32 value = (int)LuaScriptMgr.GetNumber(L, 2);
        obj.SetAlliance(value);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int SetMoveSpeed(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        // The speed arrives as an integer, so a Lua value of 2.5 reaches SetMoveSpeed as 2.
        System.Int32 arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
        obj.SetMoveSpeed(arg0);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int Freeze(IntPtr L)
    {
        // Freeze, UnFreeze, Hide and UnHide all take only the receiver; each pair is two separate
        // Lua entry points, not one call with a flag.
        LuaScriptMgr.CheckArgsCount(L, 1);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        obj.Freeze();
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int UnFreeze(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        obj.UnFreeze();
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int Zoom(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        // Zoom takes a float factor narrowed from the Lua double, while UnZoom below takes no
        // argument at all.
        System.Single arg0 = (float)LuaScriptMgr.GetNumber(L, 2);
        obj.Zoom(arg0);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int UnZoom(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        obj.UnZoom();
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int Hide(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        obj.Hide();
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int UnHide(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        obj.UnHide();
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int HideModel(IntPtr L)
    {
        // Three values: the receiver and two booleans, read from indices 2 and 3 in the order
        // HideModel declares them.
        LuaScriptMgr.CheckArgsCount(L, 3);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        System.Boolean arg0 = LuaScriptMgr.GetBoolean(L, 2);
        System.Boolean arg1 = LuaScriptMgr.GetBoolean(L, 3);
        obj.HideModel(arg0, arg1);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int HaveState(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        // The state to test is an NPC_STATE enum unboxed from index 2, and the bool answer is
        // pushed back as Lua's return value.
        NPC_STATE arg0 = (NPC_STATE)LuaScriptMgr.GetNetObject(L, 2, typeof(NPC_STATE));
        System.Boolean o = obj.HaveState(arg0);
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int HaveSkill(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        // The skill is identified by an integer here, truncated from the Lua number, and the bool
        // answer from HaveSkill is pushed for the caller.
        System.Int32 arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
        System.Boolean o = obj.HaveSkill(arg0);
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int checkDefaultMeshInfo(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        // This callback is registered under the same lowercase-initial name as the Npc method, so
        // Lua must use that spelling.
        System.Boolean o = obj.checkDefaultMeshInfo();
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int SetRoleMeshAndCacheMeshInfo(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 3);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        // The equip part is an ePlayerActorEquipPart enum unboxed from index 2; the string at
        // index 3 is forwarded as the second argument unchanged.
        ePlayerActorEquipPart arg0 = (ePlayerActorEquipPart)LuaScriptMgr.GetNetObject(L, 2, typeof(ePlayerActorEquipPart));
        System.String arg1 = LuaScriptMgr.GetLuaString(L, 3);
        obj.SetRoleMeshAndCacheMeshInfo(arg0, arg1);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int ProcessFeature(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        // ProcessFeature, ProcessDomainState and ProcessState below take only the receiver and
        // each push the bool their Npc method returns; ProcessMoveMode returns nothing.
        System.Boolean o = obj.ProcessFeature();
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int ProcessMoveMode(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        obj.ProcessMoveMode();
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int ProcessDomainState(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        System.Boolean o = obj.ProcessDomainState();
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int ProcessState(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        System.Boolean o = obj.ProcessState();
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int SetStateSkillEffect(IntPtr L)
    {
        // Eleven values: the receiver plus ten parameters at indices 2 through 11, in exactly the
        // order SetStateSkillEffect declares them, with its bool result pushed.
        LuaScriptMgr.CheckArgsCount(L, 11);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        System.Int32 arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
        System.Int32 nEffectTime = (int)LuaScriptMgr.GetNumber(L, 3);
        System.Int32 id = (int)LuaScriptMgr.GetNumber(L, 4);
        // The attribute list is read as a wrapped .NET List of MagicAttrib, so the Lua side must
        // hold a reference to such a list object.
        List<MagicAttrib> lstAttrib = (List<MagicAttrib>)LuaScriptMgr.GetNetObject(L, 5, typeof(List<MagicAttrib>));
        System.Int32 npcAction = (int)LuaScriptMgr.GetNumber(L, 6);
        System.Boolean bCommonGraphicsNode = LuaScriptMgr.GetBoolean(L, 7);
        System.Int32 param = (int)LuaScriptMgr.GetNumber(L, 8);
        System.Int32 nAttackerLevel = (int)LuaScriptMgr.GetNumber(L, 9);
        // Two booleans sit at indices 7 and 10 among the integers, so shifting any argument moves
        // a bool into a number slot or the reverse.
        System.Boolean bPercentStun = LuaScriptMgr.GetBoolean(L, 10);
        // The state id is truncated toward zero like the int reads and then stored as unsigned, so
        // a Lua value of 42.9 becomes 42.
        UInt32 nStateId = (uint)LuaScriptMgr.GetNumber(L, 11);
        System.Boolean o = obj.SetStateSkillEffect(arg0, nEffectTime, id, lstAttrib, npcAction, bCommonGraphicsNode, param, nAttackerLevel, bPercentStun, nStateId);
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int RemoveStateSkillEffect(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        System.Int32 arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
        // Removal takes the same leading integer that SetStateSkillEffect receives at index 2,
        // forwarded as an int.
        obj.RemoveStateSkillEffect(arg0);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int ContainsSkillState(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        System.Int32 arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
        // The bool result of the lookup is pushed; ContainsForbidTranSkill below does the same
        // with no argument.
        System.Boolean o = obj.ContainsSkillState(arg0);
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int ContainsForbidTranSkill(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        System.Boolean o = obj.ContainsForbidTranSkill();
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int DisplayPreCastEffect(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        System.Int32 arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
        obj.DisplayPreCastEffect(arg0);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int SetNpcState(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        // The state list arrives as an array of 16-bit integers built from the Lua value at index
        // 2 and is passed to SetNpcState as one argument.
        System.Int16[] statelist = LuaScriptMgr.GetArrayNumber<System.Int16>(L, 2);
        obj.SetNpcState(statelist);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int ClearNpcState(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        obj.ClearNpcState();
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int AddStateGraphicsNode(IntPtr L)
    {
        // Five values: the receiver and four integers at indices 2 through 5, matching the
        // parameter order of AddStateGraphicsNode.
        LuaScriptMgr.CheckArgsCount(L, 5);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        System.Int32 param = (int)LuaScriptMgr.GetNumber(L, 2);
        System.Int32 nTimer = (int)LuaScriptMgr.GetNumber(L, 3);
        System.Int32 id = (int)LuaScriptMgr.GetNumber(L, 4);
        System.Int32 level = (int)LuaScriptMgr.GetNumber(L, 5);
        obj.AddStateGraphicsNode(param, nTimer, id, level);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int RemoveStateGraphicsNode(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        // Removal takes a single integer id, not the full argument set AddStateGraphicsNode
        // receives.
        System.Int32 id = (int)LuaScriptMgr.GetNumber(L, 2);
        obj.RemoveStateGraphicsNode(id);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int OnNotifyPickUp(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        System.Int32 arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
        obj.OnNotifyPickUp(arg0);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int ChangeLifeMax(IntPtr L)
    {
        // The three integers are forwarded as given; this wrapper does no arithmetic on them, so
        // how the values and percent combine is decided inside ChangeLifeMax.
        LuaScriptMgr.CheckArgsCount(L, 4);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        System.Int32 ReferenceValues = (int)LuaScriptMgr.GetNumber(L, 2);
        System.Int32 ReferencePercent = (int)LuaScriptMgr.GetNumber(L, 3);
        System.Int32 ConstantValues = (int)LuaScriptMgr.GetNumber(L, 4);
        obj.ChangeLifeMax(ReferenceValues, ReferencePercent, ConstantValues);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int ChangeManaMax(IntPtr L)
    {
        // The mana, stamina, run speed, defence and attack rating wrappers below share this exact
        // four-value shape and argument order.
        LuaScriptMgr.CheckArgsCount(L, 4);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        System.Int32 ReferenceValues = (int)LuaScriptMgr.GetNumber(L, 2);
        System.Int32 ReferencePercent = (int)LuaScriptMgr.GetNumber(L, 3);
        System.Int32 ConstantValues = (int)LuaScriptMgr.GetNumber(L, 4);
        obj.ChangeManaMax(ReferenceValues, ReferencePercent, ConstantValues);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int ChangeStaminaMax(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 4);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        System.Int32 ReferenceValues = (int)LuaScriptMgr.GetNumber(L, 2);
        System.Int32 ReferencePercent = (int)LuaScriptMgr.GetNumber(L, 3);
        System.Int32 ConstantValues = (int)LuaScriptMgr.GetNumber(L, 4);
        obj.ChangeStaminaMax(ReferenceValues, ReferencePercent, ConstantValues);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int ChangeRunSpeed(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 4);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        System.Int32 ReferenceValues = (int)LuaScriptMgr.GetNumber(L, 2);
        System.Int32 ReferencePercent = (int)LuaScriptMgr.GetNumber(L, 3);
        System.Int32 ConstantValues = (int)LuaScriptMgr.GetNumber(L, 4);
        obj.ChangeRunSpeed(ReferenceValues, ReferencePercent, ConstantValues);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int ChangeDefend(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 4);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        System.Int32 ReferenceValues = (int)LuaScriptMgr.GetNumber(L, 2);
        System.Int32 ReferencePercent = (int)LuaScriptMgr.GetNumber(L, 3);
        System.Int32 ConstantValues = (int)LuaScriptMgr.GetNumber(L, 4);
        obj.ChangeDefend(ReferenceValues, ReferencePercent, ConstantValues);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int ChangeMagicDamage(IntPtr L)
    {
        // Unlike its neighbours, this one takes only a constant value: two values on the stack,
        // the receiver and one integer.
        LuaScriptMgr.CheckArgsCount(L, 2);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        System.Int32 ConstantValues = (int)LuaScriptMgr.GetNumber(L, 2);
        obj.ChangeMagicDamage(ConstantValues);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int ChangeAttackRating(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 4);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        System.Int32 ReferenceValues = (int)LuaScriptMgr.GetNumber(L, 2);
        System.Int32 ReferencePercent = (int)LuaScriptMgr.GetNumber(L, 3);
        System.Int32 ConstantValues = (int)LuaScriptMgr.GetNumber(L, 4);
        obj.ChangeAttackRating(ReferenceValues, ReferencePercent, ConstantValues);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int ApplyMagicAttrib(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 3);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        // A single MagicAttrib is unboxed or cast from the wrapped object at index 2, and the
        // boolean at index 3 is forwarded as the updateSpeed argument.
        MagicAttrib item = (MagicAttrib)LuaScriptMgr.GetNetObject(L, 2, typeof(MagicAttrib));
        System.Boolean updateSpeed = LuaScriptMgr.GetBoolean(L, 3);
        // ApplyMagicAttrib returns a bool that is pushed to Lua, while RemoveMagicAttrib below
        // takes the same arguments and pushes nothing.
        System.Boolean o = obj.ApplyMagicAttrib(item, updateSpeed);
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int RemoveMagicAttrib(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 3);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        MagicAttrib item = (MagicAttrib)LuaScriptMgr.GetNetObject(L, 2, typeof(MagicAttrib));
        System.Boolean updateSpeed = LuaScriptMgr.GetBoolean(L, 3);
        obj.RemoveMagicAttrib(item, updateSpeed);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int ModifyAttribs(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 5);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        // A second Npc is read from index 2 as an ordinary argument with GetNetObject, not as the
        // receiver, so the call affects obj and only passes arg0 along.
        Npc arg0 = (Npc)LuaScriptMgr.GetNetObject(L, 2, typeof(Npc));
        System.Int32 npcAction = (int)LuaScriptMgr.GetNumber(L, 3);
        List<MagicAttrib> lstAttrib = (List<MagicAttrib>)LuaScriptMgr.GetNetObject(L, 4, typeof(List<MagicAttrib>));
        System.Boolean bCommonGraphicsNode = LuaScriptMgr.GetBoolean(L, 5);
        obj.ModifyAttribs(arg0, npcAction, lstAttrib, bCommonGraphicsNode);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int ModifyAttrib(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 5);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        // Same shape as ModifyAttribs, except index 4 holds one MagicAttrib instead of a list of
        // them.
        Npc pAttacker = (Npc)LuaScriptMgr.GetNetObject(L, 2, typeof(Npc));
        System.Int32 npcAction = (int)LuaScriptMgr.GetNumber(L, 3);
        MagicAttrib item = (MagicAttrib)LuaScriptMgr.GetNetObject(L, 4, typeof(MagicAttrib));
        System.Boolean bCommonGraphicsNode = LuaScriptMgr.GetBoolean(L, 5);
        obj.ModifyAttrib(pAttacker, npcAction, item, bCommonGraphicsNode);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int MutiplyMagic(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 3);
        Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
        // The list is read as a wrapped .NET object and the multiplier is truncated to an integer,
        // so a Lua value of 1.5 is passed as 1.
        List<MagicAttrib> list = (List<MagicAttrib>)LuaScriptMgr.GetNetObject(L, 2, typeof(List<MagicAttrib>));
        System.Int32 mul = (int)LuaScriptMgr.GetNumber(L, 3);
        // The bool result of MutiplyMagic is pushed, so this wrapper returns 1 like every other
        // bool-returning callback in this class.
        System.Boolean o = obj.MutiplyMagic(list, mul);
        LuaScriptMgr.Push(L, o);
        return 1;
    }
}
