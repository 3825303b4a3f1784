/*
 * Exposes the ITEM_ROOM enum to Lua scripts. Register hands the static enums array to
 * LuaScriptMgr.RegisterLib under the name "ITEM_ROOM". Each array entry pairs a Lua-visible name
 * with a callback that pushes one enum value onto the Lua stack and returns 1. The last entry,
 * IntToEnum, goes the other way: it turns a number passed from Lua into an ITEM_ROOM value. The
 * only shared state is that static array, which the language initializes before Register's body
 * can read it.
 */
using LuaInterface;
/// <summary>
/// The class keeps no per-instance state; every member is static and works only through the Lua
/// state pointer passed in.
/// </summary>
public class ITEM_ROOMWrap
{
	/// <summary>
	/// L is the native Lua state; the callbacks below are registered against that same state, so
	/// they all receive it as their only parameter.
	/// </summary>
	public static void Register(System.IntPtr L)
	{
		LuaScriptMgr.RegisterLib(L, "ITEM_ROOM", typeof(ITEM_ROOM), enums);
	}

	/// <summary>
	/// Every callback here has the LuaCSFunction shape: it takes the state pointer and returns the
	/// number of values it left on the Lua stack.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetNONE(System.IntPtr L)
	{
		// Pushes the enum value itself, not a plain integer, so how Lua sees it depends on how
		// LuaScriptMgr.Push handles an ITEM_ROOM.
		LuaScriptMgr.Push(L, ITEM_ROOM.NONE);
		// The return count must match the pushes. One value was pushed, so 1 tells Lua to take one
		// result; a mismatch would hand the script the wrong stack slots.
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetEQUIP(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, ITEM_ROOM.EQUIP);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetEQUIPEX(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, ITEM_ROOM.EQUIPEX);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetMAINBAG(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, ITEM_ROOM.MAINBAG);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetREPOSITORY(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, ITEM_ROOM.REPOSITORY);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetEXTBAGBAR(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, ITEM_ROOM.EXTBAGBAR);
		return 1;
	}

	/// <summary>
	/// This file contains no numeric values. Each getter takes its value from the ITEM_ROOM
	/// definition, so renumbering the enum needs a rebuild but no edit here.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetEXTBAG1(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, ITEM_ROOM.EXTBAG1);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetEXTBAG2(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, ITEM_ROOM.EXTBAG2);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetEXTBAG3(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, ITEM_ROOM.EXTBAG3);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetEXTREP1(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, ITEM_ROOM.EXTREP1);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetEXTREP2(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, ITEM_ROOM.EXTREP2);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetEXTREP3(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, ITEM_ROOM.EXTREP3);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetEXTREP4(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, ITEM_ROOM.EXTREP4);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetEXTREP5(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, ITEM_ROOM.EXTREP5);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetMAIL(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, ITEM_ROOM.MAIL);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetTRADE(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, ITEM_ROOM.TRADE);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetTRADECLIENT(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, ITEM_ROOM.TRADECLIENT);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetGIFT(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, ITEM_ROOM.GIFT);
		return 1;
	}

	/// <summary>
	/// The getters take no arguments from Lua. Anything a script passes is ignored, and the pushed
	/// value is the same on every call.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetENHANCE_EQUIP(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, ITEM_ROOM.ENHANCE_EQUIP);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetENHANCE_ITEM(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, ITEM_ROOM.ENHANCE_ITEM);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetBREAKUP(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, ITEM_ROOM.BREAKUP);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetRECYCLE(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, ITEM_ROOM.RECYCLE);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetAUCTION(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, ITEM_ROOM.AUCTION);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetCOMPOSE_EX(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, ITEM_ROOM.COMPOSE_EX);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetPARTNER_FEED(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, ITEM_ROOM.PARTNER_FEED);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetTOTALEXBAG(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, ITEM_ROOM.TOTALEXBAG);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetCOLORATION(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, ITEM_ROOM.COLORATION);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetCOMPOSE_STUFF(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, ITEM_ROOM.COMPOSE_STUFF);
		return 1;
	}

	/// <summary>
	/// The numbered members are separate enum values, each with its own getter and table entry.
	/// Nothing in this file computes one from another.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetCLOSE_CHEST1(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, ITEM_ROOM.CLOSE_CHEST1);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetCLOSE_CHEST2(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, ITEM_ROOM.CLOSE_CHEST2);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetCLOSE_CHEST3(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, ITEM_ROOM.CLOSE_CHEST3);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetCLOSE_CHEST4(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, ITEM_ROOM.CLOSE_CHEST4);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetCLOSE_CHEST5(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, ITEM_ROOM.CLOSE_CHEST5);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetCONVERT_EQUIP(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, ITEM_ROOM.CONVERT_EQUIP);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetWRAP_DEFERRAL(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, ITEM_ROOM.WRAP_DEFERRAL);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetQLY_EXCHANGE(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, ITEM_ROOM.QLY_EXCHANGE);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetINHERIT_EXTENT(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, ITEM_ROOM.INHERIT_EXTENT);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetZHENFA(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, ITEM_ROOM.ZHENFA);
		return 1;
	}

	/// <summary>
	/// NUM is exposed exactly like the other members; nothing in this file treats it differently.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetNUM(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, ITEM_ROOM.NUM);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int IntToEnum(System.IntPtr L)
	{
		// Reads argument 1 as a double and truncates toward zero when casting to int, so 3.7
		// becomes 3 and -1.5 becomes -1. A non-numeric or missing argument reads as 0 under the
		// Lua C API's lua_tonumber.
		int arg0 = (int)LuaInterface.LuaDLL.lua_tonumber(L, 1);
		// The enum cast does no range check. An integer with no named ITEM_ROOM member still
		// becomes an ITEM_ROOM value and is pushed unchanged.
		ITEM_ROOM o = (ITEM_ROOM)arg0;
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Each string is the name scripts use to reach the paired callback. A member added to
	/// ITEM_ROOM stays invisible to Lua until it gets a getter and an entry here, and a misspelled
	/// string breaks only that one name. IntToEnum shares this table with the value getters, so
	/// scripts reach it under the same "ITEM_ROOM" name.
	/// </summary>
	static LuaMethod[] enums = new LuaMethod[]
	{
		new LuaMethod("NONE", GetNONE),
		new LuaMethod("EQUIP", GetEQUIP),
		new LuaMethod("EQUIPEX", GetEQUIPEX),
		new LuaMethod("MAINBAG", GetMAINBAG),
		new LuaMethod("REPOSITORY", GetREPOSITORY),
		new LuaMethod("EXTBAGBAR", GetEXTBAGBAR),
		new LuaMethod("EXTBAG1", GetEXTBAG1),
		new LuaMethod("EXTBAG2", GetEXTBAG2),
		new LuaMethod("EXTBAG3", GetEXTBAG3),
		new LuaMethod("EXTREP1", GetEXTREP1),
		new LuaMethod("EXTREP2", GetEXTREP2),
		new LuaMethod("EXTREP3", GetEXTREP3),
		new LuaMethod("EXTREP4", GetEXTREP4),
		new LuaMethod("EXTREP5", GetEXTREP5),
		new LuaMethod("MAIL", GetMAIL),
		new LuaMethod("TRADE", GetTRADE),
		new LuaMethod("TRADECLIENT", GetTRADECLIENT),
		new LuaMethod("GIFT", GetGIFT),
		new LuaMethod("ENHANCE_EQUIP", GetENHANCE_EQUIP),
		new LuaMethod("ENHANCE_ITEM", GetENHANCE_ITEM),
		new LuaMethod("BREAKUP", GetBREAKUP),
		new LuaMethod("RECYCLE", GetRECYCLE),
		new LuaMethod("AUCTION", GetAUCTION),
		new LuaMethod("COMPOSE_EX", GetCOMPOSE_EX),
		new LuaMethod("PARTNER_FEED", GetPARTNER_FEED),
		new LuaMethod("TOTALEXBAG", GetTOTALEXBAG),
		new LuaMethod("COLORATION", GetCOLORATION),
		new LuaMethod("COMPOSE_STUFF", GetCOMPOSE_STUFF),
		new LuaMethod("CLOSE_CHEST1", GetCLOSE_CHEST1),
		new LuaMethod("CLOSE_CHEST2", GetCLOSE_CHEST2),
		new LuaMethod("CLOSE_CHEST3", GetCLOSE_CHEST3),
		new LuaMethod("CLOSE_CHEST4", GetCLOSE_CHEST4),
		new LuaMethod("CLOSE_CHEST5", GetCLOSE_CHEST5),
		new LuaMethod("CONVERT_EQUIP", GetCONVERT_EQUIP),
		new LuaMethod("WRAP_DEFERRAL", GetWRAP_DEFERRAL),
		new LuaMethod("QLY_EXCHANGE", GetQLY_EXCHANGE),
		new LuaMethod("INHERIT_EXTENT", GetINHERIT_EXTENT),
		new LuaMethod("ZHENFA", GetZHENFA),
		new LuaMethod("NUM", GetNUM),
		new LuaMethod("IntToEnum", IntToEnum),
	};
}
