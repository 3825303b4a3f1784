/*
 * Holds one pet's data and derives its displayed combat stats. An item is filled either from a
 * network sync record (InitItemFromSync) or from a view record (CreatItem). Both paths look up
 * petData and then call InitNpc, so petData must be set before InitNpc, and npc must exist before
 * any stat getter runs. Each stat getter adds the npc's current value, a template base value,
 * aptitude and potency bonuses scaled by PetsSetting defines, and flag and weapon bonuses read
 * through the local player's task values. MagicDefine is a plain name and number pair.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

using UnityEngine.UI;



/// <summary>
/// Instances sort in ascending order of petData.nBookRank through IComparable, for example with
/// List.Sort.
/// </summary>
public class PetItem : IComparable {
    // from pet sync protocol
    public int nId;
    public string petName;
    public int fightPower;
    public uint petID;
    public int exp;
    public int maxExp;
    public int level;
    public int life;
    public List<int> extraSkillsList = new List<int>();
    public List<ushort> aptitudesList = new List<ushort>();
    public List<ushort> aptitudesULList = new List<ushort>();
    public List<ushort> potencyList = new List<ushort>();
    public List<ushort> finalPotencyList = new List<ushort>();
    public int growLimit;
    public int growUpperLimit;
    public int growLowerLimit;
    public int fiveAttr;
    public int normalSkill;
    public int raceSkill;
    public int extraSkillNum;
    public Dictionary<int, int> itemLimit = new Dictionary<int, int>();
    public int reviveTime;
    public int exchangeForbiddenTime;
    public int maxPotency;
    public bool isDead;
    public bool summoned;

    public Npc npc;
    private List<int> _flagList = new List<int>();
    public PetsSetting.PetsData petData;

    #region IComparable implementation
    /// <summary>
    /// Pets with equal book ranks compare as 0. A non-PetItem argument, or a missing petData on
    /// either side, makes the cast or member access throw, and that is rethrown as a new Exception.
    /// </summary>
    public int CompareTo(object obj) {
        int ret = 0;
        try {
            PetItem nextItem = (PetItem)obj;

            if (this.petData.nBookRank > nextItem.petData.nBookRank) {
                ret = 1;
            } else if(this.petData.nBookRank < nextItem.petData.nBookRank) {
                ret = -1;
            }
        } catch (Exception ex) {
            throw new Exception("比較異常", ex.InnerException);
        }

        return ret;
    }
    #endregion



    // utility function
    public int GetLeftPotency() {
        // Remaining potency is maxPotency minus the points already spent, floored at 0. For
        // example, maxPotency 50 with potencyList [10, 20, 30] gives 50 - 60 = -10, which is
        // returned as 0.
        int leftPotency = maxPotency - GetHasUsedPotency();
        if (leftPotency < 0) {
            leftPotency = 0;
        }
        return leftPotency;
    }

    public int GetHasUsedPotency() {
        // Adds up every entry of potencyList as spent points, so an empty list gives 0.
        int hasUsedPotency = 0;
        for (int i = 0; i < potencyList.Count; i++) {
            hasUsedPotency += potencyList[i];
        }

        return hasUsedPotency;
    }

    /// <summary>
    /// Copies scalar fields straight from the protocol record, then appends to the item's existing
    /// lists and dictionary instead of replacing them. Calling this on an item that already holds
    /// data therefore adds to that data.
    /// </summary>
    public void InitItemFromSync(Networking.PET_PROTOCOL_DATA info) {
        nId = info.nID;
        petID = info.dwTemplateId;
        level = info.wLevel;
        exp = info.nExperience;
        maxExp = info.nMaxExp;
        fiveAttr = info.bySeries;
        summoned = info.bySummoned > 0;
        growLimit = info.wGrowLimit;
        growLowerLimit = info.wGrowLowerLimit;
        growUpperLimit = info.wGrowUperLimit;
        life = info.nLife;
        normalSkill = info.nNormalSkill;
        raceSkill = info.nRaceSkill;
        maxPotency = info.wMaxPotency;
        fightPower = info.nBattlePoint;
        isDead = info.byDead > 0;
        exchangeForbiddenTime = info.nExchangeForbidTime;
        reviveTime = info.nReviveTime;

        // Zero skill slots are skipped, so extraSkillNum counts only real skills. For example, [5,
        // 0, 7] becomes the list [5, 7] and extraSkillNum is 2.
        for (int i = 0; i < info.wExtraSkillList.Length; i++) {
            if (info.wExtraSkillList[i] > 0) {
                extraSkillsList.Add(info.wExtraSkillList[i]);
            }
        }
        extraSkillNum = extraSkillsList.Count;

        // wAptitudesUL is indexed by the length of wAptitudes, so the two arrays are read in step
        // and must be at least as long. The potency loop below relies on the same rule for
        // wFinalPotency.
        for (int i = 0; i < info.wAptitudes.Length; i++) {
            aptitudesList.Add(info.wAptitudes[i]);
            aptitudesULList.Add(info.wAptitudesUL[i]);
        }
        for (int i = 0; i < info.wPotency.Length; i++) {
            potencyList.Add(info.wPotency[i]);
            finalPotencyList.Add(info.wFinalPotency[i]);
        }

        for (int i = 0; i < info.mItemLimit.Length; i++) {
            // If a key appears more than once, the first value is kept and later ones are ignored.
            if (!itemLimit.ContainsKey(info.mItemLimit[i].nKey)) {
                itemLimit.Add(info.mItemLimit[i].nKey, info.mItemLimit[i].nValue);
            }
        }

        // Must come before InitNpc, which reads petData.npcID.
        petData = PetsSetting.GetDicPetBaseDataById(petID);
        petName = petData.petName;

        InitNpc();
    }


    public List<MagicAttrib> GetTotalMagic() {
        return PetsSetting.GetTotalMagic((int)petID, level);
    }

    public void InitNpc() {

        // Builds a new Npc from the pet's template at the pet's level and series. It then applies
        // the magic of each valid skill at skill level 1 rather than at the pet's level.
        npc = new Npc();

        npc.LoadDataFromTemplate(petData.npcID, level, (SERIES_TYPE)fiveAttr);


        List<int> validSkills = GetAllValidSkills();
        for(int i = 0; i < validSkills.Count; i++) {
            // normalSkill or raceSkill may be 0, and ids that are not positive have no skill to
            // apply.
            if (validSkills[i] > 0) {
                FightSkillMagic skillMagic = FightSkillManager.instance.GetSkillMagic(validSkills[i], 1);
                foreach (MagicAttrib ma in skillMagic.GetSkillAllMagic()) {
                    npc.ApplyMagicAttrib(ma, false);
                }
            }

        }

    }


    /// <summary>
    /// Collects the normal skill, the race skill and every positive extra skill, then strips out
    /// any id that a collected skill lists as mutually exclusive. For example, with skills [10, 20,
    /// 30], where skill 30's set lists 10, the result is [20, 30].
    /// </summary>
    List<int> GetAllValidSkills() {
        List<int> rawSkills = new List<int>();
        rawSkills.Add(normalSkill);
        rawSkills.Add(raceSkill);

        for (int i = 0; i < extraSkillsList.Count; i++) {
            if (extraSkillsList[i] > 0) {
                rawSkills.Add(extraSkillsList[i]);
            }
        }

        // construct mutex list
        List<int> renoveIds = new List<int>();
        // Iterates over a copy, so that removing from rawSkills does not shift the list being
        // walked. Every collected skill's exclusions apply, including skills that are themselves
        // removed later.
        renoveIds.AddRange(rawSkills);
        for (int i = 0; i < renoveIds.Count; i++) {
            PetsSetting.PetSkillSet skillSet = PetsSetting.GetPetSkillSetData(renoveIds[i]);
            if (skillSet != null) {
                foreach (int s in skillSet.mutextId) {
                    // List.Remove drops only the first matching occurrence, so a duplicated id can
                    // survive one exclusion.
                    rawSkills.Remove(s);
                }
            }
        }

        return rawSkills;
    }

    /// <summary>
    /// Gathers the magic of every positive extra skill at the pet's current level. Normal and race
    /// skills are not included.
    /// </summary>
    List<MagicAttrib> GetSkillMagic() {
        List<MagicAttrib> finalSkillMagic = new List<MagicAttrib>();
        for (int i = 0; i < extraSkillsList.Count; i++) {
            if (extraSkillsList[i] > 0) {
                FightSkillMagic fightSkillMagic = FightSkillManager.instance.GetSkillMagic(extraSkillsList[i], level);
                finalSkillMagic.AddRange(fightSkillMagic.GetSkillAllMagic());
            }
        }

        return finalSkillMagic;
    }

    /// <summary>
    /// Takes value[0] of the first extra-skill magic entry whose type matches the named attribute,
    /// then stops. Later matches are not summed.
    /// </summary>
    int GetSkillAttribValue(string attType) {
        int skillAttrib = 0;

        List<MagicAttrib> magicAttrib = GetSkillMagic();
        for (int i = 0; i < magicAttrib.Count; i++) {
            if (MagicDesc.GetIdFormString(attType) == magicAttrib[i].attribType) {
                skillAttrib += magicAttrib[i].value[0];
                break;
            }
        }

        return skillAttrib;
    }

    /// <summary>
    /// Pairs finalPotencyList[i] with the i-th potency define by position and stops at the shorter
    /// of the two lists. Within each define only the first entry with a matching name counts. For
    /// example, finalPotency 12, nNum 0.5 and growLimit 3 add 18.
    /// </summary>
    int GetPotencyAttribValue(string attType) {
        int potencyAttrib = 0;

        List<PetsSetting.PotencyDefine> potencyDefines = PetsSetting.GetPotencyDefine();

        for (int i = 0; i < finalPotencyList.Count && i < potencyDefines.Count; i++) {
            for (int j = 0; j < potencyDefines[i].mPotencyMagicList.Count; j++) {
                if (potencyDefines[i].mPotencyMagicList[j] != null 
                    && attType == potencyDefines[i].mPotencyMagicList[j].strMagic) {
                    // Truncation to int happens per define, before summing, so fractional parts
                    // are lost at each step.
                    potencyAttrib += (int)(finalPotencyList[i] * potencyDefines[i].mPotencyMagicList[j].nNum * (growLimit));
                    break;
                }
            }
        }

        return potencyAttrib;
    }

    /// <summary>
    /// Works like the potency version, but multiplies the base aptitude (not the upper limit list)
    /// by nNum and by (level - 1). A level 1 pet therefore gets 0. For example, aptitude 40, nNum
    /// 0.25 and level 5 add 40.
    /// </summary>
    int GetApitudeAttribValue(string attType) {
        int apitudeAttrib = 0;

        List<PetsSetting.AptitudeDefine> potencyDefines = PetsSetting.GetAptitudeDefine();

        for (int i = 0; i < aptitudesList.Count && i < potencyDefines.Count; i++) {
            for (int j = 0; j < potencyDefines[i].mAptitudeMagicList.Count; j++) {
                if (potencyDefines[i].mAptitudeMagicList[j] != null
                    && attType == potencyDefines[i].mAptitudeMagicList[j].strMagic) {
                    apitudeAttrib += (int)(aptitudesList[i] * potencyDefines[i].mAptitudeMagicList[j].nNum * (level - 1));
                    break;
                }
            }
        }

        return apitudeAttrib;
    }

    #region damage

    /// <summary>
    /// Damage is the template's five elemental base damages plus the enhance damage of
    /// npc.arrDamages entries 0 to 8, plus aptitude, potency and flag/weapon "addseriesdamage_v"
    /// bonuses. npc.arrDamages must hold at least nine entries.
    /// </summary>
    public int GetDamage() {
        int currentDamage = GetBaseDamage();


        int tmpPercentDamage = 0;

        for (int i = 0; i < 9; i++) {
            tmpPercentDamage += npc.arrDamages[i].GetEnhanceDamage();
        }
        tmpPercentDamage += GetApitudeDamage();
        tmpPercentDamage += GetPotencyDamage();
        tmpPercentDamage += GetFlagDamage();
        currentDamage += tmpPercentDamage;

        return currentDamage;
    }

    public int GetBaseDamage() {
        // Sums the gold, wood, cold, fire and light base damage of the npc template.
        int baseDamage = npc.templateData.nGoldDamageBase + npc.templateData.nWoodDamageBase + npc.templateData.nColdDamageBase + npc.templateData.nFireDamageBase + npc.templateData.nLightDamageBase;
        return baseDamage;
    }

    public int GetApitudeDamage() {
        return GetApitudeAttribValue("addseriesdamage_v");
    }

    public int GetPotencyDamage() {
        return GetPotencyAttribValue("addseriesdamage_v");
    }

    public int GetFlagDamage() {
        return GetFlagAttribValue("addseriesdamage_v");
    }

    #endregion


    #region HP

    /// <summary>
    /// Adds value[0] of the first merged flag entry of the requested type, then value[0] of the
    /// first matching weapon entry. Both sources are rebuilt from the player's task values on every
    /// call.
    /// </summary>
    private int GetFlagAttribValue(string attType) {
        MAGIC_ATTRIB magicAttrib = MagicDesc.GetIdFormString(attType);

        // flag
        List<MagicAttrib> flagMagicAttribs = GetFlagMagicAttribs();
        int flagAttrib = 0;
        for (int i = 0; i < flagMagicAttribs.Count; i++) {
            if (flagMagicAttribs[i].attribType == magicAttrib) {
                flagAttrib += flagMagicAttribs[i].value[0];
                break;
            }
        }

        // weapon
        flagMagicAttribs = GetWeaponMagicAttribs();
        for (int i = 0; i < flagMagicAttribs.Count; i++) {
            if (flagMagicAttribs[i].attribType == magicAttrib) {
                flagAttrib += flagMagicAttribs[i].value[0];
                break;
            }
        }

        return flagAttrib;
    }

    /// <summary>
    /// Totals use long. The result is npc.currentLifeMax plus the aptitude, potency and flag/weapon
    /// bonuses, plus the template's nLifeMax.
    /// </summary>
    public long GetLifeMax() {
        long currentHpMax = npc.currentLifeMax;

        currentHpMax += GetApitudeLifeMax();
        currentHpMax += GetPotencyLifeMax();
        currentHpMax += GetFlagLifeMax();

        return GetBaseLifeMax() + currentHpMax;
    }

    public long GetBaseLifeMax() {
        return npc.templateData.nLifeMax;
    }

    public int GetApitudeLifeMax() {
        return GetApitudeAttribValue("lifemax_v");
    }

    public int GetPotencyLifeMax() {
        return GetPotencyAttribValue("lifemax_v");
    }

    public int GetFlagLifeMax() {
        return GetFlagAttribValue("lifemax_v");
    }

    #endregion


    #region attackRating
    /// <summary>
    /// Follows the same pattern as life: the npc's current attack rating, plus the three bonus
    /// sources, plus the template attack rating.
    /// </summary>
    public int GetAttackRating() {
        int currentAttackRating = npc.currentAttackRating;
        currentAttackRating += GetApitudeAttackRating();
        currentAttackRating += GetPotencyAttackRating();
        currentAttackRating += GetFlagAttackRating();

        return GetBaseAttackRating() + currentAttackRating;
    }

    public int GetBaseAttackRating() {
        return npc.templateData.nAttackRating;
    }

    public int GetApitudeAttackRating() {
        return GetApitudeAttribValue("attackratingenhance_v");
    }

    public int GetPotencyAttackRating() {
        return GetPotencyAttribValue("attackratingenhance_v");
    }

    public int GetFlagAttackRating() {
        return GetFlagAttribValue("attackratingenhance_v");
    }
    #endregion


    #region defend

    /// <summary>
    /// Adds the template nDefend directly, which is the same value GetBaseDefend returns.
    /// </summary>
    public int GetDefend() {
        int currentDefend = npc.currentDefend;
        currentDefend += GetApitudeDefend();
        currentDefend += GetPotencyDefend();
        currentDefend += GetFlagDefend();
        return npc.templateData.nDefend + currentDefend;
    }

    public int GetBaseDefend() {
        return npc.templateData.nDefend;
    }

    public int GetApitudeDefend() {
        return GetApitudeAttribValue("adddefense_v");
    }

    public int GetPotencyDefend() {
        return GetPotencyAttribValue("adddefense_v");
    }

    public int GetFlagDefend() {
        return GetFlagAttribValue("adddefense_v");
    }
    #endregion

    #region deadlyStrike

    public int GetDeadlystrike() {
        // Only the first deadlyStrike entry of the npc is read. Because the base part is 0, the
        // total is that entry plus the three bonus sources.
        int currentDeadlystrike = npc.deadlyStrike[0].nCurrentDeadlyStrike;
        currentDeadlystrike += GetApitudeDeadlystrike();
        currentDeadlystrike += GetPotencyDeadlystrike();
        currentDeadlystrike += GetFlagDeadlystrike();

        return GetBaseDeadlystrike() + currentDeadlystrike;
    }

    public int GetBaseDeadlystrike() {
        return 0;
    }

    public int GetApitudeDeadlystrike() {
        return GetApitudeAttribValue("deadlystrikeenhance_r");
    }

    public int GetPotencyDeadlystrike() {
        return GetPotencyAttribValue("deadlystrikeenhance_r");
    }

    public int GetFlagDeadlystrike() {
        return GetFlagAttribValue("deadlystrikeenhance_r");
    }


    public int GetDefendDeadlystrike() {
        // Reads the same deadlyStrike[0] value as GetDeadlystrike but adds no aptitude, potency or
        // flag part. The aptitude and potency variants below return 0.
        int currentDeadlystrike = npc.deadlyStrike[0].nCurrentDeadlyStrike;
        return GetBaseDefendDeadlystrike() + currentDeadlystrike;
    }

    public int GetBaseDefendDeadlystrike() {
        return 0;
    }

    public int GetApitudeDefendDeadlystrike() {
        return 0;
    }

    public int GetPotencyDefendDeadlystrike() {
        return 0;
    }

    #endregion


    #region resist

    public int GetGoldResist() {
        // Resist getters read npc.arrDamages by element: 1 gold, 2 wood, 3 water, 4 fire, 5 earth.
        // Each element gets the same "damage_all_resist" bonuses, so an aptitude bonus of 10
        // raises all five by 10.
        int currentDefend = npc.arrDamages[1].GetCurResist();

        currentDefend += GetApitudeResist();
        currentDefend += GetPotencyResist();

        currentDefend += GetFlagResist();

        return GetBaseGoldResist() + currentDefend;
    }

    public int GetBaseGoldResist() {
        return npc.templateData.nGoldResist;
    }

    public int GetWoodResist() {
        int currentDefend = npc.arrDamages[2].GetCurResist();

        currentDefend += GetApitudeResist();
        currentDefend += GetPotencyResist();

        currentDefend += GetFlagResist();

        return GetBaseWoodResist() + currentDefend;
    }

    public int GetBaseWoodResist() {
        return npc.templateData.nWoodResist;
    }

    public int GetWaterResist() {
        int currentDefend = npc.arrDamages[3].GetCurResist();

        currentDefend += GetApitudeResist();
        currentDefend += GetPotencyResist();

        currentDefend += GetFlagResist();

        return GetBaseWaterResist() + currentDefend;
    }

    public int GetBaseWaterResist() {
        // Water resist uses the template's nColdResist.
        return npc.templateData.nColdResist;
    }


    public int GetFireResist() {
        int currentDefend = npc.arrDamages[4].GetCurResist();

        currentDefend += GetApitudeResist();
        currentDefend += GetPotencyResist();

        currentDefend += GetFlagResist();

        return GetBaseFireResist() + currentDefend;
    }

    public int GetBaseFireResist() {
        return npc.templateData.nFireResist;
    }

    public int GetEarthResist() {
        int currentDefend = npc.arrDamages[5].GetCurResist();

        currentDefend += GetApitudeResist();
        currentDefend += GetPotencyResist();

        currentDefend += GetFlagResist();

        return GetBaseEarthResist() + currentDefend;
    }

    public int GetBaseEarthResist() {
        // Earth resist uses the template's nLightResist.
        return npc.templateData.nLightResist;
    }

    public int GetApitudeResist() {
        return GetApitudeAttribValue("damage_all_resist");
    }

    public int GetPotencyResist() {
        return GetPotencyAttribValue("damage_all_resist");
    }

    public int GetFlagResist() {
        return GetFlagAttribValue("damage_all_resist");
    }
    #endregion

    /// <summary>
    /// Builds an item from a view record, with nId set to -1 and maxExp taken from the level table
    /// instead of the record. Fields not copied here, such as fiveAttr, normalSkill, raceSkill and
    /// maxPotency, keep their defaults. InitNpc therefore uses series 0 and applies only extra
    /// skills.
    /// </summary>
    public static PetItem CreatItem(PlayerPets.PetViewItem viewItem) {
        PetItem petItem = new PetItem();
        petItem.nId = -1;
        petItem.petID = viewItem.templateId;
        petItem.petName = viewItem.name;
        petItem.level = viewItem.level;
        petItem.exp = viewItem.experience;
        petItem.maxExp = (int)PetsSetting.GetPetNeedExpByLevel(petItem.level);
        petItem.life = viewItem.life;
        petItem.fightPower = viewItem.fightPower;
        petItem.growLimit = viewItem.growLimit;
        petItem.exchangeForbiddenTime = viewItem.exchangeForbiddenTime;

        // These lists are assigned by reference, so the item and viewItem share them, and changes
        // through one are seen through the other.
        petItem.aptitudesList = viewItem.aptitudesList;
        petItem.aptitudesULList = viewItem.aptitudesULList;
        petItem.potencyList = viewItem.potencyList;
        petItem.extraSkillsList = viewItem.extraSkillsList;
        petItem.finalPotencyList = viewItem.finalPotencyList;

        // Unlike the sync path, petName keeps the view record's name rather than petData.petName.
        petItem.petData = PetsSetting.GetDicPetBaseDataById(petItem.petID);
        petItem.InitNpc();

        return petItem;
    }

    public List<int> mFlagList {
        // Each get clears and refills the same _flagList with five flag ids, read from the task
        // values for slots 2 to 6 of the pet's name group. Callers that index mFlagList inside a
        // loop rebuild it on every access, and a held reference changes on the next get.
        get {
            _flagList.Clear();
            for (int i = 2; i <= 6; i++) {
                int flagTaskId = PetsSetting.GetTaskId(petData.nNameGroup, i);
                flagTaskId = Player.me.GetTaskValue(PetsSetting.PetFlag_TaskGroupId, flagTaskId);
                _flagList.Add(flagTaskId);
            }
            return _flagList;
        }
    }

    public int PetWeaponLv {
        get {
            // Slot 1 of the same task group holds the pet's weapon level.
            int taskId = PetsSetting.GetTaskId(petData.nNameGroup, 1);
            taskId = Player.me.GetTaskValue(PetsSetting.PetFlag_TaskGroupId, taskId);
            return taskId;
        }
    }

    /// <summary>
    /// Sums nPetFightPower over the flags whose ids resolve to a PetFlag. Unknown ids add nothing.
    /// </summary>
    public int GetFlagFightPower() {
        int powerFightPower = 0;
        for (int i = 0; i < mFlagList.Count; i++) {
            PetsSetting.PetFlag petFlag = PetsSetting.GetPetFlagById(mFlagList[i]);
            if (petFlag != null) {
                powerFightPower += petFlag.nPetFightPower;
            }
        }
        return powerFightPower;
    }

    /// <summary>
    /// Same walk as GetFlagFightPower, summing the master-side fight power instead.
    /// </summary>
    public int GetFlagMasterFightPower() {
        int masterFightPower = 0;
        for (int i = 0; i < mFlagList.Count; i++) {
            PetsSetting.PetFlag petFlag = PetsSetting.GetPetFlagById(mFlagList[i]);
            if (petFlag != null) {
                masterFightPower += petFlag.nMasterFightPower;
            }
        }

        return masterFightPower;
    }

    /// <summary>
    /// Finds the weapon by name group and current weapon level, and yields 0 when no weapon
    /// matches.
    /// </summary>
    public int GetWeaponFightPower() {
        int fightPower = 0;
        PetsSetting.PetWeapon petWeapon = PetsSetting.GetPetWeaponByGroupAndLv(petData.nNameGroup, PetWeaponLv);
        if (petWeapon != null) {
            fightPower = petWeapon.nPetFightPower;
        }

        return fightPower;
    }

    /// <summary>
    /// Master-side counterpart of GetWeaponFightPower, also 0 when no weapon matches.
    /// </summary>
    public int GetWeaponMasterFightPower() {
        int fightPower = 0;
        PetsSetting.PetWeapon petWeapon = PetsSetting.GetPetWeaponByGroupAndLv(petData.nNameGroup, PetWeaponLv);
        if (petWeapon != null) {
            fightPower = petWeapon.nMasterFightPower;
        }

        return fightPower;
    }

    /// <summary>
    /// Merges the pet-side magic of every resolved flag into one entry per attribute type. All
    /// three values are summed, so two flags that each give lifemax_v 100 produce one entry of 200.
    /// </summary>
    public List<MagicAttrib> GetFlagMagicAttribs() {
        Dictionary<MAGIC_ATTRIB, MagicAttrib> finalMagicAttribDict = new Dictionary<MAGIC_ATTRIB, MagicAttrib>();
        for (int i = 0; i < mFlagList.Count; i++) {
            PetsSetting.PetFlag petFlag = PetsSetting.GetPetFlagById(mFlagList[i]);
            if (petFlag != null) {
                for (int j = 0; j < petFlag.listPetMagic.Count; j++) {
                    // 将同名的属相相加起来
                    if (finalMagicAttribDict.ContainsKey(petFlag.listPetMagic[j].attribType)) {
                        MagicAttrib ma = finalMagicAttribDict[petFlag.listPetMagic[j].attribType];
                        ma.value[0] += petFlag.listPetMagic[j].value[0];
                        ma.value[1] += petFlag.listPetMagic[j].value[1];
                        ma.value[2] += petFlag.listPetMagic[j].value[2];

                    } else {
                        // The first occurrence of a type creates a new MagicAttrib, and later
                        // occurrences add into that object.
                        MagicAttrib newMagic = new MagicAttrib(petFlag.listPetMagic[j].attribType,
                            petFlag.listPetMagic[j].value[0], petFlag.listPetMagic[j].value[1], petFlag.listPetMagic[j].value[2]);
                        finalMagicAttribDict.Add(newMagic.attribType, newMagic);
                    }
                }
            }
        }

        return finalMagicAttribDict.AsList();
    }

    /// <summary>
    /// Same merge as GetFlagMagicAttribs, applied to the flags' master-side magic lists.
    /// </summary>
    public List<MagicAttrib> GetFlagMasterMagicAttribs() {
        Dictionary<MAGIC_ATTRIB, MagicAttrib> finalMagicAttribDict = new Dictionary<MAGIC_ATTRIB, MagicAttrib>();
        for (int i = 0; i < mFlagList.Count; i++) {
            PetsSetting.PetFlag petFlag = PetsSetting.GetPetFlagById(mFlagList[i]);
            if (petFlag != null) {
                for (int j = 0; j < petFlag.listMasterMagic.Count; j++) {
                    // 将同名的属相相加起来
                    if (finalMagicAttribDict.ContainsKey(petFlag.listMasterMagic[j].attribType)) {
                        MagicAttrib ma = finalMagicAttribDict[petFlag.listMasterMagic[j].attribType];
                        ma.value[0] += petFlag.listMasterMagic[j].value[0];
                        ma.value[1] += petFlag.listMasterMagic[j].value[1];
                        ma.value[2] += petFlag.listMasterMagic[j].value[2];

                    } else {
                        MagicAttrib newMagic = new MagicAttrib(petFlag.listMasterMagic[j].attribType,
                            petFlag.listMasterMagic[j].value[0], petFlag.listMasterMagic[j].value[1], petFlag.listMasterMagic[j].value[2]);
                        finalMagicAttribDict.Add(newMagic.attribType, newMagic);
                    }
                }
            }
        }

        return finalMagicAttribDict.AsList();
    }

    /// <summary>
    /// Returns the weapon's own listPetMagic list itself, or an empty list when no weapon matches
    /// the group and level.
    /// </summary>
    public List<MagicAttrib> GetWeaponMagicAttribs() {
        List<MagicAttrib> magicList = new List<MagicAttrib>();
        PetsSetting.PetWeapon petWeapon = PetsSetting.GetPetWeaponByGroupAndLv(petData.nNameGroup, PetWeaponLv);
        if (petWeapon != null) {
            magicList = petWeapon.listPetMagic;
        }

        return magicList;
    }

    /// <summary>
    /// Master-side counterpart, returning the weapon's listMasterMagic list itself or an empty
    /// list.
    /// </summary>
    public List<MagicAttrib> GetWeaponMasterMagicAttribs() {
        List<MagicAttrib> masterMagicList = new List<MagicAttrib>();
        PetsSetting.PetWeapon petWeapon = PetsSetting.GetPetWeaponByGroupAndLv(petData.nNameGroup, PetWeaponLv);
        if (petWeapon != null) {
            masterMagicList = petWeapon.listMasterMagic;
        }

        return masterMagicList;
    }

}


/// <summary>
/// Plain holder that pairs a magic attribute name with a float amount. It has no behavior of its
/// own.
/// </summary>
public class MagicDefine {
    public string strMagic;
    public float nNum;
}
