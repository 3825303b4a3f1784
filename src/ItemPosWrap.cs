/*
 * Exposes ItemPos to Lua under the name ItemPos, with a constructor that accepts three argument
 * shapes, an IsNull call, and getter/setter pairs for room, x and y. The getters and setters share
 * one pattern. Each fetches the object at index 1 and raises a Lua error naming the member when
 * that object is missing, then reads or writes the field. The setters take the new value from
 * index 3 and write the changed obj back into the Lua value at index 1, which keeps the script's
 * ItemPos in step with the assignment.
 */
using System;
using LuaInterface;

public class ItemPosWrap
{
	static Type classType = typeof(ItemPos);

	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("IsNull", IsNull),
			new LuaMethod("New", _CreateItemPos),
			new LuaMethod("GetClassType", GetClassType),
		};

		LuaField[] fields = new LuaField[]
		{
			new LuaField("room", get_room, set_room),
			new LuaField("x", get_x, set_x),
			new LuaField("y", get_y, set_y),
		};

		LuaScriptMgr.RegisterLib(L, "ItemPos", typeof(ItemPos), regs, fields, null);
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateItemPos(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		// A three-argument call is tried as (ITEM_ROOM, int, int) first and only then as three
		// ints. Zero arguments give a default ItemPos, and any other shape raises a Lua error.
		if (count == 3 && LuaScriptMgr.CheckTypes(L, 1, typeof(ITEM_ROOM), typeof(System.Int32), typeof(System.Int32)))
		{
			ITEM_ROOM arg0 = (ITEM_ROOM)LuaScriptMgr.GetNetObject(L, 1, typeof(ITEM_ROOM));
			int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
			int arg2 = (int)LuaScriptMgr.GetNumber(L, 3);
			ItemPos obj = new ItemPos(arg0, arg1, arg2);
			// Uses PushValue rather than PushObject, the call the ItemManager wrapper uses for its
			// objects.
			LuaScriptMgr.PushValue(L, obj);
			return 1;
		}
		else if (count == 3 && LuaScriptMgr.CheckTypes(L, 1, typeof(System.Int32), typeof(System.Int32), typeof(System.Int32)))
		{
			int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
			int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
			int arg2 = (int)LuaScriptMgr.GetNumber(L, 3);
			ItemPos obj = new ItemPos(arg0, arg1, arg2);
			LuaScriptMgr.PushValue(L, obj);
			return 1;
		}
		else if (count == 0)
		{
			LuaScriptMgr.PushValue(L, new ItemPos());
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: ItemPos.New");
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_room(IntPtr L)
	{
		object arg0 = LuaScriptMgr.GetLuaObject(L, 1);

		// A null object means index 1 was either a Lua table without this member or something
		// else, such as nil. Each case gets its own error message.
		if (arg0 == null)
		{
			LuaTypes funcType3 = LuaDLL.lua_type(L, 1);

			if (funcType3 == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name room");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index room on a nil value");
			}
		}

		ItemPos obj = (ItemPos)arg0;
		LuaScriptMgr.Push(L, obj.room);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_x(IntPtr L)
	{
		object arg0 = LuaScriptMgr.GetLuaObject(L, 1);

		if (arg0 == null)
		{
			LuaTypes funcType3 = LuaDLL.lua_type(L, 1);

			if (funcType3 == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name x");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index x on a nil value");
			}
		}

		ItemPos obj = (ItemPos)arg0;
		LuaScriptMgr.Push(L, obj.x);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_y(IntPtr L)
	{
		object arg0 = LuaScriptMgr.GetLuaObject(L, 1);

		if (arg0 == null)
		{
			LuaTypes funcType3 = LuaDLL.lua_type(L, 1);

			if (funcType3 == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name y");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index y on a nil value");
			}
		}

		ItemPos obj = (ItemPos)arg0;
		LuaScriptMgr.Push(L, obj.y);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_room(IntPtr L)
	{
		object arg0 = LuaScriptMgr.GetLuaObject(L, 1);

		if (arg0 == null)
		{
			LuaTypes funcType3 = LuaDLL.lua_type(L, 1);

			if (funcType3 == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name room");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index room on a nil value");
			}
		}

		ItemPos obj = (ItemPos)arg0;
		// The new value comes from index 3 and is converted to ITEM_ROOM before assignment.
		obj.room = (ITEM_ROOM)LuaScriptMgr.GetNetObject(L, 3, typeof(ITEM_ROOM));
		// Stores the updated obj back into the Lua value at index 1, so the script's ItemPos holds
		// the new room.
		LuaScriptMgr.SetValueObject(L, 1, obj);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_x(IntPtr L)
	{
		object arg0 = LuaScriptMgr.GetLuaObject(L, 1);

		if (arg0 == null)
		{
			LuaTypes funcType3 = LuaDLL.lua_type(L, 1);

			if (funcType3 == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name x");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index x on a nil value");
			}
		}

		ItemPos obj = (ItemPos)arg0;
		// x is read as a number and cast to int, then written back the same way as in set_room.
		obj.x = (int)LuaScriptMgr.GetNumber(L, 3);
		LuaScriptMgr.SetValueObject(L, 1, obj);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_y(IntPtr L)
	{
		object arg0 = LuaScriptMgr.GetLuaObject(L, 1);

		if (arg0 == null)
		{
			LuaTypes funcType3 = LuaDLL.lua_type(L, 1);

			if (funcType3 == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name y");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index y on a nil value");
			}
		}

		ItemPos obj = (ItemPos)arg0;
		obj.y = (int)LuaScriptMgr.GetNumber(L, 3);
		LuaScriptMgr.SetValueObject(L, 1, obj);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsNull(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// IsNull needs only the ItemPos itself, called as pos:IsNull().
		ItemPos obj = (ItemPos)LuaScriptMgr.GetNetObjectSelf(L, 1, "ItemPos");
		bool o = obj.IsNull();
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
