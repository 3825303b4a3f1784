// Stands in for the ulua runtime's LuaBase/LuaTable/LuaFunction: registry references to Lua values
// held in KeraLua's Lua state.
using System;
using System.Collections;
using System.Collections.Generic;
using KeraLua;

namespace LuaInterface
{
    public class LuaBase : IDisposable
    {
        protected int reference;
        protected IntPtr L;

        protected LuaBase(IntPtr L, int reference) { this.L = L; this.reference = reference; }

        internal void PushSelf(IntPtr l) { LuaDLL.S(l).RawGetInteger(LuaRegistry.Index, reference); }

        public void Release()
        {
            if (reference > 0 && LuaScriptMgr.IsAlive(L)) LuaDLL.S(L).Unref(LuaRegistry.Index, reference);
            reference = 0;
        }

        public void Dispose() { Release(); }
    }

    public class LuaTable : LuaBase, IEnumerable
    {
        public LuaTable(IntPtr L, int reference) : base(L, reference) { }

        public object this[string key]
        {
            get { return Get(key); }
            set { Set(key, value); }
        }

        public object this[int key]
        {
            get { return Get(key); }
            set { Set(key, value); }
        }

        public object this[object key]
        {
            get { return Get(key); }
            set { Set(key, value); }
        }

        object Get(object key)
        {
            Lua s = LuaDLL.S(L);
            int top = s.GetTop();
            PushSelf(L);
            LuaScriptMgr.PushVarObject(L, key);
            s.GetTable(-2);
            object o = LuaScriptMgr.GetVarObject(L, -1);
            s.SetTop(top);
            return o;
        }

        public void Set(object key, object value)
        {
            Lua s = LuaDLL.S(L);
            int top = s.GetTop();
            PushSelf(L);
            LuaScriptMgr.PushVarObject(L, key);
            LuaScriptMgr.PushVarObject(L, value);
            s.SetTable(-3);
            s.SetTop(top);
        }

        public Dictionary<object, object> ToDictionary()
        {
            Lua s = LuaDLL.S(L);
            int top = s.GetTop();
            var d = new Dictionary<object, object>();
            PushSelf(L);
            s.PushNil();
            while (s.Next(top + 1))
            {
                d[LuaScriptMgr.GetVarObject(L, -2)] = LuaScriptMgr.GetVarObject(L, -1);
                s.Pop(1);
            }
            s.SetTop(top);
            return d;
        }

        public int Count { get { return ToDictionary().Count; } }
        public ICollection Keys { get { return ToDictionary().Keys; } }
        public ICollection Values { get { return ToDictionary().Values; } }
        public IDictionaryEnumerator GetEnumerator() { return ((IDictionary)ToDictionary()).GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        // The array part, t[1] .. t[#t], converted to T.
        public T[] ToArray<T>()
        {
            Lua s = LuaDLL.S(L);
            int top = s.GetTop();
            PushSelf(L);
            int n = s.RawLen(-1);
            T[] a = new T[n];
            for (int i = 1; i <= n; i++)
            {
                s.RawGetInteger(top + 1, i);
                a[i - 1] = (T)LuaScriptMgr.ChangeType(LuaScriptMgr.GetVarObject(L, -1), typeof(T));
                s.Pop(1);
            }
            s.SetTop(top);
            return a;
        }

        public object[] ToArray() { return ToArray<object>(); }

        public object[] Invoke(string func, params object[] args)
        {
            LuaFunction f = this[func] as LuaFunction;
            if (f == null) throw new LuaScriptException("no function " + func + " in table");
            try { return f.Call(args); } finally { f.Release(); }
        }

        public void Invoke<T1>(string func, T1 a1) { Invoke(func, new object[] { a1 }); }
        public void Invoke<T1, T2>(string func, T1 a1, T2 a2) { Invoke(func, new object[] { a1, a2 }); }
        public void Invoke<T1, T2, T3>(string func, T1 a1, T2 a2, T3 a3) { Invoke(func, new object[] { a1, a2, a3 }); }
    }

    public class LuaFunction : LuaBase
    {
        public LuaFunction(IntPtr L, int reference) : base(L, reference) { }

        // Pushes the error handler and the function; returns the top to go back to.
        public int BeginPCall()
        {
            Lua s = LuaDLL.S(L);
            int top = s.GetTop();
            LuaScriptMgr.PushTraceback(L);
            PushSelf(L);
            return top;
        }

        public void PCall(int oldTop, int args)
        {
            Lua s = LuaDLL.S(L);
            if (s.PCall(args, -1, oldTop + 1) != LuaStatus.OK)
            {
                string msg = s.ToString(-1, false);
                s.SetTop(oldTop);
                throw new LuaScriptException(msg);
            }
        }

        public void EndPCall(int oldTop) { LuaDLL.S(L).SetTop(oldTop); }

        public object[] Call(params object[] args)
        {
            int top = BeginPCall();
            if (args != null) foreach (object a in args) LuaScriptMgr.PushVarObject(L, a);
            PCall(top, args == null ? 0 : args.Length);
            Lua s = LuaDLL.S(L);
            // With no results this array is empty, where ulua's LuaFunction.Call returns null
            // instead.
            object[] r = new object[s.GetTop() - top - 1];
            for (int i = 0; i < r.Length; i++) r[i] = LuaScriptMgr.GetVarObject(L, top + 2 + i);
            EndPCall(top);
            return r;
        }
    }
}
