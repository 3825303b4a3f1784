/*
 * Exposes the ItemIndex type to Lua scripts. Register hands one table of callbacks and one table
 * of four numeric field accessors to LuaScriptMgr.RegisterLib under the name "ItemIndex". Each
 * callback reads its arguments from the Lua stack by position, calls into ItemIndex, pushes its
 * results and returns how many values it pushed. The field getters and setters share one guard
 * that raises a Lua error when stack slot 1 maps to no object. The setters, and Clear, write the
 * changed object back into slot 1 after mutating it.
 */
using LuaInterface;
public class ItemIndexWrap
{
	public static void Register(System.IntPtr L)
	{
		// Each entry pairs a name visible from Lua with its callback. New builds a default
		// instance, and the entries starting with two underscores are metamethods for printing and
		// for the == operator.
		LuaMethod[] functionNames = new LuaMethod[]
		{
			new LuaMethod("ToString", new LuaInterface.LuaCSFunction(ToString)),
			new LuaMethod("TryGetItemIndex", new LuaInterface.LuaCSFunction(TryGetItemIndex)),
			new LuaMethod("CreateNew", new LuaInterface.LuaCSFunction(CreateNew)),
			new LuaMethod("Clear", new LuaInterface.LuaCSFunction(Clear)),
			new LuaMethod("IsEmpty", new LuaInterface.LuaCSFunction(IsEmpty)),
			new LuaMethod("FuzzyMatch", new LuaInterface.LuaCSFunction(FuzzyMatch)),
			new LuaMethod("New", _CreateItemIndex),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__tostring", Lua_ToString),
			new LuaMethod("__eq", Lua_Eq),
		};

		// Each field pairs a getter with a setter, so Lua code can both read and assign nGenre,
		// nDetailType, nParticular and nLevel.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("nGenre", get_nGenre, set_nGenre),
			new LuaField("nDetailType", get_nDetailType, set_nDetailType),
			new LuaField("nParticular", get_nParticular, set_nParticular),
			new LuaField("nLevel", get_nLevel, set_nLevel),
		};

		// This call must run once per Lua state before any script uses ItemIndex.
		LuaScriptMgr.RegisterLib(L, "ItemIndex", typeof(ItemIndex), functionNames, fields, null);
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int _CreateItemIndex(System.IntPtr L)
	{
		// New accepts no arguments, so calling it with any argument is rejected here.
		LuaScriptMgr.CheckArgsCount(L, 0);
		LuaScriptMgr.PushValue(L, new ItemIndex());
		return 1;
	}

	/// <summary>
	/// Cached once, so GetClassType pushes the same Type object on every call.
	/// </summary>
	static System.Type classType = typeof(ItemIndex);

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int GetClassType(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_nGenre(System.IntPtr L)
	{
		// Slot 1 holds the indexed value. If it maps to no object, a table gets an unknown-member
		// error and anything else a nil-index error. luaL_error does not return, so the cast below
		// never sees null.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LuaInterface.LuaTypes type = LuaInterface.LuaDLL.lua_type(L, 1);
		if (o == null) {
			if (type == LuaInterface.LuaTypes.LUA_TTABLE) {
				LuaInterface.LuaDLL.luaL_error(L, "unknown member name nGenre");
			}
			else {
				LuaInterface.LuaDLL.luaL_error(L, "attempt to index nGenre on a nil value");
			}
		}
		// The three getters below follow this same guard and cast, differing only in the field
		// they push.
		ItemIndex obj = (ItemIndex)o;
		LuaScriptMgr.Push(L, obj.nGenre);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_nDetailType(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LuaInterface.LuaTypes type = LuaInterface.LuaDLL.lua_type(L, 1);
		if (o == null) {
			if (type == LuaInterface.LuaTypes.LUA_TTABLE) {
				LuaInterface.LuaDLL.luaL_error(L, "unknown member name nDetailType");
			}
			else {
				LuaInterface.LuaDLL.luaL_error(L, "attempt to index nDetailType on a nil value");
			}
		}
		ItemIndex obj = (ItemIndex)o;
		LuaScriptMgr.Push(L, obj.nDetailType);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_nParticular(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LuaInterface.LuaTypes type = LuaInterface.LuaDLL.lua_type(L, 1);
		if (o == null) {
			if (type == LuaInterface.LuaTypes.LUA_TTABLE) {
				LuaInterface.LuaDLL.luaL_error(L, "unknown member name nParticular");
			}
			else {
				LuaInterface.LuaDLL.luaL_error(L, "attempt to index nParticular on a nil value");
			}
		}
		ItemIndex obj = (ItemIndex)o;
		LuaScriptMgr.Push(L, obj.nParticular);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_nLevel(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LuaInterface.LuaTypes type = LuaInterface.LuaDLL.lua_type(L, 1);
		if (o == null) {
			if (type == LuaInterface.LuaTypes.LUA_TTABLE) {
				LuaInterface.LuaDLL.luaL_error(L, "unknown member name nLevel");
			}
			else {
				LuaInterface.LuaDLL.luaL_error(L, "attempt to index nLevel on a nil value");
			}
		}
		ItemIndex obj = (ItemIndex)o;
		LuaScriptMgr.Push(L, obj.nLevel);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_nGenre(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LuaInterface.LuaTypes type = LuaInterface.LuaDLL.lua_type(L, 1);
		if (o == null) {
			if (type == LuaInterface.LuaTypes.LUA_TTABLE) {
				LuaInterface.LuaDLL.luaL_error(L, "unknown member name nGenre");
			}
			else {
				LuaInterface.LuaDLL.luaL_error(L, "attempt to index nGenre on a nil value");
			}
		}
		ItemIndex obj = (ItemIndex)o;
		// The new value is read from slot 3 because the setter receives the object, the field name
		// and then the value. A Lua number is truncated by the int cast, so 7.9 becomes 7.
		obj.nGenre = (int)LuaScriptMgr.GetNumber(L, 3);
		// Writes the changed object back into slot 1 so the Lua-side value shows the new field.
		// The other three setters repeat this step, and it must stay after the assignment.
		LuaScriptMgr.SetValueObject(L, 1, obj);
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_nDetailType(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LuaInterface.LuaTypes type = LuaInterface.LuaDLL.lua_type(L, 1);
		if (o == null) {
			if (type == LuaInterface.LuaTypes.LUA_TTABLE) {
				LuaInterface.LuaDLL.luaL_error(L, "unknown member name nDetailType");
			}
			else {
				LuaInterface.LuaDLL.luaL_error(L, "attempt to index nDetailType on a nil value");
			}
		}
		ItemIndex obj = (ItemIndex)o;
		obj.nDetailType = (int)LuaScriptMgr.GetNumber(L, 3);
		LuaScriptMgr.SetValueObject(L, 1, obj);
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_nParticular(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LuaInterface.LuaTypes type = LuaInterface.LuaDLL.lua_type(L, 1);
		if (o == null) {
			if (type == LuaInterface.LuaTypes.LUA_TTABLE) {
				LuaInterface.LuaDLL.luaL_error(L, "unknown member name nParticular");
			}
			else {
				LuaInterface.LuaDLL.luaL_error(L, "attempt to index nParticular on a nil value");
			}
		}
		ItemIndex obj = (ItemIndex)o;
		obj.nParticular = (int)LuaScriptMgr.GetNumber(L, 3);
		LuaScriptMgr.SetValueObject(L, 1, obj);
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_nLevel(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LuaInterface.LuaTypes type = LuaInterface.LuaDLL.lua_type(L, 1);
		if (o == null) {
			if (type == LuaInterface.LuaTypes.LUA_TTABLE) {
				LuaInterface.LuaDLL.luaL_error(L, "unknown member name nLevel");
			}
			else {
				LuaInterface.LuaDLL.luaL_error(L, "attempt to index nLevel on a nil value");
			}
		}
		ItemIndex obj = (ItemIndex)o;
		obj.nLevel = (int)LuaScriptMgr.GetNumber(L, 3);
		LuaScriptMgr.SetValueObject(L, 1, obj);
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Lua_ToString(System.IntPtr L)
	{
		// Backs the __tostring metamethod. Unlike the getters, it does not raise an error when
		// slot 1 maps to no object and pushes a fixed label instead.
		object obj = LuaScriptMgr.GetLuaObject(L, 1);

		if (obj != null) {
			LuaScriptMgr.Push(L, obj.ToString());
		}
		else {
			LuaScriptMgr.Push(L, "Table: ItemIndex");
		}
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Lua_Eq(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		ItemIndex obj1 = (ItemIndex)LuaScriptMgr.GetVarObject(L, 1);
		ItemIndex obj2 = (ItemIndex)LuaScriptMgr.GetVarObject(L, 2);
		// The comparison uses whatever == means for ItemIndex values. The result goes back to Lua
		// as a boolean.
		bool o = obj1 == obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int ToString(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// GetNetObjectSelf expects the object as the call's own receiver, so Lua must use colon
		// syntax, as in idx:ToString().
		ItemIndex obj = (ItemIndex)LuaScriptMgr.GetNetObjectSelf(L, 1, "ItemIndex");
		string o = obj.ToString();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int TryGetItemIndex(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		string str = LuaScriptMgr.GetLuaString(L, 1);
		ItemIndex iidx;
		// Only the string in slot 1 is read. The second argument is counted by CheckArgsCount but
		// not used.
		bool o = ItemIndex.TryGetItemIndex(str, out iidx);
		LuaScriptMgr.Push(L, o);
		// Two results go back to Lua, the success flag and the parsed index. The index is pushed
		// even when parsing fails, so scripts should check the flag first.
		LuaScriptMgr.PushValue(L, iidx);
		return 2;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int CreateNew(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		// All four arguments are truncated to int in the same way, for example 2.5 becomes 2, and
		// are passed in stack order as genre, detail type, particular and level.
		int genre = (int)LuaScriptMgr.GetNumber(L, 1);
		int detailtype = (int)LuaScriptMgr.GetNumber(L, 2);
		int particular = (int)LuaScriptMgr.GetNumber(L, 3);
		int level = (int)LuaScriptMgr.GetNumber(L, 4);
		ItemIndex o = ItemIndex.CreateNew(genre, detailtype, particular, level);
		LuaScriptMgr.PushValue(L, o);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Clear(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		ItemIndex obj = (ItemIndex)LuaScriptMgr.GetNetObjectSelf(L, 1, "ItemIndex");
		obj.Clear();
		// Clear mutates the object, so it is written back into slot 1 in the same way the field
		// setters do.
		LuaScriptMgr.SetValueObject(L, 1, obj);
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int IsEmpty(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		ItemIndex obj = (ItemIndex)LuaScriptMgr.GetNetObjectSelf(L, 1, "ItemIndex");
		// The emptiness test itself is left to ItemIndex.IsEmpty, and this callback only relays
		// its boolean.
		bool o = obj.IsEmpty();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int FuzzyMatch(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// FuzzyMatch is a static call taking two ItemIndex arguments, so it uses GetNetObject with
		// an explicit type rather than the self form. Lua calls it with a dot, as in
		// ItemIndex.FuzzyMatch(a, b).
		ItemIndex obj = (ItemIndex)LuaScriptMgr.GetNetObject(L, 1, typeof(ItemIndex));
		ItemIndex obj2 = (ItemIndex)LuaScriptMgr.GetNetObject(L, 2, typeof(ItemIndex));
		bool o = ItemIndex.FuzzyMatch(obj, obj2);
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
