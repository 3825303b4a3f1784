// Stands in for the game server's scripts, which are not rebuilt: the client's script call
// (RPCCmd 16) is decoded and handed by its function name to the Game method marked
// [Script("FunctionName")], which takes the decoded values; SendScript sends the server's script
// call (s2c_scriptcall 211) that the client's Lua OnServerCall hands to the function it names.
// Both carry the tag-length-value packing of the client's Networking.RemoteProcedureCall
// (TLV_Types): RPC_CALL_CMD, FUNCTION_NAME, a 2-byte length and the name, the values, RPC_CMD_END.
// A table (tag 15) is the client's and the stand-in's own agreement: its key and value pairs, each a
// tagged value, up to RPC_CMD_END; SendScript packs an IDictionary as one and a list as one keyed 1..n.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

/// <summary>Marks a Game method that answers the client's script call of that function name; the method takes the call's values (object[]).</summary>
[AttributeUsage(AttributeTargets.Method)]
class ScriptAttribute : Attribute
{
    public readonly string Name;
    public ScriptAttribute(string name) { Name = name; }
}

partial class Game
{
    const byte C2S_RPC_CMD = 16;
    const byte s2c_scriptcall = 211;
    // TLV_Types, and the table tag of the agreement.
    const byte RPC_CALL_CMD = 1, FUNCTION_NAME = 2, NIL = 3, TRUE = 4, FALSE = 5, BYTE = 6, SHORT = 7, UNSIGNED_SHORT = 8,
        INTEGER = 9, UNSIGNED_INTEGER = 10, FLOAT = 11, DOUBLE = 12, STRING = 13, RPC_CMD_END = 14, TABLE = 15;

    static readonly Dictionary<string, MethodInfo> Scripts = FindScripts();

    static Dictionary<string, MethodInfo> FindScripts()
    {
        var scripts = new Dictionary<string, MethodInfo>();
        foreach (MethodInfo m in typeof(Game).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
            foreach (ScriptAttribute a in m.GetCustomAttributes<ScriptAttribute>())
                scripts.Add(a.Name, m);
        return scripts;
    }

    /// <summary>RPCProto: its size (2 bytes), then the packed call.</summary>
    [Protocol(C2S_RPC_CMD)]
    void ScriptCall(PacketReader p)
    {
        p.UShort();
        if (p.Byte() != RPC_CALL_CMD || p.Byte() != FUNCTION_NAME)
            throw new InvalidDataException("script call without its head");
        string name = p.Utf16CountedString(p.UShort());
        var values = new List<object>();
        byte tag;
        while ((tag = p.Byte()) != RPC_CMD_END)
            values.Add(ScriptValue(p, tag));
        if (Scripts.TryGetValue(name, out MethodInfo script))
            script.Invoke(this, new object[] { values.ToArray() });
        else
            Console.WriteLine("[game] script {0}({1}) from '{2}' not handled", name, string.Join(", ", values.ConvertAll(Shown)), mRole.Name);
    }

    static object ScriptValue(PacketReader p, byte tag)
    {
        switch (tag)
        {
            case NIL: return null;
            case TRUE: return true;
            case FALSE: return false;
            case BYTE: return p.Byte();
            case SHORT: return p.Short();
            case UNSIGNED_SHORT: return p.UShort();
            case INTEGER: return p.Int();
            case UNSIGNED_INTEGER: return p.UInt();
            case FLOAT: return BitConverter.ToSingle(p.Bytes(4));
            case DOUBLE: return BitConverter.ToDouble(p.Bytes(8));
            case STRING: return Encoding.UTF8.GetString(p.Bytes(p.UShort()));
            default: throw new InvalidDataException("script value of unknown tag " + tag);
        }
    }

    static string Shown(object v) { return v == null ? "nil" : v is string s ? "\"" + s + "\"" : Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture); }

    /// <summary>Calls the client's script function (a dotted name such as "ClientProxy.UpdateABTitle") with the values.</summary>
    public void SendScript(string function, params object[] values) { Send(ScriptCallPacket(function, values)); }

    /// <summary>The s2c_scriptcall packet of a call: its size (2 bytes), then the packed call.</summary>
    static PacketWriter ScriptCallPacket(string function, object[] values)
    {
        var call = new PacketWriter(RPC_CALL_CMD).Byte(FUNCTION_NAME);
        byte[] name = Encoding.UTF8.GetBytes(function);
        call.UShort((ushort)name.Length).Bytes(name);
        foreach (object v in values)
            PackScriptValue(call, v);
        return PacketWriter.Sized(s2c_scriptcall, call.Byte(RPC_CMD_END));
    }

    static void PackScriptValue(PacketWriter w, object v)
    {
        byte[] b;
        switch (v)
        {
            case null: w.Byte(NIL); break;
            case bool x: w.Byte(x ? TRUE : FALSE); break;
            case byte x: w.Byte(BYTE).Byte(x); break;
            case short x: w.Byte(SHORT).Bytes(BitConverter.GetBytes(x)); break;
            case ushort x: w.Byte(UNSIGNED_SHORT).UShort(x); break;
            case int x: w.Byte(INTEGER).Int(x); break;
            case uint x: w.Byte(UNSIGNED_INTEGER).UInt(x); break;
            case float x: w.Byte(FLOAT).Bytes(BitConverter.GetBytes(x)); break;
            // Lua numbers are doubles: a long (a time) travels as one.
            case double or long: w.Byte(DOUBLE).Bytes(BitConverter.GetBytes(Convert.ToDouble(v))); break;
            case string x: b = Encoding.UTF8.GetBytes(x); w.Byte(STRING).UShort((ushort)b.Length).Bytes(b); break;
            case IDictionary d:
                w.Byte(TABLE);
                foreach (DictionaryEntry e in d) { PackScriptValue(w, e.Key); PackScriptValue(w, e.Value); }
                w.Byte(RPC_CMD_END);
                break;
            case IList l:
                w.Byte(TABLE);
                for (int i = 0; i < l.Count; i++) { PackScriptValue(w, i + 1); PackScriptValue(w, l[i]); }
                w.Byte(RPC_CMD_END);
                break;
            default: throw new ArgumentException("no script packing for " + v.GetType().Name);
        }
    }
}

partial class World
{
    /// <summary>
    /// A script call of the server's own, typed on its console: "script ROLE FUNCTION VALUE...", each
    /// value a whole number or a word, sent to that role if it is in this server's world (a family
    /// summon, FamilyProxy.SummonMembers, is noted on its summoner: FamilySummon.cs).
    /// </summary>
    public bool ScriptCall(string[] words)
    {
        Game game = FindOnline(words[1]);
        if (game == null) return false;
        object[] values = Array.ConvertAll(words[3..], w => int.TryParse(w, out int n) ? n : (object)w);
        game.SendScript(words[2], values);
        if (words[2] == "FamilyProxy.SummonMembers")
            NoteSummon(values);
        return true;
    }
}
