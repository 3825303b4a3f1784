/*
 * Exposes the nested enum NewbieGuideManager.NGTriggerType to Lua under that dotted name. Each Get
 * callback pushes one enum member onto the Lua stack and returns 1. The static enums table pairs
 * each member's name with its callback for RegisterLib. IntToEnum works the other way, turning a
 * Lua number into an enum value. Register only reads the already-initialized enums array and
 * registers no fields.
 */
using System;
using LuaInterface;
using UnityEngine;

public class NewbieGuideManager_NGTriggerTypeWrap
{
	public static void Register(IntPtr L)
	{
		// Uses the RegisterLib overload that takes only a method table. Because enums is a static
		// field, its initializer has run before this line reads it.
		LuaScriptMgr.RegisterLib(L, "NewbieGuideManager.NGTriggerType", typeof(NewbieGuideManager.NGTriggerType), enums);
	}

	/// <summary>
	/// Each getter ignores any arguments on the stack and pushes a fixed member. Exposing a new
	/// enum member to Lua needs both a getter here and a matching entry in enums.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetNGTT_UNKNOWN(IntPtr L)
	{
		LuaScriptMgr.Push(L, NewbieGuideManager.NGTriggerType.NGTT_UNKNOWN);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetNGTT_NEW_PLAYER(IntPtr L)
	{
		LuaScriptMgr.Push(L, NewbieGuideManager.NGTriggerType.NGTT_NEW_PLAYER);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetNGTT_UI_OPEN(IntPtr L)
	{
		LuaScriptMgr.Push(L, NewbieGuideManager.NGTriggerType.NGTT_UI_OPEN);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetNGTT_NEWDUNGEON_OPEN(IntPtr L)
	{
		LuaScriptMgr.Push(L, NewbieGuideManager.NGTriggerType.NGTT_NEWDUNGEON_OPEN);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetNGTT_TASK_BEGIN(IntPtr L)
	{
		LuaScriptMgr.Push(L, NewbieGuideManager.NGTriggerType.NGTT_TASK_BEGIN);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetNGTT_TASK_FINISH(IntPtr L)
	{
		LuaScriptMgr.Push(L, NewbieGuideManager.NGTriggerType.NGTT_TASK_FINISH);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetNGTT_STORY_BEGIN(IntPtr L)
	{
		LuaScriptMgr.Push(L, NewbieGuideManager.NGTriggerType.NGTT_STORY_BEGIN);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetNGTT_STORY_END(IntPtr L)
	{
		LuaScriptMgr.Push(L, NewbieGuideManager.NGTriggerType.NGTT_STORY_END);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetNGTT_TIME_BEGIN(IntPtr L)
	{
		LuaScriptMgr.Push(L, NewbieGuideManager.NGTriggerType.NGTT_TIME_BEGIN);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetNGTT_TIME_END(IntPtr L)
	{
		LuaScriptMgr.Push(L, NewbieGuideManager.NGTriggerType.NGTT_TIME_END);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetNGTT_PLAYER_CLICK_END(IntPtr L)
	{
		LuaScriptMgr.Push(L, NewbieGuideManager.NGTriggerType.NGTT_PLAYER_CLICK_END);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetNGTT_PLAYER_LEVEL(IntPtr L)
	{
		LuaScriptMgr.Push(L, NewbieGuideManager.NGTriggerType.NGTT_PLAYER_LEVEL);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetNGTT_KEYWORD(IntPtr L)
	{
		LuaScriptMgr.Push(L, NewbieGuideManager.NGTriggerType.NGTT_KEYWORD);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetNGTT_ID(IntPtr L)
	{
		LuaScriptMgr.Push(L, NewbieGuideManager.NGTriggerType.NGTT_ID);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetNGTT_REWARD(IntPtr L)
	{
		LuaScriptMgr.Push(L, NewbieGuideManager.NGTriggerType.NGTT_REWARD);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetNGTT_UI_CLOSE(IntPtr L)
	{
		LuaScriptMgr.Push(L, NewbieGuideManager.NGTriggerType.NGTT_UI_CLOSE);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetNGTT_NEW_ROLE(IntPtr L)
	{
		LuaScriptMgr.Push(L, NewbieGuideManager.NGTriggerType.NGTT_NEW_ROLE);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetNGTT_PLAYER_LEVEL_DUNGEON(IntPtr L)
	{
		LuaScriptMgr.Push(L, NewbieGuideManager.NGTriggerType.NGTT_PLAYER_LEVEL_DUNGEON);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetNGTT_SYSTEM_OPEN(IntPtr L)
	{
		// The last member getter; its entry sits just before IntToEnum in the enums table.
		LuaScriptMgr.Push(L, NewbieGuideManager.NGTriggerType.NGTT_SYSTEM_OPEN);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IntToEnum(IntPtr L)
	{
		// Reads slot 1 as a Lua number and casts it to int, which truncates toward zero: 2.7
		// becomes 2 and -1.5 becomes -1.
		int arg0 = (int)LuaDLL.lua_tonumber(L, 1);
		// The enum cast does not check the value against the declared members, so any integer
		// yields an NGTriggerType, whether or not a member has that value.
		NewbieGuideManager.NGTriggerType o = (NewbieGuideManager.NGTriggerType)arg0;
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Each entry's string is the key Lua code uses and matches the C# member name. The final
	/// IntToEnum entry is a converter, not an enum member.
	/// </summary>
	static LuaMethod[] enums = new LuaMethod[]
	{
		new LuaMethod("NGTT_UNKNOWN", GetNGTT_UNKNOWN),
		new LuaMethod("NGTT_NEW_PLAYER", GetNGTT_NEW_PLAYER),
		new LuaMethod("NGTT_UI_OPEN", GetNGTT_UI_OPEN),
		new LuaMethod("NGTT_NEWDUNGEON_OPEN", GetNGTT_NEWDUNGEON_OPEN),
		new LuaMethod("NGTT_TASK_BEGIN", GetNGTT_TASK_BEGIN),
		new LuaMethod("NGTT_TASK_FINISH", GetNGTT_TASK_FINISH),
		new LuaMethod("NGTT_STORY_BEGIN", GetNGTT_STORY_BEGIN),
		new LuaMethod("NGTT_STORY_END", GetNGTT_STORY_END),
		new LuaMethod("NGTT_TIME_BEGIN", GetNGTT_TIME_BEGIN),
		new LuaMethod("NGTT_TIME_END", GetNGTT_TIME_END),
		new LuaMethod("NGTT_PLAYER_CLICK_END", GetNGTT_PLAYER_CLICK_END),
		new LuaMethod("NGTT_PLAYER_LEVEL", GetNGTT_PLAYER_LEVEL),
		new LuaMethod("NGTT_KEYWORD", GetNGTT_KEYWORD),
		new LuaMethod("NGTT_ID", GetNGTT_ID),
		new LuaMethod("NGTT_REWARD", GetNGTT_REWARD),
		new LuaMethod("NGTT_UI_CLOSE", GetNGTT_UI_CLOSE),
		new LuaMethod("NGTT_NEW_ROLE", GetNGTT_NEW_ROLE),
		new LuaMethod("NGTT_PLAYER_LEVEL_DUNGEON", GetNGTT_PLAYER_LEVEL_DUNGEON),
		new LuaMethod("NGTT_SYSTEM_OPEN", GetNGTT_SYSTEM_OPEN),
		new LuaMethod("IntToEnum", IntToEnum),
	};
}
