/*
 * Makes the SoundEffectMgr audio manager callable from Lua. Register builds a table of method
 * callbacks and a table of property accessors, then passes both, together with the managed type
 * and its ResourceManager<AudioClip, SoundEffectMgr> base type, to LuaScriptMgr.RegisterLib under
 * the name "SoundEffectMgr". Each callback reads its arguments from the Lua stack by position,
 * calls the matching C# member, pushes any result and returns how many values it pushed. Instance
 * members expect the manager itself in slot 1, so Lua calls them with colon syntax. Where two
 * overloads exist, the callback chooses one by the number of values on the stack.
 */
using System;
using LuaInterface;

public class SoundEffectMgrWrap
{
	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("CreateSfxInst", CreateSfxInst),
			new LuaMethod("CanPlaySoundEffect", CanPlaySoundEffect),
			new LuaMethod("Spawn", Spawn),
			new LuaMethod("DesPawn", DesPawn),
			new LuaMethod("PlayBGM", PlayBGM),
			new LuaMethod("PlayUIAudio", PlayUIAudio),
			new LuaMethod("PreloadAudio", PreloadAudio),
			new LuaMethod("PlayAudioById", PlayAudioById),
			new LuaMethod("ReleaseById", ReleaseById),
			new LuaMethod("PlayUIAudioStatic", PlayUIAudioStatic),
			new LuaMethod("StopUIAudioStatic", StopUIAudioStatic),
			new LuaMethod("GetCurrBGM", GetCurrBGM),
			new LuaMethod("IsBGM", IsBGM),
			new LuaMethod("StopAllAudioEffect", StopAllAudioEffect),
			new LuaMethod("PlayAudio", PlayAudio),
			new LuaMethod("TurnOffAudioAndMusic", TurnOffAudioAndMusic),
			new LuaMethod("CutDownAudioAndMusic", CutDownAudioAndMusic),
			new LuaMethod("PlayDialogAudio", PlayDialogAudio),
			new LuaMethod("New", _CreateSoundEffectMgr),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// Entries with a null setter (CullThreshold, CullDelay and RefCount) can be read from Lua
		// but not assigned.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("CullThreshold", get_CullThreshold, null),
			new LuaField("CullDelay", get_CullDelay, null),
			new LuaField("MusicVolume", get_MusicVolume, set_MusicVolume),
			new LuaField("AudioVolume", get_AudioVolume, set_AudioVolume),
			new LuaField("DialogAudioVolume", get_DialogAudioVolume, set_DialogAudioVolume),
			new LuaField("RefCount", get_RefCount, null),
		};

		// Besides the two tables, the base type is passed along with the type itself, which ties
		// this library to the ResourceManager<AudioClip, SoundEffectMgr> registration.
		LuaScriptMgr.RegisterLib(L, "SoundEffectMgr", typeof(SoundEffectMgr), regs, fields, typeof(ResourceManager<UnityEngine.AudioClip, SoundEffectMgr>));
	}

	/// <summary>
	/// Cached once so that GetClassType can push the same Type object on every call.
	/// </summary>
	static Type classType = typeof(SoundEffectMgr);
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateSoundEffectMgr(IntPtr L)
	{
		// The "New" entry is mapped here so that constructing the manager from Lua raises a Lua
		// error; any instance Lua uses has to come from C#.
		LuaDLL.luaL_error(L, "SoundEffectMgr class does not have a constructor function");
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_CullThreshold(IntPtr L)
	{
		// Static property, so no instance is read from the stack and any receiver is ignored.
		LuaScriptMgr.Push(L, SoundEffectMgr.CullThreshold);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_CullDelay(IntPtr L)
	{
		LuaScriptMgr.Push(L, SoundEffectMgr.CullDelay);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_MusicVolume(IntPtr L)
	{
		// For property access, slot 1 holds the object being indexed. A null result means Lua
		// indexed something that is not a live manager. The error text depends on what it was: a
		// table means the member name was not found on it, and anything else is reported as
		// indexing nil.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SoundEffectMgr obj = (SoundEffectMgr)o;
		if(obj==null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L,"unknown member name MusicVolume");
			}
			else
			{
				LuaDLL.luaL_error(L,"attempt to index MusicVolume on a nil value");
			}
		}
		// This line relies on luaL_error not returning normally after the null case above.
		LuaScriptMgr.Push(L, obj.MusicVolume);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_AudioVolume(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SoundEffectMgr obj = (SoundEffectMgr)o;
		if(obj==null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L,"unknown member name AudioVolume");
			}
			else
			{
				LuaDLL.luaL_error(L,"attempt to index AudioVolume on a nil value");
			}
		}
		LuaScriptMgr.Push(L, obj.AudioVolume);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_DialogAudioVolume(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SoundEffectMgr obj = (SoundEffectMgr)o;
		if(obj==null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L,"unknown member name DialogAudioVolume");
			}
			else
			{
				LuaDLL.luaL_error(L,"attempt to index DialogAudioVolume on a nil value");
			}
		}
		LuaScriptMgr.Push(L, obj.DialogAudioVolume);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_RefCount(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SoundEffectMgr obj = (SoundEffectMgr)o;
		if(obj==null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L,"unknown member name RefCount");
			}
			else
			{
				LuaDLL.luaL_error(L,"attempt to index RefCount on a nil value");
			}
		}
		LuaScriptMgr.Push(L, obj.RefCount);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_MusicVolume(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SoundEffectMgr obj = (SoundEffectMgr)o;
		if(obj==null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L,"unknown member name MusicVolume");
			}
			else
			{
				LuaDLL.luaL_error(L,"attempt to index MusicVolume on a nil value");
			}
		}
		// A setter receives the value in slot 3, after the object and the key. For example,
		// mgr.MusicVolume = 0.5 stores 0.5f, narrowed from Lua's double.
		obj.MusicVolume = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_AudioVolume(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SoundEffectMgr obj = (SoundEffectMgr)o;
		if(obj==null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L,"unknown member name AudioVolume");
			}
			else
			{
				LuaDLL.luaL_error(L,"attempt to index AudioVolume on a nil value");
			}
		}
		obj.AudioVolume = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_DialogAudioVolume(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SoundEffectMgr obj = (SoundEffectMgr)o;
		if(obj==null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L,"unknown member name DialogAudioVolume");
			}
			else
			{
				LuaDLL.luaL_error(L,"attempt to index DialogAudioVolume on a nil value");
			}
		}
		obj.DialogAudioVolume = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CreateSfxInst(IntPtr L)
	{
		// The count includes the receiver. For example, mgr:CreateSfxInst("a", "b") gives 3 and
		// uses the two-string overload, while a call that also passes an SfxDesc and a load queue
		// gives 5. Any other count raises an error.
		int count = LuaDLL.lua_gettop(L);
		
		if (count == 3)
		{
			// The type name passed here is the one used in the error raised when slot 1 is not a
			// usable manager.
			SoundEffectMgr obj = (SoundEffectMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SoundEffectMgr");
			string arg0 = LuaScriptMgr.GetLuaString(L, 2);
			string arg1 = LuaScriptMgr.GetLuaString(L, 3);
			SfxInstance o = obj.CreateSfxInst(arg0,arg1);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		else if (count == 5)
		{
			SoundEffectMgr obj = (SoundEffectMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SoundEffectMgr");
			string arg0 = LuaScriptMgr.GetLuaString(L, 2);
			string arg1 = LuaScriptMgr.GetLuaString(L, 3);
			SfxDesc arg2 = (SfxDesc)LuaScriptMgr.GetNetObject(L, 4, typeof(SfxDesc));
			// The enum arrives as a boxed .NET object rather than a number, so Lua must pass an
			// eAssetLoadQueue value, for example one taken from its registered enum table.
			eAssetLoadQueue arg3 = (eAssetLoadQueue)LuaScriptMgr.GetNetObject(L, 5, typeof(eAssetLoadQueue));
			SfxInstance o = obj.CreateSfxInst(arg0,arg1,arg2,arg3);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: SoundEffectMgr.CreateSfxInst");
		}

		// Reached only if luaL_error returns; nothing is pushed.
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CanPlaySoundEffect(IntPtr L)
	{
		// CheckArgsCount counts the receiver as well, so 2 here means self plus one real argument.
		LuaScriptMgr.CheckArgsCount(L, 2);
		SoundEffectMgr obj = (SoundEffectMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SoundEffectMgr");
		SfxInstance arg0 = (SfxInstance)LuaScriptMgr.GetNetObject(L, 2, typeof(SfxInstance));
		bool o = obj.CanPlaySoundEffect(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Spawn(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		SoundEffectMgr obj = (SoundEffectMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SoundEffectMgr");
		// The asset index is fetched as a .NET object of type Memory.AssetIndex, not as a number.
		Memory.AssetIndex arg0 = (Memory.AssetIndex)LuaScriptMgr.GetNetObject(L, 2, typeof(Memory.AssetIndex));
		UnityEngine.AudioSource o = obj.Spawn(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DesPawn(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		SoundEffectMgr obj = (SoundEffectMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SoundEffectMgr");
		// GetUnityObject is used for the AudioSource because it derives from UnityEngine.Object,
		// unlike the plain .NET arguments elsewhere.
		UnityEngine.AudioSource arg0 = (UnityEngine.AudioSource)LuaScriptMgr.GetUnityObject(L, 2, typeof(UnityEngine.AudioSource));
		bool arg1 = LuaScriptMgr.GetBoolean(L, 3);
		obj.DesPawn(arg0,arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayBGM(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		SoundEffectMgr obj = (SoundEffectMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SoundEffectMgr");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		string arg1 = LuaScriptMgr.GetLuaString(L, 3);
		// Lua numbers are doubles, so the third argument is narrowed to float before PlayBGM is
		// called.
		float arg2 = (float)LuaScriptMgr.GetNumber(L, 4);
		obj.PlayBGM(arg0,arg1,arg2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayUIAudio(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		SoundEffectMgr obj = (SoundEffectMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SoundEffectMgr");
		// The (int) cast truncates toward zero, so a Lua value of 3.7 plays the entry with id 3
		// and -1.5 becomes -1.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.PlayUIAudio(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PreloadAudio(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		SoundEffectMgr obj = (SoundEffectMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SoundEffectMgr");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		eAssetLoadQueue arg1 = (eAssetLoadQueue)LuaScriptMgr.GetNetObject(L, 3, typeof(eAssetLoadQueue));
		// The SfxInstance returned by PreloadAudio is pushed back so that Lua can keep a handle to
		// the preloaded sound.
		SfxInstance o = obj.PreloadAudio(arg0,arg1);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayAudioById(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		SoundEffectMgr obj = (SoundEffectMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SoundEffectMgr");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.PlayAudioById(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ReleaseById(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		SoundEffectMgr obj = (SoundEffectMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SoundEffectMgr");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.ReleaseById(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayUIAudioStatic(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Static method: no receiver is read, so its two arguments start at slot 1. It must be
		// called with dot syntax; colon syntax would add a third value and fail the count check.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		bool arg1 = LuaScriptMgr.GetBoolean(L, 2);
		SoundEffectMgr.PlayUIAudioStatic(arg0,arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StopUIAudioStatic(IntPtr L)
	{
		// The count must be exactly 0, so SoundEffectMgr.StopUIAudioStatic() works but
		// mgr:StopUIAudioStatic() passes self and is rejected.
		LuaScriptMgr.CheckArgsCount(L, 0);
		SoundEffectMgr.StopUIAudioStatic();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetCurrBGM(IntPtr L)
	{
		// Only the receiver is expected; the current background music instance is returned to Lua
		// as an object.
		LuaScriptMgr.CheckArgsCount(L, 1);
		SoundEffectMgr obj = (SoundEffectMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SoundEffectMgr");
		SfxInstance o = obj.GetCurrBGM();
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsBGM(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		SoundEffectMgr obj = (SoundEffectMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SoundEffectMgr");
		UnityEngine.AudioSource arg0 = (UnityEngine.AudioSource)LuaScriptMgr.GetUnityObject(L, 2, typeof(UnityEngine.AudioSource));
		// Answers whether the given AudioSource is the one the manager treats as background music.
		bool o = obj.IsBGM(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StopAllAudioEffect(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		SoundEffectMgr obj = (SoundEffectMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SoundEffectMgr");
		obj.StopAllAudioEffect();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayAudio(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		SoundEffectMgr obj = (SoundEffectMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SoundEffectMgr");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.PlayAudio(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int TurnOffAudioAndMusic(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		SoundEffectMgr obj = (SoundEffectMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SoundEffectMgr");
		bool arg0 = LuaScriptMgr.GetBoolean(L, 2);
		obj.TurnOffAudioAndMusic(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CutDownAudioAndMusic(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		SoundEffectMgr obj = (SoundEffectMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SoundEffectMgr");
		bool arg0 = LuaScriptMgr.GetBoolean(L, 2);
		// The dialog type enum is read as a boxed .NET object, and the duration-like third value
		// is narrowed from double to float.
		SoundEffectMgr.eDialogAduioType arg1 = (SoundEffectMgr.eDialogAduioType)LuaScriptMgr.GetNetObject(L, 3, typeof(SoundEffectMgr.eDialogAduioType));
		float arg2 = (float)LuaScriptMgr.GetNumber(L, 4);
		obj.CutDownAudioAndMusic(arg0,arg1,arg2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayDialogAudio(IntPtr L)
	{
		// With the receiver, 3 values select the overload taking an AudioClip and a dialog type,
		// and 4 values select the overload taking two strings and a dialog type. Any other count
		// raises an error.
		int count = LuaDLL.lua_gettop(L);
		
		if (count == 3)
		{
			SoundEffectMgr obj = (SoundEffectMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SoundEffectMgr");
			UnityEngine.AudioClip arg0 = (UnityEngine.AudioClip)LuaScriptMgr.GetUnityObject(L, 2, typeof(UnityEngine.AudioClip));
			SoundEffectMgr.eDialogAduioType arg1 = (SoundEffectMgr.eDialogAduioType)LuaScriptMgr.GetNetObject(L, 3, typeof(SoundEffectMgr.eDialogAduioType));
			obj.PlayDialogAudio(arg0,arg1);
			return 0;
		}
		else if (count == 4)
		{
			SoundEffectMgr obj = (SoundEffectMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SoundEffectMgr");
			string arg0 = LuaScriptMgr.GetLuaString(L, 2);
			string arg1 = LuaScriptMgr.GetLuaString(L, 3);
			SoundEffectMgr.eDialogAduioType arg2 = (SoundEffectMgr.eDialogAduioType)LuaScriptMgr.GetNetObject(L, 4, typeof(SoundEffectMgr.eDialogAduioType));
			obj.PlayDialogAudio(arg0,arg1,arg2);
			return 0;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: SoundEffectMgr.PlayDialogAudio");
		}

		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The as casts turn any value that is not a UnityEngine.Object into null. Because
		// UnityEngine.Object overloads ==, a destroyed object compares equal to null, and two
		// non-Unity values compare as true.
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		bool o = obj1 == obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
