/*
 * Exposes UIPropItem's fields and methods to Lua scripts through static callbacks that read
 * arguments from the Lua stack, call into the component and push results back. Register builds a
 * method table and a field table of getter/setter pairs, then hands both to
 * LuaScriptMgr.RegisterLib under the name "UIPropItem". Every callback takes only the Lua state
 * pointer and returns how many values it left on the stack for Lua: 1 after a push, 0 otherwise.
 * Callbacks share no mutable state; the cached classType is the only static data. Overloaded C#
 * methods (Init, setIcon, setIconBg) are picked at run time from the argument count and, where
 * needed, the argument types.
 */
using System;
using LuaInterface;

/// <summary>
/// Has only static members and is used through Register; the callbacks keep no per-instance data
/// between calls, so all state lives on the Lua stack and in the UIPropItem being wrapped.
/// </summary>
public class UIPropItemWrap 
{
	/// <summary>
	/// Must run before any Lua script indexes "UIPropItem", because the type's methods and fields
	/// only become reachable once RegisterLib has them.
	/// </summary>
	public static void Register(IntPtr L)
	{
		// Each entry pairs the name Lua sees with the callback that serves it. "New" goes to a
		// callback that only raises an error, and "__eq" installs the equality metamethod so that
		// Lua's == on two wrapped values compares them as Unity objects.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("FastSetClickEvent", FastSetClickEvent),
			new LuaMethod("FastSetClickDefault", FastSetClickDefault),
			new LuaMethod("OnClick", OnClick),
			new LuaMethod("Init", Init),
			new LuaMethod("showItem", showItem),
			new LuaMethod("OnFixedUpdate", OnFixedUpdate),
			new LuaMethod("showCountBg", showCountBg),
			new LuaMethod("Release", Release),
			new LuaMethod("ResetUI", ResetUI),
			new LuaMethod("ResetSick", ResetSick),
			new LuaMethod("setIcon", setIcon),
			new LuaMethod("setIconBg", setIconBg),
			new LuaMethod("New", _CreateUIPropItem),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// Each entry gives a Lua-visible field name, a getter and a setter. mItem is registered
		// with a null setter, so Lua can read it but no callback here writes it. Adding a field
		// means adding both a getter and, if it is writable, a setter below with the same error
		// messages.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("mQltBg", get_mQltBg, set_mQltBg),
			new LuaField("mIcon", get_mIcon, set_mIcon),
			new LuaField("mNumSpr", get_mNumSpr, set_mNumSpr),
			new LuaField("mPropName", get_mPropName, set_mPropName),
			new LuaField("mNumLabel", get_mNumLabel, set_mNumLabel),
			new LuaField("mCanCombineObj", get_mCanCombineObj, set_mCanCombineObj),
			new LuaField("mSuoObj", get_mSuoObj, set_mSuoObj),
			new LuaField("mRedBg", get_mRedBg, set_mRedBg),
			new LuaField("mUpArrow", get_mUpArrow, set_mUpArrow),
			new LuaField("mEquipedSpr", get_mEquipedSpr, set_mEquipedSpr),
			new LuaField("mCDSpr", get_mCDSpr, set_mCDSpr),
			new LuaField("mValuableSpr", get_mValuableSpr, set_mValuableSpr),
			new LuaField("mUseNum", get_mUseNum, set_mUseNum),
			new LuaField("mEquipmentSkillObj", get_mEquipmentSkillObj, set_mEquipmentSkillObj),
			new LuaField("mButton", get_mButton, set_mButton),
			new LuaField("mUseLightColor", get_mUseLightColor, set_mUseLightColor),
			new LuaField("m_tipsIsCanBuy", get_m_tipsIsCanBuy, set_m_tipsIsCanBuy),
			new LuaField("bgEffectObj", get_bgEffectObj, set_bgEffectObj),
			new LuaField("mItem", get_mItem, null),
			new LuaField("CanClick", get_CanClick, set_CanClick),
			
		};

		// Registers the method and field tables and names UnityEngine.MonoBehaviour as the base
		// type.
		LuaScriptMgr.RegisterLib(L, "UIPropItem", typeof(UIPropItem), regs, fields, typeof(UnityEngine.MonoBehaviour));
	}

	/// <summary>
	/// Mapped to "New". It raises a Lua error on every call, so scripts cannot build a UIPropItem
	/// here and must get one that is already held on the C# side.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateUIPropItem(IntPtr L)
	{
		// The message tells the script author that construction from Lua is not supported; the
		// return after it only satisfies the method signature.
		LuaDLL.luaL_error(L, "UIPropItem class does not have a constructor function");
		return 0;
	}

	/// <summary>
	/// Cached once so GetClassType pushes the same Type object every time instead of evaluating
	/// typeof per call.
	/// </summary>
	static Type classType = typeof(UIPropItem);

    /// <summary>
    /// Gives Lua the System.Type of UIPropItem and reports one return value.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    private static int GetClassType(IntPtr L)
    {
        LuaScriptMgr.Push(L, classType);
        return 1;
    }
	
    /// <summary>
    /// Backs reads of mQltBg. Every getter below follows this shape: take the receiver from stack
    /// slot 1, raise a Lua error if it is not a live UIPropItem, else push the field's value and
    /// return 1.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mQltBg(IntPtr L)
	{
		// Slot 1 holds the value on the left of the dot in the Lua expression, which is the
		// receiver for a field read.
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		
		// A null object stays null through the cast. A non-null object of another type makes the
		// cast throw InvalidCastException instead of reaching the Lua error branch.
		UIPropItem o = (UIPropItem)obj;
		
		if(o == null)
		{
			// The raw Lua type of slot 1 picks the wording of the error, so the script author can
			// tell which case occurred.
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			// A table in slot 1 means the script indexed a plain Lua table, not a wrapped
			// component, so the message reports an unknown member. Any other type, nil included,
			// gets the nil-index message.
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mQltBg");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mQltBg on a nil value");
			}
		}
		
		// The Push overload is chosen by the field's static type, here UISprite, so each getter
		// pushes its value with the conversion that fits its type.
		LuaScriptMgr.Push(L, o.mQltBg);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mIcon(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		
		UIPropItem o = (UIPropItem)obj;
		
		if(o == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mIcon");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mIcon on a nil value");
			}
		}
		
		// mIcon is a UISprite, and set_mIcon writes it as one.
		LuaScriptMgr.Push(L, o.mIcon);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mNumSpr(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		
		UIPropItem o = (UIPropItem)obj;
		
		if(o == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mNumSpr");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mNumSpr on a nil value");
			}
		}
		
		// mNumSpr is the third UISprite field; its setter reads slot 3 as a UISprite too.
		LuaScriptMgr.Push(L, o.mNumSpr);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mPropName(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		
		UIPropItem o = (UIPropItem)obj;
		
		if(o == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mPropName");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mPropName on a nil value");
			}
		}
		
		// mPropName is a UILabel, and set_mPropName reads slot 3 as a UILabel.
		LuaScriptMgr.Push(L, o.mPropName);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mNumLabel(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		
		UIPropItem o = (UIPropItem)obj;
		
		if(o == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mNumLabel");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mNumLabel on a nil value");
			}
		}
		
		LuaScriptMgr.Push(L, o.mNumLabel);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mCanCombineObj(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		
		UIPropItem o = (UIPropItem)obj;
		
		if(o == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mCanCombineObj");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mCanCombineObj on a nil value");
			}
		}
		
		// mCanCombineObj is a GameObject, and set_mCanCombineObj reads slot 3 as a
		// UnityEngine.GameObject.
		LuaScriptMgr.Push(L, o.mCanCombineObj);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mSuoObj(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		
		UIPropItem o = (UIPropItem)obj;
		
		if(o == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mSuoObj");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mSuoObj on a nil value");
			}
		}
		
		LuaScriptMgr.Push(L, o.mSuoObj);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mRedBg(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		
		UIPropItem o = (UIPropItem)obj;
		
		if(o == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mRedBg");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mRedBg on a nil value");
			}
		}
		
		LuaScriptMgr.Push(L, o.mRedBg);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mUpArrow(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		
		UIPropItem o = (UIPropItem)obj;
		
		if(o == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mUpArrow");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mUpArrow on a nil value");
			}
		}
		
		// mUpArrow is a UISprite, while the GameObject fields next to it (mRedBg, mEquipedSpr) are
		// GameObjects; its setter reads slot 3 as a UISprite.
		LuaScriptMgr.Push(L, o.mUpArrow);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mEquipedSpr(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		
		UIPropItem o = (UIPropItem)obj;
		
		if(o == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mEquipedSpr");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mEquipedSpr on a nil value");
			}
		}
		
		LuaScriptMgr.Push(L, o.mEquipedSpr);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mCDSpr(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		
		UIPropItem o = (UIPropItem)obj;
		
		if(o == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mCDSpr");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mCDSpr on a nil value");
			}
		}
		
		LuaScriptMgr.Push(L, o.mCDSpr);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mValuableSpr(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		
		UIPropItem o = (UIPropItem)obj;
		
		if(o == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mValuableSpr");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mValuableSpr on a nil value");
			}
		}
		
		LuaScriptMgr.Push(L, o.mValuableSpr);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mUseNum(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		
		UIPropItem o = (UIPropItem)obj;
		
		if(o == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mUseNum");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mUseNum on a nil value");
			}
		}
		
		// Despite the name, mUseNum is a UILabel, so Lua receives a label component, not a number.
		LuaScriptMgr.Push(L, o.mUseNum);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mEquipmentSkillObj(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		
		UIPropItem o = (UIPropItem)obj;
		
		if(o == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mEquipmentSkillObj");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mEquipmentSkillObj on a nil value");
			}
		}
		
		LuaScriptMgr.Push(L, o.mEquipmentSkillObj);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mButton(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		
		UIPropItem o = (UIPropItem)obj;
		
		if(o == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mButton");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mButton on a nil value");
			}
		}
		
		LuaScriptMgr.Push(L, o.mButton);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mUseLightColor(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		
		UIPropItem o = (UIPropItem)obj;
		
		if(o == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mUseLightColor");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mUseLightColor on a nil value");
			}
		}
		
		// mUseLightColor is a boolean, so Lua receives true or false here.
		LuaScriptMgr.Push(L, o.mUseLightColor);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_m_tipsIsCanBuy(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		
		UIPropItem o = (UIPropItem)obj;
		
		if(o == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name m_tipsIsCanBuy");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index m_tipsIsCanBuy on a nil value");
			}
		}
		
		// m_tipsIsCanBuy is also a boolean; set_m_tipsIsCanBuy fills it from slot 3 with
		// GetBoolean.
		LuaScriptMgr.Push(L, o.m_tipsIsCanBuy);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_bgEffectObj(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		
		UIPropItem o = (UIPropItem)obj;
		
		if(o == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name bgEffectObj");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index bgEffectObj on a nil value");
			}
		}
		
		LuaScriptMgr.Push(L, o.bgEffectObj);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mItem(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		
		UIPropItem o = (UIPropItem)obj;
		
		if(o == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mItem");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mItem on a nil value");
			}
		}
		
		// Unlike the other getters, this one pushes with PushObject, which matches mItem being a
		// plain object and not a Unity component. It is the only field in this type that Lua can
		// read but not assign.
		LuaScriptMgr.PushObject(L, o.mItem);
		return 1;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_CanClick(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		
		UIPropItem o = (UIPropItem)obj;
		
		if(o == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name CanClick");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index CanClick on a nil value");
			}
		}
		
		// CanClick is a boolean, exposed for both reading and writing.
		LuaScriptMgr.Push(L, o.CanClick);
		return 1;
	}
	
	/// <summary>
	/// Backs assignments to mQltBg. Every setter below repeats the getter's receiver check, then
	/// converts slot 3 to the field's type and stores it, returning 0 because nothing is pushed.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mQltBg(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		
		UIPropItem o = (UIPropItem)obj;
		
		if(o == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mQltBg");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mQltBg on a nil value");
			}
		}
		
		// The value comes from slot 3, not slot 2, matching the object, key, value order that a
		// Lua assignment handler receives; slot 2 holds the field name and is not read.
		o.mQltBg = (UISprite)LuaScriptMgr.GetUnityObject(L, 3, typeof(UISprite));
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mIcon(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		
		UIPropItem o = (UIPropItem)obj;
		
		if(o == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mIcon");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mIcon on a nil value");
			}
		}
		
		// mIcon is stored the same way as mQltBg, with slot 3 converted to a UISprite.
		o.mIcon = (UISprite)LuaScriptMgr.GetUnityObject(L, 3, typeof(UISprite));
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mNumSpr(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		
		UIPropItem o = (UIPropItem)obj;
		
		if(o == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mNumSpr");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mNumSpr on a nil value");
			}
		}
		
		o.mNumSpr = (UISprite)LuaScriptMgr.GetUnityObject(L, 3, typeof(UISprite));
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mPropName(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		
		UIPropItem o = (UIPropItem)obj;
		
		if(o == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mPropName");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mPropName on a nil value");
			}
		}
		
		// The requested type is UILabel, matching the field, so a sprite or other component in
		// slot 3 is not stored here as a label.
		o.mPropName = (UILabel)LuaScriptMgr.GetUnityObject(L, 3, typeof(UILabel));
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mNumLabel(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		
		UIPropItem o = (UIPropItem)obj;
		
		if(o == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mNumLabel");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mNumLabel on a nil value");
			}
		}
		
		o.mNumLabel = (UILabel)LuaScriptMgr.GetUnityObject(L, 3, typeof(UILabel));
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mCanCombineObj(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		
		UIPropItem o = (UIPropItem)obj;
		
		if(o == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mCanCombineObj");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mCanCombineObj on a nil value");
			}
		}
		
		// GameObject fields are converted with typeof(UnityEngine.GameObject); the same conversion
		// is used for mSuoObj, mRedBg, mEquipedSpr, mEquipmentSkillObj and bgEffectObj.
		o.mCanCombineObj = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.GameObject));
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mSuoObj(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		
		UIPropItem o = (UIPropItem)obj;
		
		if(o == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mSuoObj");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mSuoObj on a nil value");
			}
		}
		
		o.mSuoObj = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.GameObject));
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mRedBg(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		
		UIPropItem o = (UIPropItem)obj;
		
		if(o == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mRedBg");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mRedBg on a nil value");
			}
		}
		
		o.mRedBg = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.GameObject));
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mUpArrow(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		
		UIPropItem o = (UIPropItem)obj;
		
		if(o == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mUpArrow");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mUpArrow on a nil value");
			}
		}
		
		// Stored as a UISprite; assigning a GameObject from Lua to mUpArrow does not convert to
		// this type.
		o.mUpArrow = (UISprite)LuaScriptMgr.GetUnityObject(L, 3, typeof(UISprite));
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mEquipedSpr(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		
		UIPropItem o = (UIPropItem)obj;
		
		if(o == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mEquipedSpr");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mEquipedSpr on a nil value");
			}
		}
		
		o.mEquipedSpr = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.GameObject));
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mCDSpr(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		
		UIPropItem o = (UIPropItem)obj;
		
		if(o == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mCDSpr");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mCDSpr on a nil value");
			}
		}
		
		o.mCDSpr = (UISprite)LuaScriptMgr.GetUnityObject(L, 3, typeof(UISprite));
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mValuableSpr(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		
		UIPropItem o = (UIPropItem)obj;
		
		if(o == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mValuableSpr");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mValuableSpr on a nil value");
			}
		}
		
		o.mValuableSpr = (UISprite)LuaScriptMgr.GetUnityObject(L, 3, typeof(UISprite));
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mUseNum(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		
		UIPropItem o = (UIPropItem)obj;
		
		if(o == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mUseNum");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mUseNum on a nil value");
			}
		}
		
		// mUseNum takes a UILabel from slot 3, consistent with its getter pushing a label.
		o.mUseNum = (UILabel)LuaScriptMgr.GetUnityObject(L, 3, typeof(UILabel));
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mEquipmentSkillObj(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		
		UIPropItem o = (UIPropItem)obj;
		
		if(o == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mEquipmentSkillObj");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mEquipmentSkillObj on a nil value");
			}
		}
		
		o.mEquipmentSkillObj = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.GameObject));
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mButton(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		
		UIPropItem o = (UIPropItem)obj;
		
		if(o == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mButton");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mButton on a nil value");
			}
		}
		
		// mButton is the only UIButton field.
		o.mButton = (UIButton)LuaScriptMgr.GetUnityObject(L, 3, typeof(UIButton));
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mUseLightColor(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		
		UIPropItem o = (UIPropItem)obj;
		
		if(o == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name mUseLightColor");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index mUseLightColor on a nil value");
			}
		}
		
		// Boolean fields go through GetBoolean, not GetUnityObject; m_tipsIsCanBuy and CanClick
		// are set the same way.
		o.mUseLightColor = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_m_tipsIsCanBuy(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		
		UIPropItem o = (UIPropItem)obj;
		
		if(o == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name m_tipsIsCanBuy");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index m_tipsIsCanBuy on a nil value");
			}
		}
		
		o.m_tipsIsCanBuy = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_bgEffectObj(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		
		UIPropItem o = (UIPropItem)obj;
		
		if(o == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name bgEffectObj");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index bgEffectObj on a nil value");
			}
		}
		
		// bgEffectObj is stored as a GameObject, like the other object fields.
		o.bgEffectObj = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.GameObject));
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_CanClick(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		
		UIPropItem o = (UIPropItem)obj;
		
		if(o == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name CanClick");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index CanClick on a nil value");
			}
		}
		
		// The last setter in the list; CanClick is a boolean, so both its getter and setter work
		// with true or false.
		o.CanClick = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}
	
	/// <summary>
	/// Forwards a call with three arguments to the component. The receiver is slot 1 and the
	/// arguments follow in slots 2 to 4: a MonoBehaviour, a string and a GameObject, in that order.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FastSetClickEvent(IntPtr L)
	{
		// The count includes the receiver, so a Lua call obj:FastSetClickEvent(a, b, c) yields 4
		// stack slots.
		LuaScriptMgr.CheckArgsCount(L, 4);
		UIPropItem obj = (UIPropItem)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIPropItem");
		UnityEngine.MonoBehaviour arg0 = (UnityEngine.MonoBehaviour)LuaScriptMgr.GetUnityObject(L, 2, typeof(UnityEngine.MonoBehaviour));
		string arg1 = LuaScriptMgr.GetLuaString(L, 3);
		UnityEngine.GameObject arg2 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 4, typeof(UnityEngine.GameObject));
		// Whatever the C# method returns is not pushed, and the callback reports 0 results.
		obj.FastSetClickEvent(arg0,arg1,arg2);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FastSetClickDefault(IntPtr L)
	{
		// Two slots: the receiver plus one GameObject.
		LuaScriptMgr.CheckArgsCount(L, 2);
		UIPropItem obj = (UIPropItem)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIPropItem");
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 2, typeof(UnityEngine.GameObject));
		obj.FastSetClickDefault(arg0);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnClick(IntPtr L)
	{
		// Only the receiver is on the stack; a call with extra arguments does not pass this count
		// check.
		LuaScriptMgr.CheckArgsCount(L, 1);
		UIPropItem obj = (UIPropItem)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIPropItem");
		obj.OnClick();
		return 0;
	}
	
	/// <summary>
	/// Picks one of five Init overloads from the stack size and slot types, and checks them in the
	/// order written. The first match wins, so two overloads with the same count are told apart
	/// only by their CheckTypes lists.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Init(IntPtr L)
	{
		// lua_gettop gives the number of values on the stack, counting the receiver; obj:Init(a,
		// b, c) gives 4.
		int count = LuaDLL.lua_gettop(L);
		
		// Only one overload takes four slots, so this branch checks the count alone and leaves
		// each conversion below to validate its own slot.
		if (count == 4)
		{
			UIPropItem obj = (UIPropItem)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIPropItem");
			string arg0 = LuaScriptMgr.GetLuaString(L, 2);
			UIAtlas arg1 = (UIAtlas)LuaScriptMgr.GetUnityObject(L, 3, typeof(UIAtlas));
			// The Lua number is truncated to an int, so 2.9 becomes 2 and -2.9 becomes -2.
			System.Int32 arg2 = (int)LuaScriptMgr.GetNumber(L, 4);
			obj.Init(arg0,arg1,arg2);
			return 0;
		}
		else if (count == 5 && LuaScriptMgr.CheckTypes(L, 1, typeof(UIPropItem), typeof(CommonMaterialData), typeof(uint), typeof(int), typeof(bool)))
		{
			// Five slots, with slot 2 a CommonMaterialData. This branch and the Item branch after
			// it both take five slots and are told apart only by slot 2's type, because this check
			// runs first.
			UIPropItem obj = (UIPropItem)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIPropItem");
			CommonMaterialData arg0 = (CommonMaterialData)LuaScriptMgr.GetLuaObject(L, 2);
			// lua_tonumber returns a double, and the cast drops any fractional part before the
			// value reaches Init.
			uint arg1 = (uint)LuaDLL.lua_tonumber(L, 3);
			System.Int32 arg2 = (int)LuaDLL.lua_tonumber(L, 4);
			// Lua truthiness applies: nil and false become false, and every other value, including
			// 0, becomes true.
			bool arg3 = LuaDLL.lua_toboolean(L, 5);
			obj.Init(arg0,arg1,arg2,arg3);
			return 0;
		}
		else if (count == 5 && LuaScriptMgr.CheckTypes(L, 1, typeof(UIPropItem), typeof(Item), typeof(int), typeof(uint), typeof(UIAtlas)))
		{
			// Reached only when slot 2 is not a CommonMaterialData but matches Item, with slots 3
			// to 5 an int, a uint and a UIAtlas.
			UIPropItem obj = (UIPropItem)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIPropItem");
			Item arg0 = (Item)LuaScriptMgr.GetLuaObject(L, 2);
			int arg1 = (int)LuaDLL.lua_tonumber(L, 3);
			uint arg2 = (uint)LuaDLL.lua_tonumber(L, 4);
			// The atlas is fetched untyped with GetLuaObject and cast, relying on CheckTypes
			// having already confirmed slot 5 is a UIAtlas.
			UIAtlas arg3 = (UIAtlas)LuaScriptMgr.GetLuaObject(L, 5);
			bool o = obj.Init(arg0,arg1,arg2,arg3);
			// This overload returns a bool, so it is pushed and the callback reports one result;
			// the branches without a return value report 0.
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 6 && LuaScriptMgr.CheckTypes(L, 1, typeof(UIPropItem), typeof(uint), typeof(int), typeof(uint), typeof(UIAtlas), typeof(bool)))
		{
			// Six slots starting with a number: a uint, int, uint, UIAtlas and bool after the
			// receiver. It also returns a bool that is pushed to Lua.
			UIPropItem obj = (UIPropItem)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIPropItem");
			uint arg0 = (uint)LuaDLL.lua_tonumber(L, 2);
			System.Int32 arg1 = (int)LuaDLL.lua_tonumber(L, 3);
			uint arg2 = (uint)LuaDLL.lua_tonumber(L, 4);
			UIAtlas arg3 = (UIAtlas)LuaScriptMgr.GetLuaObject(L, 5);
			bool arg4 = LuaDLL.lua_toboolean(L, 6);
			bool o = obj.Init(arg0,arg1,arg2,arg3,arg4);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 6 && LuaScriptMgr.CheckTypes(L, 1, typeof(UIPropItem), typeof(ItemIndex), typeof(uint), typeof(ushort), typeof(UIAtlas), typeof(int)))
		{
			// Six slots starting with an ItemIndex. Because the uint-first branch is checked
			// first, slot 2's type decides between the two six-slot overloads.
			UIPropItem obj = (UIPropItem)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIPropItem");
			ItemIndex arg0 = (ItemIndex)LuaScriptMgr.GetLuaObject(L, 2);
			uint arg1 = (uint)LuaDLL.lua_tonumber(L, 3);
			// The number is narrowed to ushort for this overload's third parameter.
			ushort arg2 = (ushort)LuaDLL.lua_tonumber(L, 4);
			UIAtlas arg3 = (UIAtlas)LuaScriptMgr.GetLuaObject(L, 5);
			int arg4 = (int)LuaDLL.lua_tonumber(L, 6);
			obj.Init(arg0,arg1,arg2,arg3,arg4);
			return 0;
		}
		
		// Reached when no branch matches, for example a wrong count or types that fit no listed
		// overload; the Lua error names the method.
		LuaDLL.luaL_error(L, "invalid arguments to method: UIPropItem.Init");
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int showItem(IntPtr L)
	{
		// showItem takes the receiver, an Item and a number, and none of its results go back to
		// Lua.
		LuaScriptMgr.CheckArgsCount(L, 3);
		UIPropItem obj = (UIPropItem)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIPropItem");
		// GetNetObject is used because Item is a plain object, not a Unity component.
		Item arg0 = (Item)LuaScriptMgr.GetNetObject(L, 2, typeof(Item));
		uint arg1 = (uint)LuaScriptMgr.GetNumber(L, 3);
		obj.showItem(arg0,arg1);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnFixedUpdate(IntPtr L)
	{
		// Lets Lua drive the component's OnFixedUpdate directly; only the receiver is passed.
		LuaScriptMgr.CheckArgsCount(L, 1);
		UIPropItem obj = (UIPropItem)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIPropItem");
		obj.OnFixedUpdate();
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int showCountBg(IntPtr L)
	{
		// showCountBg takes a boolean in slot 2 and a number in slot 3, which is truncated to an
		// int.
		LuaScriptMgr.CheckArgsCount(L, 3);
		UIPropItem obj = (UIPropItem)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIPropItem");
		bool arg0 = LuaScriptMgr.GetBoolean(L, 2);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		obj.showCountBg(arg0,arg1);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Release(IntPtr L)
	{
		// Release, ResetUI and ResetSick share this shape: one slot for the receiver, one call,
		// nothing pushed back.
		LuaScriptMgr.CheckArgsCount(L, 1);
		UIPropItem obj = (UIPropItem)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIPropItem");
		obj.Release();
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ResetUI(IntPtr L)
	{
		// Same single-receiver shape as Release.
		LuaScriptMgr.CheckArgsCount(L, 1);
		UIPropItem obj = (UIPropItem)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIPropItem");
		obj.ResetUI();
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ResetSick(IntPtr L)
	{
		// Same single-receiver shape as Release.
		LuaScriptMgr.CheckArgsCount(L, 1);
		UIPropItem obj = (UIPropItem)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIPropItem");
		obj.ResetSick();
		return 0;
	}
	
	/// <summary>
	/// setIcon is static on UIPropItem, so there is no receiver and slot 1 is the target UISprite.
	/// Two overloads take three slots and differ only in slot 2: a string or a BASICPROP_BASEDATA.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int setIcon(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);
		
		// The string overload is tried first; a BASICPROP_BASEDATA in slot 2 fails this check and
		// falls through to the next branch.
		if (count == 3 && LuaScriptMgr.CheckTypes(L, 1, typeof(UISprite), typeof(string), typeof(UIAtlas)))
		{
			UISprite arg0 = (UISprite)LuaScriptMgr.GetLuaObject(L, 1);
			string arg1 = LuaScriptMgr.GetString(L, 2);
			UIAtlas arg2 = (UIAtlas)LuaScriptMgr.GetLuaObject(L, 3);
			UIPropItem.setIcon(arg0,arg1,arg2);
			return 0;
		}
		else if (count == 3 && LuaScriptMgr.CheckTypes(L, 1, typeof(UISprite), typeof(ItemSetting.BASICPROP_BASEDATA), typeof(UIAtlas)))
		{
			UISprite arg0 = (UISprite)LuaScriptMgr.GetLuaObject(L, 1);
			ItemSetting.BASICPROP_BASEDATA arg1 = (ItemSetting.BASICPROP_BASEDATA)LuaScriptMgr.GetLuaObject(L, 2);
			UIAtlas arg2 = (UIAtlas)LuaScriptMgr.GetLuaObject(L, 3);
			UIPropItem.setIcon(arg0,arg1,arg2);
			return 0;
		}
		
		// Raised when the count is not 3 or slot 2 fits neither overload.
		LuaDLL.luaL_error(L, "invalid arguments to method: UIPropItem.setIcon");
		return 0;
	}
	
	/// <summary>
	/// setIconBg is also static, so slot 1 is the sprite itself. Three-slot calls choose between a
	/// RoundBoxQuality and a BASICPROP_BASEDATA in slot 2, and a four-slot call goes to the
	/// overload with a PropQuality and a UIPropItem.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int setIconBg(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);
		
		if (count == 3 && LuaScriptMgr.CheckTypes(L, 1, typeof(UISprite), typeof(RoundBoxQuality), typeof(bool)))
		{
			UISprite arg0 = (UISprite)LuaScriptMgr.GetLuaObject(L, 1);
			RoundBoxQuality arg1 = (RoundBoxQuality)LuaScriptMgr.GetLuaObject(L, 2);
			// With a RoundBoxQuality in slot 2, the flag in slot 3 is read with Lua truthiness, so
			// only nil and false give false.
			bool arg2 = LuaDLL.lua_toboolean(L, 3);
			UIPropItem.setIconBg(arg0,arg1,arg2);
			return 0;
		}
		else if (count == 3 && LuaScriptMgr.CheckTypes(L, 1, typeof(UISprite), typeof(ItemSetting.BASICPROP_BASEDATA), typeof(bool)))
		{
			UISprite arg0 = (UISprite)LuaScriptMgr.GetLuaObject(L, 1);
			ItemSetting.BASICPROP_BASEDATA arg1 = (ItemSetting.BASICPROP_BASEDATA)LuaScriptMgr.GetLuaObject(L, 2);
			bool arg2 = LuaDLL.lua_toboolean(L, 3);
			UIPropItem.setIconBg(arg0,arg1,arg2);
			return 0;
		}
		else if (count == 4)
		{
			// The four-slot branch has no CheckTypes call; each slot is converted with its own
			// typed getter, such as GetUnityObject here and GetNetObject for the PropQuality in
			// slot 2.
			UISprite arg0 = (UISprite)LuaScriptMgr.GetUnityObject(L, 1, typeof(UISprite));
			PropQuality arg1 = (PropQuality)LuaScriptMgr.GetNetObject(L, 2, typeof(PropQuality));
			bool arg2 = LuaScriptMgr.GetBoolean(L, 3);
			UIPropItem arg3 = (UIPropItem)LuaScriptMgr.GetUnityObject(L, 4, typeof(UIPropItem));
			UIPropItem.setIconBg(arg0,arg1,arg2,arg3);
			return 0;
		}
		
		// Covers every other count and any three-slot call whose slot 2 matches neither listed
		// type.
		LuaDLL.luaL_error(L, "invalid arguments to method: UIPropItem.setIconBg");
		return 0;
	}
	/// <summary>
	/// Serves Lua's == on wrapped values by comparing them as UnityEngine.Object and pushing the
	/// boolean result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The as cast turns anything that is not a UnityEngine.Object into null, so two such
		// values both become null and compare equal.
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// Unity's overloaded == is used here, so a destroyed component compares equal to null, and
		// two references to the same live object compare equal.
		bool o = obj1 == obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
