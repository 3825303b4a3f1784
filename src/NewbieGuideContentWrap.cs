/*
 * Exposes NewbieGuideContent objects to Lua scripts. Register hands LuaScriptMgr.RegisterLib a
 * constructor entry, a type query and a getter/setter pair for each of 21 fields. Every accessor
 * resolves the target object from Lua stack slot 1 and raises a Lua error when that yields null.
 * Otherwise it copies one field across the boundary: getters push the field and report one result,
 * while setters convert the value in slot 3 into the field's C# type and report none. The static
 * classType field is the only state kept between calls, and only GetClassType reads it.
 */
using System;
using LuaInterface;

public class NewbieGuideContentWrap
{
	/// <summary>
	/// Builds the method and field name tables and passes them to LuaScriptMgr.RegisterLib together
	/// with the wrapped type and System.Object as the base type. It has to run against a Lua state
	/// before scripts there can reach NewbieGuideContent through these entries.
	/// </summary>
	public static void Register(IntPtr L)
	{
		// These two are the only callable entries: "New" builds an instance through the
		// zero-argument constructor, and "GetClassType" returns the wrapped System.Type.
		LuaMethod[] methods = new LuaMethod[]
		{
			new LuaMethod("New", _CreateNewbieGuideContent),
			new LuaMethod("GetClassType", GetClassType),
		};

		// Each string must match the C# field name, because the accessors read and write exactly
		// that field. Renaming a field on NewbieGuideContent means changing this string, both
		// accessors and their two error messages together.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("mStep", get_mStep, set_mStep),
			new LuaField("mTriggerType", get_mTriggerType, set_mTriggerType),
			new LuaField("mTriggerParams", get_mTriggerParams, set_mTriggerParams),
			new LuaField("mCanCanel", get_mCanCanel, set_mCanCanel),
			new LuaField("mBoxType", get_mBoxType, set_mBoxType),
			new LuaField("mFilpBox", get_mFilpBox, set_mFilpBox),
			new LuaField("mCircleType", get_mCircleType, set_mCircleType),
			new LuaField("mCircleLayer", get_mCircleLayer, set_mCircleLayer),
			new LuaField("mCircleOrder", get_mCircleOrder, set_mCircleOrder),
			new LuaField("mCirclePath", get_mCirclePath, set_mCirclePath),
			new LuaField("mCircleAnchor", get_mCircleAnchor, set_mCircleAnchor),
			new LuaField("mCirclePos", get_mCirclePos, set_mCirclePos),
			new LuaField("mCircleScale", get_mCircleScale, set_mCircleScale),
			new LuaField("mPressType", get_mPressType, set_mPressType),
			new LuaField("mReceiver", get_mReceiver, set_mReceiver),
			new LuaField("mBtnName", get_mBtnName, set_mBtnName),
			new LuaField("mTriggerFunction", get_mTriggerFunction, set_mTriggerFunction),
			new LuaField("mAudioName", get_mAudioName, set_mAudioName),
			new LuaField("mContentText", get_mContentText, set_mContentText),
			new LuaField("mDelay", get_mDelay, set_mDelay),
			new LuaField("mQTETime", get_mQTETime, set_mQTETime),
		};

		// The library is registered under the name NewbieGuideContent, and System.Object is given
		// as its base type.
		LuaScriptMgr.RegisterLib(L, "NewbieGuideContent", typeof(NewbieGuideContent), methods, fields, typeof(System.Object));
	}

	/// <summary>
	/// The attribute marks the static method as a LuaCSFunction callback that the native Lua
	/// runtime invokes. Ahead-of-time compiled Mono builds need this marker to allow calls from
	/// native code into managed code.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateNewbieGuideContent(IntPtr L)
	{
		// lua_gettop counts the values on this call's stack, which is the argument count.
		// NewbieGuideContent.New() gives 0, while NewbieGuideContent:New() gives 1 because colon
		// syntax passes the table as the first argument.
		int count = LuaDLL.lua_gettop(L);

		// Only the zero-argument form constructs an object. Any argument, even an explicit nil,
		// makes the count nonzero and falls through to the error.
		if (count == 0)
		{
			NewbieGuideContent obj = new NewbieGuideContent();
			// The new instance is placed on the Lua stack, and returning 1 tells Lua that one
			// result is waiting there.
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}

		// The message names the Lua-facing method so script authors can find the failing call. The
		// return statement after it exists because every C# path must return an int.
		LuaDLL.luaL_error(L, "invalid arguments to method: NewbieGuideContent.New");
		return 0;
	}

	/// <summary>
	/// Push the type to lua stack
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		// Pushes the cached classType instead of evaluating typeof on each call. The 1 returned
		// reports that single result.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mStep(IntPtr L)
	{
		// Slot 1 holds the object being indexed. GetLuaObject maps it back to the managed object,
		// and the check below treats null as failure to resolve.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		// A direct cast lets null pass through, so only the null case reaches the check below. A
		// resolved object of some other type would throw InvalidCastException here instead.
		NewbieGuideContent obj = (NewbieGuideContent)o;
		if (obj == null)
		{
			// lua_type selects between the two messages. A Lua table in slot 1 is reported as an
			// unknown member name; nil or any other unresolvable value is reported as indexing a
			// nil value.
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name mStep");
			else
				LuaDLL.luaL_error(L, "attempt to index mStep on a nil value");
		}

		// One value is pushed and the 1 returned reports it. The setter stores an int here, which
		// arrives in Lua as a number.
		LuaScriptMgr.Push(L, obj.mStep);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mTriggerType(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideContent obj = (NewbieGuideContent)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name mTriggerType");
			else
				LuaDLL.luaL_error(L, "attempt to index mTriggerType on a nil value");
		}

		// The setter stores a NewbieGuideManager.NGTriggerType here, so an enum value is what gets
		// pushed.
		LuaScriptMgr.Push(L, obj.mTriggerType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mTriggerParams(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideContent obj = (NewbieGuideContent)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name mTriggerParams");
			else
				LuaDLL.luaL_error(L, "attempt to index mTriggerParams on a nil value");
		}

		// The setter stores a string here, so Lua receives text, or whatever Push makes of a null
		// string.
		LuaScriptMgr.Push(L, obj.mTriggerParams);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mCanCanel(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideContent obj = (NewbieGuideContent)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name mCanCanel");
			else
				LuaDLL.luaL_error(L, "attempt to index mCanCanel on a nil value");
		}

		// The setter fills this from GetBoolean, so Lua receives a boolean.
		LuaScriptMgr.Push(L, obj.mCanCanel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mBoxType(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideContent obj = (NewbieGuideContent)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name mBoxType");
			else
				LuaDLL.luaL_error(L, "attempt to index mBoxType on a nil value");
		}

		// The setter stores an eNewbieGuideBoxType here, so the pushed value is that enum.
		LuaScriptMgr.Push(L, obj.mBoxType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mFilpBox(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideContent obj = (NewbieGuideContent)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name mFilpBox");
			else
				LuaDLL.luaL_error(L, "attempt to index mFilpBox on a nil value");
		}

		// The setter fills this from GetBoolean, as it does for mCanCanel.
		LuaScriptMgr.Push(L, obj.mFilpBox);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mCircleType(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideContent obj = (NewbieGuideContent)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name mCircleType");
			else
				LuaDLL.luaL_error(L, "attempt to index mCircleType on a nil value");
		}

		// The setter stores an eNewBieGuideCircleType here, so the pushed value is that enum.
		LuaScriptMgr.Push(L, obj.mCircleType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mCircleLayer(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideContent obj = (NewbieGuideContent)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name mCircleLayer");
			else
				LuaDLL.luaL_error(L, "attempt to index mCircleLayer on a nil value");
		}

		// The setter stores an int here, and the value comes back to Lua as a whole number.
		LuaScriptMgr.Push(L, obj.mCircleLayer);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mCircleOrder(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideContent obj = (NewbieGuideContent)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name mCircleOrder");
			else
				LuaDLL.luaL_error(L, "attempt to index mCircleOrder on a nil value");
		}

		// The setter stores an int here, just as it does for mCircleLayer.
		LuaScriptMgr.Push(L, obj.mCircleOrder);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mCirclePath(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideContent obj = (NewbieGuideContent)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name mCirclePath");
			else
				LuaDLL.luaL_error(L, "attempt to index mCirclePath on a nil value");
		}

		// The setter stores a string here.
		LuaScriptMgr.Push(L, obj.mCirclePath);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mCircleAnchor(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideContent obj = (NewbieGuideContent)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name mCircleAnchor");
			else
				LuaDLL.luaL_error(L, "attempt to index mCircleAnchor on a nil value");
		}

		// The setter stores a UIAnchor.Side here, so the pushed value is that enum.
		LuaScriptMgr.Push(L, obj.mCircleAnchor);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mCirclePos(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideContent obj = (NewbieGuideContent)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name mCirclePos");
			else
				LuaDLL.luaL_error(L, "attempt to index mCirclePos on a nil value");
		}

		// The setter reads this field with GetVector2, so what is pushed is the Vector2 it holds.
		LuaScriptMgr.Push(L, obj.mCirclePos);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mCircleScale(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideContent obj = (NewbieGuideContent)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name mCircleScale");
			else
				LuaDLL.luaL_error(L, "attempt to index mCircleScale on a nil value");
		}

		// This is also a Vector2, matching how set_mCircleScale reads its value.
		LuaScriptMgr.Push(L, obj.mCircleScale);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mPressType(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideContent obj = (NewbieGuideContent)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name mPressType");
			else
				LuaDLL.luaL_error(L, "attempt to index mPressType on a nil value");
		}

		// The setter stores a NewbieGuideManager.NGPressType here, so the pushed value is that
		// enum.
		LuaScriptMgr.Push(L, obj.mPressType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mReceiver(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideContent obj = (NewbieGuideContent)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name mReceiver");
			else
				LuaDLL.luaL_error(L, "attempt to index mReceiver on a nil value");
		}

		// The setter stores a string here.
		LuaScriptMgr.Push(L, obj.mReceiver);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mBtnName(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideContent obj = (NewbieGuideContent)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name mBtnName");
			else
				LuaDLL.luaL_error(L, "attempt to index mBtnName on a nil value");
		}

		LuaScriptMgr.Push(L, obj.mBtnName);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mTriggerFunction(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideContent obj = (NewbieGuideContent)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name mTriggerFunction");
			else
				LuaDLL.luaL_error(L, "attempt to index mTriggerFunction on a nil value");
		}

		// The setter stores a string here; this getter only pushes it and does not call anything
		// by that name.
		LuaScriptMgr.Push(L, obj.mTriggerFunction);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mAudioName(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideContent obj = (NewbieGuideContent)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name mAudioName");
			else
				LuaDLL.luaL_error(L, "attempt to index mAudioName on a nil value");
		}

		// The setter stores a string here.
		LuaScriptMgr.Push(L, obj.mAudioName);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mContentText(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideContent obj = (NewbieGuideContent)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name mContentText");
			else
				LuaDLL.luaL_error(L, "attempt to index mContentText on a nil value");
		}

		// The setter stores a string here.
		LuaScriptMgr.Push(L, obj.mContentText);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mDelay(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideContent obj = (NewbieGuideContent)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name mDelay");
			else
				LuaDLL.luaL_error(L, "attempt to index mDelay on a nil value");
		}

		// The setter stores a float here, so fractional values such as 1.5 come back to Lua
		// unchanged.
		LuaScriptMgr.Push(L, obj.mDelay);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mQTETime(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideContent obj = (NewbieGuideContent)o;
		// The null check follows the same rule as every other getter: resolution of slot 1 is
		// repeated on each access, so nothing is cached between calls.
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name mQTETime");
			else
				LuaDLL.luaL_error(L, "attempt to index mQTETime on a nil value");
		}

		// This field is a float, as it is for mDelay.
		LuaScriptMgr.Push(L, obj.mQTETime);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mStep(IntPtr L)
	{
		// Setters resolve the target in slot 1 exactly as the getters do. The new value is read
		// from slot 3, and slot 2 is never read here.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideContent obj = (NewbieGuideContent)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name mStep");
			else
				LuaDLL.luaL_error(L, "attempt to index mStep on a nil value");
		}

		// The (int) cast truncates toward zero, so 2.9 stores 2 and -2.9 stores -2.
		obj.mStep = (int)LuaScriptMgr.GetNumber(L, 3);
		// Returning 0 tells Lua that the setter leaves no results.
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mTriggerType(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideContent obj = (NewbieGuideContent)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name mTriggerType");
			else
				LuaDLL.luaL_error(L, "attempt to index mTriggerType on a nil value");
		}

		// GetNetObject reads slot 3 with NGTriggerType as the expected type. The cast then unboxes
		// the object into the enum field.
		obj.mTriggerType = (NewbieGuideManager.NGTriggerType)LuaScriptMgr.GetNetObject(L, 3, typeof(NewbieGuideManager.NGTriggerType));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mTriggerParams(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideContent obj = (NewbieGuideContent)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name mTriggerParams");
			else
				LuaDLL.luaL_error(L, "attempt to index mTriggerParams on a nil value");
		}

		// GetString reads slot 3 as text. No further check is made on its content.
		obj.mTriggerParams = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mCanCanel(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideContent obj = (NewbieGuideContent)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name mCanCanel");
			else
				LuaDLL.luaL_error(L, "attempt to index mCanCanel on a nil value");
		}

		// GetBoolean reads slot 3 and stores the result directly.
		obj.mCanCanel = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mBoxType(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideContent obj = (NewbieGuideContent)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name mBoxType");
			else
				LuaDLL.luaL_error(L, "attempt to index mBoxType on a nil value");
		}

		// GetNetObject reads slot 3 with eNewbieGuideBoxType as the expected type, and the cast
		// unboxes the object into the field.
		obj.mBoxType = (eNewbieGuideBoxType)LuaScriptMgr.GetNetObject(L, 3, typeof(eNewbieGuideBoxType));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mFilpBox(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideContent obj = (NewbieGuideContent)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name mFilpBox");
			else
				LuaDLL.luaL_error(L, "attempt to index mFilpBox on a nil value");
		}

		// GetBoolean reads slot 3, as in set_mCanCanel.
		obj.mFilpBox = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mCircleType(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideContent obj = (NewbieGuideContent)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name mCircleType");
			else
				LuaDLL.luaL_error(L, "attempt to index mCircleType on a nil value");
		}

		// GetNetObject reads slot 3 with eNewBieGuideCircleType as the expected type, and the cast
		// unboxes the object into the field.
		obj.mCircleType = (eNewBieGuideCircleType)LuaScriptMgr.GetNetObject(L, 3, typeof(eNewBieGuideCircleType));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mCircleLayer(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideContent obj = (NewbieGuideContent)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name mCircleLayer");
			else
				LuaDLL.luaL_error(L, "attempt to index mCircleLayer on a nil value");
		}

		// The (int) cast truncates toward zero, so 3.7 stores 3.
		obj.mCircleLayer = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mCircleOrder(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideContent obj = (NewbieGuideContent)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name mCircleOrder");
			else
				LuaDLL.luaL_error(L, "attempt to index mCircleOrder on a nil value");
		}

		// The (int) cast truncates toward zero, so 10.99 stores 10 and -0.5 stores 0.
		obj.mCircleOrder = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mCirclePath(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideContent obj = (NewbieGuideContent)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name mCirclePath");
			else
				LuaDLL.luaL_error(L, "attempt to index mCirclePath on a nil value");
		}

		// GetString reads slot 3 and replaces the stored text.
		obj.mCirclePath = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mCircleAnchor(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideContent obj = (NewbieGuideContent)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name mCircleAnchor");
			else
				LuaDLL.luaL_error(L, "attempt to index mCircleAnchor on a nil value");
		}

		// GetNetObject reads slot 3 with UIAnchor.Side as the expected type, and the cast unboxes
		// the object into the field.
		obj.mCircleAnchor = (UIAnchor.Side)LuaScriptMgr.GetNetObject(L, 3, typeof(UIAnchor.Side));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mCirclePos(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideContent obj = (NewbieGuideContent)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name mCirclePos");
			else
				LuaDLL.luaL_error(L, "attempt to index mCirclePos on a nil value");
		}

		// GetVector2 converts slot 3 into a Vector2 and stores it in the field.
		obj.mCirclePos = LuaScriptMgr.GetVector2(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mCircleScale(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideContent obj = (NewbieGuideContent)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name mCircleScale");
			else
				LuaDLL.luaL_error(L, "attempt to index mCircleScale on a nil value");
		}

		// GetVector2 converts slot 3, just as set_mCirclePos does.
		obj.mCircleScale = LuaScriptMgr.GetVector2(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mPressType(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideContent obj = (NewbieGuideContent)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name mPressType");
			else
				LuaDLL.luaL_error(L, "attempt to index mPressType on a nil value");
		}

		// GetNetObject reads slot 3 with NewbieGuideManager.NGPressType as the expected type, and
		// the cast unboxes the object into the field.
		obj.mPressType = (NewbieGuideManager.NGPressType)LuaScriptMgr.GetNetObject(L, 3, typeof(NewbieGuideManager.NGPressType));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mReceiver(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideContent obj = (NewbieGuideContent)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name mReceiver");
			else
				LuaDLL.luaL_error(L, "attempt to index mReceiver on a nil value");
		}

		// GetString reads slot 3 and stores it.
		obj.mReceiver = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mBtnName(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideContent obj = (NewbieGuideContent)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name mBtnName");
			else
				LuaDLL.luaL_error(L, "attempt to index mBtnName on a nil value");
		}

		// GetString reads slot 3 and stores it.
		obj.mBtnName = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mTriggerFunction(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideContent obj = (NewbieGuideContent)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name mTriggerFunction");
			else
				LuaDLL.luaL_error(L, "attempt to index mTriggerFunction on a nil value");
		}

		// GetString reads slot 3 and stores it as text only; nothing is looked up or invoked here.
		obj.mTriggerFunction = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mAudioName(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideContent obj = (NewbieGuideContent)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name mAudioName");
			else
				LuaDLL.luaL_error(L, "attempt to index mAudioName on a nil value");
		}

		// GetString reads slot 3 and stores it.
		obj.mAudioName = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mContentText(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideContent obj = (NewbieGuideContent)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name mContentText");
			else
				LuaDLL.luaL_error(L, "attempt to index mContentText on a nil value");
		}

		// GetString reads slot 3 and stores it.
		obj.mContentText = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mDelay(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideContent obj = (NewbieGuideContent)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name mDelay");
			else
				LuaDLL.luaL_error(L, "attempt to index mDelay on a nil value");
		}

		// Unlike the int setters, the (float) cast keeps the fraction but narrows precision. For
		// example, 0.1 is stored as the nearest float, about 0.100000001.
		obj.mDelay = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mQTETime(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NewbieGuideContent obj = (NewbieGuideContent)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name mQTETime");
			else
				LuaDLL.luaL_error(L, "attempt to index mQTETime on a nil value");
		}

		// The (float) cast keeps fractions, so 2.25 is stored exactly, while a value such as 0.3
		// becomes the nearest float.
		obj.mQTETime = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	/// <summary>
	/// Assigned by the static initializer, so the Type is already in place whenever GetClassType
	/// runs.
	/// </summary>
	static Type classType = typeof(NewbieGuideContent);
}
