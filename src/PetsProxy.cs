/*
 * Turns pet-related server replies, which arrive as Lua tables or boxed values, into client pet
 * objects, stores them on Player.me.mPets and raises Messenger events for the UI. Most handlers
 * take a result code first: a nonzero code shows a localized tip through ShowResult and stops, and
 * zero goes on to the work. buildPet, buildSophisticationInfo and buildLearnSkillInfo read Lua
 * numbers as double before narrowing them, and read Lua arrays from index 1. All state is shared
 * through the static Player.me.mPets, so handlers assume the local player already exists.
 */
using UnityEngine;
using System.Collections.Generic;
using LuaInterface;

public class PetsProxy
{
	/// <summary>
	/// Shared event payload whose fields change meaning by event: nResult is a result code, or the
	/// experience gained in s2cAddExperience, and nIndex is a queue slot, or the number of levels
	/// gained.
	/// </summary>
	public class PetResultStruct
	{
		public int nResult;
		
		public int nIndex;
		
		public int nPetId;
	}

	#region Server Response Methods
	
	public static void s2cGetAllInfo(object obj)
	{
	}
	
	public static void ShowLotteryPets(object rObject, int rType)
	{
		// The table is read as a 1-based Lua array, so entry i of the C# list comes from key i +
		// 1.
		LuaTable petsList = (LuaTable)rObject;
		List<int> picList = new List<int>();
		// An empty table broadcasts nothing, so listeners only ever get a non-empty list.
		if (petsList.Count > 0)
		{
			for (int i = 0; i < petsList.Count; i++)
			{
				picList.Add((int)(double)petsList[i + 1]);
			}
			Messenger<int, List<int>>.Broadcast("Pets_LotteryPetsShow", rType, picList);
		}
	}
	public static void s2cGetOtherAllInfo(object obj)
	{
		// The cache is cleared first so pets of a player viewed earlier don't linger when the new
		// reply has fewer pets or none.
		Player.me.mPets.GetOtherPlayerPetData().Clear();
		Debug.Log("s2cGetOtherAllInfo");
		LuaTable table = (LuaTable)obj;
		LuaTable pets = (LuaTable)table["Pets"];
		// With no Pets entry the event is still broadcast, and listeners see an empty cache.
		if (pets != null)
		{
			foreach (object key in pets.Keys)
			{
				PetItem pi = buildPet((LuaTable)pets[key]);
				Player.me.mPets.SetOtherPlayerPetData(pi);
			}
		}
		Messenger.Broadcast("Key_GetOhterPlayerPetAllInfo");
	}
	
	public static void SetPetLifeChange(int petID, int curLife)
	{
		PetItem pi = Player.me.mPets.GetPetItemData(petID);
		if (pi != null)
		{
			pi.life = curLife;
		}
		List<int> petList = Player.me.mPets.GetListBattleQueue();
		for (int i = 0; i < petList.Count; i ++)
		{
			PetItem battlePet = Player.me.mPets.GetPetItemData(petList[i]);
			// The threshold is the base life scaled by the reminder percent. For example, with
			// BasicLife 100 and a percent of 0.3, any queued pet at 30 life or less sends true and
			// stops the scan. Pets missing from the cache are skipped.
			if (battlePet != null && battlePet.life <= PetsSetting.mFightPetDefineData.BasicLife * Singleton<FastReminderMgr>.Instance.mFastReminderInfo.mPetLifePercent)
			{
				Messenger<bool>.Broadcast("Key_CheckPetCurLife", true);
				return;
			}
		}
		Messenger<bool>.Broadcast("Key_CheckPetCurLife", false);
	}
	
	/// <summary>
	/// Every nested table (extraSkills, aptitudes, aptitudesUL, potency, finalPotency, itemLimits)
	/// must be present, because each one's Count or Keys is read without a null check. Only a null
	/// root returns null.
	/// </summary>
	public static PetItem buildPet(LuaTable pets)
	{
		if (pets == null)
		{
			return null;		
		}
		PetItem pi = new PetItem();
		LuaTable mPets = pets;
		// Lua numbers come back boxed as double, and unboxing must name that exact type, so each
		// value is unboxed to double and then narrowed.
		pi.nId = (int)(double)mPets["id"];
		pi.summoned = (int)(double)mPets["summoned"] > 0 ? true : false;
		pi.petID = (uint)(double)mPets["templateId"];
		pi.fiveAttr = (int)(double)mPets["series"];
		pi.fightPower = (int)(double)mPets["fightPower"];
		pi.normalSkill = (int)(double)mPets["normalSkill"];
		pi.raceSkill = (int)(double)mPets["raceSkill"];
		pi.extraSkillNum = (int)(double)mPets["extraSkillNum"];
		LuaTable skills = (LuaTable)mPets["extraSkills"];
		pi.extraSkillsList = new List<int>();
		for (int count = 0; count < skills.Count; count++)
		{
			pi.extraSkillsList.Add((int)(double)skills[count + 1]);
		}
		pi.petName = (string)mPets["name"];
		pi.level = (int)(double)mPets["level"];
		pi.exp = (int)(double)mPets["exp"];
		pi.maxExp = (int)(double)mPets["maxExp"];
		pi.life = (int)(double)mPets["life"];
		pi.growLimit = (int)(double)mPets["growLimit"];
		pi.growUpperLimit = (int)(double)mPets["growUpperLimit"];
		pi.growLowerLimit = (int)(double)mPets["growLowerLimit"];
		LuaTable aptitudes = (LuaTable)mPets["aptitudes"];
		pi.aptitudesList = new List<ushort>();
		for (int count = 0; count < aptitudes.Count; count++)
		{
			pi.aptitudesList.Add((ushort)(double)aptitudes[count + 1]);
		}
		LuaTable aptitudesUL = (LuaTable)mPets["aptitudesUL"];
		pi.aptitudesULList = new List<ushort>();
		for (int count = 0; count < aptitudesUL.Count; count++)
		{
			pi.aptitudesULList.Add((ushort)(double)aptitudesUL[count + 1]);
		}
		LuaTable potency = (LuaTable)mPets["potency"];
		pi.potencyList = new List<ushort>();
		for (int count = 0; count < potency.Count; count++)
		{
			pi.potencyList.Add((ushort)(double)potency[count + 1]);
		}
		LuaTable finalPotency = (LuaTable)mPets["finalPotency"];
		pi.finalPotencyList = new List<ushort>();
		for (int count = 0; count < finalPotency.Count; count++)
		{
			pi.finalPotencyList.Add((ushort)(double)finalPotency[count + 1]);
		}
		pi.isDead = (int)(double)mPets["dead"] > 0 ? true : false;
		pi.reviveTime = (int)(double)mPets["reviveTime"];
		pi.maxPotency = (int)(double)mPets["maxPotency"];
		LuaTable itemLimit = (LuaTable)mPets["itemLimits"];
		pi.itemLimit = new Dictionary<int, int>();
		// itemLimits is a keyed table rather than an array, so its numeric keys become item ids. A
		// repeated id would make Dictionary.Add throw, but a Lua table can't hold the same key
		// twice.
		foreach(object key in itemLimit.Keys){
			int itemId = (int)(double)key;
			int limit = (int)(double)itemLimit[key];
			pi.itemLimit.Add ((int)(double)itemId, (int)(double)limit);
		}
		// Base data is looked up from the template id set above, so petID has to be assigned
		// before this line.
		pi.petData = PetsSetting.GetDicPetBaseDataById(pi.petID);
		pi.exchangeForbiddenTime = (int)(double)mPets["exchangeForbiddenTime"];
		pi.InitNpc();
		return pi;
	}
	
	/// <summary>
	/// Expects a non-null table. It fills the current values and a parallel set of s-prefixed
	/// values, and sValid follows the same positive-means-true rule.
	/// </summary>
	public static PlayerPets.PetSophisticationInfo buildSophisticationInfo(LuaTable info)
	{
		PlayerPets.PetSophisticationInfo pi = new PlayerPets.PetSophisticationInfo();
		pi.nId = (int)(double)info["id"];
		pi.templateId = (int)(double)info["templateId"];
		pi.series = (int)(double)info["series"];
		pi.normalSkill = (int)(double)info["normalSkill"];
		pi.raceSkill = (int)(double)info["raceSkill"];
		pi.growLimit = (int)(double)info["growLimit"];
		pi.growUpperLimit = (int)(double)info["growUpperLimit"];
		pi.growLowerLimit = (int)(double)info["growLowerLimit"];
		LuaTable skills = (LuaTable)info["extraSkills"];
		pi.extraSkillsList = new List<int>();
		for (int count = 0; count < skills.Count; count++)
		{
			pi.extraSkillsList.Add((int)(double)skills[count + 1]);
		}
		LuaTable aptitudes = (LuaTable)info["aptitudes"];
		pi.aptitudesList = new List<int>();
		for (int count = 0; count < aptitudes.Count; count++)
		{
			pi.aptitudesList.Add((int)(double)aptitudes[count + 1]);
		}
		LuaTable aptitudesUL = (LuaTable)info["aptitudesUL"];
		pi.aptitudesULList = new List<int>();
		for (int count = 0; count < aptitudesUL.Count; count++)
		{
			pi.aptitudesULList.Add((int)(double)aptitudesUL[count + 1]);
		}
		pi.sValid = (int)(double)info["sValid"] > 0 ? true : false;
		pi.sTemplateId = (int)(double)info["sTemplateId"];
		pi.sSeries = (int)(double)info["sSeries"];
		pi.sGrowLimit = (int)(double)info["sGrowLimit"];
		pi.sGrowUpperLimit = (int)(double)info["sGrowUpperLimit"];
		pi.sGrowLowerLimit = (int)(double)info["sGrowLowerLimit"];
		LuaTable sSkills = (LuaTable)info["sExtraSkills"];
		pi.sExtraSkillsList = new List<int>();
		for (int count = 0; count < sSkills.Count; count++)
		{
			pi.sExtraSkillsList.Add((int)(double)sSkills[count + 1]);
		}
		LuaTable sAptitudes = (LuaTable)info["sAptitudes"];
		pi.sAptitudesList = new List<int>();
		for (int count = 0; count < sAptitudes.Count; count++)
		{
			pi.sAptitudesList.Add((int)(double)sAptitudes[count + 1]);
		}
		LuaTable sAptitudesUL = (LuaTable)info["sAptitudesUL"];
		pi.sAptitudesULList = new List<int>();
		for (int count = 0; count < sAptitudesUL.Count; count++)
		{
			pi.sAptitudesULList.Add((int)(double)sAptitudesUL[count + 1]);
		}
		return pi;
	}
	public static PlayerPets.PetLearnSkillInfo buildLearnSkillInfo(LuaTable info)
	{
		if (info == null)
		{
			return null;
		}
		PlayerPets.PetLearnSkillInfo pi = new PlayerPets.PetLearnSkillInfo();
		pi.nId = (int)(double)info["id"];
		pi.templateId = (int)(double)info["templateId"];
		LuaTable Skills = (LuaTable)info["extraSkills"];
		LuaTable SkillsLock = (LuaTable)info["extraSkillsLock"];
		pi.extraSkillsList = new List<int>();
		pi.extraSkillsLockList = new List<bool>();
		// The lock table is walked with the skill table's count, so it needs at least as many
		// entries. Only a lock value of exactly 1 counts as locked.
		for (int count = 0; count < Skills.Count; count++)
		{
			pi.extraSkillsList.Add((int)(double)Skills[count + 1]);
			pi.extraSkillsLockList.Add((int)(double)SkillsLock[count + 1] == 1);
		}
		return pi;
	}
	
	/// <summary>
	/// Rebuilds one pet from a full record and stores it in the player's pet dictionary before
	/// notifying listeners.
	/// </summary>
	public static void s2cGetPet(object petInfo)
	{
		PetItem pi = buildPet((LuaTable)petInfo);
		Player.me.mPets.SetDicAllPetData(pi);
		Messenger<PetItem>.Broadcast("Key_GetOnePetInfo", pi);
	}

	public static void s2cGetBattleQueue(object petBattleQueue, object autoSummon)
	{
		LuaTable lt = (LuaTable)petBattleQueue;
		// The queue is cleared and refilled in Lua array order, so slot order on the client
		// follows the server's array.
		Player.me.mPets.ClearBattleQueue();
		for (int count = 0; count < lt.Count; count++)
		{
			Player.me.mPets.SetBattleQueue((int)(double)lt[count + 1]);
		}
		// The boxed value is turned into text and parsed, so it works whatever numeric type
		// arrives, as long as its text is a whole number such as "1".
		Player.me.mPets.autoSummon = (int.Parse(autoSummon.ToString()) > 0) ? true : false;
		Messenger.Broadcast("Key_GetPetBattleQueue");
	}

	public static void s2cPutPetInBattleQueue(int result, int index, int petID)
	{
        PetResultStruct mStructData = new PetResultStruct();
		mStructData.nResult = result;
		mStructData.nIndex = index;
		mStructData.nPetId = petID;
		Messenger<PetResultStruct>.Broadcast("Key_PutPetInBattleQueue", mStructData);
	}

	private static void ShowResult(int result)
	{
		// Casts the code to PetErrorType and uses the member name as the string key. A code with
		// no matching member turns into its digits, which then become the lookup key.
		PetErrorType t = (PetErrorType)result;
		UIManager.Instance.PushScreenTip(StringsMgr.GetString(t.ToString()));
	}

	public static void s2cRemovePetFromBattleQueue(int result, int index)
	{
        PetResultStruct mStructData = new PetResultStruct();
		mStructData.nResult = result;
		mStructData.nIndex = index;
		// This reply carries no pet id, so the id comes from the pet currently selected in UIPets.
		mStructData.nPetId = UIPets.selectPetId;
		Messenger<PetResultStruct>.Broadcast("Key_RemovePetFromBattleQueue", mStructData);
	}

	public static void s2cIsAutoSummon(object autoSummon)
	{
		Player.me.mPets.autoSummon = (int.Parse(autoSummon.ToString()) > 0) ? true : false;
	}
	public static void s2cSetAutoSummon()
	{
		Player.me.mPets.IsAutoSummon();
	}

	public static void s2cChangeAIMode(int aiMode)
	{
		// Both AI-mode handlers store the mode, but only this one broadcasts a change event.
		Player.me.mPets.aiMode = (PlayerPets.AIMode)aiMode;
		Messenger.Broadcast("Key_ChangePetAIMode");
	}

	public static void s2cGetAIMode(int aiMode)
	{
		Player.me.mPets.aiMode = (PlayerPets.AIMode)aiMode;
	}

	public static void s2cSummon(object petID, object result)
	{
		if (int.Parse(result.ToString()) != 0)
		{			
			ShowResult(int.Parse(result.ToString()));
			return;
		}
		int id = int.Parse(petID.ToString());
		Dictionary<int, PetItem> petsList = Player.me.mPets.GetDicAllPetData();
		// Matching is on each pet's nId, not on the dictionary key, and exactly the matching pet
		// is marked summoned. Writing through petsList[kp.Key] only changes a field of the stored
		// PetItem object, so the dictionary itself isn't modified during the loop.
		foreach (KeyValuePair<int, PetItem> kp in petsList)
		{
			if (kp.Value.nId == id)
			{
				petsList[kp.Key].summoned = true;
			}
			else
			{
				petsList[kp.Key].summoned = false;
			}
		}
		Messenger.Broadcast("Key_PetSetSommon");
	}

	public static void s2cRecall(object petID, object result)
	{
	}

	public static void s2cAddExperience(object petID, object experience, object levelUp)
	{
		PetResultStruct mStructData = new PetResultStruct();
		mStructData.nResult = int.Parse(experience.ToString());
		mStructData.nIndex = int.Parse(levelUp.ToString());
		mStructData.nPetId = int.Parse(petID.ToString());
		PetItem pi = Player.me.mPets.GetPetItemData(int.Parse(petID.ToString()));
		// The tip shows the pet's cached level plus the levels gained. For example, a level 10 pet
		// with levelUp 2 is announced as level 12. The tip is skipped when nothing was gained or
		// the pet isn't cached.
		if (mStructData.nIndex > 0 && pi != null)
		{
			UIManager.Instance.PushScreenTip(string.Format("[ffffff]恭喜您，{0}達到{1}級！[-]", pi.petName, pi.level + mStructData.nIndex));
		}
		Messenger<PetResultStruct>.Broadcast("Key_AddPetExperence", mStructData);
	}

	public static void s2cSetPotency(object petID, object result)
	{
		if (int.Parse(result.ToString()) != 0)
		{
			ShowResult(int.Parse(result.ToString()));
			return;
		}
		int id = int.Parse(petID.ToString());
		Messenger<int>.Broadcast("Key_AddPetPotency", id);
	}

	public static void s2cResetPotency(object petID, object result)
	{
		if (int.Parse(result.ToString()) != 0)
		{
			ShowResult(int.Parse(result.ToString()));
			return;
		}
		int id = int.Parse(petID.ToString());
		Messenger<int>.Broadcast("Key_ResetPetPotency", id);
	}

	public static void s2cGetSophisticationInfo(object petID, object info, object result)
	{
		if (int.Parse(result.ToString()) != 0)
		{
			ShowResult(int.Parse(result.ToString()));
			return;
		}
		PlayerPets.PetSophisticationInfo pi = buildSophisticationInfo((LuaTable)info);
		Messenger<PlayerPets.PetSophisticationInfo>.Broadcast("Key_PetGetRefreshInfo", pi);
	}

	public static void s2cSophistication(object petID, object info, object result)
	{
		if (int.Parse(result.ToString()) != 0)
		{
			ShowResult(int.Parse(result.ToString()));
			return;
		}
		// The rebuilt pet replaces the cached entry before the battle queue call and the
		// broadcast, so listeners read the new data.
		PetItem pi = buildPet((LuaTable)info);
		Player.me.mPets.SetDicAllPetData(pi);
		Player.me.mPets.GetBattleQueue();
		Messenger<PetItem>.Broadcast("Key_PetDoRefresh", pi);
	}

	public static void s2cSaveSophistication(object petID, object info, object result)
	{
		if (int.Parse(result.ToString()) != 0)
		{			
			ShowResult(int.Parse(result.ToString()));
			return;
		}
		// Here the rebuilt pet is only broadcast and not stored, and GetPet is called with the
		// parsed id.
		PetItem pi = buildPet((LuaTable)info);
		Player.me.mPets.GetBattleQueue();
		Player.me.mPets.GetPet(int.Parse(petID.ToString()));
		Messenger<PetItem>.Broadcast("Key_PetSaveRefreshInfo", pi);
	}

	public static void s2cGetSkillLearnInfo(object petID, object info, object result)
	{
		if (int.Parse(result.ToString()) != 0)
		{
			ShowResult(int.Parse(result.ToString()));
			return;
		}
		PlayerPets.PetLearnSkillInfo pi = buildLearnSkillInfo((LuaTable)info);
		Messenger<PlayerPets.PetLearnSkillInfo>.Broadcast("Key_PetGetSkillLearnInfo", pi);
	}

	public static void s2cLockLearnSkill(object petID, object info, object result)
	{
		if (int.Parse(result.ToString()) != 0)
		{
			ShowResult(int.Parse(result.ToString()));
			return;
		}
		// Locking, unlocking and fetching all send the same event key, so one listener shows the
		// learn state after any of them.
		PlayerPets.PetLearnSkillInfo pi = buildLearnSkillInfo((LuaTable)info);
		Messenger<PlayerPets.PetLearnSkillInfo>.Broadcast("Key_PetGetSkillLearnInfo", pi);
	}

	public static void s2cUnlockLearnSkill(object petID, object info, object result)
	{
		if (int.Parse(result.ToString()) != 0)
		{
			ShowResult(int.Parse(result.ToString()));
			return;
		}
		PlayerPets.PetLearnSkillInfo pi = buildLearnSkillInfo((LuaTable)info);
		Messenger<PlayerPets.PetLearnSkillInfo>.Broadcast("Key_PetGetSkillLearnInfo", pi);
	}

	public static void s2cLearnSkill(object petID, object info, object result)
	{
		if (int.Parse(result.ToString()) != 0)
		{
			ShowResult(int.Parse(result.ToString()));
			return;
		}
		PlayerPets.PetLearnSkillInfo pi = buildLearnSkillInfo((LuaTable)info);
		Messenger<PlayerPets.PetLearnSkillInfo>.Broadcast("Key_PetLearnSkill", pi);
	}

	public static void s2cUseItem(object petID, object petInfo, object result)
	{
		if (int.Parse(result.ToString()) != 0)
		{
			ShowResult(int.Parse(result.ToString()));
			return;
		}
		// Success gives back the pet's full record, which replaces the cached copy before the life
		// event fires.
		PetItem pi = buildPet((LuaTable)petInfo);
		Player.me.mPets.SetDicAllPetData(pi);
		Messenger<PetItem>.Broadcast("Key_AddPetLife", pi);
	}

	public static void s2cDead(object petID)
	{
		int id = int.Parse(petID.ToString());
		// GetPet is called for the dead pet before listeners hear about it.
		Player.me.mPets.GetPet(id);
		Messenger<int>.Broadcast("Key_PetDead", id);
	}

	public static void s2cDeletePet(object petID, object result, object bagSpaceNeed)
	{

	}
	
	public static void RequestChatPetTipsData(string owner, int petId)
	{
		// Calls the Lua table function with the owner first and the pet id second.
		LuaScriptMgr.Instance.CallTableFunction("Pet", "ViewPetById_C1", new object[]{owner, petId});
	}
	
	public static void ChatPetTipsDataResponse(int result, LuaTable table) 
	{
		PetItem pi = null;
		// Unlike the handlers that treat 0 as success, this one builds the pet only when result is
		// 1. Listeners otherwise get the result with a null pet.
		if (1 == result)
		{
			pi = buildPet(table);
		}
		Messenger<int, PetItem>.Broadcast("Key_ChatPetTips", result, pi);
	}
    // 神兵升级
    public static void PetWeaponUpgradeS2c(int petID)
    {
        Messenger<int>.Broadcast("Key_PetFlagWeaponUpgrade", petID);
    }
    //激活神兵旌旗
    public static void ActivateFlag_C2(int result)
    {
        // A nonzero result is ignored silently here: no tip is shown, and the same goes for the
        // other flag handlers below.
        if (result == 0)
        {
            Messenger.Broadcast("Key_PetFlagActive");
        }
    }
    //取消神兵旌旗
    public static void DeactivateFlag_C2(int result)
    {
        if (result == 0)
        {
            Messenger.Broadcast("Key_PetFlagUnActive");
        }
    }

    //升级神兵旌旗
    public static void UpgradeFlag_C2(int result)
    {
        if (result == 0)
        {
            Messenger.Broadcast("Key_PetFlagUpGrade");
        }
    }
    //组合神兵旌旗
    public static void CompoundFlag_C2(int result)
    {
        if (result == 0)
        {
            Messenger.Broadcast("Key_PetFlagCombine");
        }
    }
	#endregion
}
