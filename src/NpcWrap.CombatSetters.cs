/*
 * Lets Lua scripts assign Npc combat, state and animation fields through static callbacks in the
 * NpcWrap partial class. Each callback follows the same path: it takes the target from Lua stack
 * slot 1 and resolves it to an Npc. If none is found it raises a Lua error, otherwise it converts
 * the value in slot 3 to the field's type, stores it and returns 0. The conversion depends on the
 * field: GetNumber with an int or float cast, GetString, GetBoolean, GetNetObject with a type
 * check, or GetArrayObject for arrays. The callbacks share no state beyond the Npc they write to,
 * and they need no call order.
 */
using System;
using LuaInterface;
using UnityEngine;
using System.Collections.Generic;

public partial class NpcWrap
{
    /// <summary>
    /// The attribute lets native Lua code call this static method through the LuaCSFunction
    /// delegate under ahead-of-time compilation. Every setter below has it and the same signature:
    /// it receives only the raw state pointer L and reads all of its arguments from that state's
    /// stack.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_doAnimFrame(IntPtr L)
    {
        // Slot 1 holds the receiver of the assignment, and GetLuaObject maps it back to the
        // managed object it stands for. Slot 2, the member name, is never read, because each
        // method is bound to exactly one field.
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        // The cast runs before the null check. A null result passes through as null, but a
        // non-null object of another type throws InvalidCastException here, so the Lua error
        // messages below are reached only when the lookup produced nothing.
        Npc obj = (Npc)o;

        // A missing target is reported to Lua instead of being dereferenced; the message chosen
        // depends on what slot 1 actually held.
        if (obj == null)
        {
            // lua_type inspects slot 1 without converting it, so the raw Lua type is still
            // available even though the managed lookup returned null.
            LuaTypes types = LuaDLL.lua_type(L, 1);

            // When slot 1 is a Lua table, the error names an unknown member. For every other Lua
            // type, nil included, it reports indexing a nil value.
            if (types == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name doAnimFrame");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index doAnimFrame on a nil value");
            }
        }

        // Slot 3 holds the assigned value. The int cast truncates toward zero, so 3.7 stores 3 and
        // -0.5 stores 0. Numbers outside the int range give an unspecified value under C#'s
        // unchecked conversion.
        obj.doAnimFrame = (int)LuaScriptMgr.GetNumber(L, 3);
        // The return value is the count of results pushed back onto the Lua stack. An assignment
        // pushes none, so every setter here returns 0.
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_doAnimName(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        Npc obj = (Npc)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
            {
                // The member name inside each error string is literal text. Renaming the Npc field
                // means updating both messages and the assignment together, or scripts will see a
                // stale name.
                LuaDLL.luaL_error(L, "unknown member name doAnimName");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index doAnimName on a nil value");
            }
        }

        // The string read from slot 3 replaces the field as a whole; no part of the previous value
        // is kept.
        obj.doAnimName = LuaScriptMgr.GetString(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_isBreakAnim(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        Npc obj = (Npc)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name isBreakAnim");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index isBreakAnim on a nil value");
            }
        }

        // Unlike the numeric setters, slot 3 is read through GetBoolean, so no truncation or range
        // question arises and only a flag is stored.
        obj.isBreakAnim = LuaScriptMgr.GetBoolean(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_doAnimTrigger(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        Npc obj = (Npc)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name doAnimTrigger");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index doAnimTrigger on a nil value");
            }
        }

        // This is the same boolean read as isBreakAnim. The setter only stores the flag, and
        // nothing in this method resets it afterwards.
        obj.doAnimTrigger = LuaScriptMgr.GetBoolean(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_dicStateGraphics(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        Npc obj = (Npc)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name dicStateGraphics");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index dicStateGraphics on a nil value");
            }
        }

        // GetNetObject is asked for exactly Dictionary<int, StateGraphicsNode>. The explicit cast
        // succeeds for that type, a subclass or null, but a dictionary with another value type,
        // such as Dictionary<int, StateNode>, throws InvalidCastException. The field takes the
        // returned reference, which replaces the whole dictionary instead of merging entries into
        // it.
        obj.dicStateGraphics = (Dictionary<int, StateGraphicsNode>)LuaScriptMgr.GetNetObject(L, 3, typeof(Dictionary<int, StateGraphicsNode>));
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_dicStates(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        Npc obj = (Npc)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name dicStates");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index dicStates on a nil value");
            }
        }

        // This follows the dicStateGraphics pattern with StateNode values. The two dictionaries
        // are set independently, so a script that replaces one leaves the other as it was.
        obj.dicStates = (Dictionary<int, StateNode>)LuaScriptMgr.GetNetObject(L, 3, typeof(Dictionary<int, StateNode>));
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_arrStates(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        Npc obj = (Npc)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name arrStates");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index arrStates on a nil value");
            }
        }

        // GetArrayObject converts slot 3 using the element type named by the generic argument. The
        // field receives the array it returns, so the previous array's elements are not kept.
        obj.arrStates = LuaScriptMgr.GetArrayObject<NpcAttribGroupState>(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_arrDamages(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        Npc obj = (Npc)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name arrDamages");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index arrDamages on a nil value");
            }
        }

        // Only the element type, NpcAttribGroupDamage, differs from arrStates. The field is again
        // replaced wholesale.
        obj.arrDamages = LuaScriptMgr.GetArrayObject<NpcAttribGroupDamage>(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_ignoreResist(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        Npc obj = (Npc)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name ignoreResist");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index ignoreResist on a nil value");
            }
        }

        // The Type argument and the cast both name KNPC_IGNORERESIST; changing one without the
        // other would make the lookup and the cast disagree.
        obj.ignoreResist = (KNPC_IGNORERESIST)LuaScriptMgr.GetNetObject(L, 3, typeof(KNPC_IGNORERESIST));
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_amplifyDamage(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        Npc obj = (Npc)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name amplifyDamage");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index amplifyDamage on a nil value");
            }
        }

        // The same GetNetObject-plus-cast pattern is used with KNPC_AMPLIFYDAMAGE, so both places
        // must name that type.
        obj.amplifyDamage = (KNPC_AMPLIFYDAMAGE)LuaScriptMgr.GetNetObject(L, 3, typeof(KNPC_AMPLIFYDAMAGE));
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_addedWithEnemy(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        Npc obj = (Npc)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name addedWithEnemy");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index addedWithEnemy on a nil value");
            }
        }

        // The result is cast to KNPC_ADDEDWITHENEMY and assigned directly, with no further check
        // on its contents.
        obj.addedWithEnemy = (KNPC_ADDEDWITHENEMY)LuaScriptMgr.GetNetObject(L, 3, typeof(KNPC_ADDEDWITHENEMY));
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_deadlyStrike(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        Npc obj = (Npc)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name deadlyStrike");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index deadlyStrike on a nil value");
            }
        }

        // The other KNPC_ fields above are read through GetNetObject as single objects, but
        // deadlyStrike is read as an array of KNPC_DEADLYSTRIKE. The Lua side must therefore pass
        // a collection, not one value.
        obj.deadlyStrike = LuaScriptMgr.GetArrayObject<KNPC_DEADLYSTRIKE>(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_attackSpeed(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        Npc obj = (Npc)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name attackSpeed");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index attackSpeed on a nil value");
            }
        }

        // The cast drops the fraction, so a script assigning 120.99 stores 120; any rounding has
        // to happen in Lua before the assignment.
        obj.attackSpeed = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_currentAttackSpeed(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        Npc obj = (Npc)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name currentAttackSpeed");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index currentAttackSpeed on a nil value");
            }
        }

        // This field is written independently of attackSpeed. Setting one here leaves the other
        // unchanged, and nothing is recomputed.
        obj.currentAttackSpeed = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_attackRating(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        Npc obj = (Npc)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name attackRating");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index attackRating on a nil value");
            }
        }

        // Negative inputs also truncate toward zero, so -7.8 becomes -7, not -8.
        obj.attackRating = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_attackRatingAddP(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        Npc obj = (Npc)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name attackRatingAddP");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index attackRatingAddP on a nil value");
            }
        }

        // No clamping is applied: any number in the int range, negatives included, is stored as is
        // after truncation.
        obj.attackRatingAddP = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_currentAttackRating(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        Npc obj = (Npc)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name currentAttackRating");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index currentAttackRating on a nil value");
            }
        }

        // This is separate from attackRating and attackRatingAddP; each of the three setters
        // writes only its own field.
        obj.currentAttackRating = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_defend(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        Npc obj = (Npc)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name defend");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index defend on a nil value");
            }
        }

        // A whole number such as 250 comes back as 250 after the cast; only fractional parts are
        // lost.
        obj.defend = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_defendAddP(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        Npc obj = (Npc)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name defendAddP");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index defendAddP on a nil value");
            }
        }

        // This uses the same truncating int conversion, so 2.5 stores 2.
        obj.defendAddP = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_currentDefend(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        Npc obj = (Npc)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name currentDefend");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index currentDefend on a nil value");
            }
        }

        // This is separate from defend and defendAddP, and no derived value is recalculated when
        // it is set.
        obj.currentDefend = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_currentIgnoreDefense(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        Npc obj = (Npc)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name currentIgnoreDefense");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index currentIgnoreDefense on a nil value");
            }
        }

        // The number is truncated and stored unclamped, like the other int fields.
        obj.currentIgnoreDefense = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_currentIgnoreDefensePercent(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        Npc obj = (Npc)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name currentIgnoreDefensePercent");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index currentIgnoreDefensePercent on a nil value");
            }
        }

        // This value is stored as an int as well, so 12.5 keeps only 12.
        obj.currentIgnoreDefensePercent = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_forbitMove(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        Npc obj = (Npc)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name forbitMove");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index forbitMove on a nil value");
            }
        }

        // The forbit fields and enableFly are ints rather than booleans, so scripts pass numbers
        // here; 1.9 would store 1.
        obj.forbitMove = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_forbitSkill(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        Npc obj = (Npc)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name forbitSkill");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index forbitSkill on a nil value");
            }
        }

        // As with forbitMove, only the integer part of the Lua number is kept.
        obj.forbitSkill = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_forbitUse(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        Npc obj = (Npc)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name forbitUse");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index forbitUse on a nil value");
            }
        }

        // Each forbit setter writes only its own field; setting forbitUse does not touch
        // forbitMove, forbitSkill, forbitJump or forbitRide.
        obj.forbitUse = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_forbitJump(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        Npc obj = (Npc)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name forbitJump");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index forbitJump on a nil value");
            }
        }

        // This uses the same truncating int cast as the other forbit setters.
        obj.forbitJump = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_forbitRide(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        Npc obj = (Npc)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name forbitRide");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index forbitRide on a nil value");
            }
        }

        // This is the last of the forbit setters and has the same conversion and error handling.
        obj.forbitRide = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_enableFly(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        Npc obj = (Npc)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name enableFly");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index enableFly on a nil value");
            }
        }

        // Truncation never rounds up, so 0.99 stores 0.
        obj.enableFly = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_currentAddPhysicsDamage(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        Npc obj = (Npc)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name currentAddPhysicsDamage");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index currentAddPhysicsDamage on a nil value");
            }
        }

        // currentAddPhysicsDamage and addPhysicsDamage are separate fields, and each setter
        // assigns only the one in its name.
        obj.currentAddPhysicsDamage = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_addPhysicsDamage(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        Npc obj = (Npc)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name addPhysicsDamage");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index addPhysicsDamage on a nil value");
            }
        }

        // This uses the same truncating int cast, so -3.2 stores -3.
        obj.addPhysicsDamage = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_weaponBaseDamageTrim(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        Npc obj = (Npc)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name weaponBaseDamageTrim");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index weaponBaseDamageTrim on a nil value");
            }
        }

        // The trailing fraction is lost here as well: 15.5 becomes 15.
        obj.weaponBaseDamageTrim = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_fightState(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        Npc obj = (Npc)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name fightState");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index fightState on a nil value");
            }
        }

        // The value is looked up and cast as NpcFightState, and both places must name that same
        // type.
        obj.fightState = (NpcFightState)LuaScriptMgr.GetNetObject(L, 3, typeof(NpcFightState));
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_curFightState(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        Npc obj = (Npc)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name curFightState");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index curFightState on a nil value");
            }
        }

        // fightState and curFightState share the type NpcFightState but are separate fields, and
        // each is written only by its own setter.
        obj.curFightState = (NpcFightState)LuaScriptMgr.GetNetObject(L, 3, typeof(NpcFightState));
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_fightStateTimer(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        Npc obj = (Npc)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name fightStateTimer");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index fightStateTimer on a nil value");
            }
        }

        // The float cast narrows the Lua number to about seven significant digits, so
        // 1.23456789012 is stored as roughly 1.2345679.
        obj.fightStateTimer = (float)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_honorLevel(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        Npc obj = (Npc)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name honorLevel");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index honorLevel on a nil value");
            }
        }

        // The value is truncated to int and stored without any range check.
        obj.honorLevel = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_skillParam1(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        Npc obj = (Npc)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name skillParam1");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index skillParam1 on a nil value");
            }
        }

        // skillParam1 and skillParam2 are set by separate calls. Nothing here pairs them, so a
        // script that updates both sets them one after the other.
        obj.skillParam1 = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_skillParam2(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        Npc obj = (Npc)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name skillParam2");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index skillParam2 on a nil value");
            }
        }

        // This has the same int conversion as skillParam1: 4.9 stores 4.
        obj.skillParam2 = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_tempStateSkillId(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        Npc obj = (Npc)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name tempStateSkillId");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index tempStateSkillId on a nil value");
            }
        }

        // The id is truncated like the other ints, so pass a whole number; 101.6 would store 101.
        obj.tempStateSkillId = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_currentMeleeTime(IntPtr L)
    {
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        Npc obj = (Npc)o;

        if (obj == null)
        {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE)
            {
                LuaDLL.luaL_error(L, "unknown member name currentMeleeTime");
            }
            else
            {
                LuaDLL.luaL_error(L, "attempt to index currentMeleeTime on a nil value");
            }
        }

        // The value is narrowed to float like fightStateTimer, so very close Lua numbers can
        // collapse: 0.1 and 0.1000000001 both store the same float.
        obj.currentMeleeTime = (float)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

}
