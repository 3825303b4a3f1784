// Stands in for the ulua runtime's LuaScriptMgr: the Lua state (KeraLua, real Lua 5.4), the
// object table behind C# objects pushed to Lua, class registration for the *Wrap classes, and the
// value conversions that they call.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using KeraLua;
using UnityEngine;

namespace LuaInterface
{
    public class LuaScriptMgr
    {
        static LuaScriptMgr instance;
        public static LuaScriptMgr Instance { get { return instance ?? (instance = new LuaScriptMgr()); } }

        public bool useLua = true;
        public LuaState lua;
        AssetBundle scriptBundle;
        LuaFunction updateFunc, lateUpdateFunc, fixedUpdateFunc;

        // Object table: a C# object pushed to Lua is a userdata holding its index here.
        static readonly List<object> objs = new List<object>();
        static readonly Stack<int> freeSlots = new Stack<int>();
        static readonly Dictionary<object, int> objIndex = new Dictionary<object, int>(ReferenceEqualityComparer.Instance);
        // Class tables (registry references) by type, and the types whose wrap has registered.
        static readonly Dictionary<Type, int> classRefs = new Dictionary<Type, int>();
        static readonly HashSet<Type> registered = new HashSet<Type>();
        static readonly Dictionary<Type, int> metaCache = new Dictionary<Type, int>();
        // Every delegate handed to Lua is held here so that the collector keeps it.
        static readonly List<KeraLua.LuaFunction> keep = new List<KeraLua.LuaFunction>();
        static IntPtr mainL;
        static int wrapRef, newClassRef, errRef, udCacheRef, tracebackRef;
        static Action<IntPtr, string> binder;

        const string Boot = @"
local gc, eq, tostr, bind, refl, reflset = ...
local rawget, rawset, getmetatable, setmetatable, type, error, select, tostring = rawget, rawset, getmetatable, setmetatable, type, error, select, tostring
local E = {}
local function chk(...) if (...) == E then error(select(2, ...), 2) end return ... end
local function wrap(cf) return function(...) return chk(cf(...)) end end
local function index(o, k)
  local c = type(o) == 'userdata' and getmetatable(o) or o
  repeat
    local v = rawget(c, k) if v ~= nil then return v end
    local g = rawget(c, '.get') g = g and g[k] if g then return g(o, k) end
    c = rawget(c, '.base')
  until not c
  return refl(o, k)
end
local function newindex(o, k, v)
  local c = type(o) == 'userdata' and getmetatable(o) or o
  repeat
    local s, g = rawget(c, '.set'), rawget(c, '.get')
    if s and s[k] then s[k](o, k, v) return end
    if g and g[k] then error('field ' .. tostring(k) .. ' is read-only', 2) end
    c = rawget(c, '.base')
  until not c
  if reflset(o, k, v) then return end
  if type(o) == 'table' then rawset(o, k, v) else error('field or property ' .. tostring(k) .. ' does not exist', 2) end
end
local meta = { __index = index, __newindex = newindex }
gc, eq, tostr, bind, refl, reflset = wrap(gc), wrap(eq), wrap(tostr), wrap(bind), wrap(refl), wrap(reflset)
local function newclass()
  return setmetatable({ ['.get'] = {}, ['.set'] = {}, __index = index, __newindex = newindex, __gc = gc, __eq = eq, __tostring = tostr }, meta)
end
setmetatable(_G, { __index = function(t, k) if type(k) == 'string' then bind(k) end return rawget(t, k) end })
return wrap, newclass, E, setmetatable({}, { __mode = 'v' }), function(m) return debug.traceback(tostring(m), 2) end
";

        public LuaScriptMgr()
        {
            instance = this;
            // The state is KeraLua's Lua 5.4, not the Lua 5.1 that ulua runs. So the 5.1 globals
            // unpack, setfenv, loadstring and module are nil here unless a script defines them,
            // and Lua integers and floats are distinct subtypes.
            lua = new LuaState();
            mainL = lua.L;
            Lua s = lua.state;
            if (s.LoadString(Boot, "LuaScriptMgr") != LuaStatus.OK) throw new LuaScriptException(s.ToString(-1, false));
            PushRaw(mainL, Gc); PushRaw(mainL, Eq); PushRaw(mainL, ToStr); PushRaw(mainL, BindGlobal); PushRaw(mainL, ReflGet); PushRaw(mainL, ReflSet);
            if (s.PCall(6, 5, 0) != LuaStatus.OK) throw new LuaScriptException(s.ToString(-1, false));
            tracebackRef = s.Ref(LuaRegistry.Index);
            udCacheRef = s.Ref(LuaRegistry.Index);
            errRef = s.Ref(LuaRegistry.Index);
            newClassRef = s.Ref(LuaRegistry.Index);
            wrapRef = s.Ref(LuaRegistry.Index);
            binder = FindBinder();
            s.GetGlobal("package");
            // Lua 5.4 keeps require's searchers in package.searchers, where ulua's 5.1 uses
            // package.loaders. Loader is appended at the end, so package.preload and the
            // package.path and C searchers are tried before the script bundle or folder.
            s.GetField(-1, "searchers");
            PushLuaCSFunction(mainL, Loader);
            s.RawSetInteger(-2, s.RawLen(-2) + 1);
            s.Pop(2);
        }

        internal static bool IsAlive(IntPtr L) { return mainL != IntPtr.Zero; }

        // The program's LuaBinder (it registers a wrap by type name on its first request).
        static Action<IntPtr, string> FindBinder()
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                MethodInfo m = a.GetType("LuaBinder")?.GetMethod("Bind", new[] { typeof(IntPtr), typeof(string) });
                if (m != null) return (Action<IntPtr, string>)m.CreateDelegate(typeof(Action<IntPtr, string>));
            }
            return null;
        }

        static void Bind(IntPtr L, string name) { if (binder != null) binder(L, name); }

        // ---- call gate: C# functions seen from Lua ----

        static void PushRaw(IntPtr L, LuaCSFunction f)
        {
            KeraLua.LuaFunction k = l =>
            {
                try { return f(l); }
                catch (Exception e)
                {
                    Lua s = LuaDLL.S(l);
                    s.SetTop(0);
                    s.RawGetInteger(LuaRegistry.Index, errRef);
                    s.PushString(e is LuaException ? e.Message : e.ToString());
                    return 2;
                }
            };
            keep.Add(k);
            LuaDLL.S(L).PushCFunction(k);
        }

        public static void PushLuaCSFunction(IntPtr L, LuaCSFunction f)
        {
            Lua s = LuaDLL.S(L);
            s.RawGetInteger(LuaRegistry.Index, wrapRef);
            PushRaw(L, f);
            s.Call(1, 1);
        }

        internal static void PushTraceback(IntPtr L) { LuaDLL.S(L).RawGetInteger(LuaRegistry.Index, tracebackRef); }

        static int Gc(IntPtr L)
        {
            int i = Marshal.ReadInt32(LuaDLL.S(L).ToUserData(1));
            object o = objs[i];
            if (o != null && !o.GetType().IsValueType && objIndex.TryGetValue(o, out int j) && j == i) objIndex.Remove(o);
            objs[i] = null;
            freeSlots.Push(i);
            return 0;
        }

        static int Eq(IntPtr L) { LuaDLL.S(L).PushBoolean(Equals(GetLuaObject(L, 1), GetLuaObject(L, 2))); return 1; }

        static int ToStr(IntPtr L) { LuaDLL.S(L).PushString(Convert.ToString(GetLuaObject(L, 1))); return 1; }

        // An unknown global: the wrap LuaBinder has for that name, else the wraps of a namespace of
        // that name, else a public type of that name (or UnityEngine.name), whose members are then
        // reached by reflection.
        static int BindGlobal(IntPtr L)
        {
            Lua s = LuaDLL.S(L);
            string name = s.ToString(1, false);
            Bind(L, name);
            Bind(L, "Lua" + name); // LuaMessenger<T>'s wraps (LuaMessenger_uintWrap) register as Messenger_uint
            s.PushGlobalTable();
            s.PushString(name);
            if (s.RawGet(-2) != LuaType.Nil || !typesTried.Add(name)) return 0;
            // A namespace of the program's (Networking): the wraps of its types, which register under
            // their dotted names (Networking_RemoteProcedureCallWrap: Networking.RemoteProcedureCall).
            if (binder != null)
                foreach (Type t in binder.Method.DeclaringType.Assembly.GetTypes())
                    if (t.Namespace == name && t.IsPublic) Bind(L, WrapName(t));
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
                if (t == null || !t.IsPublic || t.ContainsGenericParameters) continue;
                s.RawGetInteger(LuaRegistry.Index, ClassRef(L, t));
                s.PushInteger(reflTypes.Count);
                reflTypes.Add(t);
                RawSetField(s, s.GetTop() - 1, ".type");
                s.SetGlobal(name);
                break;
            }
            return 0;
        }

        // ---- members of types that have no wrap, by reflection ----

        static readonly HashSet<string> typesTried = new HashSet<string>();
        static readonly List<Type> reflTypes = new List<Type>();
        static readonly Dictionary<string, int> reflMethods = new Dictionary<string, int>();

        // The object at 1 (or, for a type's table, no object and its type).
        static Type ReflTarget(IntPtr L, out object target)
        {
            Lua s = LuaDLL.S(L);
            target = null;
            if (s.Type(1) == LuaType.UserData) { target = GetLuaObject(L, 1); return target == null ? null : target.GetType(); }
            Type t = null;
            if (s.Type(1) == LuaType.Table) { s.PushString(".type"); if (s.RawGet(1) == LuaType.Number) t = reflTypes[(int)s.ToInteger(-1)]; }
            s.SetTop(2);
            return t;
        }

        static int ReflGet(IntPtr L)
        {
            Lua s = LuaDLL.S(L);
            Type t = ReflTarget(L, out object target);
            string name = s.Type(2) == LuaType.String ? s.ToString(2, false) : null;
            if (t == null || name == null) { s.PushNil(); return 1; }
            bool stat = target == null;
            MemberInfo[] ms = t.GetMember(name, BindingFlags.Public | BindingFlags.FlattenHierarchy | (stat ? BindingFlags.Static : BindingFlags.Instance));
            foreach (MemberInfo m in ms)
            {
                if (m is FieldInfo f) { PushVarObject(L, f.GetValue(target)); return 1; }
                if (m is PropertyInfo p && p.CanRead && p.GetIndexParameters().Length == 0) { PushVarObject(L, p.GetValue(target)); return 1; }
            }
            MethodBase[] methods = Array.ConvertAll(Array.FindAll(ms, m => m is MethodInfo mi && !mi.ContainsGenericParameters), m => (MethodBase)m);
            if (stat && methods.Length == 0 && name == "New") methods = t.GetConstructors();
            if (methods.Length == 0) { s.PushNil(); return 1; }
            string key = t.AssemblyQualifiedName + (stat ? "." : ":") + name;
            if (!reflMethods.TryGetValue(key, out int r))
            {
                PushLuaCSFunction(L, l => CallMethod(l, methods, stat));
                r = s.Ref(LuaRegistry.Index);
                reflMethods[key] = r;
            }
            s.RawGetInteger(LuaRegistry.Index, r);
            return 1;
        }

        static int ReflSet(IntPtr L)
        {
            Lua s = LuaDLL.S(L);
            Type t = ReflTarget(L, out object target);
            string name = s.Type(2) == LuaType.String ? s.ToString(2, false) : null;
            if (t != null && name != null)
            {
                foreach (MemberInfo m in t.GetMember(name, BindingFlags.Public | BindingFlags.FlattenHierarchy | (target == null ? BindingFlags.Static : BindingFlags.Instance)))
                {
                    if (m is FieldInfo f && !f.IsInitOnly) { f.SetValue(target, ArgAs(L, 3, f.FieldType)); s.PushBoolean(true); return 1; }
                    if (m is PropertyInfo p && p.CanWrite && p.GetIndexParameters().Length == 0) { p.SetValue(target, ArgAs(L, 3, p.PropertyType)); s.PushBoolean(true); return 1; }
                }
            }
            s.PushBoolean(false);
            return 1;
        }

        // obj:Method(...) or Type.Method(...): the first overload whose parameters take the arguments.
        static int CallMethod(IntPtr L, MethodBase[] methods, bool stat)
        {
            int first = stat ? 1 : 2;
            int n = LuaDLL.S(L).GetTop() - first + 1;
            object target = stat ? null : GetLuaObject(L, 1);
            if (!stat && target == null) throw new LuaException("attempt to call " + methods[0].Name + " on a nil value");
            foreach (MethodBase m in methods)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length != n) continue;
                object[] args = new object[n];
                try { for (int i = 0; i < n; i++) args[i] = ArgAs(L, first + i, ps[i].ParameterType); }
                catch (Exception) { continue; }
                object r;
                try { r = m is ConstructorInfo c ? c.Invoke(args) : m.Invoke(target, args); }
                catch (TargetInvocationException e) { throw new LuaException(e.InnerException.ToString()); }
                if (m is MethodInfo mi && mi.ReturnType == typeof(void)) return 0;
                PushVarObject(L, r);
                return 1;
            }
            throw new LuaException(string.Format("no overload of {0}.{1} takes these {2} arguments", methods[0].DeclaringType.Name, methods[0].Name, n));
        }

        static object ArgAs(IntPtr L, int i, Type t)
        {
            if (t == typeof(Vector2)) return GetVector2(L, i);
            if (t == typeof(Vector3)) return GetVector3(L, i);
            if (t == typeof(Vector4)) return GetVector4(L, i);
            if (t == typeof(Color)) return GetColor(L, i);
            if (t == typeof(Quaternion)) return GetQuaternion(L, i);
            return ChangeType(GetVarObject(L, i), t);
        }

        // ---- classes ----

        // t[key] = top value, bypassing the class tables' __newindex.
        static void RawSetField(Lua s, int t, string key) { s.PushString(key); s.Insert(-2); s.RawSet(t); }

        static int ClassRef(IntPtr L, Type t)
        {
            if (classRefs.TryGetValue(t, out int r)) return r;
            Lua s = LuaDLL.S(L);
            s.RawGetInteger(LuaRegistry.Index, newClassRef);
            s.Call(0, 1);
            r = s.Ref(LuaRegistry.Index);
            classRefs[t] = r;
            return r;
        }

        public static void RegisterLib(IntPtr L, string libName, Type t, LuaMethod[] regs, LuaField[] fields, Type baseType)
        {
            Lua s = LuaDLL.S(L);
            int top = s.GetTop();
            registered.Add(t);
            metaCache.Clear();
            s.RawGetInteger(LuaRegistry.Index, ClassRef(L, t));
            int cls = top + 1;
            foreach (LuaMethod m in regs) { PushLuaCSFunction(L, m.func); RawSetField(s, cls, m.name); }
            if (fields != null)
            {
                s.GetField(cls, ".get"); s.GetField(cls, ".set");
                foreach (LuaField f in fields)
                {
                    if (f.getter != null) { PushLuaCSFunction(L, f.getter); s.SetField(cls + 1, f.name); }
                    if (f.setter != null) { PushLuaCSFunction(L, f.setter); s.SetField(cls + 2, f.name); }
                }
                s.SetTop(cls);
            }
            if (baseType != null && baseType != typeof(object))
            {
                Bind(L, WrapName(baseType));
                s.RawGetInteger(LuaRegistry.Index, ClassRef(L, baseType));
                RawSetField(s, cls, ".base");
            }
            // The class table under its (dotted) global name.
            int dot = libName.LastIndexOf('.');
            if (dot < 0) s.PushGlobalTable(); else PushPath(s, libName.Substring(0, dot));
            s.PushCopy(cls);
            RawSetField(s, s.GetTop() - 1, libName.Substring(dot + 1));
            s.SetTop(top);
        }

        // An enum's table: the entries named after its members are getters of those values, the rest functions.
        public static void RegisterLib(IntPtr L, string libName, Type t, LuaMethod[] regs)
        {
            var names = new HashSet<string>(t.IsEnum ? Enum.GetNames(t) : new string[0]);
            var fields = new List<LuaField>();
            var methods = new List<LuaMethod>();
            foreach (LuaMethod m in regs) if (names.Contains(m.name)) fields.Add(new LuaField(m.name, m.func, null)); else methods.Add(m);
            RegisterLib(L, libName, t, methods.ToArray(), fields.ToArray(), null);
        }

        // A table of plain functions under a (dotted) global name.
        public static void RegisterLib(IntPtr L, string libName, LuaMethod[] regs)
        {
            Lua s = LuaDLL.S(L);
            int top = s.GetTop();
            PushPath(s, libName);
            foreach (LuaMethod m in regs) { PushLuaCSFunction(L, m.func); s.SetField(-2, m.name); }
            s.SetTop(top);
        }

        // Pushes the table at a dotted global path, creating the missing ones.
        static void PushPath(Lua s, string path)
        {
            s.PushGlobalTable();
            foreach (string k in path.Split('.'))
            {
                s.PushString(k);
                if (s.RawGet(-2) != LuaType.Table)
                {
                    s.Pop(1);
                    s.NewTable(); s.PushCopy(-1); RawSetField(s, s.GetTop() - 2, k);
                }
                s.Remove(-2);
            }
        }

        // The name LuaBinder knows a type's wrap by: "Ns_Outer_Name", "List_int", "string".
        static string WrapName(Type t)
        {
            if (t == typeof(string)) return "string";
            string n = t.Name;
            if (t.IsGenericType)
            {
                n = n.Substring(0, n.IndexOf('`'));
                foreach (Type a in t.GetGenericArguments()) n += "_" + ShortName(a);
            }
            if (t.IsNested) return WrapName(t.DeclaringType) + "_" + n;
            string ns = t.Namespace;
            if (string.IsNullOrEmpty(ns) || ns.StartsWith("UnityEngine") || ns == "System.Collections.Generic") return n;
            return ns.Replace('.', '_') + "_" + n;
        }

        static string ShortName(Type t)
        {
            if (t == typeof(int)) return "int";
            if (t == typeof(uint)) return "uint";
            if (t == typeof(string)) return "string";
            if (t == typeof(bool)) return "bool";
            if (t == typeof(object)) return "object";
            if (t == typeof(byte)) return "byte";
            if (t == typeof(ushort)) return "ushort";
            if (t == typeof(float)) return "float";
            return t.Name;
        }

        // The class table that serves as the metatable of an object of type t: the nearest
        // registered type along its base types (a wrap not yet bound is bound first).
        static int MetaRef(IntPtr L, Type t)
        {
            if (metaCache.TryGetValue(t, out int r)) return r;
            for (Type x = t; x != null; x = x.BaseType)
            {
                if (!registered.Contains(x)) Bind(L, WrapName(x));
                if (registered.Contains(x)) { r = ClassRef(L, x); break; }
            }
            if (r == 0) r = ClassRef(L, typeof(object));
            metaCache[t] = r;
            return r;
        }

        // ---- pushing values ----

        public static void PushObject(IntPtr L, object o)
        {
            Lua s = LuaDLL.S(L);
            if (o == null) { s.PushNil(); return; }
            bool byRef = !o.GetType().IsValueType;
            if (byRef && objIndex.TryGetValue(o, out int idx))
            {
                s.RawGetInteger(LuaRegistry.Index, udCacheRef);
                if (s.RawGetInteger(-1, idx) == LuaType.UserData) { s.Remove(-2); return; }
                s.Pop(2);
            }
            idx = freeSlots.Count > 0 ? freeSlots.Pop() : objs.Count;
            if (idx == objs.Count) objs.Add(o); else objs[idx] = o;
            if (byRef) objIndex[o] = idx;
            Marshal.WriteInt32(s.NewUserData(4), idx);
            s.RawGetInteger(LuaRegistry.Index, MetaRef(L, o.GetType()));
            s.SetMetaTable(-2);
            s.RawGetInteger(LuaRegistry.Index, udCacheRef);
            s.PushCopy(-2);
            s.RawSetInteger(-2, idx);
            s.Pop(1);
        }

        public static void PushValue(IntPtr L, object o) { PushObject(L, o); }

        public static void PushVarObject(IntPtr L, object o)
        {
            Lua s = LuaDLL.S(L);
            switch (o)
            {
                case null: s.PushNil(); break;
                case string v: s.PushString(v); break;
                case bool v: s.PushBoolean(v); break;
                case Enum v: PushObject(L, v); break;
                // Every C# number, integers included, is pushed with PushNumber and so becomes a
                // Lua float. Under this Lua 5.4 state, math.type gives "float" and tostring prints
                // an int 3 as 3.0, where ulua's Lua 5.1 has a single number type and prints 3.
                case double v: s.PushNumber(v); break;
                case float v: s.PushNumber(v); break;
                case int v: s.PushNumber(v); break;
                case uint v: s.PushNumber(v); break;
                case long v: s.PushNumber(v); break;
                case ulong v: s.PushNumber(v); break;
                case short v: s.PushNumber(v); break;
                case ushort v: s.PushNumber(v); break;
                case byte v: s.PushNumber(v); break;
                case sbyte v: s.PushNumber(v); break;
                case char v: s.PushNumber(v); break;
                case decimal v: s.PushNumber((double)v); break;
                case LuaBase v: v.PushSelf(L); break;
                case LuaStringBuffer v: s.PushBuffer(v.buffer); break;
                case LuaCSFunction v: PushLuaCSFunction(L, v); break;
                case Vector2 v: Push(L, v); break;
                case Vector3 v: Push(L, v); break;
                case Vector4 v: Push(L, v); break;
                case Color v: Push(L, v); break;
                case Quaternion v: Push(L, v); break;
                default: PushObject(L, o); break;
            }
        }

        public static void Push(IntPtr L, object o) { PushVarObject(L, o); }
        public static void Push(IntPtr L, string s) { if (s == null) LuaDLL.S(L).PushNil(); else LuaDLL.S(L).PushString(s); }
        public static void Push(IntPtr L, bool b) { LuaDLL.S(L).PushBoolean(b); }
        public static void Push(IntPtr L, double n) { LuaDLL.S(L).PushNumber(n); }
        public static void Push(IntPtr L, float n) { LuaDLL.S(L).PushNumber(n); }
        public static void Push(IntPtr L, int n) { LuaDLL.S(L).PushNumber(n); }
        public static void Push(IntPtr L, uint n) { LuaDLL.S(L).PushNumber(n); }
        public static void Push(IntPtr L, long n) { LuaDLL.S(L).PushNumber(n); }
        public static void Push(IntPtr L, ulong n) { LuaDLL.S(L).PushNumber(n); }
        public static void Push(IntPtr L, short n) { LuaDLL.S(L).PushNumber(n); }
        public static void Push(IntPtr L, ushort n) { LuaDLL.S(L).PushNumber(n); }
        public static void Push(IntPtr L, byte n) { LuaDLL.S(L).PushNumber(n); }
        public static void Push(IntPtr L, sbyte n) { LuaDLL.S(L).PushNumber(n); }
        public static void Push(IntPtr L, char n) { LuaDLL.S(L).PushNumber(n); }
        public static void Push(IntPtr L, Enum e) { PushObject(L, e); }
        public static void Push(IntPtr L, Type t) { PushObject(L, t); }
        public static void Push(IntPtr L, UnityEngine.Object o) { PushObject(L, o == null ? null : o); }
        public static void Push(IntPtr L, LuaBase o) { if (o == null) LuaDLL.S(L).PushNil(); else o.PushSelf(L); }
        public static void Push(IntPtr L, LuaStringBuffer b) { PushVarObject(L, b); }
        public static void Push(IntPtr L, LuaCSFunction f) { PushLuaCSFunction(L, f); }
        /// <summary>
        /// Here an engine struct becomes a plain table whose fields are set directly. The global
        /// table of the same name becomes its metatable only when that global is a table without a
        /// '.get' entry, so a class table made by RegisterLib is never used. ulua instead builds
        /// the value by calling the script's New function for that type (Vector3.New for a
        /// Vector3).
        /// </summary>
        public static void Push(IntPtr L, Vector2 v) { PushFields(L, "Vector2", "x", v.x, "y", v.y); }
        public static void Push(IntPtr L, Vector3 v) { PushFields(L, "Vector3", "x", v.x, "y", v.y, "z", v.z); }
        public static void Push(IntPtr L, Vector4 v) { PushFields(L, "Vector4", "x", v.x, "y", v.y, "z", v.z, "w", v.w); }
        public static void Push(IntPtr L, Quaternion v) { PushFields(L, "Quaternion", "x", v.x, "y", v.y, "z", v.z, "w", v.w); }
        public static void Push(IntPtr L, Color v) { PushFields(L, "Color", "r", v.r, "g", v.g, "b", v.b, "a", v.a); }

        // Engine structs go to Lua as tables of their fields; a script's own class table of that
        // name (Vector3 = {...}), if there is one, becomes their metatable.
        static void PushFields(IntPtr L, string meta, params object[] kv)
        {
            Lua s = LuaDLL.S(L);
            s.CreateTable(0, kv.Length / 2);
            for (int i = 0; i < kv.Length; i += 2) { s.PushNumber((float)kv[i + 1]); s.SetField(-2, (string)kv[i]); }
            int t = s.GetTop();
            s.PushGlobalTable();
            s.PushString(meta);
            if (s.RawGet(-2) == LuaType.Table)
            {
                s.PushString(".get");
                if (s.RawGet(-2) == LuaType.Nil) { s.Pop(1); s.SetMetaTable(t); }
            }
            s.SetTop(t);
        }

        public static void PushArray(IntPtr L, Array a)
        {
            Lua s = LuaDLL.S(L);
            if (a == null) { s.PushNil(); return; }
            s.CreateTable(a.Length, 0);
            for (int i = 0; i < a.Length; i++) { PushVarObject(L, a.GetValue(i)); s.RawSetInteger(-2, i + 1); }
        }

        // Replaces the object behind the userdata at index (a struct changed by a setter).
        public static void SetValueObject(IntPtr L, int index, object o)
        {
            if (LuaDLL.S(L).Type(index) != LuaType.UserData) return;
            objs[Marshal.ReadInt32(LuaDLL.S(L).ToUserData(index))] = o;
        }

        // ---- reading values ----

        static bool IsOurs(Lua s, int index)
        {
            if (s.Type(index) != LuaType.UserData || !s.GetMetaTable(index)) return false;
            bool ok = s.GetField(-1, ".get") == LuaType.Table;
            s.Pop(2);
            return ok;
        }

        public static object GetLuaObject(IntPtr L, int index)
        {
            Lua s = LuaDLL.S(L);
            return IsOurs(s, index) ? objs[Marshal.ReadInt32(s.ToUserData(index))] : null;
        }

        public static object GetVarObject(IntPtr L, int index)
        {
            Lua s = LuaDLL.S(L);
            switch (s.Type(index))
            {
                case LuaType.Number: return s.ToNumber(index);
                case LuaType.String: return s.ToString(index, false);
                case LuaType.Boolean: return s.ToBoolean(index);
                case LuaType.Table: return GetLuaTable(L, index);
                case LuaType.Function: return GetLuaFunction(L, index);
                case LuaType.UserData: return GetLuaObject(L, index);
                default: return null;
            }
        }

        public static object[] GetParamsObject(IntPtr L, int start, int count)
        {
            object[] r = new object[Math.Max(count, 0)];
            for (int i = 0; i < r.Length; i++) r[i] = GetVarObject(L, start + i);
            return r;
        }

        // v converted to type t (Lua numbers are doubles); throws when it cannot be.
        public static object ChangeType(object v, Type t)
        {
            if (v == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t.IsInstanceOfType(v)) return v;
            if (t.IsEnum) return Enum.ToObject(t, Convert.ToInt64(v));
            Type u = Nullable.GetUnderlyingType(t);
            if (u != null) return ChangeType(v, u);
            if (v is IConvertible && typeof(IConvertible).IsAssignableFrom(t)) return Convert.ChangeType(v, t);
            throw new InvalidCastException("cannot convert " + v.GetType().Name + " to " + t.Name);
        }

        public static object GetNetObject(IntPtr L, int index, Type t)
        {
            object v = GetVarObject(L, index);
            try { return ChangeType(v, t); }
            catch (Exception) { throw new LuaException(string.Format("bad argument #{0} ({1} expected, got {2})", index, t.Name, LuaDLL.S(L).TypeName(index))); }
        }

        public static object GetNetObjectSelf(IntPtr L, int index, string typeName)
        {
            object o = GetLuaObject(L, index);
            if (o == null) throw new LuaException(string.Format("attempt to call {0} method on nil", typeName));
            return o;
        }

        public static UnityEngine.Object GetUnityObject(IntPtr L, int index, Type t)
        {
            object o = GetNetObject(L, index, t);
            UnityEngine.Object u = o as UnityEngine.Object;
            return u == null ? null : u;
        }

        public static object GetUnityObjectSelf(IntPtr L, int index, string typeName)
        {
            object o = GetNetObjectSelf(L, index, typeName);
            if (o is UnityEngine.Object u && u == null) throw new LuaException(string.Format("attempt to call {0} method on a destroyed object", typeName));
            return o;
        }

        public static void CheckArgsCount(IntPtr L, int count)
        {
            int n = LuaDLL.S(L).GetTop();
            if (n != count) throw new LuaException(string.Format("no overload takes {0} arguments (expected {1})", n, count));
        }

        public static bool CheckTypes(IntPtr L, int begin, params Type[] types)
        {
            Lua s = LuaDLL.S(L);
            for (int i = 0; i < types.Length; i++)
            {
                Type t = types[i];
                int k = begin + i;
                bool ok;
                switch (s.Type(k))
                {
                    case LuaType.Nil: ok = !t.IsValueType || Nullable.GetUnderlyingType(t) != null; break;
                    case LuaType.Number: ok = t.IsPrimitive && t != typeof(bool) || t == typeof(object); break;
                    case LuaType.String: ok = t == typeof(string) || t == typeof(object); break;
                    case LuaType.Boolean: ok = t == typeof(bool) || t == typeof(object); break;
                    case LuaType.Table: ok = t == typeof(LuaTable) || t == typeof(object) || t.IsArray || t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Vector4) || t == typeof(Color) || t == typeof(Quaternion); break;
                    case LuaType.Function: ok = t == typeof(LuaFunction) || t == typeof(object) || typeof(Delegate).IsAssignableFrom(t); break;
                    case LuaType.UserData: { object o = GetLuaObject(L, k); ok = o == null || t.IsInstanceOfType(o); break; }
                    default: ok = false; break;
                }
                if (!ok) return false;
            }
            return true;
        }

        public static double GetNumber(IntPtr L, int index)
        {
            Lua s = LuaDLL.S(L);
            if (!s.IsNumber(index)) throw new LuaException(string.Format("bad argument #{0} (number expected, got {1})", index, s.TypeName(index)));
            return s.ToNumber(index);
        }

        public static bool GetBoolean(IntPtr L, int index)
        {
            Lua s = LuaDLL.S(L);
            if (s.Type(index) != LuaType.Boolean) throw new LuaException(string.Format("bad argument #{0} (boolean expected, got {1})", index, s.TypeName(index)));
            return s.ToBoolean(index);
        }

        public static string GetString(IntPtr L, int index)
        {
            Lua s = LuaDLL.S(L);
            LuaType t = s.Type(index);
            if (t == LuaType.Nil) return null;
            if (t == LuaType.String || t == LuaType.Number) return s.ToString(index, false);
            throw new LuaException(string.Format("bad argument #{0} (string expected, got {1})", index, s.TypeName(index)));
        }

        public static string GetLuaString(IntPtr L, int index)
        {
            Lua s = LuaDLL.S(L);
            LuaType t = s.Type(index);
            if (t == LuaType.String || t == LuaType.Number) return s.ToString(index, false);
            if (t == LuaType.UserData) return Convert.ToString(GetLuaObject(L, index));
            if (t == LuaType.Nil) return null;
            throw new LuaException(string.Format("bad argument #{0} (string expected, got {1})", index, s.TypeName(index)));
        }

        public static LuaTable GetLuaTable(IntPtr L, int index)
        {
            Lua s = LuaDLL.S(L);
            if (s.Type(index) != LuaType.Table) return null;
            s.PushCopy(index);
            return new LuaTable(mainL, s.Ref(LuaRegistry.Index));
        }

        public static LuaFunction GetLuaFunction(IntPtr L, int index)
        {
            Lua s = LuaDLL.S(L);
            if (s.Type(index) != LuaType.Function) return null;
            s.PushCopy(index);
            return new LuaFunction(mainL, s.Ref(LuaRegistry.Index));
        }

        public static LuaFunction ToLuaFunction(IntPtr L, int index) { return GetLuaFunction(L, index); }

        static float Field(Lua s, int index, string name)
        {
            s.GetField(index, name);
            float f = (float)s.ToNumber(-1);
            s.Pop(1);
            return f;
        }

        static object Boxed(IntPtr L, int index, Type t)
        {
            Lua s = LuaDLL.S(L);
            if (s.Type(index) == LuaType.Table) return null;
            object o = GetLuaObject(L, index);
            if (o == null || o.GetType() != t) throw new LuaException(string.Format("bad argument #{0} ({1} expected, got {2})", index, t.Name, s.TypeName(index)));
            return o;
        }

        /// <summary>
        /// These read a Lua table's fields by name, with a missing field reading as 0, or take a
        /// boxed userdata of exactly that struct type unchanged. Anything else, nil included,
        /// throws "bad argument". ulua reads the table through the script's Get function for that
        /// type (Vector3.Get for a Vector3).
        /// </summary>
        public static Vector2 GetVector2(IntPtr L, int i) { Lua s = LuaDLL.S(L); return (Vector2?)Boxed(L, i, typeof(Vector2)) ?? new Vector2(Field(s, i, "x"), Field(s, i, "y")); }
        public static Vector3 GetVector3(IntPtr L, int i) { Lua s = LuaDLL.S(L); return (Vector3?)Boxed(L, i, typeof(Vector3)) ?? new Vector3(Field(s, i, "x"), Field(s, i, "y"), Field(s, i, "z")); }
        public static Vector4 GetVector4(IntPtr L, int i) { Lua s = LuaDLL.S(L); return (Vector4?)Boxed(L, i, typeof(Vector4)) ?? new Vector4(Field(s, i, "x"), Field(s, i, "y"), Field(s, i, "z"), Field(s, i, "w")); }
        public static Quaternion GetQuaternion(IntPtr L, int i) { Lua s = LuaDLL.S(L); return (Quaternion?)Boxed(L, i, typeof(Quaternion)) ?? new Quaternion(Field(s, i, "x"), Field(s, i, "y"), Field(s, i, "z"), Field(s, i, "w")); }
        public static Color GetColor(IntPtr L, int i) { Lua s = LuaDLL.S(L); return (Color?)Boxed(L, i, typeof(Color)) ?? new Color(Field(s, i, "r"), Field(s, i, "g"), Field(s, i, "b"), Field(s, i, "a")); }

        // A Lua array (or a C# array pushed as an object) read as T[].
        public static T[] GetArrayObject<T>(IntPtr L, int index)
        {
            Lua s = LuaDLL.S(L);
            if (s.Type(index) == LuaType.Nil) return null;
            if (s.Type(index) == LuaType.UserData && GetLuaObject(L, index) is T[] arr) return arr;
            LuaTable t = GetLuaTable(L, index);
            if (t == null) throw new LuaException(string.Format("bad argument #{0} ({1}[] expected, got {2})", index, typeof(T).Name, s.TypeName(index)));
            try { return t.ToArray<T>(); } finally { t.Release(); }
        }

        public static T[] GetArrayNumber<T>(IntPtr L, int index) { return GetArrayObject<T>(L, index); }
        public static string[] GetArrayString(IntPtr L, int index) { return GetArrayObject<string>(L, index); }

        // ---- the manager's own Lua state ----

        public LuaTable GetLuaTable(string path) { return lua.GetTable(path); }

        // The Lua value at a dotted global path.
        public static object GetLuaObject(string path) { return Instance.lua[path]; }
        public LuaTable NewLuaTable() { Lua s = lua.state; s.NewTable(); return new LuaTable(mainL, s.Ref(LuaRegistry.Index)); }

        public LuaTable ListToTable<T>(List<T> list)
        {
            LuaTable t = NewLuaTable();
            if (list != null) for (int i = 0; i < list.Count; i++) t[i + 1] = list[i];
            return t;
        }

        public void SetScriptBundle(AssetBundle bundle) { scriptBundle = bundle; }

        public object[] DoString(string chunk) { return lua.DoString(chunk); }

        // A script by name: from the script bundle when one is set, else lua/<name>.lua under LuaUtil's path.
        public object[] DoFile(string name)
        {
            byte[] chunk = ReadScript(name);
            if (chunk == null) throw new LuaScriptException("no script " + name);
            return lua.DoBuffer(chunk, name);
        }

        byte[] ReadScript(string name)
        {
            if (scriptBundle != null)
            {
                TextAsset text = scriptBundle.LoadAsset<TextAsset>(name);
                return text == null ? null : text.bytes;
            }
            string file = name.EndsWith(".lua") ? name : name.Replace('.', '/') + ".lua";
            file = System.IO.Path.IsPathRooted(file) ? file : System.IO.Path.Combine(LuaUtil.inPakPath, "lua", file);
            return System.IO.File.Exists(file) ? System.IO.File.ReadAllBytes(file) : null;
        }

        // require finds scripts where DoFile does.
        static int Loader(IntPtr L)
        {
            Lua s = LuaDLL.S(L);
            string name = s.ToString(1, false);
            byte[] chunk = instance.ReadScript(name);
            if (chunk == null) { s.PushString("\n\tno script '" + name + "' in the script bundle or folder"); return 1; }
            if (s.LoadBuffer(chunk, name) != LuaStatus.OK) throw new LuaException(s.ToString(-1, false));
            return 1;
        }


        public object[] CallFunction(string name, params object[] args)
        {
            // A function the scripts do not define gives null, as a table that lacks it would.
            LuaFunction f = lua.GetFunction(name);
            if (f == null) return null;
            try { return f.Call(args); } finally { f.Release(); }
        }

        public T CallFunction<T>(string name, params object[] args)
        {
            object[] r = CallFunction(name, args);
            return (T)ChangeType(r != null && r.Length > 0 ? r[0] : null, typeof(T));
        }

        public object[] CallTableFunction(string table, string func, params object[] args) { return CallFunction(table + "." + func, args); }

        public T CallTableFunction<T>(string table, string func, params object[] args) { return CallFunction<T>(table + "." + func, args); }

        // Takes the script's frame functions (Update, LateUpdate, FixedUpdate) once its scripts have loaded.
        public void Start()
        {
            updateFunc = lua.GetFunction("Update");
            lateUpdateFunc = lua.GetFunction("LateUpdate");
            fixedUpdateFunc = lua.GetFunction("FixedUpdate");
        }

        public void OnInit() { LuaFunction f = lua.GetFunction("OnInit"); if (f != null) { f.Call(); f.Release(); } }

        public void Update() { if (updateFunc != null) updateFunc.Call(Time.deltaTime, Time.unscaledDeltaTime); }
        public void LateUpate() { if (lateUpdateFunc != null) lateUpdateFunc.Call(); }
        public void FixedUpdate() { if (fixedUpdateFunc != null) fixedUpdateFunc.Call(Time.fixedDeltaTime); }

        // A server's script call: its packed bytes go as one Lua string to the script's OnServerCall.
        public void OnServerCall(byte[] buffer, int offset, int size)
        {
            LuaFunction f = lua.GetFunction("OnServerCall");
            if (f == null) return;
            byte[] b = new byte[size];
            Array.Copy(buffer, offset, b, 0, size);
            try { f.Call(new LuaStringBuffer(b)); } finally { f.Release(); }
        }

        public void Destroy()
        {
            lua.Close();
            mainL = IntPtr.Zero;
            objs.Clear(); objIndex.Clear(); freeSlots.Clear(); classRefs.Clear(); registered.Clear(); metaCache.Clear();
            reflMethods.Clear(); reflTypes.Clear(); typesTried.Clear();
            instance = null;
        }
    }
}

// The wraps and most callers name the manager without the namespace, a few as LuaInterface.LuaScriptMgr: both reach the same one.
public class LuaScriptMgr : LuaInterface.LuaScriptMgr
{
    public static new LuaInterface.LuaTable GetLuaTable(string path) { return Instance.GetLuaTable(path); }
}
