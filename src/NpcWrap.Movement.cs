/*
 * Exposes a set of Npc instance methods to Lua scripts as static callbacks that the native Lua
 * runtime can invoke. Every callback follows one pattern: it takes the Npc from stack slot 1,
 * converts the later slots to C# values through LuaScriptMgr, forwards them to the Npc method of
 * the same name, and pushes any result back. The returned integer is the number of values left on
 * the Lua stack for the script: 1 when a result was pushed, 0 otherwise. Nothing is stored between
 * calls, so any rule about call order belongs to Npc rather than to these wrappers.
 */
using System;
using UnityEngine;
using LuaInterface;

public partial class NpcWrap {
	/// <summary>
	/// The attribute marks the static method as a callback that native code may call through a
	/// function pointer. Ahead-of-time platforms such as IL2CPP need it so Lua can call back into
	/// C#.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsCanUse(IntPtr L) {
		// The expected count includes the receiver slot, so a Lua call written obj:IsCanUse() with
		// colon syntax supplies exactly this one value.
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Slot 1 is always the receiver in this file. The "Npc" string names the expected type for
		// the lookup, and the cast assumes the stored object really is an Npc.
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		bool o = obj.IsCanUse();
		// One bool is pushed, and returning 1 tells Lua that exactly one result is on the stack.
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ForceSyncPos(IntPtr L) {
		// Two slots are expected: the receiver, and the flag read from slot 2.
		LuaScriptMgr.CheckArgsCount(L, 2);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		bool arg0 = LuaScriptMgr.GetBoolean(L, 2);
		obj.ForceSyncPos(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsForceSyncPos(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		bool o = obj.IsForceSyncPos();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ForceRunPos(IntPtr L) {
		// Three slots are expected, read in the same order as ForceRunPos's parameters: the
		// receiver, a bool in slot 2 and a Vector3 in slot 3.
		LuaScriptMgr.CheckArgsCount(L, 3);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		bool arg0 = LuaScriptMgr.GetBoolean(L, 2);
		Vector3 arg1 = LuaScriptMgr.GetVector3(L, 3);
		obj.ForceRunPos(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsForceRunPos(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		bool o = obj.IsForceRunPos();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsFreshPlayer(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		bool o = obj.IsFreshPlayer();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsDead(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		bool o = obj.IsDead();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Load(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 4);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		// The number is converted with an (int) cast, which truncates toward zero. For example,
		// 3.9 becomes 3 and -3.9 becomes -3, so scripts should pass whole numbers.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		// The enum comes through GetNetObject with its type, not through GetNumber, so slot 4 must
		// hold a value that lookup can convert to SERIES_TYPE.
		SERIES_TYPE arg2 = (SERIES_TYPE)LuaScriptMgr.GetNetObject(L, 4, typeof(SERIES_TYPE));
		bool o = obj.Load(arg0, arg1, arg2);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Init(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 5);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		// A double cast to uint gives a meaningful result only between 0 and 4294967295. Outside
		// that range C# leaves the unchecked result unspecified.
		uint arg0 = (uint)LuaScriptMgr.GetNumber(L, 2);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		int arg2 = (int)LuaScriptMgr.GetNumber(L, 4);
		// Slot 5 is the fifth of five: the receiver, three numbers, then the NpcKind enum.
		NpcKind arg3 = (NpcKind)LuaScriptMgr.GetNetObject(L, 5, typeof(NpcKind));
		bool o = obj.Init(arg0, arg1, arg2, arg3);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Deinit(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		obj.Deinit();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetPosition(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		Vector3 o = obj.GetPosition();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FaceTo(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		Vector3 arg0 = LuaScriptMgr.GetVector3(L, 2);
		obj.FaceTo(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FaceToImmediat(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		Vector3 arg0 = LuaScriptMgr.GetVector3(L, 2);
		obj.FaceToImmediat(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FaceBack(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		obj.FaceBack();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetPosition(IntPtr L) {
		// This method has overloads, so it checks the raw stack size instead of calling
		// CheckArgsCount. Two slots select the Vector3 overload; three select the two-uint
		// overload.
		int count = LuaDLL.lua_gettop(L);

		if (count == 2) {
			Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
			Vector3 arg0 = LuaScriptMgr.GetVector3(L, 2);
			obj.SetPosition(arg0);
			return 0;
		} else if (count == 3) {
			Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
			uint arg0 = (uint)LuaScriptMgr.GetNumber(L, 2);
			uint arg1 = (uint)LuaScriptMgr.GetNumber(L, 3);
			obj.SetPosition(arg0, arg1);
			return 0;
		}

		// Any other count falls through to here and raises a Lua error that names the method. For
		// example, obj:SetPosition() with no arguments leaves a top of 1.
		LuaDLL.luaL_error(L, "invalid arguments to method: Npc.SetPosition");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetNpcServerPos(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		Vector3 o = obj.GetNpcServerPos();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetDirection(IntPtr L) {
		int count = LuaDLL.lua_gettop(L);

		// Both overloads take two slots, so the type of slot 2 decides between them. CheckTypes
		// starts at slot 1 and checks for an Npc and then an int. The numeric branch is tested
		// first.
		if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(Npc), typeof(int))) {
			Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
			// CheckTypes has already confirmed slot 2, so it is read directly with lua_tonumber.
			// As in the other casts, the value is truncated toward zero.
			int arg0 = (int)LuaDLL.lua_tonumber(L, 2);
			obj.SetDirection(arg0);
			return 0;
		} else if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(Npc), typeof(LuaTable))) {
			Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
			Quaternion arg0 = LuaScriptMgr.GetQuaternion(L, 2);
			obj.SetDirection(arg0);
			return 0;
		}

		LuaDLL.luaL_error(L, "invalid arguments to method: Npc.SetDirection");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetDirection(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		Quaternion o = obj.GetDirection();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetFightMode(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.SetFightMode(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetFightModeType(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 3);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		// Slot 2 is converted through GetNetObject as a FightModeType. Slot 3 is the bool passed
		// to SetFightModeType along with it.
		FightModeType arg0 = (FightModeType)LuaScriptMgr.GetNetObject(L, 2, typeof(FightModeType));
		bool arg1 = LuaScriptMgr.GetBoolean(L, 3);
		obj.SetFightModeType(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int MoveTo(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		Vector3 arg0 = LuaScriptMgr.GetVector3(L, 2);
		obj.MoveTo(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RushTo(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		Vector3 arg0 = LuaScriptMgr.GetVector3(L, 2);
		obj.RushTo(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetRideMode(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		emRIDEMODE o = obj.GetRideMode();
		// The cast to Enum decides which Push overload receives the ride mode.
		LuaScriptMgr.Push(L, (Enum)o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetRideHorse(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		emRIDEMODE arg0 = (emRIDEMODE)LuaScriptMgr.GetNetObject(L, 2, typeof(emRIDEMODE));
		obj.SetRideHorse(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsRideHorse(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		bool o = obj.IsRideHorse();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetMultiRideData(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		// The ride data in slot 2 is fetched as NPC_MultiRideData. The bool SetMultiRideData
		// returns goes back to Lua as the single result.
		NPC_MultiRideData arg0 = (NPC_MultiRideData)LuaScriptMgr.GetNetObject(L, 2, typeof(NPC_MultiRideData));
		bool o = obj.SetMultiRideData(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetMutiRideData(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		NPC_MultiRideData o = obj.GetMutiRideData();
		// This result goes through PushValue, while the bool, vector and quaternion results
		// elsewhere in the file go through Push.
		LuaScriptMgr.PushValue(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ClearMutiRideData(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		obj.ClearMutiRideData();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetServerPos(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		Vector3 arg0 = LuaScriptMgr.GetVector3(L, 2);
		// Lua receives the Vector3 that SetServerPos returns, not the argument it was given.
		Vector3 o = obj.SetServerPos(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetServerDir(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		// The direction is read from slot 2 as a Quaternion, the same conversion the table branch
		// of SetDirection uses.
		Quaternion arg0 = LuaScriptMgr.GetQuaternion(L, 2);
		obj.SetServerDir(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AnimHurt(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		obj.AnimHurt();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DoSit(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		obj.DoSit();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DoStand(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		obj.DoStand();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetDoAnim(IntPtr L) {
		// Six slots are expected, read strictly by position: the receiver, a string, an int, a
		// bool, an int and a bool. Swapping two adjacent script arguments of different types
		// changes what SetDoAnim receives.
		LuaScriptMgr.CheckArgsCount(L, 6);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		bool arg2 = LuaScriptMgr.GetBoolean(L, 4);
		int arg3 = (int)LuaScriptMgr.GetNumber(L, 5);
		bool arg4 = LuaScriptMgr.GetBoolean(L, 6);
		obj.SetDoAnim(arg0, arg1, arg2, arg3, arg4);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DoAnim(IntPtr L) {
		// DoAnim's order differs from SetDoAnim's: here the bool comes first in slot 2 and the
		// string follows in slot 3.
		LuaScriptMgr.CheckArgsCount(L, 4);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		bool arg0 = LuaScriptMgr.GetBoolean(L, 2);
		string arg1 = LuaScriptMgr.GetLuaString(L, 3);
		bool arg2 = LuaScriptMgr.GetBoolean(L, 4);
		obj.DoAnim(arg0, arg1, arg2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int EndAnim(IntPtr L) {
		// EndAnim takes only the receiver and one flag and returns nothing to Lua.
		LuaScriptMgr.CheckArgsCount(L, 2);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		bool arg0 = LuaScriptMgr.GetBoolean(L, 2);
		obj.EndAnim(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnAnim(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		obj.OnAnim();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int JumpTarget(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		Vector3 arg0 = LuaScriptMgr.GetVector3(L, 2);
		obj.JumpTarget(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Jump(IntPtr L) {
		// Jump and JumpTarget have the same shape, a receiver plus one Vector3, so any difference
		// between them lies inside Npc.
		LuaScriptMgr.CheckArgsCount(L, 2);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		Vector3 arg0 = LuaScriptMgr.GetVector3(L, 2);
		obj.Jump(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DoJump(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		// The Do and On variants are bound as independent callbacks. This wrapper enforces no
		// order between DoJump and OnJump; a script may call either alone.
		obj.DoJump();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnJump(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		obj.OnJump();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DoRunAttack(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		// Like the other parameterless actions, this only checks that the receiver is the sole
		// argument and then forwards the call.
		obj.DoRunAttack();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DoMoveAndAttack(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		obj.DoMoveAndAttack();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnMoveAndAttack(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		obj.OnMoveAndAttack();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DoFlyUp(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		obj.DoFlyUp();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnFlyUp(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		obj.OnFlyUp();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DoFlyDown(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		obj.DoFlyDown();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnFlyDown(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		obj.OnFlyDown();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnRunAttack(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		obj.OnRunAttack();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DoRushAttack(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		obj.DoRushAttack();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnRushAttack(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		obj.OnRushAttack();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int NewDodge(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		Vector3 arg0 = LuaScriptMgr.GetVector3(L, 2);
		// NewDodge returns a bool, which is pushed back. DodgeTo, below, takes the same Vector3
		// but returns nothing to Lua.
		bool o = obj.NewDodge(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DodgeTo(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		Vector3 arg0 = LuaScriptMgr.GetVector3(L, 2);
		obj.DodgeTo(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DoDodge(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		obj.DoDodge();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnDodge(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		obj.OnDodge();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DoJumpBack(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		obj.DoJumpBack();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnJumpBack(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		obj.OnJumpBack();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DoMovePos(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		obj.DoMovePos();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnMovePos(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		obj.OnMovePos();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetMainPlayer(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		// SetMainPlayer takes no arguments besides the receiver. The flag IsMainPlayer reports is
		// read back through the separate callback below.
		obj.SetMainPlayer();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsMainPlayer(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		bool o = obj.IsMainPlayer();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetActiveSkill(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		FightSkill o = obj.GetActiveSkill();
		// The FightSkill result goes through PushObject, a different push path from the bools and
		// vectors elsewhere in the file.
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetActiveSkill(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		// The int from slot 2 is truncated like the other numeric arguments before SetActiveSkill
		// receives it. The bool it returns is pushed as the single result.
		bool o = obj.SetActiveSkill(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetActor(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		Actor o = obj.GetActor();
		// Casting the Actor to UnityEngine.Object selects the Push overload for Unity objects.
		LuaScriptMgr.Push(L, (UnityEngine.Object)o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FixedUpdate(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		// This runs Npc.FixedUpdate only when a script calls it. The wrapper adds nothing before
		// or after the call.
		obj.FixedUpdate();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Cost(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 4);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		// The attribute is an NPC_ATTRIB enum taken from slot 2.
		NPC_ATTRIB arg0 = (NPC_ATTRIB)LuaScriptMgr.GetNetObject(L, 2, typeof(NPC_ATTRIB));
		// The amount arrives as a Lua number before the cast to long. Whole values above 2^53
		// cannot all be represented, so 9007199254740993 arrives as 9007199254740992.
		long arg1 = (long)LuaScriptMgr.GetNumber(L, 3);
		bool arg2 = LuaScriptMgr.GetBoolean(L, 4);
		bool o = obj.Cost(arg0, arg1, arg2);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ShowServerPos(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		// The bool from slot 2 is passed straight to ShowServerPos. No value comes back to the
		// script.
		bool arg0 = LuaScriptMgr.GetBoolean(L, 2);
		obj.ShowServerPos(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetNpcRes(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		Npc obj = (Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc");
		// GetUnityObject with the GameObject type reads slot 2, and the cast requires the object
		// found there to be a GameObject.
		GameObject arg0 = (GameObject)LuaScriptMgr.GetUnityObject(L, 2, typeof(GameObject));
		obj.SetNpcRes(arg0);
		return 0;
	}
}
