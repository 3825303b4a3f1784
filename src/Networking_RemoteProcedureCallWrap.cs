using LuaInterface;
using Networking;

/// <summary>
/// Lua binding for the static Networking.RemoteProcedureCall: the client's scripts send a server
/// script call as Networking.RemoteProcedureCall.CallServerScriptT(method, { values... }).
/// </summary>
public class Networking_RemoteProcedureCallWrap
{
	public static void Register(System.IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("CallServerScriptT", CallServerScriptT),
		};
		LuaScriptMgr.RegisterLib(L, "Networking.RemoteProcedureCall", typeof(RemoteProcedureCall), regs, new LuaField[0], null);
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CallServerScriptT(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		RemoteProcedureCall.CallServerScriptT(LuaScriptMgr.GetLuaString(L, 1), LuaScriptMgr.GetLuaTable(L, 2));
		return 0;
	}
}
