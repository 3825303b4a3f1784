/*
 * Exposes the Unity component GameClient to Lua scripts under the global library name
 * "GameClient". Register lists the Lua-callable methods and fields, pairing each name with a
 * static callback, and hands both tables to LuaScriptMgr.RegisterLib with MonoBehaviour as the
 * base type. Each callback takes the Lua state, reads its arguments from the Lua stack, calls the
 * matching GameClient member, and returns how many results it pushed. Instance methods expect the
 * GameClient as the first stack slot, as a Lua colon call supplies it. Field accessors follow the
 * index/newindex layout: the object at slot 1 and, for setters, the new value at slot 3.
 */
using System;
using LuaInterface;

public class GameClientWrap
{
	/// <summary>
	/// Call once per Lua state, before any script uses the GameClient table. Every callback named
	/// in the two arrays must be a static method of this class with the LuaCSFunction signature.
	/// </summary>
	public static void Register(IntPtr L)
	{
		// Each entry maps a Lua-visible name to its callback, so renaming the string changes the
		// script API without touching GameClient. "New" maps to a callback that always raises an
		// error, and "__eq" sets how two values compare with == in Lua.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("SetCustomLogo", SetCustomLogo),
			new LuaMethod("GetSceneActorRoot", GetSceneActorRoot),
			new LuaMethod("IsMainPlayer", IsMainPlayer),
			new LuaMethod("GetMeshCameraEffect", GetMeshCameraEffect),
			new LuaMethod("SetQuality", SetQuality),
			new LuaMethod("GetQuality", GetQuality),
			new LuaMethod("RemoveItem", RemoveItem),
			new LuaMethod("OnOpenUIEvent", OnOpenUIEvent),
			new LuaMethod("OnCreateRole", OnCreateRole),
			new LuaMethod("OnLoginOver", OnLoginOver),
			new LuaMethod("ResetReconnetState", ResetReconnetState),
			new LuaMethod("SetMainPlayer", SetMainPlayer),
			new LuaMethod("getDeviceDescription", getDeviceDescription),
			new LuaMethod("GetMacAddress", GetMacAddress),
			new LuaMethod("InitSystem", InitSystem),
			new LuaMethod("ReconnectBegin", ReconnectBegin),
			new LuaMethod("ReconnectTimeOut", ReconnectTimeOut),
			new LuaMethod("ReconnectEnd", ReconnectEnd),
			new LuaMethod("Logout", Logout),
			new LuaMethod("OnAuthSuccess", OnAuthSuccess),
			new LuaMethod("BackToSelectServer", BackToSelectServer),
			new LuaMethod("OnBackToSelectSever", OnBackToSelectSever),
			new LuaMethod("RefreshToken", RefreshToken),
			new LuaMethod("ReconnectFailed", ReconnectFailed),
			new LuaMethod("onBuyProduct", onBuyProduct),
			new LuaMethod("Disconnect", Disconnect),
			new LuaMethod("InitServerLstPath", InitServerLstPath),
			new LuaMethod("New", _CreateGameClient),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// Each entry gives a field name, a getter and a setter. A null setter registers no write
		// path from Lua for that name. Here that covers mainPlayerNpc, bReconnect, canReconnect,
		// gameLogin, IsLoginEnd and InitOver.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("LogResponse", get_LogResponse, set_LogResponse),
			new LuaField("LogSend", get_LogSend, set_LogSend),
			new LuaField("openIap", get_openIap, set_openIap),
			new LuaField("Instance", get_Instance, set_Instance),
			new LuaField("mCustomLogoInfo", get_mCustomLogoInfo, set_mCustomLogoInfo),
			new LuaField("mMainCameraEffect", get_mMainCameraEffect, set_mMainCameraEffect),
			new LuaField("mMeshCameraEffect", get_mMeshCameraEffect, set_mMeshCameraEffect),
			new LuaField("mCurScreenOrientation", get_mCurScreenOrientation, set_mCurScreenOrientation),
			new LuaField("mainPlayerNpc", get_mainPlayerNpc, null),
			new LuaField("bReconnect", get_bReconnect, null),
			new LuaField("canReconnect", get_canReconnect, null),
			new LuaField("gameLogin", get_gameLogin, null),
			new LuaField("IsLoginEnd", get_IsLoginEnd, null),
			new LuaField("InitOver", get_InitOver, null),
		};

		// Passing MonoBehaviour as the base type lets the registered library resolve names this
		// wrapper does not define through that type's registration.
		LuaScriptMgr.RegisterLib(L, "GameClient", typeof(GameClient), regs, fields, typeof(UnityEngine.MonoBehaviour));
	}
	
	/// <summary>
	/// Backs "New". Scripts cannot build a GameClient, so they reach the existing one through the
	/// Instance field.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateGameClient(IntPtr L)
	{
		// luaL_error raises a Lua error and, under the Lua C API, does not return, so the return
		// below is never used as a real result.
		LuaDLL.luaL_error(L, "GameClient class does not have a constructor function");
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		// Pushes the cached typeof(GameClient) from classType, so scripts get the same Type object
		// on every call.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}
	
    /// <summary>
    /// Getter for an instance field, with the object at stack slot 1. The same null check guards
    /// every instance getter and setter below.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_LogResponse(IntPtr L)
	{
		// A value that is not a GameClient makes this cast throw InvalidCastException. Only a null
		// lookup reaches the error branch below.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		GameClient obj = (GameClient)o;
		
		// A null object means slot 1 held no GameClient. A Lua table there gives an unknown-member
		// message, and any other type gives a nil-index message.
		if(obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			// A table at slot 1 is reported as a missing member rather than a nil access, so the
			// script author sees which name failed.
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name LogResponse");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index LogResponse on a nil value");	
			}
		}

        // This line runs only for a non-null obj, because the error branch does not return.
        LuaScriptMgr.Push(L, obj.LogResponse);
        return 1;
	}
    
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_LogSend(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		GameClient obj = (GameClient)o;
		
		if(obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name LogSend");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index LogSend on a nil value");	
			}
		}

        LuaScriptMgr.Push(L, obj.LogSend);
        return 1;
	}
    
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_openIap(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		GameClient obj = (GameClient)o;
		
		if(obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name openIap");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index openIap on a nil value");	
			}
		}

        LuaScriptMgr.Push(L, obj.openIap);
        return 1;
	}
    
    /// <summary>
    /// Instance is static, so this getter ignores the stack argument and reads GameClient.Instance
    /// directly.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Instance(IntPtr L)
	{
		// The cast to UnityEngine.Object picks the Push overload for Unity objects.
		LuaScriptMgr.Push(L, (UnityEngine.Object)GameClient.Instance);
		return 1;
	}
	
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mCustomLogoInfo(IntPtr L)
	{
        // Also static, so no object is read from slot 1 and no null check applies.
        LuaScriptMgr.Push(L, GameClient.mCustomLogoInfo);
		return 1;
	}
	
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mMainCameraEffect(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		GameClient obj = (GameClient)o;
		
		if(obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mMainCameraEffect");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mMainCameraEffect on a nil value");	
			}
		}

        // The cast to UnityEngine.Object picks the Unity-object Push overload. mMeshCameraEffect
        // is handled the same way below.
        LuaScriptMgr.Push(L, (UnityEngine.Object)obj.mMainCameraEffect);
        return 1;
	}
	
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mMeshCameraEffect(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		GameClient obj = (GameClient)o;
		
		if(obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mMeshCameraEffect");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mMeshCameraEffect on a nil value");	
			}
		}

        LuaScriptMgr.Push(L, (UnityEngine.Object)obj.mMeshCameraEffect);
        return 1;
	}
	
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mCurScreenOrientation(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		GameClient obj = (GameClient)o;
		
		if(obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mCurScreenOrientation");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mCurScreenOrientation on a nil value");	
			}
		}

        // The orientation is boxed as Enum so it goes through the enum Push overload.
        // set_mCurScreenOrientation reads it back with GetNetObject and unboxes it to
        // ScreenOrientation.
        LuaScriptMgr.Push(L, (Enum)obj.mCurScreenOrientation);
        return 1;
	}
	
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mainPlayerNpc(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		GameClient obj = (GameClient)o;
		
		if(obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mainPlayerNpc");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mainPlayerNpc on a nil value");	
			}
		}

        // The Npc goes through PushObject, not the typed Push overloads used for bools and Unity
        // objects. gameLogin below does the same.
        LuaScriptMgr.PushObject(L, obj.mainPlayerNpc);
        return 1;
	}
	
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_bReconnect(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		GameClient obj = (GameClient)o;
		
		if(obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name bReconnect");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index bReconnect on a nil value");	
			}
		}

        // Read-only flag; no setter was registered for bReconnect, so scripts can observe
        // reconnect state here but not change it.
        LuaScriptMgr.Push(L, obj.bReconnect);
        return 1;
	}
	
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_canReconnect(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		GameClient obj = (GameClient)o;
		
		if(obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name canReconnect");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index canReconnect on a nil value");	
			}
		}

        LuaScriptMgr.Push(L, obj.canReconnect);
        return 1;
	}
	
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_gameLogin(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		GameClient obj = (GameClient)o;
		
		if(obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name gameLogin");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index gameLogin on a nil value");	
			}
		}

        LuaScriptMgr.PushObject(L, obj.gameLogin);
        return 1;
	}
	
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_IsLoginEnd(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		GameClient obj = (GameClient)o;
		
		if(obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name IsLoginEnd");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index IsLoginEnd on a nil value");	
			}
		}

        // IsLoginEnd and InitOver are likewise registered read-only, giving scripts the login and
        // initialisation progress as plain booleans.
        LuaScriptMgr.Push(L, obj.IsLoginEnd);
        return 1;
	}
	
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_InitOver(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		GameClient obj = (GameClient)o;
		
		if(obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name InitOver");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index InitOver on a nil value");	
			}
		}

        LuaScriptMgr.Push(L, obj.InitOver);
        return 1;
	}
	
    /// <summary>
    /// Setter for an instance field. In a __newindex call the stack holds the object, the key and
    /// the value, so the new value is at slot 3.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_LogResponse(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		GameClient obj = (GameClient)o;
		
		if(obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name LogResponse");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index LogResponse on a nil value");	
			}
		}

        // GetBoolean converts slot 3 to a bool and stores it on this object only. LogSend and
        // openIap follow the same pattern.
        obj.LogResponse = LuaScriptMgr.GetBoolean(L, 3);
        return 0;
	}
	
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_LogSend(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		GameClient obj = (GameClient)o;
		
		if(obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name LogSend");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index LogSend on a nil value");	
			}
		}

        obj.LogSend = LuaScriptMgr.GetBoolean(L, 3);
        return 0;
	}
	
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_openIap(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		GameClient obj = (GameClient)o;
		
		if(obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name openIap");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index openIap on a nil value");	
			}
		}

        obj.openIap = LuaScriptMgr.GetBoolean(L, 3);
        return 0;
	}
	
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_Instance(IntPtr L)
	{
		// Static setter: slot 1 is not examined, and the Unity object at slot 3 replaces
		// GameClient.Instance for all later get_Instance calls.
		GameClient.Instance = (GameClient)LuaScriptMgr.GetUnityObject(L, 3, typeof(GameClient));
		return 0;
	}
	
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mCustomLogoInfo(IntPtr L)
	{
        // Static like Instance, so the value at slot 3 is stored without looking up an object at
        // slot 1.
        GameClient.mCustomLogoInfo = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}
	
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mMainCameraEffect(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		GameClient obj = (GameClient)o;
		
		if(obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mMainCameraEffect");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mMainCameraEffect on a nil value");	
			}
		}

        // GetUnityObject is given the expected type MainCameraEffect. The result is cast to that
        // type before it is stored on obj.
        obj.mMainCameraEffect = (MainCameraEffect)LuaScriptMgr.GetUnityObject(L, 3, typeof(MainCameraEffect));
        return 0;
	}
	
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mMeshCameraEffect(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		GameClient obj = (GameClient)o;
		
		if(obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mMeshCameraEffect");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mMeshCameraEffect on a nil value");	
			}
		}

        obj.mMeshCameraEffect = (MeshCameraEffect)LuaScriptMgr.GetUnityObject(L, 3, typeof(MeshCameraEffect));
        return 0;
	}
	
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mCurScreenOrientation(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		GameClient obj = (GameClient)o;
		
		if(obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mCurScreenOrientation");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mCurScreenOrientation on a nil value");	
			}
		}

        // The enum value that get_mCurScreenOrientation pushed is read back as a .NET object of
        // type ScreenOrientation and unboxed here.
        obj.mCurScreenOrientation = (UnityEngine.ScreenOrientation)LuaScriptMgr.GetNetObject(L, 3, typeof(UnityEngine.ScreenOrientation));
        return 0;
	}
	
	/// <summary>
	/// Method callbacks share one shape: check the exact argument count, read self from slot 1,
	/// read any further arguments from slot 2, call, then push the result if there is one.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetCustomLogo(IntPtr L)
	{
		// The count includes self, so a colon call gc:SetCustomLogo() passes exactly 1. A dot call
		// without self fails this check.
		LuaScriptMgr.CheckArgsCount(L, 1);
		// GetUnityObjectSelf reads the receiver from slot 1. It is given the class name
		// "GameClient" as well as the stack index.
		GameClient obj = (GameClient)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameClient");
		obj.SetCustomLogo();
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetSceneActorRoot(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GameClient obj = (GameClient)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameClient");
		UnityEngine.GameObject o = obj.GetSceneActorRoot();
		LuaScriptMgr.Push(L, (UnityEngine.Object)o);
		return 1;
	}
	
	/// <summary>
	/// Takes self plus one Npc, so CheckArgsCount expects 2. For example, gc:IsMainPlayer(npc) puts
	/// gc at slot 1 and npc at slot 2, and one bool is pushed back.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsMainPlayer(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		GameClient obj = (GameClient)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameClient");
		// The Npc is read as a general .NET object, matching how get_mainPlayerNpc pushes it with
		// PushObject.
		Npc arg0 = (Npc)LuaScriptMgr.GetNetObject(L, 2, typeof(Npc));
		bool o = obj.IsMainPlayer(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetMeshCameraEffect(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GameClient obj = (GameClient)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameClient");
		MeshCameraEffect o = obj.GetMeshCameraEffect();
		LuaScriptMgr.Push(L, (UnityEngine.Object)o);
		return 1;
	}
	
	/// <summary>
	/// The bool at slot 2 goes straight to GameClient.SetQuality. GetQuality returns the current
	/// value as one pushed bool.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetQuality(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		GameClient obj = (GameClient)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameClient");
		bool arg0 = LuaScriptMgr.GetBoolean(L, 2);
		obj.SetQuality(arg0);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetQuality(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GameClient obj = (GameClient)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameClient");
		bool o = obj.GetQuality();
		LuaScriptMgr.Push(L, o);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RemoveItem(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		GameClient obj = (GameClient)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameClient");
		// The Lua number is cast to uint, which drops any fractional part: 3.7 becomes 3. A value
		// outside the uint range gives a result C# leaves unspecified in an unchecked context.
		uint arg0 = (uint)LuaScriptMgr.GetNumber(L, 2);
		obj.RemoveItem(arg0);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnOpenUIEvent(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		GameClient obj = (GameClient)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameClient");
		// The string at slot 2 goes unchanged to OnOpenUIEvent. onBuyProduct reads its string
		// argument the same way.
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.OnOpenUIEvent(arg0);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnCreateRole(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		GameClient obj = (GameClient)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameClient");
		// The response object must already be a Networking.NewDelRoleResponse on the .NET side,
		// since it is read with GetNetObject and cast to that type.
		Networking.NewDelRoleResponse arg0 = (Networking.NewDelRoleResponse)LuaScriptMgr.GetNetObject(L, 2, typeof(Networking.NewDelRoleResponse));
		obj.OnCreateRole(arg0);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnLoginOver(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GameClient obj = (GameClient)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameClient");
		obj.OnLoginOver();
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ResetReconnetState(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GameClient obj = (GameClient)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameClient");
		obj.ResetReconnetState();
		return 0;
	}
	
	/// <summary>
	/// Takes an Npc the same way IsMainPlayer does, but pushes nothing and returns 0.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetMainPlayer(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		GameClient obj = (GameClient)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameClient");
		Npc arg0 = (Npc)LuaScriptMgr.GetNetObject(L, 2, typeof(Npc));
		obj.SetMainPlayer(arg0);
		return 0;
	}
	
	/// <summary>
	/// String-returning calls like this one and GetMacAddress push exactly one string result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int getDeviceDescription(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GameClient obj = (GameClient)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameClient");
		string o = obj.getDeviceDescription();
		LuaScriptMgr.Push(L, o);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetMacAddress(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GameClient obj = (GameClient)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameClient");
		string o = obj.GetMacAddress();
		LuaScriptMgr.Push(L, o);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int InitSystem(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GameClient obj = (GameClient)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameClient");
		obj.InitSystem();
		return 0;
	}
	
	/// <summary>
	/// ReconnectBegin, ReconnectTimeOut, ReconnectEnd and ReconnectFailed each take only self and
	/// forward to the GameClient method of the same name. Any ordering among them is up to
	/// GameClient.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ReconnectBegin(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GameClient obj = (GameClient)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameClient");
		obj.ReconnectBegin();
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ReconnectTimeOut(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GameClient obj = (GameClient)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameClient");
		obj.ReconnectTimeOut();
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ReconnectEnd(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GameClient obj = (GameClient)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameClient");
		obj.ReconnectEnd();
		return 0;
	}
	
	/// <summary>
	/// Logout, OnAuthSuccess, BackToSelectServer, OnBackToSelectSever and RefreshToken likewise
	/// take only self and return nothing to Lua.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Logout(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GameClient obj = (GameClient)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameClient");
		obj.Logout();
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnAuthSuccess(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GameClient obj = (GameClient)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameClient");
		obj.OnAuthSuccess();
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int BackToSelectServer(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GameClient obj = (GameClient)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameClient");
		obj.BackToSelectServer();
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnBackToSelectSever(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GameClient obj = (GameClient)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameClient");
		obj.OnBackToSelectSever();
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RefreshToken(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GameClient obj = (GameClient)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameClient");
		obj.RefreshToken();
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ReconnectFailed(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GameClient obj = (GameClient)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameClient");
		obj.ReconnectFailed();
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int onBuyProduct(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		GameClient obj = (GameClient)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameClient");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.onBuyProduct(arg0);
		return 0;
	}
	
	/// <summary>
	/// Unlike the other no-result calls, Disconnect needs a second argument: a bool at slot 2 that
	/// is passed on to GameClient.Disconnect.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Disconnect(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		GameClient obj = (GameClient)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameClient");
		bool arg0 = LuaScriptMgr.GetBoolean(L, 2);
		obj.Disconnect(arg0);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int InitServerLstPath(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		GameClient obj = (GameClient)LuaScriptMgr.GetUnityObjectSelf(L, 1, "GameClient");
		obj.InitServerLstPath();
		return 0;
	}

	/// <summary>
	/// Backs the __eq metamethod, so Lua a == b on two wrapped values comes here with both operands
	/// on the stack.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The as-casts turn any operand that is not a UnityEngine.Object into null instead of
		// throwing.
		UnityEngine.Object arg0 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object arg1 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// This uses Unity's overloaded == for UnityEngine.Object, so a destroyed object compares
		// equal to null. Two non-Unity operands both become null and so compare equal.
		bool o = arg0 == arg1;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
	
	/// <summary>
	/// Set once when the type initialises and pushed by GetClassType.
	/// </summary>
	static Type classType = typeof(GameClient);
}
