/*
 * Exposes one Npc's methods and fields to Lua as C callbacks. Each callback takes the Lua state,
 * finds the Npc in stack slot 1, and then calls a method or reads or writes one field. It returns
 * how many values it pushed: 1 for a getter or a method with a result, 0 for setters and void
 * methods. Field accessors go through Self, which raises a Lua error naming the member when slot 1
 * holds no Npc. Method wrappers instead check the argument count and fetch self through
 * GetNetObjectSelf with the type name Npc.
 */
using System;
using LuaInterface;

/// <summary>
/// The rest of the Npc binding that NpcWrap.Register names: the constructor, GetClassType, the
/// plain methods and the field accessors not held by the other NpcWrap files. Accessors take the
/// Npc from slot 1; setters read the new value from slot 3.
/// </summary>
public partial class NpcWrap
{
	/// <summary>
	/// Shared lookup for every field accessor. The member string is used only to build the error
	/// text, so each accessor must pass its own name. Reading mapId from a table that is not a
	/// wrapped Npc gives "unknown member name mapId". Reading it from nil or any other non-table
	/// value gives "attempt to index mapId on a nil value".
	/// </summary>
	static Npc Self(IntPtr L, string member)
	{
		Npc self = (Npc)LuaScriptMgr.GetLuaObject(L, 1);
		if (self == null)
		{
			// Tables are told apart from other types only to choose the message; both branches end
			// in a Lua error.
			if (LuaDLL.lua_type(L, 1) == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name " + member);
			else
				LuaDLL.luaL_error(L, "attempt to index " + member + " on a nil value");
		}
		// luaL_error raises a Lua error and does not return normally, so this line is reached only
		// with a non-null Npc. That is why every accessor uses the result without a null check.
		return self;
	}

	/// <summary>
	/// Backs Npc.New. Only a call with no arguments builds a new Npc and pushes it as the single
	/// result. Npc.New(5), or any call with arguments, ends in the invalid arguments error.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateNpc(IntPtr L)
	{
		if (LuaDLL.lua_gettop(L) == 0)
		{
			LuaScriptMgr.PushObject(L, new Npc());
			return 1;
		}
		// This return is never reached after luaL_error; the C# compiler needs it.
		LuaDLL.luaL_error(L, "invalid arguments to method: Npc.New");
		return 0;
	}

	/// <summary>
	/// Pushes the classType value held by NpcWrap as one result and reads no arguments.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L) { LuaScriptMgr.Push(L, classType); return 1; }

	/// <summary>
	/// Method wrappers count self in the argument total. CheckArgsCount(L, 1) means self only, and
	/// a count of 3 in SetTargetScale means self plus two numbers. Void methods return 0, so Lua
	/// sees no result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Destroy(IntPtr L) { LuaScriptMgr.CheckArgsCount(L, 1); ((Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc")).Destroy(); return 0; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ClearAllData(IntPtr L) { LuaScriptMgr.CheckArgsCount(L, 1); ((Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc")).ClearAllData(); return 0; }
	/// <summary>
	/// SetTargetScale reads its two numbers from slots 2 and 3. Both are cast to int, so a
	/// fractional Lua number loses its fraction toward zero: 1.9 passes 1 and -1.9 passes -1.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetTargetScale(IntPtr L) { LuaScriptMgr.CheckArgsCount(L, 3); ((Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc")).SetTargetScale((int)LuaScriptMgr.GetNumber(L, 2), (int)LuaScriptMgr.GetNumber(L, 3)); return 0; }
	/// <summary>
	/// SetCurScale and SetMoveArea each take one number after self, cast to int the same way.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetCurScale(IntPtr L) { LuaScriptMgr.CheckArgsCount(L, 2); ((Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc")).SetCurScale((int)LuaScriptMgr.GetNumber(L, 2)); return 0; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetMoveArea(IntPtr L) { LuaScriptMgr.CheckArgsCount(L, 2); ((Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc")).SetMoveArea((int)LuaScriptMgr.GetNumber(L, 2)); return 0; }
	/// <summary>
	/// The skill argument comes from slot 2, and the result of IsCanSkill is pushed back as the one
	/// return value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsCanSkill(IntPtr L) { LuaScriptMgr.CheckArgsCount(L, 2); LuaScriptMgr.Push(L, ((Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc")).IsCanSkill((int)LuaScriptMgr.GetNumber(L, 2))); return 1; }
	/// <summary>
	/// CheckJump, CheckCanMove and NeedRandMove take nothing beyond self, and each pushes its
	/// answer as the single result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CheckJump(IntPtr L) { LuaScriptMgr.CheckArgsCount(L, 1); LuaScriptMgr.Push(L, ((Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc")).CheckJump()); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CheckCanMove(IntPtr L) { LuaScriptMgr.CheckArgsCount(L, 1); LuaScriptMgr.Push(L, ((Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc")).CheckCanMove()); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int NeedRandMove(IntPtr L) { LuaScriptMgr.CheckArgsCount(L, 1); LuaScriptMgr.Push(L, ((Npc)LuaScriptMgr.GetNetObjectSelf(L, 1, "Npc")).NeedRandMove()); return 1; }

	/// <summary>
	/// Every getter pushes exactly one value, the field as it is at call time, and returns 1 so Lua
	/// receives it as the expression's value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mMeshInfo(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "mMeshInfo").mMeshInfo); return 1; }
	/// <summary>
	/// The object from slot 3 is cast to the dictionary type. An object of any other runtime type
	/// makes that cast throw InvalidCastException rather than raise a Lua error.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mMeshInfo(IntPtr L) { Self(L, "mMeshInfo").mMeshInfo = (System.Collections.Generic.Dictionary<ePlayerActorEquipPart, string>)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Collections.Generic.Dictionary<ePlayerActorEquipPart, string>)); return 0; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_commond(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "commond").commond); return 1; }
	/// <summary>
	/// Setters for fields with their own types pass the target type to GetNetObject and cast the
	/// result, so the value given from Lua must already be of that type for the cast to succeed.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_commond(IntPtr L) { Self(L, "commond").commond = (NPC_COMMAND)LuaScriptMgr.GetNetObject(L, 3, typeof(NPC_COMMAND)); return 0; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_series(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "series").series); return 1; }
	/// <summary>
	/// series is set through that same typed GetNetObject path, not through a numeric cast.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_series(IntPtr L) { Self(L, "series").series = (SERIES_TYPE)LuaScriptMgr.GetNetObject(L, 3, typeof(SERIES_TYPE)); return 0; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mapId(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "mapId").mapId); return 1; }
	/// <summary>
	/// mapId is an int field, so the Lua number is cast to int and 3.7 stores 3; pkFlag and teamId
	/// below follow the same rule.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mapId(IntPtr L) { Self(L, "mapId").mapId = (int)LuaScriptMgr.GetNumber(L, 3); return 0; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_pkFlag(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "pkFlag").pkFlag); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_pkFlag(IntPtr L) { Self(L, "pkFlag").pkFlag = (int)LuaScriptMgr.GetNumber(L, 3); return 0; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_fightModeType(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "fightModeType").fightModeType); return 1; }
	/// <summary>
	/// fightModeType goes through the typed object path, unlike the plain int pkFlag just above it.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_fightModeType(IntPtr L) { Self(L, "fightModeType").fightModeType = (FightModeType)LuaScriptMgr.GetNetObject(L, 3, typeof(FightModeType)); return 0; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_rideModeBak(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "rideModeBak").rideModeBak); return 1; }
	/// <summary>
	/// rideModeBak is set like the other typed fields: slot 3 is read as an emRIDEMODE object and
	/// cast.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_rideModeBak(IntPtr L) { Self(L, "rideModeBak").rideModeBak = (emRIDEMODE)LuaScriptMgr.GetNetObject(L, 3, typeof(emRIDEMODE)); return 0; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_bRideMagic(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "bRideMagic").bRideMagic); return 1; }
	/// <summary>
	/// Boolean fields such as bRideMagic are written from GetBoolean on slot 3.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_bRideMagic(IntPtr L) { Self(L, "bRideMagic").bRideMagic = LuaScriptMgr.GetBoolean(L, 3); return 0; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_teamId(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "teamId").teamId); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_teamId(IntPtr L) { Self(L, "teamId").teamId = (int)LuaScriptMgr.GetNumber(L, 3); return 0; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mTransmit(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "mTransmit").mTransmit); return 1; }
	/// <summary>
	/// mTransmit takes a SkillDataTransmit object from slot 3 through the typed path.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mTransmit(IntPtr L) { Self(L, "mTransmit").mTransmit = (SkillDataTransmit)LuaScriptMgr.GetNetObject(L, 3, typeof(SkillDataTransmit)); return 0; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_lifeMax(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "lifeMax").lifeMax); return 1; }
	/// <summary>
	/// lifeMax is a long field, so the number is cast to long. Writing it leaves currentLifeMax,
	/// which has its own pair below, unchanged.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_lifeMax(IntPtr L) { Self(L, "lifeMax").lifeMax = (long)LuaScriptMgr.GetNumber(L, 3); return 0; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_lifeMaxAddP(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "lifeMaxAddP").lifeMaxAddP); return 1; }
	/// <summary>
	/// lifeMaxAddP is written as an int, with the fraction dropped toward zero.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_lifeMaxAddP(IntPtr L) { Self(L, "lifeMaxAddP").lifeMaxAddP = (int)LuaScriptMgr.GetNumber(L, 3); return 0; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_currentLifeMax(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "currentLifeMax").currentLifeMax); return 1; }
	/// <summary>
	/// currentLifeMax is written directly, and nothing in this setter compares it with lifeMax or
	/// currentLife.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_currentLifeMax(IntPtr L) { Self(L, "currentLifeMax").currentLifeMax = (long)LuaScriptMgr.GetNumber(L, 3); return 0; }
	/// <summary>
	/// From lifeReplenish through currentMaxRunSpeed, the regeneration, mana, stamina and run-speed
	/// values have only getters here. These callbacks read the Npc and never change it.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_lifeReplenish(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "lifeReplenish").lifeReplenish); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_currentLifeReplenish(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "currentLifeReplenish").currentLifeReplenish); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_currentLifeReplenishPercent(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "currentLifeReplenishPercent").currentLifeReplenishPercent); return 1; }
	/// <summary>
	/// Mana has base, percent-add, current-maximum and current values, each with its own getter;
	/// none are combined here.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_manaMax(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "manaMax").manaMax); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_manaMaxAddP(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "manaMaxAddP").manaMaxAddP); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_currentManaMax(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "currentManaMax").currentManaMax); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_currentMana(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "currentMana").currentMana); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_manaReplenish(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "manaReplenish").manaReplenish); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_currentManaReplenish(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "currentManaReplenish").currentManaReplenish); return 1; }
	/// <summary>
	/// The stamina getters follow the same pattern as mana: separate base, percent,
	/// current-maximum, current and replenish values.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_staminaMax(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "staminaMax").staminaMax); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_staminaMaxAddP(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "staminaMaxAddP").staminaMaxAddP); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_currentStaminaMax(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "currentStaminaMax").currentStaminaMax); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_currentStamina(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "currentStamina").currentStamina); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_staminaReplenish(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "staminaReplenish").staminaReplenish); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_currentStaminaReplenish(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "currentStaminaReplenish").currentStaminaReplenish); return 1; }
	/// <summary>
	/// Run speed is exposed as its base, additions, current and current-maximum values, each read
	/// separately.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_runSpeed(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "runSpeed").runSpeed); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_runSpeedBaseAddtion(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "runSpeedBaseAddtion").runSpeedBaseAddtion); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_runSpeedAddP(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "runSpeedAddP").runSpeedAddP); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_runSpeedAddV(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "runSpeedAddV").runSpeedAddV); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_currentRunSpeed(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "currentRunSpeed").currentRunSpeed); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_currentMaxRunSpeed(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "currentMaxRunSpeed").currentMaxRunSpeed); return 1; }
	/// <summary>
	/// From PKValue through weaponBaseDamageTrim, combat values, the forbid flags and enableFly are
	/// read-only callbacks that push the current field value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_PKValue(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "PKValue").PKValue); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_currentLifeStolen(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "currentLifeStolen").currentLifeStolen); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_physicsDamage(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "physicsDamage").physicsDamage); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_physicsMagic(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "physicsMagic").physicsMagic); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_magicDamage(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "magicDamage").magicDamage); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_magicPhysicsDamage(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "magicPhysicsDamage").magicPhysicsDamage); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ownerId(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "ownerId").ownerId); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isProcessAI(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "isProcessAI").isProcessAI); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_totalFrame(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "totalFrame").totalFrame); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_reachFrameHitScale(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "reachFrameHitScale").reachFrameHitScale); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_reachFrameIdleScale(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "reachFrameIdleScale").reachFrameIdleScale); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_FrameHit(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "FrameHit").FrameHit); return 1; }
	/// <summary>
	/// syncSignal and the destination positions, both ground and fly, are read-only here.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_syncSignal(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "syncSignal").syncSignal); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_destPosX(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "destPosX").destPosX); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_destPosY(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "destPosY").destPosY); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_destFlyPosX(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "destFlyPosX").destFlyPosX); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_destFlyPosY(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "destFlyPosY").destFlyPosY); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_curParam(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "curParam").curParam); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_fightMode(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "fightMode").fightMode); return 1; }
	/// <summary>
	/// The animation fields doAnimFrame, doAnimName, isBreakAnim and doAnimTrigger are only read
	/// from Lua.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_doAnimFrame(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "doAnimFrame").doAnimFrame); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_doAnimName(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "doAnimName").doAnimName); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isBreakAnim(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "isBreakAnim").isBreakAnim); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_doAnimTrigger(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "doAnimTrigger").doAnimTrigger); return 1; }
	/// <summary>
	/// The state and damage collections are each pushed as one value per call, whatever their type,
	/// like any other field.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_dicStateGraphics(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "dicStateGraphics").dicStateGraphics); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_dicStates(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "dicStates").dicStates); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_arrStates(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "arrStates").arrStates); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_arrDamages(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "arrDamages").arrDamages); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ignoreResist(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "ignoreResist").ignoreResist); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_amplifyDamage(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "amplifyDamage").amplifyDamage); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_addedWithEnemy(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "addedWithEnemy").addedWithEnemy); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_deadlyStrike(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "deadlyStrike").deadlyStrike); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_attackSpeed(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "attackSpeed").attackSpeed); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_currentAttackSpeed(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "currentAttackSpeed").currentAttackSpeed); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_attackRating(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "attackRating").attackRating); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_attackRatingAddP(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "attackRatingAddP").attackRatingAddP); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_currentAttackRating(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "currentAttackRating").currentAttackRating); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_defend(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "defend").defend); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_defendAddP(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "defendAddP").defendAddP); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_currentDefend(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "currentDefend").currentDefend); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_currentIgnoreDefense(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "currentIgnoreDefense").currentIgnoreDefense); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_currentIgnoreDefensePercent(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "currentIgnoreDefensePercent").currentIgnoreDefensePercent); return 1; }
	/// <summary>
	/// The forbit flags for move, skill, use, jump and ride each have a separate getter and no
	/// setter here.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_forbitMove(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "forbitMove").forbitMove); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_forbitSkill(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "forbitSkill").forbitSkill); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_forbitUse(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "forbitUse").forbitUse); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_forbitJump(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "forbitJump").forbitJump); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_forbitRide(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "forbitRide").forbitRide); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_enableFly(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "enableFly").enableFly); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_currentAddPhysicsDamage(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "currentAddPhysicsDamage").currentAddPhysicsDamage); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_addPhysicsDamage(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "addPhysicsDamage").addPhysicsDamage); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_weaponBaseDamageTrim(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "weaponBaseDamageTrim").weaponBaseDamageTrim); return 1; }
	/// <summary>
	/// fightState, curFightState and fightStateTimer are three separate fields, each read on its
	/// own.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_fightState(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "fightState").fightState); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_curFightState(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "curFightState").curFightState); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_fightStateTimer(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "fightStateTimer").fightStateTimer); return 1; }
	/// <summary>
	/// honorLevel can only be read here.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_honorLevel(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "honorLevel").honorLevel); return 1; }
	/// <summary>
	/// skillParam1 and skillParam2 are read-only, unlike the string field skillParam, which has a
	/// setter further down.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_skillParam1(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "skillParam1").skillParam1); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_skillParam2(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "skillParam2").skillParam2); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_tempStateSkillId(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "tempStateSkillId").tempStateSkillId); return 1; }
	/// <summary>
	/// currentMeleeTime can only be read. currentMeleeSkill has an int setter, so Lua can change
	/// the skill without touching the time.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_currentMeleeTime(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "currentMeleeTime").currentMeleeTime); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_currentMeleeSkill(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "currentMeleeSkill").currentMeleeSkill); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_currentMeleeSkill(IntPtr L) { Self(L, "currentMeleeSkill").currentMeleeSkill = (int)LuaScriptMgr.GetNumber(L, 3); return 0; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_hudTitleData(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "hudTitleData").hudTitleData); return 1; }
	/// <summary>
	/// hudTitleData is cast to the nested type TitleSetting.TitleLevelAttr, so the object passed
	/// from Lua must be of that type.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_hudTitleData(IntPtr L) { Self(L, "hudTitleData").hudTitleData = (TitleSetting.TitleLevelAttr)LuaScriptMgr.GetNetObject(L, 3, typeof(TitleSetting.TitleLevelAttr)); return 0; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_needSyncFlyMode(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "needSyncFlyMode").needSyncFlyMode); return 1; }
	/// <summary>
	/// needSyncFlyMode and playerInFlyState are separate booleans, and each setter writes only its
	/// own field.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_needSyncFlyMode(IntPtr L) { Self(L, "needSyncFlyMode").needSyncFlyMode = LuaScriptMgr.GetBoolean(L, 3); return 0; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_playerInFlyState(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "playerInFlyState").playerInFlyState); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_playerInFlyState(IntPtr L) { Self(L, "playerInFlyState").playerInFlyState = LuaScriptMgr.GetBoolean(L, 3); return 0; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_nChangeSelf(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "nChangeSelf").nChangeSelf); return 1; }
	/// <summary>
	/// nChangeSelf is written as an int from the Lua number.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_nChangeSelf(IntPtr L) { Self(L, "nChangeSelf").nChangeSelf = (int)LuaScriptMgr.GetNumber(L, 3); return 0; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isInDomainChangeState(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "isInDomainChangeState").isInDomainChangeState); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_isInDomainChangeState(IntPtr L) { Self(L, "isInDomainChangeState").isInDomainChangeState = LuaScriptMgr.GetBoolean(L, 3); return 0; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mOldFaceRotation(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "mOldFaceRotation").mOldFaceRotation); return 1; }
	/// <summary>
	/// The rotation is read with GetQuaternion instead of GetNetObject, so slot 3 goes through the
	/// library's Quaternion conversion.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mOldFaceRotation(IntPtr L) { Self(L, "mOldFaceRotation").mOldFaceRotation = LuaScriptMgr.GetQuaternion(L, 3); return 0; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_jumpStep(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "jumpStep").jumpStep); return 1; }
	/// <summary>
	/// jumpStep is cast to int, while jumpElapsed below is a float.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_jumpStep(IntPtr L) { Self(L, "jumpStep").jumpStep = (int)LuaScriptMgr.GetNumber(L, 3); return 0; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_jumpElapsed(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "jumpElapsed").jumpElapsed); return 1; }
	/// <summary>
	/// jumpElapsed is narrowed to float rather than truncated to int, so 0.25 stays 0.25.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_jumpElapsed(IntPtr L) { Self(L, "jumpElapsed").jumpElapsed = (float)LuaScriptMgr.GetNumber(L, 3); return 0; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_lastJumpPos(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "lastJumpPos").lastJumpPos); return 1; }
	/// <summary>
	/// lastJumpPos is read from slot 3 with GetVector3.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_lastJumpPos(IntPtr L) { Self(L, "lastJumpPos").lastJumpPos = LuaScriptMgr.GetVector3(L, 3); return 0; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_showServerPos(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "showServerPos").showServerPos); return 1; }
	/// <summary>
	/// showServerPos is a boolean setter like the others.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_showServerPos(IntPtr L) { Self(L, "showServerPos").showServerPos = LuaScriptMgr.GetBoolean(L, 3); return 0; }
	/// <summary>
	/// id, idString and tempID are read-only here, and so are factionId, npcGold and npcFeature
	/// that follow.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_id(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "id").id); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_idString(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "idString").idString); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_tempID(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "tempID").tempID); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_factionId(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "factionId").factionId); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_npcGold(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "npcGold").npcGold); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_npcFeature(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "npcFeature").npcFeature); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_doing(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "doing").doing); return 1; }
	/// <summary>
	/// doing takes an NPC_DOING object from slot 3 through the typed path.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_doing(IntPtr L) { Self(L, "doing").doing = (NPC_DOING)LuaScriptMgr.GetNetObject(L, 3, typeof(NPC_DOING)); return 0; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isClientOnly(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "isClientOnly").isClientOnly); return 1; }
	/// <summary>
	/// isClientOnly is written from GetBoolean.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_isClientOnly(IntPtr L) { Self(L, "isClientOnly").isClientOnly = LuaScriptMgr.GetBoolean(L, 3); return 0; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_kind(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "kind").kind); return 1; }
	/// <summary>
	/// kind takes an NpcKind object through the typed path.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_kind(IntPtr L) { Self(L, "kind").kind = (NpcKind)LuaScriptMgr.GetNetObject(L, 3, typeof(NpcKind)); return 0; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_currentCamp(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "currentCamp").currentCamp); return 1; }
	/// <summary>
	/// currentCamp and camp are separate int fields with separate setters. Writing one leaves the
	/// other as it was, and curAllianceCamp further down can only be read.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_currentCamp(IntPtr L) { Self(L, "currentCamp").currentCamp = (int)LuaScriptMgr.GetNumber(L, 3); return 0; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_camp(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "camp").camp); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_camp(IntPtr L) { Self(L, "camp").camp = (int)LuaScriptMgr.GetNumber(L, 3); return 0; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_nPetId(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "nPetId").nPetId); return 1; }
	/// <summary>
	/// nPetId is written as an int.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_nPetId(IntPtr L) { Self(L, "nPetId").nPetId = (int)LuaScriptMgr.GetNumber(L, 3); return 0; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_curAllianceCamp(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "curAllianceCamp").curAllianceCamp); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_sex(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "sex").sex); return 1; }
	/// <summary>
	/// sex is written as an int from the Lua number.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_sex(IntPtr L) { Self(L, "sex").sex = (int)LuaScriptMgr.GetNumber(L, 3); return 0; }
	/// <summary>
	/// nSeries and nCamp are members distinct from series and camp above, and here they have
	/// getters only.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_nSeries(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "nSeries").nSeries); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_nCamp(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "nCamp").nCamp); return 1; }
	/// <summary>
	/// IsBoss, IsHideName and IsHideBlood are read-only flags.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_IsBoss(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "IsBoss").IsBoss); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_IsHideName(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "IsHideName").IsHideName); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_IsHideBlood(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "IsHideBlood").IsHideBlood); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_name(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "name").name); return 1; }
	/// <summary>
	/// Text fields such as name and title are written from GetString on slot 3.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_name(IntPtr L) { Self(L, "name").name = LuaScriptMgr.GetString(L, 3); return 0; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_title(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "title").title); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_title(IntPtr L) { Self(L, "title").title = LuaScriptMgr.GetString(L, 3); return 0; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_changeTypeBackup(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "changeTypeBackup").changeTypeBackup); return 1; }
	/// <summary>
	/// changeTypeBackup takes an NpcTemplate object through the typed path.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_changeTypeBackup(IntPtr L) { Self(L, "changeTypeBackup").changeTypeBackup = (NpcTemplate)LuaScriptMgr.GetNetObject(L, 3, typeof(NpcTemplate)); return 0; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_changeNpcNeedInit(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "changeNpcNeedInit").changeNpcNeedInit); return 1; }
	/// <summary>
	/// changeNpcNeedInit is a boolean and changeFeatureCount an int, each with its own setter.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_changeNpcNeedInit(IntPtr L) { Self(L, "changeNpcNeedInit").changeNpcNeedInit = LuaScriptMgr.GetBoolean(L, 3); return 0; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_changeFeatureCount(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "changeFeatureCount").changeFeatureCount); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_changeFeatureCount(IntPtr L) { Self(L, "changeFeatureCount").changeFeatureCount = (int)LuaScriptMgr.GetNumber(L, 3); return 0; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_resName(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "resName").resName); return 1; }
	/// <summary>
	/// resName is written as a string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_resName(IntPtr L) { Self(L, "resName").resName = LuaScriptMgr.GetString(L, 3); return 0; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_skillParam(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "skillParam").skillParam); return 1; }
	/// <summary>
	/// skillParam is a string field, separate from the skillParam1 and skillParam2 values read
	/// earlier.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_skillParam(IntPtr L) { Self(L, "skillParam").skillParam = LuaScriptMgr.GetString(L, 3); return 0; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_job(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "job").job); return 1; }
	/// <summary>
	/// job takes a Job object through the typed path.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_job(IntPtr L) { Self(L, "job").job = (Job)LuaScriptMgr.GetNetObject(L, 3, typeof(Job)); return 0; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_activeSkillId(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "activeSkillId").activeSkillId); return 1; }
	/// <summary>
	/// activeSkillId and activeAuraId are separate int fields.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_activeSkillId(IntPtr L) { Self(L, "activeSkillId").activeSkillId = (int)LuaScriptMgr.GetNumber(L, 3); return 0; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_activeAuraId(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "activeAuraId").activeAuraId); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_activeAuraId(IntPtr L) { Self(L, "activeAuraId").activeAuraId = (int)LuaScriptMgr.GetNumber(L, 3); return 0; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_level(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "level").level); return 1; }
	/// <summary>
	/// level is cast to int, so 12.5 stores 12.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_level(IntPtr L) { Self(L, "level").level = (int)LuaScriptMgr.GetNumber(L, 3); return 0; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_teamState(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "teamState").teamState); return 1; }
	/// <summary>
	/// teamState takes an enumPLAYER_TEAM_STATE object through the typed path.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_teamState(IntPtr L) { Self(L, "teamState").teamState = (enumPLAYER_TEAM_STATE)LuaScriptMgr.GetNetObject(L, 3, typeof(enumPLAYER_TEAM_STATE)); return 0; }
	/// <summary>
	/// skillList can only be read here.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_skillList(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "skillList").skillList); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_currentLife(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "currentLife").currentLife); return 1; }
	/// <summary>
	/// currentLife is cast to long and written on its own. Nothing here keeps it at or below
	/// currentLifeMax.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_currentLife(IntPtr L) { Self(L, "currentLife").currentLife = (long)LuaScriptMgr.GetNumber(L, 3); return 0; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_probidSkill(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "probidSkill").probidSkill); return 1; }
	/// <summary>
	/// probidSkill is a boolean written from GetBoolean.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_probidSkill(IntPtr L) { Self(L, "probidSkill").probidSkill = LuaScriptMgr.GetBoolean(L, 3); return 0; }
	/// <summary>
	/// templateData can only be read here.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_templateData(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "templateData").templateData); return 1; }
	/// <summary>
	/// MpsX, MpsY and MpsZ are read-only position values.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_MpsX(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "MpsX").MpsX); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_MpsY(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "MpsY").MpsY); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_MpsZ(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "MpsZ").MpsZ); return 1; }
	/// <summary>
	/// isFlyMode and isFlying are separate read-only flags.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isFlyMode(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "isFlyMode").isFlyMode); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isFlying(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "isFlying").isFlying); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_nMoveArea(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "nMoveArea").nMoveArea); return 1; }
	/// <summary>
	/// IsInit, DisplayPos and ActorObjState are read-only.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_IsInit(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "IsInit").IsInit); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_DisplayPos(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "DisplayPos").DisplayPos); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ActorObjState(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "ActorObjState").ActorObjState); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_FamilyId(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "FamilyId").FamilyId); return 1; }
	/// <summary>
	/// FamilyId is a uint field, so the Lua number is cast to uint and 12.8 stores 12; TongId below
	/// works the same way.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_FamilyId(IntPtr L) { Self(L, "FamilyId").FamilyId = (uint)LuaScriptMgr.GetNumber(L, 3); return 0; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_TongId(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "TongId").TongId); return 1; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_TongId(IntPtr L) { Self(L, "TongId").TongId = (uint)LuaScriptMgr.GetNumber(L, 3); return 0; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_FamilyName(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "FamilyName").FamilyName); return 1; }
	/// <summary>
	/// FamilyName is written from GetString.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_FamilyName(IntPtr L) { Self(L, "FamilyName").FamilyName = LuaScriptMgr.GetString(L, 3); return 0; }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_KinTongCall(IntPtr L) { LuaScriptMgr.Push(L, Self(L, "KinTongCall").KinTongCall); return 1; }
	/// <summary>
	/// KinTongCall is written from GetString, like the other text fields.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_KinTongCall(IntPtr L) { Self(L, "KinTongCall").KinTongCall = LuaScriptMgr.GetString(L, 3); return 0; }
}
