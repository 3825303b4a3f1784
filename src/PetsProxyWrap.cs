/*
 * Exposes the static pet handlers of PetsProxy to Lua scripts under the global name PetsProxy.
 * Register pairs each Lua-visible name with a small C# callback. Each callback checks how many
 * arguments it got, reads them from the Lua stack, converts them, and forwards them to the static
 * PetsProxy method of the same name. Most callbacks pass server data through as untyped objects
 * and return nothing to Lua. The build* callbacks turn a Lua table into a C# object and hand it
 * back to the script. Register has to run on a Lua state before any script can call these names.
 */
using System;
using UnityEngine;
using LuaInterface;

public class PetsProxyWrap
{
	/// <summary>
	/// Builds the name-to-callback table and the field table, then installs them as one library for
	/// the given Lua state. The library is built only from the two arrays below, so a name left out
	/// of regs cannot be reached from Lua, even if a wrapper method exists for it.
	/// </summary>
	public static void Register(IntPtr L)
	{
	    // Lua names match the C# wrapper names, except "New", which maps to _CreatePetsProxy.
	    // Exposing another PetsProxy method takes both a wrapper below and an entry here. A
	    // misspelled string here fails only when a script calls it.
	    LuaMethod[] regs = new LuaMethod[]
	    {
			new LuaMethod("s2cGetAllInfo", s2cGetAllInfo),
			new LuaMethod("ShowLotteryPets", ShowLotteryPets),
			new LuaMethod("s2cGetOtherAllInfo", s2cGetOtherAllInfo),
			new LuaMethod("SetPetLifeChange", SetPetLifeChange),
			new LuaMethod("buildPet", buildPet),
			new LuaMethod("buildSophisticationInfo", buildSophisticationInfo),
			new LuaMethod("buildLearnSkillInfo", buildLearnSkillInfo),
			new LuaMethod("s2cGetPet", s2cGetPet),
			new LuaMethod("s2cGetBattleQueue", s2cGetBattleQueue),
			new LuaMethod("s2cPutPetInBattleQueue", s2cPutPetInBattleQueue),
			new LuaMethod("s2cRemovePetFromBattleQueue", s2cRemovePetFromBattleQueue),
			new LuaMethod("s2cIsAutoSummon", s2cIsAutoSummon),
			new LuaMethod("s2cSetAutoSummon", s2cSetAutoSummon),
			new LuaMethod("s2cChangeAIMode", s2cChangeAIMode),
			new LuaMethod("s2cGetAIMode", s2cGetAIMode),
			new LuaMethod("s2cSummon", s2cSummon),
			new LuaMethod("s2cRecall", s2cRecall),
			new LuaMethod("s2cAddExperience", s2cAddExperience),
			new LuaMethod("s2cSetPotency", s2cSetPotency),
			new LuaMethod("s2cResetPotency", s2cResetPotency),
			new LuaMethod("s2cGetSophisticationInfo", s2cGetSophisticationInfo),
			new LuaMethod("s2cSophistication", s2cSophistication),
			new LuaMethod("s2cSaveSophistication", s2cSaveSophistication),
			new LuaMethod("s2cGetSkillLearnInfo", s2cGetSkillLearnInfo),
			new LuaMethod("s2cLockLearnSkill", s2cLockLearnSkill),
			new LuaMethod("s2cUnlockLearnSkill", s2cUnlockLearnSkill),
			new LuaMethod("s2cLearnSkill", s2cLearnSkill),
			new LuaMethod("s2cUseItem", s2cUseItem),
			new LuaMethod("s2cDead", s2cDead),
			new LuaMethod("s2cDeletePet", s2cDeletePet),
			new LuaMethod("RequestChatPetTipsData", RequestChatPetTipsData),
			new LuaMethod("ChatPetTipsDataResponse", ChatPetTipsDataResponse),
			new LuaMethod("PetWeaponUpgradeS2c", PetWeaponUpgradeS2c),
			new LuaMethod("ActivateFlag_C2", ActivateFlag_C2),
			new LuaMethod("DeactivateFlag_C2", DeactivateFlag_C2),
			new LuaMethod("UpgradeFlag_C2", UpgradeFlag_C2),
			new LuaMethod("CompoundFlag_C2", CompoundFlag_C2),
			new LuaMethod("New", _CreatePetsProxy),
			new LuaMethod("GetClassType", GetClassType),
	    };

	    // Left empty, so scripts can reach no fields or properties through this library, only the
	    // methods in regs.
	    LuaField[] fields = new LuaField[]
	    {
	    };

        // The last argument registers System.Object as the base type of the PetsProxy library.
        LuaScriptMgr.RegisterLib(L, "PetsProxy", typeof(PetsProxy), regs, fields, typeof(System.Object));
	}

    /// <summary>
    /// Native Lua calls these static methods through a function pointer, and the attribute lets
    /// Unity's ahead-of-time builds produce a callable entry for them.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreatePetsProxy(IntPtr L)
	{
		// lua_gettop returns how many values are on the stack, which on entry is the number of
		// arguments the script passed.
		int count = LuaDLL.lua_gettop(L);

		// Only the no-argument form is accepted. PetsProxy.New() builds an instance, while
		// PetsProxy.New(5) gives count 1 and goes to the error branch.
		if (count == 0)
		{
			PetsProxy obj = new PetsProxy();
			LuaScriptMgr.PushObject(L, obj);
			// The return value tells Lua how many results were pushed. Here that is one, the new
			// object.
			return 1;
		}
		else
		{
			// In Lua, luaL_error raises a script error carrying this message rather than returning
			// normally. The return 0 after it only satisfies the C# signature.
			LuaDLL.luaL_error(L, "invalid arguments to method: PetsProxy.New");
			return 0;
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int GetClassType(IntPtr L)
    {
		// Pushes the cached Type object, so a script can get the C# type of PetsProxy.
		LuaScriptMgr.Push(L, classType);
		return 1;
    }
    /// <summary>
    /// Being a static field initializer, it is set before any static member of the wrapper is used,
    /// so its position below GetClassType makes no difference.
    /// </summary>
    static Type classType = typeof(PetsProxy);



    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int s2cGetAllInfo(IntPtr L)
    {
        // Checks for exactly one argument. Every function here is registered as a static library
        // member, so scripts must use dot syntax. A colon call such as PetsProxy:s2cGetAllInfo(x)
        // passes the library table first, making the count 2 and failing this check.
        LuaScriptMgr.CheckArgsCount(L, 1);
        // GetVarObject takes whatever Lua value is at index 1 (table, userdata, number or string)
        // as a plain object, so PetsProxy decides how to read it.
        object pbObj = LuaScriptMgr.GetVarObject(L, 1);
        
        PetsProxy.s2cGetAllInfo(pbObj);
        return 0;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int ShowLotteryPets(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        object pbObj = LuaScriptMgr.GetVarObject(L, 1);
        // Lua numbers are truncated by the int cast, so a lottery argument of 3.9 arrives as 3 and
        // -1.5 as -1. The object at index 1 and the number at index 2 must come in this order.
        int luaInt = (int)LuaScriptMgr.GetNumber(L, 2);
        
        PetsProxy.ShowLotteryPets(pbObj, luaInt);
        return 0;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int s2cGetOtherAllInfo(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        object pbObj = LuaScriptMgr.GetVarObject(L, 1);
        
        PetsProxy.s2cGetOtherAllInfo(pbObj);
        return 0;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int SetPetLifeChange(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        // Both arguments are read as ints in call order, so swapping them in the script swaps
        // their meaning in SetPetLifeChange.
        int luaInt = (int)LuaScriptMgr.GetNumber(L, 1);
        int luaInt2 = (int)LuaScriptMgr.GetNumber(L, 2);
        
        PetsProxy.SetPetLifeChange(luaInt, luaInt2);
        return 0;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int buildPet(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        // The single argument is read as a Lua table and passed on unchanged. buildPet decides how
        // its keys become a PetItem.
        LuaTable luaTable = LuaScriptMgr.GetLuaTable(L, 1);
        
        PetItem obj = PetsProxy.buildPet(luaTable);
        // Pushing the built object and returning 1 is what makes it the Lua call's return value.
        // With 0 the script would get nothing.
        LuaScriptMgr.PushObject(L, obj);
        return 1;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int buildSophisticationInfo(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        LuaTable luaTable = LuaScriptMgr.GetLuaTable(L, 1);
        
        // Same pattern as buildPet. The table becomes a PlayerPets.PetSophisticationInfo that the
        // script gets back as its return value.
        PlayerPets.PetSophisticationInfo obj = PetsProxy.buildSophisticationInfo(luaTable);
        LuaScriptMgr.PushObject(L, obj);
        return 1;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int buildLearnSkillInfo(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        LuaTable luaTable = LuaScriptMgr.GetLuaTable(L, 1);
        
        // Same table-in, object-out pattern, producing a PlayerPets.PetLearnSkillInfo.
        PlayerPets.PetLearnSkillInfo obj = PetsProxy.buildLearnSkillInfo(luaTable);
        LuaScriptMgr.PushObject(L, obj);
        return 1;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int s2cGetPet(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        object pbObj = LuaScriptMgr.GetVarObject(L, 1);
        
        PetsProxy.s2cGetPet(pbObj);
        return 0;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int s2cGetBattleQueue(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        object pbObj = LuaScriptMgr.GetVarObject(L, 1);
        // The two arguments go through untyped, in stack order. Index 1 becomes the first
        // parameter and index 2 the second.
        object pbObj2 = LuaScriptMgr.GetVarObject(L, 2);
        
        PetsProxy.s2cGetBattleQueue(pbObj, pbObj2);
        return 0;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int s2cPutPetInBattleQueue(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 3);
        int luaInt = (int)LuaScriptMgr.GetNumber(L, 1);
        int luaInt2 = (int)LuaScriptMgr.GetNumber(L, 2);
        // All three arguments are truncated to int, in order, before
        // PetsProxy.s2cPutPetInBattleQueue runs.
        int luaInt3 = (int)LuaScriptMgr.GetNumber(L, 3);
        
        PetsProxy.s2cPutPetInBattleQueue(luaInt, luaInt2, luaInt3);
        return 0;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int s2cRemovePetFromBattleQueue(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        int luaInt = (int)LuaScriptMgr.GetNumber(L, 1);
        int luaInt2 = (int)LuaScriptMgr.GetNumber(L, 2);
        
        PetsProxy.s2cRemovePetFromBattleQueue(luaInt, luaInt2);
        return 0;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int s2cIsAutoSummon(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        object pbObj = LuaScriptMgr.GetVarObject(L, 1);
        
        PetsProxy.s2cIsAutoSummon(pbObj);
        return 0;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int s2cSetAutoSummon(IntPtr L)
    {
        // Takes no arguments. Passing any value fails the check and s2cSetAutoSummon does not run.
        LuaScriptMgr.CheckArgsCount(L, 0);
        
        PetsProxy.s2cSetAutoSummon();
        return 0;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int s2cChangeAIMode(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        int luaInt = (int)LuaScriptMgr.GetNumber(L, 1);
        
        PetsProxy.s2cChangeAIMode(luaInt);
        return 0;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int s2cGetAIMode(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        // One int goes in and the callback returns 0, so the Lua call has no return value despite
        // its name.
        int luaInt = (int)LuaScriptMgr.GetNumber(L, 1);
        
        PetsProxy.s2cGetAIMode(luaInt);
        return 0;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int s2cSummon(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        object pbObj = LuaScriptMgr.GetVarObject(L, 1);
        object pbObj2 = LuaScriptMgr.GetVarObject(L, 2);
        
        PetsProxy.s2cSummon(pbObj, pbObj2);
        return 0;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int s2cRecall(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        object pbObj = LuaScriptMgr.GetVarObject(L, 1);
        object pbObj2 = LuaScriptMgr.GetVarObject(L, 2);
        
        PetsProxy.s2cRecall(pbObj, pbObj2);
        return 0;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int s2cAddExperience(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 3);
        object pbObj = LuaScriptMgr.GetVarObject(L, 1);
        object pbObj2 = LuaScriptMgr.GetVarObject(L, 2);
        // The three arguments are forwarded untyped, in stack order, as in every three-argument
        // s2c wrapper that follows.
        object pbObj3 = LuaScriptMgr.GetVarObject(L, 3);
        
        PetsProxy.s2cAddExperience(pbObj, pbObj2, pbObj3);
        return 0;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int s2cSetPotency(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        object pbObj = LuaScriptMgr.GetVarObject(L, 1);
        object pbObj2 = LuaScriptMgr.GetVarObject(L, 2);
        
        PetsProxy.s2cSetPotency(pbObj, pbObj2);
        return 0;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int s2cResetPotency(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        object pbObj = LuaScriptMgr.GetVarObject(L, 1);
        object pbObj2 = LuaScriptMgr.GetVarObject(L, 2);
        
        PetsProxy.s2cResetPotency(pbObj, pbObj2);
        return 0;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int s2cGetSophisticationInfo(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 3);
        object pbObj = LuaScriptMgr.GetVarObject(L, 1);
        object pbObj2 = LuaScriptMgr.GetVarObject(L, 2);
        object pbObj3 = LuaScriptMgr.GetVarObject(L, 3);
        
        PetsProxy.s2cGetSophisticationInfo(pbObj, pbObj2, pbObj3);
        return 0;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int s2cSophistication(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 3);
        object pbObj = LuaScriptMgr.GetVarObject(L, 1);
        object pbObj2 = LuaScriptMgr.GetVarObject(L, 2);
        object pbObj3 = LuaScriptMgr.GetVarObject(L, 3);
        
        PetsProxy.s2cSophistication(pbObj, pbObj2, pbObj3);
        return 0;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int s2cSaveSophistication(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 3);
        object pbObj = LuaScriptMgr.GetVarObject(L, 1);
        object pbObj2 = LuaScriptMgr.GetVarObject(L, 2);
        object pbObj3 = LuaScriptMgr.GetVarObject(L, 3);
        
        PetsProxy.s2cSaveSophistication(pbObj, pbObj2, pbObj3);
        return 0;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int s2cGetSkillLearnInfo(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 3);
        object pbObj = LuaScriptMgr.GetVarObject(L, 1);
        object pbObj2 = LuaScriptMgr.GetVarObject(L, 2);
        object pbObj3 = LuaScriptMgr.GetVarObject(L, 3);
        
        PetsProxy.s2cGetSkillLearnInfo(pbObj, pbObj2, pbObj3);
        return 0;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int s2cLockLearnSkill(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 3);
        object pbObj = LuaScriptMgr.GetVarObject(L, 1);
        object pbObj2 = LuaScriptMgr.GetVarObject(L, 2);
        object pbObj3 = LuaScriptMgr.GetVarObject(L, 3);
        
        PetsProxy.s2cLockLearnSkill(pbObj, pbObj2, pbObj3);
        return 0;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int s2cUnlockLearnSkill(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 3);
        object pbObj = LuaScriptMgr.GetVarObject(L, 1);
        object pbObj2 = LuaScriptMgr.GetVarObject(L, 2);
        object pbObj3 = LuaScriptMgr.GetVarObject(L, 3);
        
        PetsProxy.s2cUnlockLearnSkill(pbObj, pbObj2, pbObj3);
        return 0;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int s2cLearnSkill(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 3);
        object pbObj = LuaScriptMgr.GetVarObject(L, 1);
        object pbObj2 = LuaScriptMgr.GetVarObject(L, 2);
        object pbObj3 = LuaScriptMgr.GetVarObject(L, 3);
        
        PetsProxy.s2cLearnSkill(pbObj, pbObj2, pbObj3);
        return 0;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int s2cUseItem(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 3);
        object pbObj = LuaScriptMgr.GetVarObject(L, 1);
        object pbObj2 = LuaScriptMgr.GetVarObject(L, 2);
        object pbObj3 = LuaScriptMgr.GetVarObject(L, 3);
        
        PetsProxy.s2cUseItem(pbObj, pbObj2, pbObj3);
        return 0;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int s2cDead(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        object pbObj = LuaScriptMgr.GetVarObject(L, 1);
        
        PetsProxy.s2cDead(pbObj);
        return 0;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int s2cDeletePet(IntPtr L)
    {
        // Like the other three-argument wrappers, a call with two or four values fails the count
        // check before PetsProxy.s2cDeletePet runs.
        LuaScriptMgr.CheckArgsCount(L, 3);
        object pbObj = LuaScriptMgr.GetVarObject(L, 1);
        object pbObj2 = LuaScriptMgr.GetVarObject(L, 2);
        object pbObj3 = LuaScriptMgr.GetVarObject(L, 3);
        
        PetsProxy.s2cDeletePet(pbObj, pbObj2, pbObj3);
        return 0;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int RequestChatPetTipsData(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        // A string followed by a number. The string is read from index 1 and the number, truncated
        // to int, from index 2, so the script must keep this order.
        string luaString = LuaScriptMgr.GetLuaString(L, 1);
        int luaInt = (int)LuaScriptMgr.GetNumber(L, 2);
        
        PetsProxy.RequestChatPetTipsData(luaString, luaInt);
        return 0;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int ChatPetTipsDataResponse(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        int luaInt = (int)LuaScriptMgr.GetNumber(L, 1);
        // The int comes first and the Lua table second, the reverse of the types in
        // RequestChatPetTipsData.
        LuaTable luaTable = LuaScriptMgr.GetLuaTable(L, 2);
        
        PetsProxy.ChatPetTipsDataResponse(luaInt, luaTable);
        return 0;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int PetWeaponUpgradeS2c(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        // Forwards one truncated int and returns nothing to the script.
        int luaInt = (int)LuaScriptMgr.GetNumber(L, 1);
        
        PetsProxy.PetWeaponUpgradeS2c(luaInt);
        return 0;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int ActivateFlag_C2(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        // ActivateFlag_C2 and the three flag wrappers after it all take exactly one number, cast
        // it to int, and return no value to Lua.
        int luaInt = (int)LuaScriptMgr.GetNumber(L, 1);
        
        PetsProxy.ActivateFlag_C2(luaInt);
        return 0;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int DeactivateFlag_C2(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        int luaInt = (int)LuaScriptMgr.GetNumber(L, 1);
        
        PetsProxy.DeactivateFlag_C2(luaInt);
        return 0;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int UpgradeFlag_C2(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        int luaInt = (int)LuaScriptMgr.GetNumber(L, 1);
        
        PetsProxy.UpgradeFlag_C2(luaInt);
        return 0;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int CompoundFlag_C2(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        int luaInt = (int)LuaScriptMgr.GetNumber(L, 1);
        
        // Final wrapper, with the same shape as the other flag calls. A new one added below needs
        // a matching entry in Register's regs to be reachable.
        PetsProxy.CompoundFlag_C2(luaInt);
        return 0;
    }
}
