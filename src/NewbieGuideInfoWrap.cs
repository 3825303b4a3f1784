/*
 * Exposes NewbieGuideInfo to Lua scripts by registering a "NewbieGuideInfo" library with a
 * constructor, a class-type query and a getter/setter pair for each of eleven fields. Register
 * must run first: it hands the callback tables to LuaScriptMgr.RegisterLib, and afterwards Lua
 * calls reach the static callbacks below. Every callback takes only the raw Lua state, reads its
 * arguments from stack slots and returns how many results it pushed. Field accessors share one
 * pattern: fetch the NewbieGuideInfo from slot 1, report a Lua error if none is found, then push
 * the field or assign it from slot 3.
 */
using LuaInterface;

public class NewbieGuideInfoWrap
{
	public static void Register(System.IntPtr L)
	{
		// Method table for the library: "New" creates instances and "GetClassType" returns the
		// System.Type stored in classType at the bottom of the class.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("New", _CreateNewbieGuideInfo),
			new LuaMethod("GetClassType", GetClassType),
		};

		// Each entry binds a Lua-visible field name to its getter and setter callback, so a Lua
		// read of obj.mId goes to get_mId and a write goes to set_mId; a name left out here has no
		// accessor.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("mId", get_mId, set_mId),
			new LuaField("mPoId", get_mPoId, set_mPoId),
			new LuaField("mTriggerType", get_mTriggerType, set_mTriggerType),
			new LuaField("mTriggerWords", get_mTriggerWords, set_mTriggerWords),
			new LuaField("mLevelLimit", get_mLevelLimit, set_mLevelLimit),
			new LuaField("mOneTime", get_mOneTime, set_mOneTime),
			new LuaField("mParams", get_mParams, set_mParams),
			new LuaField("mNewbieGuideOperate", get_mNewbieGuideOperate, set_mNewbieGuideOperate),
			new LuaField("mUseLua", get_mUseLua, set_mUseLua),
			new LuaField("mWriteToServer", get_mWriteToServer, set_mWriteToServer),
			new LuaField("mGuideContent", get_mGuideContent, set_mGuideContent),
		};

		// The last argument passes System.Object as the base type under which NewbieGuideInfo is
		// registered.
		LuaScriptMgr.RegisterLib(L, "NewbieGuideInfo", typeof(NewbieGuideInfo), regs, fields, typeof(object));
	}

	/// <summary>
	/// Chooses a constructor by argument count: zero arguments calls the parameterless constructor,
	/// one argument passes that NewbieGuideInfo to the one-parameter constructor, and any other
	/// count reports an error naming NewbieGuideInfo.New. On success it pushes the new object and
	/// returns 1.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateNewbieGuideInfo(System.IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		if (count == 0)
		{
			NewbieGuideInfo obj = new NewbieGuideInfo();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else if (count == 1)
		{
			// The single argument is converted through GetNetObject with the expected type
			// NewbieGuideInfo before it is cast.
			NewbieGuideInfo arg0 = (NewbieGuideInfo)LuaScriptMgr.GetNetObject(L, 1, typeof(NewbieGuideInfo));
			NewbieGuideInfo obj = new NewbieGuideInfo(arg0);
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			// For example, New(a, b) gives a stack count of 2, which matches neither branch and
			// lands here.
			LuaDLL.luaL_error(L, "invalid arguments to method: NewbieGuideInfo.New");
		}

		return 0;
	}

	/// <summary>
	/// Pushes the cached Type object so Lua code can get NewbieGuideInfo's type without building
	/// one; returns one result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	/// <summary>
	/// Getter callback: slot 1 holds the object being indexed. On success it pushes mId and returns
	/// 1, the number of Lua results.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mId(System.IntPtr L)
	{
		// GetLuaObject returns the C# object behind slot 1, and the cast then treats it as
		// NewbieGuideInfo.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideInfo obj = (NewbieGuideInfo)o;

		// When no object is found, the message depends on what slot 1 holds: a Lua table means the
		// member name is unknown on it, while anything else, such as nil, is reported as indexing
		// a nil value.
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mId");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mId on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.mId);
		return 1;
	}

	/// <summary>
	/// Same pattern as get_mId, pushing the integer mPoId.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mPoId(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideInfo obj = (NewbieGuideInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mPoId");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mPoId on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.mPoId);
		return 1;
	}

	/// <summary>
	/// Same pattern, pushing the enum value mTriggerType through the generic Push overload.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mTriggerType(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideInfo obj = (NewbieGuideInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mTriggerType");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mTriggerType on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.mTriggerType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mTriggerWords(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideInfo obj = (NewbieGuideInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mTriggerWords");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mTriggerWords on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.mTriggerWords);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mLevelLimit(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideInfo obj = (NewbieGuideInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mLevelLimit");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mLevelLimit on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.mLevelLimit);
		return 1;
	}

	/// <summary>
	/// Same pattern, pushing the boolean mOneTime.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mOneTime(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideInfo obj = (NewbieGuideInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mOneTime");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mOneTime on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.mOneTime);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mParams(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideInfo obj = (NewbieGuideInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mParams");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mParams on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.mParams);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mNewbieGuideOperate(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideInfo obj = (NewbieGuideInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mNewbieGuideOperate");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mNewbieGuideOperate on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.mNewbieGuideOperate);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mUseLua(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideInfo obj = (NewbieGuideInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mUseLua");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mUseLua on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.mUseLua);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mWriteToServer(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideInfo obj = (NewbieGuideInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mWriteToServer");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mWriteToServer on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.mWriteToServer);
		return 1;
	}

	/// <summary>
	/// Same pattern as the other getters, but the field is a List of NewbieGuideContent.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mGuideContent(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideInfo obj = (NewbieGuideInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mGuideContent");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mGuideContent on a nil value");
			}
		}

		// Pushed with PushObject, as the constructor pushes new instances, rather than the Push
		// overloads used for the other fields.
		LuaScriptMgr.PushObject(L, obj.mGuideContent);
		return 1;
	}

	/// <summary>
	/// Setter callback: slot 1 holds the target object and slot 3 the new value, and slot 2 is not
	/// read here. It returns 0 because nothing is pushed back to Lua. The null-object check matches
	/// the getters.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mId(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideInfo obj = (NewbieGuideInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mId");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mId on a nil value");
			}
		}

		// Lua numbers arrive as double, and the C# cast to int drops the fraction toward zero, so
		// 3.9 stores 3 and -2.5 stores -2.
		obj.mId = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mPoId(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideInfo obj = (NewbieGuideInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mPoId");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mPoId on a nil value");
			}
		}

		obj.mPoId = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mTriggerType(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideInfo obj = (NewbieGuideInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mTriggerType");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mTriggerType on a nil value");
			}
		}

		// The enum is taken from slot 3 through GetNetObject with the NGTriggerType type and then
		// unboxed by the cast.
		obj.mTriggerType = (NewbieGuideManager.NGTriggerType)LuaScriptMgr.GetNetObject(L, 3, typeof(NewbieGuideManager.NGTriggerType));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mTriggerWords(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideInfo obj = (NewbieGuideInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mTriggerWords");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mTriggerWords on a nil value");
			}
		}

		// The string value is read from slot 3 with GetString.
		obj.mTriggerWords = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mLevelLimit(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideInfo obj = (NewbieGuideInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mLevelLimit");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mLevelLimit on a nil value");
			}
		}

		// Same int conversion as mId: a Lua value of 10.7 stores 10.
		obj.mLevelLimit = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mOneTime(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideInfo obj = (NewbieGuideInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mOneTime");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mOneTime on a nil value");
			}
		}

		// The flag is read from slot 3 with GetBoolean.
		obj.mOneTime = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mParams(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideInfo obj = (NewbieGuideInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mParams");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mParams on a nil value");
			}
		}

		obj.mParams = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mNewbieGuideOperate(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideInfo obj = (NewbieGuideInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mNewbieGuideOperate");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mNewbieGuideOperate on a nil value");
			}
		}

		// Also converted from a Lua number to int, with the fraction dropped.
		obj.mNewbieGuideOperate = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mUseLua(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideInfo obj = (NewbieGuideInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mUseLua");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mUseLua on a nil value");
			}
		}

		// Boolean, read from slot 3 like mOneTime.
		obj.mUseLua = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mWriteToServer(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideInfo obj = (NewbieGuideInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mWriteToServer");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mWriteToServer on a nil value");
			}
		}

		// Boolean, read from slot 3 like mOneTime.
		obj.mWriteToServer = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mGuideContent(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideInfo obj = (NewbieGuideInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mGuideContent");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mGuideContent on a nil value");
			}
		}

		// Slot 3 is fetched through GetNetObject with the List type and cast, so the field
		// receives the object that slot resolves to.
		obj.mGuideContent = (System.Collections.Generic.List<NewbieGuideContent>)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Collections.Generic.List<NewbieGuideContent>));
		return 0;
	}

	/// <summary>
	/// Initialized with the static fields and returned by GetClassType.
	/// </summary>
	static System.Type classType = typeof(NewbieGuideInfo);
}
