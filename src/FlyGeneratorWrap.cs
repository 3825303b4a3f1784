/*
 * Exposes the FlyGenerator MonoBehaviour to Lua. Register lists instance and static method
 * callbacks, an OnFinish callback field, a static start field and an __eq metamethod. It registers
 * them under "FlyGenerator" with MonoBehaviour as the base type. Instance methods fetch the
 * receiver at stack index 1 as a Unity object, while Start, ReadyForFly, OnCallBack and
 * SetNpcInFlyState are static and read arguments from index 1. Start and ReadyForFly choose an
 * overload by argument count alone. Setting OnFinish accepts either a managed delegate or a Lua
 * function, which is wrapped in a closure that calls back into Lua.
 */
using System;
using LuaInterface;

public class FlyGeneratorWrap
{
	public static void Register(IntPtr L)
	{
		// Because __eq is a Lua metamethod, == between two FlyGenerator userdata values is routed
		// to Lua_Eq.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("PlayDropEft", PlayDropEft),
			new LuaMethod("PlayEffectAtPart", PlayEffectAtPart),
			new LuaMethod("OnAnimationOver", OnAnimationOver),
			new LuaMethod("OpenShadow", OpenShadow),
			new LuaMethod("Start", Start),
			new LuaMethod("ReadyForFly", ReadyForFly),
			new LuaMethod("OnCallBack", OnCallBack),
			new LuaMethod("SetNpcInFlyState", SetNpcInFlyState),
			new LuaMethod("New", _CreateFlyGenerator),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// Both fields have a getter and a setter; OnFinish is stored per instance, while start is
		// static.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("OnFinish", get_OnFinish, set_OnFinish),
			new LuaField("start", get_start, set_start),
		};

		LuaScriptMgr.RegisterLib(L, "FlyGenerator", typeof(FlyGenerator), regs, fields, typeof(UnityEngine.MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateFlyGenerator(IntPtr L)
	{
		// This always raises a Lua error. FlyGenerator is a MonoBehaviour, so Lua obtains
		// instances from Start or ReadyForFly instead.
		LuaDLL.luaL_error(L, "FlyGenerator class does not have a constructor function");
		return 0;
	}

	static Type classType = typeof(FlyGenerator);

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_OnFinish(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		FlyGenerator obj = (FlyGenerator)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name OnFinish");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index OnFinish on a nil value");
			}
		}

		// Pushes the currently assigned Callback<Actor,int> delegate, which may be one wrapped
		// from a Lua function.
		LuaScriptMgr.Push(L, obj.OnFinish);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_start(IntPtr L)
	{
		// Because the field is static, no receiver lookup or null check is needed.
		LuaScriptMgr.Push(L, FlyGenerator.start);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_OnFinish(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		FlyGenerator obj = (FlyGenerator)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name OnFinish");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index OnFinish on a nil value");
			}
		}

		// A field assignment passes (object, key, value), so the new value sits at index 3.
		LuaTypes funcType = LuaDLL.lua_type(L, 3);

		// Any non-function value is treated as an existing managed Callback<Actor,int> object.
		if (funcType != LuaTypes.LUA_TFUNCTION)
		{
			obj.OnFinish = (Callback<Actor,System.Int32>)LuaScriptMgr.GetNetObject(L, 3, typeof(Callback<Actor,System.Int32>));
		}
		else
		{
			LuaFunction func = LuaScriptMgr.ToLuaFunction(L, 3);
			// The closure captures func and L. Each invocation pushes both arguments, makes a
			// protected call with 2 arguments, and restores the stack to top afterwards.
			obj.OnFinish = (param0, param1) =>
			{
				int top = func.BeginPCall();
				LuaScriptMgr.Push(L, param0);
				LuaScriptMgr.Push(L, param1);
				func.PCall(top, 2);
				func.EndPCall(top);
			};
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_start(IntPtr L)
	{
		// The value at index 3 is truncated to int; no receiver is read because the field is
		// static.
		FlyGenerator.start = (System.Int32)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayDropEft(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// GetUnityObjectSelf fetches the component at index 1 as the receiver.
		FlyGenerator obj = (FlyGenerator)LuaScriptMgr.GetUnityObjectSelf(L, 1, "FlyGenerator");
		obj.PlayDropEft();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayEffectAtPart(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		FlyGenerator obj = (FlyGenerator)LuaScriptMgr.GetUnityObjectSelf(L, 1, "FlyGenerator");
		// The string comes from index 2 and the flag from index 3.
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		bool arg1 = LuaScriptMgr.GetBoolean(L, 3);
		obj.PlayEffectAtPart(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnAnimationOver(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		FlyGenerator obj = (FlyGenerator)LuaScriptMgr.GetUnityObjectSelf(L, 1, "FlyGenerator");
		obj.OnAnimationOver();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OpenShadow(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		FlyGenerator obj = (FlyGenerator)LuaScriptMgr.GetUnityObjectSelf(L, 1, "FlyGenerator");
		bool arg0 = LuaScriptMgr.GetBoolean(L, 2);
		obj.OpenShadow(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Start(IntPtr L)
	{
		// The overload is chosen by stack size only, without checking types. For example, Start(7,
		// 12, 30) takes the three-number path with owner and target IDs, while Start(7, actor)
		// passes an Actor. Four arguments, or any other unlisted count, fall through to the error.
		int count = LuaDLL.lua_gettop(L);

		if (count == 2)
		{
			// Start is a static entry, so arguments begin at index 1 with no receiver.
			UInt32 skillId = (UInt32)LuaScriptMgr.GetNumber(L, 1);
			Actor owner = (Actor)LuaScriptMgr.GetUnityObject(L, 2, typeof(Actor));
			FlyGenerator o = FlyGenerator.Start(skillId,owner);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 3)
		{
			UInt32 skillId = (UInt32)LuaScriptMgr.GetNumber(L, 1);
			Int32 ownerID = (Int32)LuaScriptMgr.GetNumber(L, 2);
			Int32 targetID = (Int32)LuaScriptMgr.GetNumber(L, 3);
			FlyGenerator o = FlyGenerator.Start(skillId,ownerID,targetID);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 5)
		{
			UInt32 skillId = (UInt32)LuaScriptMgr.GetNumber(L, 1);
			Actor owner = (Actor)LuaScriptMgr.GetUnityObject(L, 2, typeof(Actor));
			// The ActorType argument is read with GetNetObject, so it must arrive as a managed
			// enum object rather than a plain Lua number.
			FlyGenerator.ActorType ownerType = (FlyGenerator.ActorType)LuaScriptMgr.GetNetObject(L, 3, typeof(FlyGenerator.ActorType));
			Int32 targetID = (Int32)LuaScriptMgr.GetNumber(L, 4);
			Int32 targetType = (Int32)LuaScriptMgr.GetNumber(L, 5);
			FlyGenerator o = FlyGenerator.Start(skillId,owner,ownerType,targetID,targetType);
			LuaScriptMgr.Push(L, o);
			return 1;
		}

		LuaDLL.luaL_error(L, "invalid arguments to method: FlyGenerator.Start");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ReadyForFly(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		// Only three or five arguments are accepted; every other count raises the error below.
		if (count == 3)
		{
			UInt32 skillId = (UInt32)LuaScriptMgr.GetNumber(L, 1);
			Int32 targetID = (Int32)LuaScriptMgr.GetNumber(L, 2);
			Int32 targetType = (Int32)LuaScriptMgr.GetNumber(L, 3);
			FlyGenerator o = FlyGenerator.ReadyForFly(skillId,targetID,targetType);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 5)
		{
			UInt32 skillId = (UInt32)LuaScriptMgr.GetNumber(L, 1);
			Actor owner = (Actor)LuaScriptMgr.GetUnityObject(L, 2, typeof(Actor));
			FlyGenerator.ActorType ownerType = (FlyGenerator.ActorType)LuaScriptMgr.GetNetObject(L, 3, typeof(FlyGenerator.ActorType));
			Int32 targetID = (Int32)LuaScriptMgr.GetNumber(L, 4);
			Int32 targetType = (Int32)LuaScriptMgr.GetNumber(L, 5);
			FlyGenerator o = FlyGenerator.ReadyForFly(skillId,owner,ownerType,targetID,targetType);
			LuaScriptMgr.Push(L, o);
			return 1;
		}

		LuaDLL.luaL_error(L, "invalid arguments to method: FlyGenerator.ReadyForFly");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnCallBack(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// OnCallBack is static, so the actor is read from index 1.
		Actor arg0 = (Actor)LuaScriptMgr.GetUnityObject(L, 1, typeof(Actor));
		Int32 arg1 = (Int32)LuaScriptMgr.GetNumber(L, 2);
		FlyGenerator.OnCallBack(arg0,arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetNpcInFlyState(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Actor arg0 = (Actor)LuaScriptMgr.GetUnityObject(L, 1, typeof(Actor));
		bool arg1 = LuaScriptMgr.GetBoolean(L, 2);
		FlyGenerator.SetNpcInFlyState(arg0,arg1);
		return 0;
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
        LuaScriptMgr.CheckArgsCount(L, 2);
		// The "as" cast yields null for values that are not Unity objects. The comparison then
		// uses UnityEngine.Object's overloaded ==, so a destroyed object compares equal to null.
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
        UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
        bool o = obj1 == obj2;
        LuaScriptMgr.Push(L, o);
        return 1;
	}
}
