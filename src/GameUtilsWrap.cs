/*
 * Exposes the static helpers of GameUtils to Lua as a library named "GameUtils", plus a
 * constructor, a type getter and three read-only constant fields. Register builds the
 * name-to-callback tables and hands them to LuaScriptMgr.RegisterLib, which must run before Lua
 * can call any of them. Each callback follows the same path: it checks or counts the arguments on
 * the Lua stack, reads them by position starting at 1, calls the matching GameUtils method, pushes
 * the result, and returns how many values it pushed. Callbacks with overloads pick one by argument
 * count, and where counts tie, by argument types.
 */
using System;
using LuaInterface;
using UnityEngine;

/// <summary>
/// Holds no state besides classType, so any number of Lua states can register and call these
/// callbacks.
/// </summary>
public class GameUtilsWrap {
    private static Type classType = typeof(GameUtils);

    /// <summary>
    /// Builds the method and field tables for the "GameUtils" library and registers them with
    /// object as the base type; Lua names are the strings given here, and "New" maps to
    /// _CreateGameUtils.
    /// </summary>
    public static void Register(IntPtr L) {
        LuaMethod[] methods = new LuaMethod[] {
            new LuaMethod("GetNpcDistance", GetNpcDistance),
            new LuaMethod("InDistance", InDistance),
            new LuaMethod("UnityToServerPosition", UnityToServerPosition),
            new LuaMethod("ServerToUnityPosition", ServerToUnityPosition),
            new LuaMethod("EditToUnityPosition", EditToUnityPosition),
            new LuaMethod("ServerToUnityDirection", ServerToUnityDirection),
            new LuaMethod("ServerToUnitySpeed", ServerToUnitySpeed),
            new LuaMethod("ServerToUnityTime", ServerToUnityTime),
            new LuaMethod("VersionParse", VersionParse),
            new LuaMethod("ToFixPosition", ToFixPosition),
            new LuaMethod("ToFixPositionDodge", ToFixPositionDodge),
            new LuaMethod("ToNavPosition", ToNavPosition),
            new LuaMethod("MathRandom", MathRandom),
            new LuaMethod("GetTime", GetTime),
            new LuaMethod("StringToSecond", StringToSecond),
            new LuaMethod("DateTimeToUnixTime", DateTimeToUnixTime),
            new LuaMethod("UnixTimeToDateTime", UnixTimeToDateTime),
            new LuaMethod("GetChineseTime", GetChineseTime),
            new LuaMethod("ShowTimeString", ShowTimeString),
            new LuaMethod("ShowYMDTimeString", ShowYMDTimeString),
            new LuaMethod("ShowMDHTimeString", ShowMDHTimeString),
            new LuaMethod("GetFixedTime", GetFixedTime),
            new LuaMethod("ColorByQuality", ColorByQuality),
            new LuaMethod("ColorToRGBA", ColorToRGBA),
            new LuaMethod("RGBAToColor", RGBAToColor),
            new LuaMethod("ColorToHSV", ColorToHSV),
            new LuaMethod("HSVToColor", HSVToColor),
            new LuaMethod("Color2Uint", Color2Uint),
            new LuaMethod("Uint2Color", Uint2Color),
            new LuaMethod("HexToColor", HexToColor),
            new LuaMethod("GetColorMaskByJob", GetColorMaskByJob),
            new LuaMethod("GetECName", GetECName),
            new LuaMethod("GetDefaultHairColorByJob", GetDefaultHairColorByJob),
            new LuaMethod("New", _CreateGameUtils),
            new LuaMethod("GetClassType", GetClassType),
        };
        // Every field has a null setter, so Lua can read these three values but not assign them.
        LuaField[] fields = new LuaField[] {
            new LuaField("ServerToUnityScale", get_ServerToUnityScale, null),
            new LuaField("FramePerSecondInServer", get_FramePerSecondInServer, null),
            new LuaField("SecondPerFrameInServer", get_SecondPerFrameInServer, null),
        };
        LuaScriptMgr.RegisterLib(L, "GameUtils", typeof(GameUtils), methods, fields, typeof(object));
    }

    /// <summary>
    /// Backs GameUtils.New in Lua and only supports the parameterless constructor; any argument
    /// count other than zero raises a Lua error naming GameUtils.New.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int _CreateGameUtils(IntPtr L) {
        int count = LuaDLL.lua_gettop(L);
        if (count == 0) {
            GameUtils obj = new GameUtils();
            LuaScriptMgr.PushObject(L, obj);
            return 1;
        }
        LuaDLL.luaL_error(L, "invalid arguments to method: GameUtils.New");
        return 0;
    }

    /// <summary>
    /// Pushes the System.Type of GameUtils, shared by all calls through the static classType field.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int GetClassType(IntPtr L) {
        LuaScriptMgr.Push(L, classType);
        return 1;
    }

    /// <summary>
    /// Returns a constant rather than reading a GameUtils member, so Lua sees 128 regardless of
    /// what GameUtils itself defines.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_ServerToUnityScale(IntPtr L) {
        LuaScriptMgr.Push(L, 128f);
        return 1;
    }

    /// <summary>
    /// Returns the constant 18 as a float.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_FramePerSecondInServer(IntPtr L) {
        LuaScriptMgr.Push(L, 18f);
        return 1;
    }

    /// <summary>
    /// 0.055555556 equals 1/18, the reciprocal of the value pushed by get_FramePerSecondInServer,
    /// rounded to float precision.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int get_SecondPerFrameInServer(IntPtr L) {
        LuaScriptMgr.Push(L, 0.055555556f);
        return 1;
    }

    /// <summary>
    /// Requires exactly two arguments; both are read as Npc objects from stack slots 1 and 2 and
    /// passed in that order.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int GetNpcDistance(IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 2);
        Npc first = (Npc)LuaScriptMgr.GetNetObject(L, 1, typeof(Npc));
        Npc second = (Npc)LuaScriptMgr.GetNetObject(L, 2, typeof(Npc));
        LuaScriptMgr.Push(L, GameUtils.GetNpcDistance(first, second));
        return 1;
    }

    /// <summary>
    /// Takes five numbers, two x/z pairs and a distance, with no y component; each Lua number (a
    /// double) is narrowed to float before the call.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int InDistance(IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 5);
        float x1 = (float)LuaScriptMgr.GetNumber(L, 1);
        float z1 = (float)LuaScriptMgr.GetNumber(L, 2);
        float x2 = (float)LuaScriptMgr.GetNumber(L, 3);
        float z2 = (float)LuaScriptMgr.GetNumber(L, 4);
        float distance = (float)LuaScriptMgr.GetNumber(L, 5);
        LuaScriptMgr.Push(L, GameUtils.InDistance(x1, z1, x2, z2, distance));
        return 1;
    }

    /// <summary>
    /// GameUtils.UnityToServerPosition reports its result through two out ints; x is pushed before
    /// z, so Lua receives them as two return values in that order, as the return of 2 states.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int UnityToServerPosition(IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 4);
        int mapID = (int)LuaScriptMgr.GetNumber(L, 1);
        Vector3 position = LuaScriptMgr.GetVector3(L, 2);
        int x, z;
        GameUtils.UnityToServerPosition(mapID, position, out x, out z);
        LuaScriptMgr.Push(L, x);
        LuaScriptMgr.Push(L, z);
        return 2;
    }

    /// <summary>
    /// Chooses an overload by argument count: one argument goes to the single-int overload with no
    /// type check, three arguments go to one of the two map-plus-coordinates overloads, and any
    /// other count raises a Lua error.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int ServerToUnityPosition(IntPtr L) {
        int count = LuaDLL.lua_gettop(L);
        if (count == 1) {
            int position = (int)LuaScriptMgr.GetNumber(L, 1);
            LuaScriptMgr.Push(L, GameUtils.ServerToUnityPosition(position));
            return 1;
        }
        // The uint signature is tested before the int one, so a call whose arguments pass this
        // check always takes the uint overload; the int branch below is reached only when this
        // check fails.
        if (count == 3 && LuaScriptMgr.CheckTypes(L, 1, typeof(int), typeof(uint), typeof(uint))) {
            int mapID = (int)LuaDLL.lua_tonumber(L, 1);
            uint x16 = (uint)LuaDLL.lua_tonumber(L, 2);
            uint z16 = (uint)LuaDLL.lua_tonumber(L, 3);
            LuaScriptMgr.Push(L, GameUtils.ServerToUnityPosition(mapID, x16, z16));
            return 1;
        }
        // Reached only when three arguments fail the uint check but pass the int one; if both
        // checks fail the call falls through to the error.
        if (count == 3 && LuaScriptMgr.CheckTypes(L, 1, typeof(int), typeof(int), typeof(int))) {
            int mapID = (int)LuaDLL.lua_tonumber(L, 1);
            int x16 = (int)LuaDLL.lua_tonumber(L, 2);
            int z16 = (int)LuaDLL.lua_tonumber(L, 3);
            LuaScriptMgr.Push(L, GameUtils.ServerToUnityPosition(mapID, x16, z16));
            return 1;
        }
        LuaDLL.luaL_error(L, "invalid arguments to method: GameUtils.ServerToUnityPosition");
        return 0;
    }

    /// <summary>
    /// Takes a map id and integer x and z; Lua numbers are truncated to int, e.g. 10.7 becomes 10.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int EditToUnityPosition(IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 3);
        int mapID = (int)LuaScriptMgr.GetNumber(L, 1);
        int x = (int)LuaScriptMgr.GetNumber(L, 2);
        int z = (int)LuaScriptMgr.GetNumber(L, 3);
        LuaScriptMgr.Push(L, GameUtils.EditToUnityPosition(mapID, x, z));
        return 1;
    }

    /// <summary>
    /// The orientation value is truncated to int before conversion, so fractional input is lost.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int ServerToUnityDirection(IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 1);
        int orient = (int)LuaScriptMgr.GetNumber(L, 1);
        LuaScriptMgr.Push(L, GameUtils.ServerToUnityDirection(orient));
        return 1;
    }

    /// <summary>
    /// Speed is read as an int; a Lua value of 3.9 reaches GameUtils as 3.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int ServerToUnitySpeed(IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 1);
        int speed = (int)LuaScriptMgr.GetNumber(L, 1);
        LuaScriptMgr.Push(L, GameUtils.ServerToUnitySpeed(speed));
        return 1;
    }

    /// <summary>
    /// Takes a frame count as int and returns whatever GameUtils.ServerToUnityTime computes from
    /// it.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int ServerToUnityTime(IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 1);
        int frame = (int)LuaScriptMgr.GetNumber(L, 1);
        LuaScriptMgr.Push(L, GameUtils.ServerToUnityTime(frame));
        return 1;
    }

    /// <summary>
    /// Reads the version string from slot 1 and pushes the parsed result.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int VersionParse(IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 1);
        string strVersion = LuaScriptMgr.GetLuaString(L, 1);
        LuaScriptMgr.Push(L, GameUtils.VersionParse(strVersion));
        return 1;
    }

    /// <summary>
    /// Argument order in Lua is position, map id, then y, which differs from the map-first order
    /// used by the server position callbacks above.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int ToFixPosition(IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 3);
        Vector3 pos = LuaScriptMgr.GetVector3(L, 1);
        int mapID = (int)LuaScriptMgr.GetNumber(L, 2);
        float y = (float)LuaScriptMgr.GetNumber(L, 3);
        LuaScriptMgr.Push(L, GameUtils.ToFixPosition(pos, mapID, y));
        return 1;
    }

    /// <summary>
    /// Same as ToFixPosition but without the y argument, so exactly two arguments are required.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int ToFixPositionDodge(IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 2);
        Vector3 pos = LuaScriptMgr.GetVector3(L, 1);
        int mapID = (int)LuaScriptMgr.GetNumber(L, 2);
        LuaScriptMgr.Push(L, GameUtils.ToFixPositionDodge(pos, mapID));
        return 1;
    }

    /// <summary>
    /// Takes a Vector3 and a map id and pushes the result of GameUtils.ToNavPosition.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int ToNavPosition(IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 2);
        Vector3 pos = LuaScriptMgr.GetVector3(L, 1);
        int mapID = (int)LuaScriptMgr.GetNumber(L, 2);
        LuaScriptMgr.Push(L, GameUtils.ToNavPosition(pos, mapID));
        return 1;
    }

    /// <summary>
    /// Dispatches by argument count: none calls the parameterless overload, one is treated as max,
    /// two as min then max; three or more raise a Lua error.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int MathRandom(IntPtr L) {
        int count = LuaDLL.lua_gettop(L);
        if (count == 0) {
            LuaScriptMgr.Push(L, GameUtils.MathRandom());
            return 1;
        }
        if (count == 1) {
            // The cast to uint truncates the fraction, so 7.9 is passed as 7.
            uint max = (uint)LuaScriptMgr.GetNumber(L, 1);
            LuaScriptMgr.Push(L, GameUtils.MathRandom(max));
            return 1;
        }
        if (count == 2) {
            uint min = (uint)LuaScriptMgr.GetNumber(L, 1);
            uint max = (uint)LuaScriptMgr.GetNumber(L, 2);
            LuaScriptMgr.Push(L, GameUtils.MathRandom(min, max));
            return 1;
        }
        LuaDLL.luaL_error(L, "invalid arguments to method: GameUtils.MathRandom");
        return 0;
    }

    /// <summary>
    /// Rejects any argument; exactly zero are allowed.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int GetTime(IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 0);
        LuaScriptMgr.Push(L, GameUtils.GetTime());
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int StringToSecond(IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 1);
        string[] time = LuaScriptMgr.GetArrayString(L, 1);
        LuaScriptMgr.Push(L, GameUtils.StringToSecond(time));
        return 1;
    }

    /// <summary>
    /// The argument must be a DateTime object already held by Lua, not a number or string.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int DateTimeToUnixTime(IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 1);
        DateTime t = (DateTime)LuaScriptMgr.GetNetObject(L, 1, typeof(DateTime));
        LuaScriptMgr.Push(L, GameUtils.DateTimeToUnixTime(t));
        return 1;
    }

    /// <summary>
    /// The Lua number is truncated to long before conversion, so fractional seconds are dropped.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int UnixTimeToDateTime(IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 1);
        long timestamp = (long)LuaScriptMgr.GetNumber(L, 1);
        DateTime result = GameUtils.UnixTimeToDateTime(timestamp);
        LuaScriptMgr.PushValue(L, result);
        return 1;
    }

    /// <summary>
    /// Takes the same long timestamp form as UnixTimeToDateTime and pushes whatever GetChineseTime
    /// returns for it.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int GetChineseTime(IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 1);
        long timestamp = (long)LuaScriptMgr.GetNumber(L, 1);
        LuaScriptMgr.Push(L, GameUtils.GetChineseTime(timestamp));
        return 1;
    }

    /// <summary>
    /// ShowTimeString, ShowYMDTimeString and ShowMDHTimeString share this shape: one DateTime
    /// object in, one formatted value out.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int ShowTimeString(IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 1);
        DateTime dateTime = (DateTime)LuaScriptMgr.GetNetObject(L, 1, typeof(DateTime));
        LuaScriptMgr.Push(L, GameUtils.ShowTimeString(dateTime));
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int ShowYMDTimeString(IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 1);
        DateTime dateTime = (DateTime)LuaScriptMgr.GetNetObject(L, 1, typeof(DateTime));
        LuaScriptMgr.Push(L, GameUtils.ShowYMDTimeString(dateTime));
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int ShowMDHTimeString(IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 1);
        DateTime dateTime = (DateTime)LuaScriptMgr.GetNetObject(L, 1, typeof(DateTime));
        LuaScriptMgr.Push(L, GameUtils.ShowMDHTimeString(dateTime));
        return 1;
    }

    /// <summary>
    /// The time argument is truncated to int before the call.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int GetFixedTime(IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 1);
        int time = (int)LuaScriptMgr.GetNumber(L, 1);
        LuaScriptMgr.Push(L, GameUtils.GetFixedTime(time));
        return 1;
    }

    /// <summary>
    /// Quality is read as an int and mapped through GameUtils.ColorByQuality.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int ColorByQuality(IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 1);
        int quality = (int)LuaScriptMgr.GetNumber(L, 1);
        LuaScriptMgr.Push(L, GameUtils.ColorByQuality(quality));
        return 1;
    }

    /// <summary>
    /// Reads a Color from slot 1 and pushes the converted value from GameUtils.ColorToRGBA.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int ColorToRGBA(IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 1);
        Color color = LuaScriptMgr.GetColor(L, 1);
        LuaScriptMgr.Push(L, GameUtils.ColorToRGBA(color));
        return 1;
    }

    /// <summary>
    /// The input is read as a Vector4, not a Color, and the resulting color is pushed back.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int RGBAToColor(IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 1);
        Vector4 rgba = LuaScriptMgr.GetVector4(L, 1);
        LuaScriptMgr.Push(L, GameUtils.RGBAToColor(rgba));
        return 1;
    }

    /// <summary>
    /// Color in, converted value out; HSVToColor below takes its input as a Vector3.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int ColorToHSV(IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 1);
        Color color = LuaScriptMgr.GetColor(L, 1);
        LuaScriptMgr.Push(L, GameUtils.ColorToHSV(color));
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int HSVToColor(IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 1);
        Vector3 hsv = LuaScriptMgr.GetVector3(L, 1);
        LuaScriptMgr.Push(L, GameUtils.HSVToColor(hsv));
        return 1;
    }

    /// <summary>
    /// Color2Uint and Uint2Color form a pair; the uint side travels through Lua as a plain number.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int Color2Uint(IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 1);
        Color color = LuaScriptMgr.GetColor(L, 1);
        LuaScriptMgr.Push(L, GameUtils.Color2Uint(color));
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int Uint2Color(IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 1);
        // The Lua number is cast to uint, so fractional parts are dropped.
        uint color = (uint)LuaScriptMgr.GetNumber(L, 1);
        LuaScriptMgr.Push(L, GameUtils.Uint2Color(color));
        return 1;
    }

    /// <summary>
    /// The color arrives as a Lua string and is passed unchanged to GameUtils.HexToColor.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int HexToColor(IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 1);
        string color = LuaScriptMgr.GetLuaString(L, 1);
        LuaScriptMgr.Push(L, GameUtils.HexToColor(color));
        return 1;
    }

    /// <summary>
    /// The job must be a Job object on the Lua side, unlike GetDefaultHairColorByJob below, which
    /// takes a plain number.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int GetColorMaskByJob(IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 1);
        Job job = (Job)LuaScriptMgr.GetNetObject(L, 1, typeof(Job));
        Texture mask = GameUtils.GetColorMaskByJob(job);
        // Casting to UnityEngine.Object makes the compiler pick the Push overload for Unity
        // objects instead of one for a general object.
        LuaScriptMgr.Push(L, (UnityEngine.Object)mask);
        return 1;
    }

    /// <summary>
    /// The type code is truncated to int before lookup.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int GetECName(IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 1);
        int type = (int)LuaScriptMgr.GetNumber(L, 1);
        LuaScriptMgr.Push(L, GameUtils.GetECName(type));
        return 1;
    }

    /// <summary>
    /// The job arrives as a number truncated to int, not as a Job object.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int GetDefaultHairColorByJob(IntPtr L) {
        LuaScriptMgr.CheckArgsCount(L, 1);
        int job = (int)LuaScriptMgr.GetNumber(L, 1);
        LuaScriptMgr.Push(L, GameUtils.GetDefaultHairColorByJob(job));
        return 1;
    }
}
