/*
 * Exposes the static members of ProtocolFuns to Lua scripts as a library table named
 * "ProtocolFuns". Register is called once with a Lua state and binds each Lua-visible name to a
 * callback. Each callback reads its arguments from the Lua stack starting at index 1, converts
 * them to the .NET parameter types, forwards them to the matching ProtocolFuns static method, and
 * returns how many results it pushed back. Names with several overloads pick one by argument count
 * or by argument types, and raise a Lua error when nothing matches. The callbacks share no state
 * beyond the static classType field.
 */
using LuaInterface;
using lua = LuaInterface.LuaDLL;
using System.Collections.Generic;

public class ProtocolFunsWrap
{
	/// <summary>
	/// Must run against a live Lua state before any script touches ProtocolFuns. Each LuaMethod
	/// pairs the name scripts will use with the callback that serves it, so renaming a string here
	/// changes the Lua API without touching the C# side. "New" maps to _CreateProtocolFuns, and
	/// "GetClassType" returns the System.Type. The empty fields array means no properties are
	/// exposed, and System.Object is passed as the base type to RegisterLib.
	/// </summary>
	public static void Register(System.IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("Send", Send),
			new LuaMethod("MoveTo", MoveTo),
			new LuaMethod("SkillMoveTo", SkillMoveTo),
			new LuaMethod("StopMove", StopMove),
			new LuaMethod("StopSkillMove", StopSkillMove),
			new LuaMethod("GemCompose", GemCompose),
			new LuaMethod("QuickGemCompose", QuickGemCompose),
			new LuaMethod("QuickGemComposePrice", QuickGemComposePrice),
			new LuaMethod("RequestNpcData", RequestNpcData),
			new LuaMethod("CastSkill", CastSkill),
			new LuaMethod("SyncTaskValueToServer", SyncTaskValueToServer),
			new LuaMethod("SendToChannel", SendToChannel),
			new LuaMethod("SomeoneChat", SomeoneChat),
			new LuaMethod("SendAds", SendAds),
			new LuaMethod("ItemSwitch", ItemSwitch),
			new LuaMethod("RoomSize", RoomSize),
			new LuaMethod("SendClientCmdRevive", SendClientCmdRevive),
			new LuaMethod("SendFlyAnim", SendFlyAnim),
			new LuaMethod("SendDoRecipe", SendDoRecipe),
			new LuaMethod("SendPotentialAssign", SendPotentialAssign),
			new LuaMethod("CreateTeam", CreateTeam),
			new LuaMethod("RefreshTeamSearch", RefreshTeamSearch),
			new LuaMethod("SearchTeam", SearchTeam),
			new LuaMethod("TeamJoinSearch", TeamJoinSearch),
			new LuaMethod("TeamQuitSearch", TeamQuitSearch),
			new LuaMethod("PlayerJoinSearch", PlayerJoinSearch),
			new LuaMethod("PlayerQuitSearch", PlayerQuitSearch),
			new LuaMethod("JoinTeam", JoinTeam),
			new LuaMethod("LeaveTeam", LeaveTeam),
			new LuaMethod("AcceptMember", AcceptMember),
			new LuaMethod("ChangeCaptain", ChangeCaptain),
			new LuaMethod("KickTeammate", KickTeammate),
			new LuaMethod("SearchPlayer", SearchPlayer),
			new LuaMethod("ReplyInvite", ReplyInvite),
			new LuaMethod("SellItemToNpc", SellItemToNpc),
			new LuaMethod("UseItem", UseItem),
			new LuaMethod("ApplyWareList", ApplyWareList),
			new LuaMethod("ApplyBuy", ApplyBuy),
			new LuaMethod("SwitchFightMode", SwitchFightMode),
			new LuaMethod("GiveItem", GiveItem),
			new LuaMethod("ApplyItemRide", ApplyItemRide),
			new LuaMethod("ItemRepair", ItemRepair),
			new LuaMethod("PlayerProfile", PlayerProfile),
			new LuaMethod("SendClientCmdJump", SendClientCmdJump),
			new LuaMethod("SendQuitGame", SendQuitGame),
			new LuaMethod("RequestRoleData", RequestRoleData),
			new LuaMethod("New", _CreateProtocolFuns),
			new LuaMethod("GetClassType", GetClassType),
		};

		LuaField[] fields = new LuaField[]
		{
		};

		LuaScriptMgr.RegisterLib(L, "ProtocolFuns", typeof(ProtocolFuns), regs, fields, typeof(System.Object));
	}

	/// <summary>
	/// The MonoPInvokeCallback attribute marks this as callable from native Lua code, which
	/// ahead-of-time compiled Mono and IL2CPP builds require for a delegate passed to native code.
	/// The same holds for every callback below.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateProtocolFuns(System.IntPtr L)
	{
		// lua_gettop returns the number of arguments on the stack. Only a call with no arguments
		// creates an object; any argument at all falls through to the error.
		int count = LuaDLL.lua_gettop(L);

		if (count == 0)
		{
			ProtocolFuns obj = new ProtocolFuns();
			// One object is pushed, so the return value 1 tells Lua to hand one result back to the
			// script.
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}

		// luaL_error raises a Lua error in the calling script. The return 0 gives the method a
		// value on every path.
		LuaDLL.luaL_error(L, "invalid arguments to method: ProtocolFuns.New");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(System.IntPtr L)
	{
		// Pushes the cached typeof(ProtocolFuns) from the classType field instead of computing it
		// on each call.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Send(System.IntPtr L)
	{
		// Requires exactly one argument. It is fetched as a .NET object of type
		// Networking.Protocol and cast to that type before being handed on.
		LuaScriptMgr.CheckArgsCount(L, 1);
		Networking.Protocol arg0 = (Networking.Protocol)LuaScriptMgr.GetNetObject(L, 1, typeof(Networking.Protocol));
		ProtocolFuns.Send(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int MoveTo(System.IntPtr L)
	{
		// Takes exactly four arguments: two Vector3 values, a boolean and a number. Lua numbers
		// arrive as double, so arg3 is narrowed to float; for example, 3.5 passes through
		// unchanged as 3.5f.
		LuaScriptMgr.CheckArgsCount(L, 4);
		UnityEngine.Vector3 arg0 = LuaScriptMgr.GetVector3(L, 1);
		UnityEngine.Vector3 arg1 = LuaScriptMgr.GetVector3(L, 2);
		bool arg2 = LuaScriptMgr.GetBoolean(L, 3);
		float arg3 = (float)LuaScriptMgr.GetNumber(L, 4);
		bool o = ProtocolFuns.MoveTo(arg0, arg1, arg2, arg3);
		// The bool result of ProtocolFuns.MoveTo is pushed, and the return value 1 makes it the
		// call's only Lua return value. A script can therefore test the outcome directly.
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SkillMoveTo(System.IntPtr L)
	{
		// Same as MoveTo but without the float fourth argument: three arguments in, one bool
		// result pushed back.
		LuaScriptMgr.CheckArgsCount(L, 3);
		UnityEngine.Vector3 arg0 = LuaScriptMgr.GetVector3(L, 1);
		UnityEngine.Vector3 arg1 = LuaScriptMgr.GetVector3(L, 2);
		bool arg2 = LuaScriptMgr.GetBoolean(L, 3);
		bool o = ProtocolFuns.SkillMoveTo(arg0, arg1, arg2);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StopMove(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UnityEngine.Vector3 arg0 = LuaScriptMgr.GetVector3(L, 1);
		bool o = ProtocolFuns.StopMove(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StopSkillMove(System.IntPtr L)
	{
		// StopMove and StopSkillMove each take a single Vector3 and return the bool outcome to Lua
		// the same way MoveTo does.
		LuaScriptMgr.CheckArgsCount(L, 1);
		UnityEngine.Vector3 arg0 = LuaScriptMgr.GetVector3(L, 1);
		bool o = ProtocolFuns.StopSkillMove(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GemCompose(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		// Casting a Lua number to int truncates toward zero, so 2.9 becomes 2 and -2.9 becomes -2.
		// Scripts should pass whole numbers. The same cast is used by every integer argument in
		// this class.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
		// Both list arguments are requested as .NET List objects of the exact generic types shown,
		// then cast. A script must supply values that GetNetObject can resolve to those types.
		List<ItemAndCount> arg2 = (List<ItemAndCount>)LuaScriptMgr.GetNetObject(L, 3, typeof(List<ItemAndCount>));
		List<MarketItemAndCount> arg3 = (List<MarketItemAndCount>)LuaScriptMgr.GetNetObject(L, 4, typeof(List<MarketItemAndCount>));
		ProtocolFuns.GemCompose(arg0, arg1, arg2, arg3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int QuickGemCompose(System.IntPtr L)
	{
		// Takes exactly four integers and returns nothing to Lua. It differs from GemCompose,
		// which takes two lists alongside its two integers.
		LuaScriptMgr.CheckArgsCount(L, 4);
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
		int arg2 = (int)LuaScriptMgr.GetNumber(L, 3);
		int arg3 = (int)LuaScriptMgr.GetNumber(L, 4);
		ProtocolFuns.QuickGemCompose(arg0, arg1, arg2, arg3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int QuickGemComposePrice(System.IntPtr L)
	{
		// Two integer arguments with no value pushed back. Any result of the call can only reach
		// the script by some other route.
		LuaScriptMgr.CheckArgsCount(L, 2);
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
		ProtocolFuns.QuickGemComposePrice(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RequestNpcData(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Converts to uint instead of int, so the value is read as an unsigned identifier.
		uint arg0 = (uint)LuaScriptMgr.GetNumber(L, 1);
		ProtocolFuns.RequestNpcData(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CastSkill(System.IntPtr L)
	{
		// CastSkill has two overloads, so the wrapper dispatches on the argument count without
		// checking types. CastSkill(5, 2) goes to the two-argument form, CastSkill(5, 2, 1) to the
		// three-argument form, and CastSkill(5) or four arguments reach the error.
		int count = LuaDLL.lua_gettop(L);

		if (count == 2)
		{
			int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
			int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
			ProtocolFuns.CastSkill(arg0, arg1);
			return 0;
		}
		else if (count == 3)
		{
			int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
			int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
			int arg2 = (int)LuaScriptMgr.GetNumber(L, 3);
			ProtocolFuns.CastSkill(arg0, arg1, arg2);
			return 0;
		}

		LuaDLL.luaL_error(L, "invalid arguments to method: ProtocolFuns.CastSkill");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SyncTaskValueToServer(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The first argument is narrowed to uint and the second to int, matching the two parameter
		// types of SyncTaskValueToServer.
		uint arg0 = (uint)LuaScriptMgr.GetNumber(L, 1);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
		ProtocolFuns.SyncTaskValueToServer(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SendToChannel(System.IntPtr L)
	{
		// Both overloads take two arguments, so the count alone cannot choose. CheckTypes tests
		// the argument types from index 1 onward, and the first branch that matches wins. The
		// byte[] form is tried before the string form, so reordering these branches changes which
		// overload receives an argument that satisfies both checks.
		int count = LuaDLL.lua_gettop(L);

		if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(byte[]), typeof(ChatManager.ChatChannel)))
		{
			// The byte array is built from the Lua value by GetArrayNumber<byte>. The channel is
			// fetched as a Lua object and cast to ChatManager.ChatChannel.
			byte[] arg0 = LuaScriptMgr.GetArrayNumber<byte>(L, 1);
			ChatManager.ChatChannel arg1 = (ChatManager.ChatChannel)LuaScriptMgr.GetLuaObject(L, 2);
			ProtocolFuns.SendToChannel(arg0, arg1);
			return 0;
		}
		else if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(string), typeof(ChatManager.ChatChannel)))
		{
			string arg0 = LuaScriptMgr.GetString(L, 1);
			ChatManager.ChatChannel arg1 = (ChatManager.ChatChannel)LuaScriptMgr.GetLuaObject(L, 2);
			ProtocolFuns.SendToChannel(arg0, arg1);
			return 0;
		}

		// Reached when there are not exactly two arguments, or when neither type pattern matches.
		LuaDLL.luaL_error(L, "invalid arguments to method: ProtocolFuns.SendToChannel");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SomeoneChat(System.IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		// Same dispatch scheme as SendToChannel, but the first argument is always a string and
		// only the second varies. A byte[] second argument is tested before a string one.
		if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(string), typeof(byte[])))
		{
			string arg0 = LuaScriptMgr.GetString(L, 1);
			byte[] arg1 = LuaScriptMgr.GetArrayNumber<byte>(L, 2);
			ProtocolFuns.SomeoneChat(arg0, arg1);
			return 0;
		}
		else if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(string), typeof(string)))
		{
			string arg0 = LuaScriptMgr.GetString(L, 1);
			string arg1 = LuaScriptMgr.GetString(L, 2);
			ProtocolFuns.SomeoneChat(arg0, arg1);
			return 0;
		}

		LuaDLL.luaL_error(L, "invalid arguments to method: ProtocolFuns.SomeoneChat");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SendAds(System.IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		// Mirrors SomeoneChat: a string followed by either a byte[] or a string, tested in that
		// order.
		if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(string), typeof(byte[])))
		{
			string arg0 = LuaScriptMgr.GetString(L, 1);
			byte[] arg1 = LuaScriptMgr.GetArrayNumber<byte>(L, 2);
			ProtocolFuns.SendAds(arg0, arg1);
			return 0;
		}
		else if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(string), typeof(string)))
		{
			string arg0 = LuaScriptMgr.GetString(L, 1);
			string arg1 = LuaScriptMgr.GetString(L, 2);
			ProtocolFuns.SendAds(arg0, arg1);
			return 0;
		}

		LuaDLL.luaL_error(L, "invalid arguments to method: ProtocolFuns.SendAds");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ItemSwitch(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Both positions are fetched as ItemPos objects. Argument 1 and argument 2 keep their
		// order when forwarded to ProtocolFuns.ItemSwitch.
		ItemPos arg0 = (ItemPos)LuaScriptMgr.GetNetObject(L, 1, typeof(ItemPos));
		ItemPos arg1 = (ItemPos)LuaScriptMgr.GetNetObject(L, 2, typeof(ItemPos));
		ProtocolFuns.ItemSwitch(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RoomSize(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
		ProtocolFuns.RoomSize(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SendClientCmdRevive(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Each single-argument sender below truncates its number to int and returns nothing to
		// Lua.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		ProtocolFuns.SendClientCmdRevive(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SendFlyAnim(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		ProtocolFuns.SendFlyAnim(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SendDoRecipe(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		// The second argument is read as a Lua boolean.
		bool arg1 = LuaScriptMgr.GetBoolean(L, 2);
		ProtocolFuns.SendDoRecipe(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SendPotentialAssign(System.IntPtr L)
	{
		// Exactly four integer arguments, forwarded in stack order.
		LuaScriptMgr.CheckArgsCount(L, 4);
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
		int arg2 = (int)LuaScriptMgr.GetNumber(L, 3);
		int arg3 = (int)LuaScriptMgr.GetNumber(L, 4);
		ProtocolFuns.SendPotentialAssign(arg0, arg1, arg2, arg3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CreateTeam(System.IntPtr L)
	{
		// Wrappers with CheckArgsCount(L, 0) accept only a call with no arguments and push nothing
		// back. This applies to every team and search command that follows with that check.
		LuaScriptMgr.CheckArgsCount(L, 0);
		ProtocolFuns.CreateTeam();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RefreshTeamSearch(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		ProtocolFuns.RefreshTeamSearch();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SearchTeam(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		ProtocolFuns.SearchTeam();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int TeamJoinSearch(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		ProtocolFuns.TeamJoinSearch();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int TeamQuitSearch(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		ProtocolFuns.TeamQuitSearch();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayerJoinSearch(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		ProtocolFuns.PlayerJoinSearch();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayerQuitSearch(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		ProtocolFuns.PlayerQuitSearch();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int JoinTeam(System.IntPtr L)
	{
		// JoinTeam dispatches on argument types: an int or a string first, with a byte second.
		// After CheckTypes succeeds, the values are read with lua_tonumber directly instead of
		// through LuaScriptMgr.GetNumber.
		int count = LuaDLL.lua_gettop(L);

		if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(int), typeof(byte)))
		{
			int arg0 = (int)LuaDLL.lua_tonumber(L, 1);
			// The second argument is cast to byte, so it should lie within 0–255.
			byte arg1 = (byte)LuaDLL.lua_tonumber(L, 2);
			ProtocolFuns.JoinTeam(arg0, arg1);
			return 0;
		}
		else if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(string), typeof(byte)))
		{
			string arg0 = LuaScriptMgr.GetString(L, 1);
			byte arg1 = (byte)LuaDLL.lua_tonumber(L, 2);
			ProtocolFuns.JoinTeam(arg0, arg1);
			return 0;
		}

		LuaDLL.luaL_error(L, "invalid arguments to method: ProtocolFuns.JoinTeam");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LeaveTeam(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		ProtocolFuns.LeaveTeam();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AcceptMember(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// A uint identifier followed by a Lua boolean, the same shape that ReplyInvite uses below.
		uint arg0 = (uint)LuaScriptMgr.GetNumber(L, 1);
		bool arg1 = LuaScriptMgr.GetBoolean(L, 2);
		ProtocolFuns.AcceptMember(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ChangeCaptain(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// ChangeCaptain and KickTeammate each take one uint identifier and nothing else.
		uint arg0 = (uint)LuaScriptMgr.GetNumber(L, 1);
		ProtocolFuns.ChangeCaptain(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int KickTeammate(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		uint arg0 = (uint)LuaScriptMgr.GetNumber(L, 1);
		ProtocolFuns.KickTeammate(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SearchPlayer(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		ProtocolFuns.SearchPlayer();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ReplyInvite(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		uint arg0 = (uint)LuaScriptMgr.GetNumber(L, 1);
		bool arg1 = LuaScriptMgr.GetBoolean(L, 2);
		ProtocolFuns.ReplyInvite(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SellItemToNpc(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The second argument is narrowed to ushort; for example, 3.9 becomes 3 by truncation.
		uint arg0 = (uint)LuaScriptMgr.GetNumber(L, 1);
		ushort arg1 = (ushort)LuaScriptMgr.GetNumber(L, 2);
		ProtocolFuns.SellItemToNpc(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UseItem(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		// Three arguments of three different kinds: an ItemPos object, a uint, and a byte taken
		// from a Lua number.
		ItemPos arg0 = (ItemPos)LuaScriptMgr.GetNetObject(L, 1, typeof(ItemPos));
		uint arg1 = (uint)LuaScriptMgr.GetNumber(L, 2);
		byte arg2 = (byte)LuaScriptMgr.GetNumber(L, 3);
		ProtocolFuns.UseItem(arg0, arg1, arg2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ApplyWareList(System.IntPtr L)
	{
		// The widest fixed signature here: exactly five integer arguments, forwarded in order.
		LuaScriptMgr.CheckArgsCount(L, 5);
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
		int arg2 = (int)LuaScriptMgr.GetNumber(L, 3);
		int arg3 = (int)LuaScriptMgr.GetNumber(L, 4);
		int arg4 = (int)LuaScriptMgr.GetNumber(L, 5);
		ProtocolFuns.ApplyWareList(arg0, arg1, arg2, arg3, arg4);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ApplyBuy(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		// Three integers, forwarded in order, with no result pushed back.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
		int arg2 = (int)LuaScriptMgr.GetNumber(L, 3);
		ProtocolFuns.ApplyBuy(arg0, arg1, arg2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SwitchFightMode(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The enum value is fetched through GetNetObject with its enum type and then cast.
		// ApplyItemRide and ItemRepair fetch their enum arguments the same way.
		FightModeType arg0 = (FightModeType)LuaScriptMgr.GetNetObject(L, 1, typeof(FightModeType));
		ProtocolFuns.SwitchFightMode(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GiveItem(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Expects a .NET List<uint> object rather than a plain number or string.
		List<uint> arg0 = (List<uint>)LuaScriptMgr.GetNetObject(L, 1, typeof(List<uint>));
		ProtocolFuns.GiveItem(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ApplyItemRide(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		emRIDEMODE arg0 = (emRIDEMODE)LuaScriptMgr.GetNetObject(L, 1, typeof(emRIDEMODE));
		ProtocolFuns.ApplyItemRide(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ItemRepair(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// A uint followed by an emKEREPAIRTYPE value, fetched as shown for SwitchFightMode.
		uint arg0 = (uint)LuaScriptMgr.GetNumber(L, 1);
		emKEREPAIRTYPE arg1 = (emKEREPAIRTYPE)LuaScriptMgr.GetNetObject(L, 2, typeof(emKEREPAIRTYPE));
		ProtocolFuns.ItemRepair(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayerProfile(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Reads the one argument with GetLuaString, whereas the other string arguments in this
		// class use GetString.
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		ProtocolFuns.PlayerProfile(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SendClientCmdJump(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		// Three integers in stack order; nothing is returned to Lua.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
		int arg2 = (int)LuaScriptMgr.GetNumber(L, 3);
		ProtocolFuns.SendClientCmdJump(arg0, arg1, arg2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SendQuitGame(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// SendQuitGame and RequestRoleData take no arguments and push nothing back.
		ProtocolFuns.SendQuitGame();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RequestRoleData(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		ProtocolFuns.RequestRoleData();
		return 0;
	}

	/// <summary>
	/// Initialised once when the class is first used, and read by GetClassType on every call.
	/// </summary>
	static System.Type classType = typeof(ProtocolFuns);
}
