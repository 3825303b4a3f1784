// Stands in for the ulua runtime's LuaState: one KeraLua Lua state (real Lua 5.4 with its standard libraries).
using System;
using System.Collections.Generic;
using KeraLua;

namespace LuaInterface
{
    public class LuaState
    {
        internal readonly Lua state;
        public IntPtr L { get { return state.Handle; } }

        public LuaState() { state = new Lua(true) { Encoding = System.Text.Encoding.UTF8 }; }

        public object[] DoString(string chunk) { return DoBuffer(System.Text.Encoding.UTF8.GetBytes(chunk), "chunk"); }


        public object[] DoBuffer(byte[] chunk, string name)
        {
            int top = state.GetTop();
            LuaScriptMgr.PushTraceback(L);
            if (state.LoadBuffer(chunk, name) != LuaStatus.OK || state.PCall(0, -1, top + 1) != LuaStatus.OK)
            {
                string msg = state.ToString(-1, false);
                state.SetTop(top);
                throw new LuaScriptException(msg);
            }
            // With no results this array is empty, where ulua's DoString and DoBuffer return null
            // instead.
            object[] r = new object[state.GetTop() - top - 1];
            for (int i = 0; i < r.Length; i++) r[i] = LuaScriptMgr.GetVarObject(L, top + 2 + i);
            state.SetTop(top);
            return r;
        }

        // The value at a dotted path of globals ("Family.SendFamilyMailCost").
        public object this[string path]
        {
            get
            {
                int top = state.GetTop();
                state.PushGlobalTable();
                foreach (string k in path.Split('.'))
                {
                    if (state.Type(-1) != LuaType.Table && state.Type(-1) != LuaType.UserData) { state.SetTop(top); return null; }
                    state.GetField(-1, k);
                    state.Remove(-2);
                }
                object o = LuaScriptMgr.GetVarObject(L, -1);
                state.SetTop(top);
                return o;
            }
        }

        public double GetNumber(string path) { return Convert.ToDouble(this[path]); }
        public LuaTable GetTable(string path) { return this[path] as LuaTable; }
        public LuaFunction GetFunction(string path) { return this[path] as LuaFunction; }

        public void Close() { state.Close(); }
    }
}
