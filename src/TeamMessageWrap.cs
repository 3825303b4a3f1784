/*
 * Exposes the TeamMessage class to Lua: Register gathers method and field callbacks into two
 * tables and hands them to LuaScriptMgr.RegisterLib under the global name "TeamMessage". Each
 * callback reads its arguments from the Lua stack of state L and treats slot 1 as the TeamMessage
 * receiver. It then calls the matching C# member, pushes any result and returns the count of
 * values pushed. Field accessors raise a Lua error naming the member when the receiver is not a
 * TeamMessage, while method wrappers first check the exact argument count.
 */
using System;
using System.Collections.Generic;
using LuaInterface;

public class TeamMessageWrap
{
	public static void Register(IntPtr L)
	{
		// Each Lua-visible name maps to a static callback below; "New" maps to _CreateTeamMessage,
		// not to a method named New.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("ClearTeamList", ClearTeamList),
			new LuaMethod("AddTeamList", AddTeamList),
			new LuaMethod("GetData", GetData),
			new LuaMethod("Get", Get),
			new LuaMethod("UpDataUI", UpDataUI),
			new LuaMethod("IsOk", IsOk),
			new LuaMethod("IsActive", IsActive),
			new LuaMethod("SetActive", SetActive),
			new LuaMethod("New", _CreateTeamMessage),
			new LuaMethod("GetClassType", GetClassType),
		};

		// Instance and the three TASK_ fields have a null setter, so Lua can only read them;
		// mWinTpye and mFBName have both accessors.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("Instance", get_Instance, null),
			new LuaField("TASK_GROUP", get_TASK_GROUP, null),
			new LuaField("TASK_ISOK", get_TASK_ISOK, null),
			new LuaField("TASK_TEAMTIME", get_TASK_TEAMTIME, null),
			new LuaField("mWinTpye", get_mWinTpye, set_mWinTpye),
			new LuaField("mFBName", get_mFBName, set_mFBName),
		};

		LuaScriptMgr.RegisterLib(L, "TeamMessage", typeof(TeamMessage), regs, fields, typeof(object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateTeamMessage(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		// Only a call with no arguments constructs an object; TeamMessage.New(1) gives count 1 and
		// reaches the error below.
		if (count == 0)
		{
			TeamMessage obj = new TeamMessage();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		
		LuaDLL.luaL_error(L, "invalid arguments to method: TeamMessage.New");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
    {
        // classType is the static field at the end of this class, holding typeof(TeamMessage).
        LuaScriptMgr.Push(L, classType);
        return 1;
    }

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Instance(IntPtr L)
	{
		// No receiver is read from the stack; the static Instance value is pushed as it currently
		// stands.
		LuaScriptMgr.PushObject(L, TeamMessage.Instance);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_TASK_GROUP(IntPtr L)
	{
		// Slot 1 holds the value the field was read on; GetLuaObject converts it and the cast
		// gives the TeamMessage, or null.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		TeamMessage obj = (TeamMessage)o;
		
		if (obj == null)
		{
			// The message depends on what slot 1 held: a table gets "unknown member name",
			// anything else is reported as indexing a nil value.
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name TASK_GROUP");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index TASK_GROUP on a nil value");
			}
		}

		// One value is pushed and 1 returned so Lua receives exactly the field value.
		LuaScriptMgr.Push(L, obj.TASK_GROUP);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_TASK_ISOK(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		TeamMessage obj = (TeamMessage)o;
		
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name TASK_ISOK");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index TASK_ISOK on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.TASK_ISOK);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_TASK_TEAMTIME(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		TeamMessage obj = (TeamMessage)o;
		
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name TASK_TEAMTIME");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index TASK_TEAMTIME on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.TASK_TEAMTIME);
		return 1;
	}
    
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mWinTpye(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		TeamMessage obj = (TeamMessage)o;
		
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mWinTpye");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mWinTpye on a nil value");
			}
		}

		// The enum value is boxed as Enum before pushing, selecting the Enum overload of Push.
		LuaScriptMgr.Push(L, (Enum)obj.mWinTpye);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mFBName(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		TeamMessage obj = (TeamMessage)o;
		
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mFBName");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mFBName on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.mFBName);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mWinTpye(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		TeamMessage obj = (TeamMessage)o;
		
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mWinTpye");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mWinTpye on a nil value");
			}
		}

		// Slot 2 is skipped and the new value is read from slot 3, matching the Lua __newindex
		// order of receiver, key, value; it is converted to WinTpye before the cast.
		obj.mWinTpye = (TeamMessage.WinTpye)LuaScriptMgr.GetNetObject(L, 3, typeof(TeamMessage.WinTpye));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mFBName(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		TeamMessage obj = (TeamMessage)o;
		
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mFBName");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mFBName on a nil value");
			}
		}

		// The new name also comes from slot 3, read with GetString.
		obj.mFBName = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ClearTeamList(IntPtr L)
	{
		// The expected count includes the receiver, so Lua calls obj:ClearTeamList() with no
		// further arguments.
		LuaScriptMgr.CheckArgsCount(L, 1);
		TeamMessage obj = (TeamMessage)LuaScriptMgr.GetNetObjectSelf(L, 1, "TeamMessage");
		obj.ClearTeamList();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddTeamList(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		TeamMessage obj = (TeamMessage)LuaScriptMgr.GetNetObjectSelf(L, 1, "TeamMessage");
		// Lua numbers arrive as doubles and the cast to int truncates toward zero, so 2.7 becomes
		// 2.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		int arg2 = (int)LuaScriptMgr.GetNumber(L, 4);
		// Nothing is pushed and 0 is returned, so the Lua call yields no values.
		obj.AddTeamList(arg0,arg1,arg2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetData(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		TeamMessage obj = (TeamMessage)LuaScriptMgr.GetNetObjectSelf(L, 1, "TeamMessage");
		Dictionary<int,TeamMessage.TeamData> o = obj.GetData();
		// The dictionary returned by GetData is pushed through PushObject as a single return
		// value.
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Get(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		TeamMessage obj = (TeamMessage)LuaScriptMgr.GetNetObjectSelf(L, 1, "TeamMessage");
		// The key is truncated to int the same way as in AddTeamList before the lookup.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		TeamMessage.TeamData o = obj.Get(arg0);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UpDataUI(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		TeamMessage obj = (TeamMessage)LuaScriptMgr.GetNetObjectSelf(L, 1, "TeamMessage");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		// The second argument is read as a string with GetLuaString, unlike the setter above which
		// uses GetString.
		string arg1 = LuaScriptMgr.GetLuaString(L, 3);
		obj.UpDataUI(arg0,arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsOk(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		TeamMessage obj = (TeamMessage)LuaScriptMgr.GetNetObjectSelf(L, 1, "TeamMessage");
		// The bool result is pushed with Push and 1 is returned.
		bool o = obj.IsOk();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsActive(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		TeamMessage obj = (TeamMessage)LuaScriptMgr.GetNetObjectSelf(L, 1, "TeamMessage");
		bool o = obj.IsActive();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetActive(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		TeamMessage obj = (TeamMessage)LuaScriptMgr.GetNetObjectSelf(L, 1, "TeamMessage");
		// SetActive takes the flag as a number truncated to int, not as a Lua boolean.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.SetActive(arg0);
		return 0;
	}

	/// <summary>
	/// Computed once when the class is first used and returned as is by GetClassType.
	/// </summary>
	static Type classType = typeof(TeamMessage);
}
