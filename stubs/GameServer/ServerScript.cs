// Stands in for the game server's script calls (not rebuilt): RPCCmd (16) carries a call of a server
// script as RemoteProcedureCall writes it: the size, then TLV values (RPC_CALL_CMD, FUNCTION_NAME with
// a 2-byte length and the name, the arguments, RPC_CMD_END). A Game method marked [ServerScript(name)]
// answers the script of that name; it takes the arguments in order.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

/// <summary>Marks a Game method that answers one server script (by name); it takes the call's arguments.</summary>
[AttributeUsage(AttributeTargets.Method)]
class ServerScriptAttribute : Attribute
{
    public readonly string Name;
    public ServerScriptAttribute(string name) { Name = name; }
}

partial class Game
{
    const byte C2S_RPC_CMD = 16;
    // TLV_Types of the client.
    const byte TlvCall = 1, TlvName = 2, TlvNil = 3, TlvTrue = 4, TlvFalse = 5, TlvByte = 6, TlvShort = 7, TlvUShort = 8,
        TlvInt = 9, TlvUInt = 10, TlvFloat = 11, TlvDouble = 12, TlvString = 13, TlvEnd = 14;

    static readonly Dictionary<string, MethodInfo> Scripts = FindScripts();

    static Dictionary<string, MethodInfo> FindScripts()
    {
        var scripts = new Dictionary<string, MethodInfo>();
        foreach (MethodInfo m in typeof(Game).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
            foreach (ServerScriptAttribute a in m.GetCustomAttributes<ServerScriptAttribute>())
                scripts.Add(a.Name, m);
        return scripts;
    }

    [Protocol(C2S_RPC_CMD)]
    void ServerScript(PacketReader p)
    {
        p.UShort();
        if (p.Byte() != TlvCall || p.Byte() != TlvName) return;
        string name = Encoding.UTF8.GetString(p.Bytes(p.UShort()));
        var args = new List<object>();
        for (byte tag = p.Byte(); tag != TlvEnd; tag = p.Byte())
        {
            switch (tag)
            {
                case TlvNil: args.Add(null); break;
                case TlvTrue: args.Add(true); break;
                case TlvFalse: args.Add(false); break;
                case TlvByte: args.Add(p.Byte()); break;
                case TlvShort: args.Add(p.Short()); break;
                case TlvUShort: args.Add(p.UShort()); break;
                case TlvInt: args.Add(p.Int()); break;
                case TlvUInt: args.Add(p.UInt()); break;
                case TlvFloat: args.Add(BitConverter.ToSingle(p.Bytes(4))); break;
                case TlvDouble: args.Add(BitConverter.ToDouble(p.Bytes(8))); break;
                case TlvString: args.Add(Encoding.UTF8.GetString(p.Bytes(p.UShort()))); break;
                default: Console.WriteLine("[game] script call {0}: unknown value tag {1}", name, tag); return;
            }
        }
        if (Scripts.TryGetValue(name, out MethodInfo script))
            script.Invoke(this, new object[] { args });
        else
            Console.WriteLine("[game] script {0}({1}) from '{2}' not handled", name, string.Join(", ", args), mRole.Name);
    }
}
