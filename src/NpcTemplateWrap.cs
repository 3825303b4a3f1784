/*
 * Exposes NpcTemplate objects to Lua scripts. Register installs a library named NpcTemplate with
 * two tables: one maps script-visible method names to the static callbacks below, and one pairs
 * each script-visible member with a getter and a setter. Every callback receives the raw Lua
 * state, reads its arguments from the stack by position, and returns how many values it pushed
 * back. The field accessors share GetTarget, which takes the object from stack slot 1 and raises a
 * Lua error naming the member when that slot holds no NpcTemplate. Register must run on a state
 * before scripts use NpcTemplate, because scripts reach these callbacks through the tables it
 * registers.
 */
using System;
using LuaInterface;

/// <summary>
/// The class has no instance state. All members are static, and the one shared value is the cached
/// Type below.
/// </summary>
public class NpcTemplateWrap {
    /// <summary>
    /// Cached so GetClassType hands scripts the same Type object on every call.
    /// </summary>
    private static Type classType = typeof(NpcTemplate);

    /// <summary>
    /// Builds fresh delegate arrays each time it is called and passes them, with the library name
    /// and base type, to LuaScriptMgr.RegisterLib for the given Lua state.
    /// </summary>
    public static void Register(IntPtr L) {
        // Script names on the left map to the callbacks that implement them. New maps to
        // _CreateNpcTemplate, which makes the constructor the one entry whose script name differs
        // from its C# name.
        LuaMethod[] methods = new LuaMethod[] {
            new LuaMethod("Clone", new LuaCSFunction(Clone)),
            new LuaMethod("InitNpcLevelData", new LuaCSFunction(InitNpcLevelData)),
            new LuaMethod("GetNpcLevelDataFromScript", new LuaCSFunction(GetNpcLevelDataFromScript)),
            new LuaMethod("New", new LuaCSFunction(_CreateNpcTemplate)),
            new LuaMethod("GetClassType", new LuaCSFunction(GetClassType)),
        };

        // Each entry pairs a script-visible name with its getter and setter. Adding a member means
        // adding a line here plus both accessors below, with the same spelling in all three
        // places.
        LuaField[] fields = new LuaField[] {
            new LuaField("szName", new LuaCSFunction(get_szName), new LuaCSFunction(set_szName)),
            new LuaField("res", new LuaCSFunction(get_res), new LuaCSFunction(set_res)),
            new LuaField("nWalkSpeed", new LuaCSFunction(get_nWalkSpeed), new LuaCSFunction(set_nWalkSpeed)),
            new LuaField("nRunSpeed", new LuaCSFunction(get_nRunSpeed), new LuaCSFunction(set_nRunSpeed)),
            new LuaField("nLifeMax", new LuaCSFunction(get_nLifeMax), new LuaCSFunction(set_nLifeMax)),
            new LuaField("nDefend", new LuaCSFunction(get_nDefend), new LuaCSFunction(set_nDefend)),
            new LuaField("nAttackRating", new LuaCSFunction(get_nAttackRating), new LuaCSFunction(set_nAttackRating)),
            new LuaField("nLevel", new LuaCSFunction(get_nLevel), new LuaCSFunction(set_nLevel)),
            new LuaField("eSeries", new LuaCSFunction(get_eSeries), new LuaCSFunction(set_eSeries)),
            new LuaField("nFireResist", new LuaCSFunction(get_nFireResist), new LuaCSFunction(set_nFireResist)),
            new LuaField("nColdResist", new LuaCSFunction(get_nColdResist), new LuaCSFunction(set_nColdResist)),
            new LuaField("nLightResist", new LuaCSFunction(get_nLightResist), new LuaCSFunction(set_nLightResist)),
            new LuaField("nGoldResist", new LuaCSFunction(get_nGoldResist), new LuaCSFunction(set_nGoldResist)),
            new LuaField("nWoodResist", new LuaCSFunction(get_nWoodResist), new LuaCSFunction(set_nWoodResist)),
            new LuaField("nGoldDamageBase", new LuaCSFunction(get_nGoldDamageBase), new LuaCSFunction(set_nGoldDamageBase)),
            new LuaField("nWoodDamageBase", new LuaCSFunction(get_nWoodDamageBase), new LuaCSFunction(set_nWoodDamageBase)),
            new LuaField("nColdDamageBase", new LuaCSFunction(get_nColdDamageBase), new LuaCSFunction(set_nColdDamageBase)),
            new LuaField("nFireDamageBase", new LuaCSFunction(get_nFireDamageBase), new LuaCSFunction(set_nFireDamageBase)),
            new LuaField("nLightDamageBase", new LuaCSFunction(get_nLightDamageBase), new LuaCSFunction(set_nLightDamageBase)),
            new LuaField("sPhysicDamage", new LuaCSFunction(get_sPhysicDamage), new LuaCSFunction(set_sPhysicDamage)),
            new LuaField("byKind", new LuaCSFunction(get_byKind), new LuaCSFunction(set_byKind)),
            new LuaField("npcTitle", new LuaCSFunction(get_npcTitle), new LuaCSFunction(set_npcTitle)),
            new LuaField("npcDes", new LuaCSFunction(get_npcDes), new LuaCSFunction(set_npcDes)),
            new LuaField("nVersionID", new LuaCSFunction(get_nVersionID), new LuaCSFunction(set_nVersionID)),
            new LuaField("szPortrait", new LuaCSFunction(get_szPortrait), new LuaCSFunction(set_szPortrait)),
            new LuaField("talkAudioResName", new LuaCSFunction(get_talkAudioResName), new LuaCSFunction(set_talkAudioResName)),
            new LuaField("bPlayIdleState", new LuaCSFunction(get_bPlayIdleState), new LuaCSFunction(set_bPlayIdleState)),
            new LuaField("szClassName", new LuaCSFunction(get_szClassName), new LuaCSFunction(set_szClassName)),
            new LuaField("szAiParam", new LuaCSFunction(get_szAiParam), new LuaCSFunction(set_szAiParam)),
            new LuaField("szSkillParam", new LuaCSFunction(get_szSkillParam), new LuaCSFunction(set_szSkillParam)),
            new LuaField("szPropParam", new LuaCSFunction(get_szPropParam), new LuaCSFunction(set_szPropParam)),
            new LuaField("szTipsTitle", new LuaCSFunction(get_szTipsTitle), new LuaCSFunction(set_szTipsTitle)),
            new LuaField("szTipsShowName", new LuaCSFunction(get_szTipsShowName), new LuaCSFunction(set_szTipsShowName)),
            new LuaField("szDialogIcon", new LuaCSFunction(get_szDialogIcon), new LuaCSFunction(set_szDialogIcon)),
            new LuaField("szDialogName", new LuaCSFunction(get_szDialogName), new LuaCSFunction(set_szDialogName)),
            new LuaField("nShadowScale", new LuaCSFunction(get_nShadowScale), new LuaCSFunction(set_nShadowScale)),
            new LuaField("szHeadPic", new LuaCSFunction(get_szHeadPic), new LuaCSFunction(set_szHeadPic)),
            new LuaField("bIsCollection", new LuaCSFunction(get_bIsCollection), new LuaCSFunction(set_bIsCollection)),
            new LuaField("bIsEmptyNpc", new LuaCSFunction(get_bIsEmptyNpc), new LuaCSFunction(set_bIsEmptyNpc)),
            new LuaField("bIsHideName", new LuaCSFunction(get_bIsHideName), new LuaCSFunction(set_bIsHideName)),
            new LuaField("bIsHideBlood", new LuaCSFunction(get_bIsHideBlood), new LuaCSFunction(set_bIsHideBlood)),
            new LuaField("nInjureActionLevel", new LuaCSFunction(get_nInjureActionLevel), new LuaCSFunction(set_nInjureActionLevel)),
            new LuaField("nHitFlyLevel", new LuaCSFunction(get_nHitFlyLevel), new LuaCSFunction(set_nHitFlyLevel)),
            new LuaField("bHasGiddiness", new LuaCSFunction(get_bHasGiddiness), new LuaCSFunction(set_bHasGiddiness)),
            new LuaField("nNoBoss", new LuaCSFunction(get_nNoBoss), new LuaCSFunction(set_nNoBoss)),
        };

        // Hands both tables to LuaScriptMgr under the name NpcTemplate, which is also the name
        // used in this file's error messages. Object is given as the base type.
        LuaScriptMgr.RegisterLib(L, "NpcTemplate", typeof(NpcTemplate), methods, fields, typeof(object));
    }

    #region 构造与类型

    /// <summary>
    /// Backs NpcTemplate.New and accepts no arguments at all, so scripts must call it with a dot.
    /// NpcTemplate:New() passes the library table as a hidden first argument, which makes the count
    /// 1 and raises the invalid-arguments error.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int _CreateNpcTemplate(IntPtr L) {
        // On entry to a C function, the Lua stack holds only that call's arguments, so its top
        // index equals the argument count.
        int count = LuaDLL.lua_gettop(L);
        if (count == 0) {
            NpcTemplate obj = new NpcTemplate();
            // Pushes the new object for the script; returning 1 tells Lua that one result sits on
            // the stack.
            LuaScriptMgr.PushObject(L, obj);
            return 1;
        }
        // Any nonzero argument count ends here with a Lua error naming the method.
        LuaDLL.luaL_error(L, "invalid arguments to method: NpcTemplate.New");
        return 0;
    }

    /// <summary>
    /// Ignores whatever arguments it gets and pushes the cached System.Type for NpcTemplate.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int GetClassType(IntPtr L) {
        LuaScriptMgr.Push(L, classType);
        return 1;
    }

    /// <summary>
    /// Used by every field getter and setter. The object is at slot 1 because Lua passes the
    /// indexed value first to both index and new-index handlers. memberName serves only to build
    /// the error message.
    /// </summary>
    private static NpcTemplate GetTarget(IntPtr L, string memberName) {
        NpcTemplate obj = (NpcTemplate)LuaScriptMgr.GetLuaObject(L, 1);
        // Null here means slot 1 did not resolve to an NpcTemplate, and the Lua type of that slot
        // picks the message.
        if (obj == null) {
            LuaTypes type = LuaDLL.lua_type(L, 1);
            // A table at slot 1 reports an unknown member. Any other value, such as nil, reports
            // indexing a nil value; reading x.nLevel with x nil yields "attempt to index nLevel on
            // a nil value".
            if (type == LuaTypes.LUA_TTABLE) {
                LuaDLL.luaL_error(L, "unknown member name " + memberName);
            } else {
                LuaDLL.luaL_error(L, "attempt to index " + memberName + " on a nil value");
            }
        }
        return obj;
    }

    #endregion

    #region 读取字段

    /// <summary>
    /// Each getter follows one pattern: resolve the object, push one member, and return 1 so Lua
    /// sees exactly one result. The string passed to GetTarget matches the member read, so errors
    /// name the field the script touched.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_szName(IntPtr L) {
        LuaScriptMgr.Push(L, GetTarget(L, "szName").szName);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_res(IntPtr L) {
        LuaScriptMgr.Push(L, GetTarget(L, "res").res);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_nWalkSpeed(IntPtr L) {
        LuaScriptMgr.Push(L, GetTarget(L, "nWalkSpeed").nWalkSpeed);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_nRunSpeed(IntPtr L) {
        LuaScriptMgr.Push(L, GetTarget(L, "nRunSpeed").nRunSpeed);
        return 1;
    }

    /// <summary>
    /// The setter below stores nLifeMax through a long cast, making it the one member in this file
    /// written as a 64-bit integer.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_nLifeMax(IntPtr L) {
        LuaScriptMgr.Push(L, GetTarget(L, "nLifeMax").nLifeMax);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_nDefend(IntPtr L) {
        LuaScriptMgr.Push(L, GetTarget(L, "nDefend").nDefend);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_nAttackRating(IntPtr L) {
        LuaScriptMgr.Push(L, GetTarget(L, "nAttackRating").nAttackRating);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_nLevel(IntPtr L) {
        LuaScriptMgr.Push(L, GetTarget(L, "nLevel").nLevel);
        return 1;
    }

    /// <summary>
    /// The cast to Enum selects LuaScriptMgr's enum push overload rather than a typed numeric one,
    /// so the SERIES_TYPE value goes out through the enum path.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_eSeries(IntPtr L) {
        LuaScriptMgr.Push(L, (Enum)GetTarget(L, "eSeries").eSeries);
        return 1;
    }

    /// <summary>
    /// This getter and the four resist getters after it, plus the five damage-base getters, push
    /// members whose setters truncate the script's number to int.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_nFireResist(IntPtr L) {
        LuaScriptMgr.Push(L, GetTarget(L, "nFireResist").nFireResist);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_nColdResist(IntPtr L) {
        LuaScriptMgr.Push(L, GetTarget(L, "nColdResist").nColdResist);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_nLightResist(IntPtr L) {
        LuaScriptMgr.Push(L, GetTarget(L, "nLightResist").nLightResist);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_nGoldResist(IntPtr L) {
        LuaScriptMgr.Push(L, GetTarget(L, "nGoldResist").nGoldResist);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_nWoodResist(IntPtr L) {
        LuaScriptMgr.Push(L, GetTarget(L, "nWoodResist").nWoodResist);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_nGoldDamageBase(IntPtr L) {
        LuaScriptMgr.Push(L, GetTarget(L, "nGoldDamageBase").nGoldDamageBase);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_nWoodDamageBase(IntPtr L) {
        LuaScriptMgr.Push(L, GetTarget(L, "nWoodDamageBase").nWoodDamageBase);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_nColdDamageBase(IntPtr L) {
        LuaScriptMgr.Push(L, GetTarget(L, "nColdDamageBase").nColdDamageBase);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_nFireDamageBase(IntPtr L) {
        LuaScriptMgr.Push(L, GetTarget(L, "nFireDamageBase").nFireDamageBase);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_nLightDamageBase(IntPtr L) {
        LuaScriptMgr.Push(L, GetTarget(L, "nLightDamageBase").nLightDamageBase);
        return 1;
    }

    /// <summary>
    /// The member is boxed to object so that PushValue, rather than a typed Push overload, decides
    /// how the MagicAttrib value is represented in Lua.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_sPhysicDamage(IntPtr L) {
        LuaScriptMgr.PushValue(L, (object)GetTarget(L, "sPhysicDamage").sPhysicDamage);
        return 1;
    }

    /// <summary>
    /// byKind is written through a byte cast, so any value read here lies between 0 and 255.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_byKind(IntPtr L) {
        LuaScriptMgr.Push(L, GetTarget(L, "byKind").byKind);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_npcTitle(IntPtr L) {
        LuaScriptMgr.Push(L, GetTarget(L, "npcTitle").npcTitle);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_npcDes(IntPtr L) {
        LuaScriptMgr.Push(L, GetTarget(L, "npcDes").npcDes);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_nVersionID(IntPtr L) {
        LuaScriptMgr.Push(L, GetTarget(L, "nVersionID").nVersionID);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_szPortrait(IntPtr L) {
        LuaScriptMgr.Push(L, GetTarget(L, "szPortrait").szPortrait);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_talkAudioResName(IntPtr L) {
        LuaScriptMgr.Push(L, GetTarget(L, "talkAudioResName").talkAudioResName);
        return 1;
    }

    /// <summary>
    /// Boolean members such as this one push through the bool overload of Push.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_bPlayIdleState(IntPtr L) {
        LuaScriptMgr.Push(L, GetTarget(L, "bPlayIdleState").bPlayIdleState);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_szClassName(IntPtr L) {
        LuaScriptMgr.Push(L, GetTarget(L, "szClassName").szClassName);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_szAiParam(IntPtr L) {
        LuaScriptMgr.Push(L, GetTarget(L, "szAiParam").szAiParam);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_szSkillParam(IntPtr L) {
        LuaScriptMgr.Push(L, GetTarget(L, "szSkillParam").szSkillParam);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_szPropParam(IntPtr L) {
        LuaScriptMgr.Push(L, GetTarget(L, "szPropParam").szPropParam);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_szTipsTitle(IntPtr L) {
        LuaScriptMgr.Push(L, GetTarget(L, "szTipsTitle").szTipsTitle);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_szTipsShowName(IntPtr L) {
        LuaScriptMgr.Push(L, GetTarget(L, "szTipsShowName").szTipsShowName);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_szDialogIcon(IntPtr L) {
        LuaScriptMgr.Push(L, GetTarget(L, "szDialogIcon").szDialogIcon);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_szDialogName(IntPtr L) {
        LuaScriptMgr.Push(L, GetTarget(L, "szDialogName").szDialogName);
        return 1;
    }

    /// <summary>
    /// nShadowScale is written through a float cast, so a read returns the float the setter stored,
    /// not the exact number the script assigned.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_nShadowScale(IntPtr L) {
        LuaScriptMgr.Push(L, GetTarget(L, "nShadowScale").nShadowScale);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_szHeadPic(IntPtr L) {
        LuaScriptMgr.Push(L, GetTarget(L, "szHeadPic").szHeadPic);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_bIsCollection(IntPtr L) {
        LuaScriptMgr.Push(L, GetTarget(L, "bIsCollection").bIsCollection);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_bIsEmptyNpc(IntPtr L) {
        LuaScriptMgr.Push(L, GetTarget(L, "bIsEmptyNpc").bIsEmptyNpc);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_bIsHideName(IntPtr L) {
        LuaScriptMgr.Push(L, GetTarget(L, "bIsHideName").bIsHideName);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_bIsHideBlood(IntPtr L) {
        LuaScriptMgr.Push(L, GetTarget(L, "bIsHideBlood").bIsHideBlood);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_nInjureActionLevel(IntPtr L) {
        LuaScriptMgr.Push(L, GetTarget(L, "nInjureActionLevel").nInjureActionLevel);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_nHitFlyLevel(IntPtr L) {
        LuaScriptMgr.Push(L, GetTarget(L, "nHitFlyLevel").nHitFlyLevel);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_bHasGiddiness(IntPtr L) {
        LuaScriptMgr.Push(L, GetTarget(L, "bHasGiddiness").bHasGiddiness);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_nNoBoss(IntPtr L) {
        LuaScriptMgr.Push(L, GetTarget(L, "nNoBoss").nNoBoss);
        return 1;
    }

    #endregion

    #region 写入字段

    /// <summary>
    /// Each setter reads the new value from slot 3. For obj.field = v, Lua calls the new-index
    /// handler with the object, the key and the value, in that order. Setters return 0 because an
    /// assignment produces no result.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int set_szName(IntPtr L) {
        // GetString converts slot 3 to a C# string. The same call backs every string member below.
        GetTarget(L, "szName").szName = LuaScriptMgr.GetString(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int set_res(IntPtr L) {
        GetTarget(L, "res").res = LuaScriptMgr.GetString(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int set_nWalkSpeed(IntPtr L) {
        // The cast truncates toward zero: 3.9 stores 3 and -2.5 stores -2. A number outside the
        // int range gives an unspecified value in C#'s default unchecked context. The same holds
        // for every int setter below.
        GetTarget(L, "nWalkSpeed").nWalkSpeed = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int set_nRunSpeed(IntPtr L) {
        GetTarget(L, "nRunSpeed").nRunSpeed = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int set_nLifeMax(IntPtr L) {
        // Casting to long allows magnitudes up to about 9.2e18 instead of about 2.1e9, though any
        // fraction is still dropped, so 1500.7 stores 1500.
        GetTarget(L, "nLifeMax").nLifeMax = (long)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int set_nDefend(IntPtr L) {
        GetTarget(L, "nDefend").nDefend = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int set_nAttackRating(IntPtr L) {
        GetTarget(L, "nAttackRating").nAttackRating = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int set_nLevel(IntPtr L) {
        GetTarget(L, "nLevel").nLevel = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int set_eSeries(IntPtr L) {
        // GetNetObject fetches slot 3 for the type SERIES_TYPE, and the cast unboxes its object
        // result into the enum member.
        GetTarget(L, "eSeries").eSeries = (SERIES_TYPE)LuaScriptMgr.GetNetObject(L, 3, typeof(SERIES_TYPE));
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int set_nFireResist(IntPtr L) {
        // Resistances use the same truncating int cast, so a script value of 12.9 becomes 12.
        GetTarget(L, "nFireResist").nFireResist = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int set_nColdResist(IntPtr L) {
        GetTarget(L, "nColdResist").nColdResist = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int set_nLightResist(IntPtr L) {
        GetTarget(L, "nLightResist").nLightResist = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int set_nGoldResist(IntPtr L) {
        GetTarget(L, "nGoldResist").nGoldResist = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int set_nWoodResist(IntPtr L) {
        GetTarget(L, "nWoodResist").nWoodResist = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int set_nGoldDamageBase(IntPtr L) {
        // Damage-base values are truncated like the resistances, so fractional damage assigned
        // from Lua is lost.
        GetTarget(L, "nGoldDamageBase").nGoldDamageBase = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int set_nWoodDamageBase(IntPtr L) {
        GetTarget(L, "nWoodDamageBase").nWoodDamageBase = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int set_nColdDamageBase(IntPtr L) {
        GetTarget(L, "nColdDamageBase").nColdDamageBase = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int set_nFireDamageBase(IntPtr L) {
        GetTarget(L, "nFireDamageBase").nFireDamageBase = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int set_nLightDamageBase(IntPtr L) {
        GetTarget(L, "nLightDamageBase").nLightDamageBase = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int set_sPhysicDamage(IntPtr L) {
        // Uses the same pattern as eSeries. Slot 3 is fetched as MagicAttrib and cast, and the
        // whole member is replaced in one assignment.
        GetTarget(L, "sPhysicDamage").sPhysicDamage = (MagicAttrib)LuaScriptMgr.GetNetObject(L, 3, typeof(MagicAttrib));
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int set_byKind(IntPtr L) {
        // Double to byte truncates, so 7.8 stores 7. Values outside 0 to 255 give an unspecified
        // result in the default unchecked context, so scripts must keep to that range.
        GetTarget(L, "byKind").byKind = (byte)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int set_npcTitle(IntPtr L) {
        GetTarget(L, "npcTitle").npcTitle = LuaScriptMgr.GetString(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int set_npcDes(IntPtr L) {
        GetTarget(L, "npcDes").npcDes = LuaScriptMgr.GetString(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int set_nVersionID(IntPtr L) {
        GetTarget(L, "nVersionID").nVersionID = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int set_szPortrait(IntPtr L) {
        GetTarget(L, "szPortrait").szPortrait = LuaScriptMgr.GetString(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int set_talkAudioResName(IntPtr L) {
        GetTarget(L, "talkAudioResName").talkAudioResName = LuaScriptMgr.GetString(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int set_bPlayIdleState(IntPtr L) {
        // GetBoolean converts slot 3 to a C# bool. The same call backs every boolean setter below.
        GetTarget(L, "bPlayIdleState").bPlayIdleState = LuaScriptMgr.GetBoolean(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int set_szClassName(IntPtr L) {
        GetTarget(L, "szClassName").szClassName = LuaScriptMgr.GetString(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int set_szAiParam(IntPtr L) {
        GetTarget(L, "szAiParam").szAiParam = LuaScriptMgr.GetString(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int set_szSkillParam(IntPtr L) {
        GetTarget(L, "szSkillParam").szSkillParam = LuaScriptMgr.GetString(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int set_szPropParam(IntPtr L) {
        GetTarget(L, "szPropParam").szPropParam = LuaScriptMgr.GetString(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int set_szTipsTitle(IntPtr L) {
        GetTarget(L, "szTipsTitle").szTipsTitle = LuaScriptMgr.GetString(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int set_szTipsShowName(IntPtr L) {
        GetTarget(L, "szTipsShowName").szTipsShowName = LuaScriptMgr.GetString(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int set_szDialogIcon(IntPtr L) {
        GetTarget(L, "szDialogIcon").szDialogIcon = LuaScriptMgr.GetString(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int set_szDialogName(IntPtr L) {
        GetTarget(L, "szDialogName").szDialogName = LuaScriptMgr.GetString(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int set_nShadowScale(IntPtr L) {
        // Narrowing the double to float keeps about seven significant digits. Assigning 0.1 stores
        // 0.100000001490116, and a later read returns that value.
        GetTarget(L, "nShadowScale").nShadowScale = (float)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int set_szHeadPic(IntPtr L) {
        GetTarget(L, "szHeadPic").szHeadPic = LuaScriptMgr.GetString(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int set_bIsCollection(IntPtr L) {
        GetTarget(L, "bIsCollection").bIsCollection = LuaScriptMgr.GetBoolean(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int set_bIsEmptyNpc(IntPtr L) {
        GetTarget(L, "bIsEmptyNpc").bIsEmptyNpc = LuaScriptMgr.GetBoolean(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int set_bIsHideName(IntPtr L) {
        GetTarget(L, "bIsHideName").bIsHideName = LuaScriptMgr.GetBoolean(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int set_bIsHideBlood(IntPtr L) {
        GetTarget(L, "bIsHideBlood").bIsHideBlood = LuaScriptMgr.GetBoolean(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int set_nInjureActionLevel(IntPtr L) {
        // This setter and the next use the same truncating int cast, so assigning 2.6 stores 2.
        GetTarget(L, "nInjureActionLevel").nInjureActionLevel = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int set_nHitFlyLevel(IntPtr L) {
        GetTarget(L, "nHitFlyLevel").nHitFlyLevel = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int set_bHasGiddiness(IntPtr L) {
        GetTarget(L, "bHasGiddiness").bHasGiddiness = LuaScriptMgr.GetBoolean(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int set_nNoBoss(IntPtr L) {
        // The last member is also truncated to int, so 1.9 stores 1.
        GetTarget(L, "nNoBoss").nNoBoss = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    #endregion

    #region 公共方法

    /// <summary>
    /// Expects exactly one argument, the object itself, so scripts call obj:Clone(). Calling
    /// obj.Clone() with no arguments fails the count check.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int Clone(IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 1);
        // GetNetObjectSelf checks slot 1 and uses the name NpcTemplate in its error when that slot
        // holds something else.
        NpcTemplate obj = (NpcTemplate)LuaScriptMgr.GetNetObjectSelf(L, 1, "NpcTemplate");
        object copy = obj.Clone();
        // Clone's result is typed object, so it goes out through PushVarObject, the push that
        // takes an untyped value.
        LuaScriptMgr.PushVarObject(L, copy);
        return 1;
    }

    /// <summary>
    /// Takes only the object, runs its InitNpcLevelData, and returns the resulting bool to the
    /// script as the single result.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int InitNpcLevelData(IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 1);
        NpcTemplate obj = (NpcTemplate)LuaScriptMgr.GetNetObjectSelf(L, 1, "NpcTemplate");
        bool result = obj.InitNpcLevelData();
        LuaScriptMgr.Push(L, result);
        return 1;
    }

    /// <summary>
    /// The count of 2 includes the object, so scripts call obj:GetNpcLevelDataFromScript(name) with
    /// one explicit string.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int GetNpcLevelDataFromScript(IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 2);
        NpcTemplate obj = (NpcTemplate)LuaScriptMgr.GetNetObjectSelf(L, 1, "NpcTemplate");
        // Slot 2 is read as a Lua string and forwarded unchanged as the lookup key.
        string strType = LuaScriptMgr.GetLuaString(L, 2);
        long value = obj.GetNpcLevelDataFromScript(strType);
        // The long result is pushed as the one return value.
        LuaScriptMgr.Push(L, value);
        return 1;
    }

    #endregion
}
