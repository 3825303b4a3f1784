/*
 * Holds the client's view of pets and sends pet requests to server scripts. Owned pets are kept in
 * a dictionary keyed by nId. The battle queue is an ordered list of pet ids, where -1 marks an
 * empty slot. Other players' pets are kept in a separate dictionary. The request methods only send
 * a call and touch no local field. The fields change when ProtocolProcess, in the other part of
 * this class, handles a server packet and calls SetBattleQueue, SetDicAllPetData or DelPetData.
 * The getters then read the dictionary and the queue together, so each queue id is looked up as a
 * pet nId.
 */
using System.Collections.Generic;
using Networking;

public partial class PlayerPets
{
    /// <summary>
    /// Decode reads exactly this many ushorts for each of the two aptitude lists, and MaxPotencyNum
    /// as many for each potency list. Changing either value shifts every field read after them in
    /// the packet.
    /// </summary>
    public static int MaxAptitudeNum = 6;
    public static int MaxPotencyNum = 4;

    public enum AIMode
    {
        PAI_Defense,
        PAI_Follow,
        PAI_Attack
    }

    /// <summary>
    /// One pet record read from a packet by Decode, holding aptitude, potency and extra-skill
    /// lists.
    /// </summary>
    public class PetViewItem
    {
        public string name;
        public uint templateId;
        public ushort level;
        public int experience;
        public int life;
        public byte series;
        public ushort growLimit;
        public int exchangeForbiddenTime;
        public int fightPower;
        public List<ushort> aptitudesList;
        public List<ushort> aptitudesULList;
        public List<ushort> potencyList;
        public List<ushort> finalPotencyList;

        public List<int> extraSkillsList;

        /// <summary>
        /// Reads fields strictly in packet order, so the sequence here must match the sender byte
        /// for byte. With 6 aptitudes and 4 potencies, the five header values are followed by
        /// 6+6+4+4 = 20 ushorts before the skill count.
        /// </summary>
        public void Decode(PacketDecoder decoder)
        {
            templateId = decoder.UnpackUInt();
            level = decoder.UnpackUShort();
            experience = decoder.UnpackInt();
            life = decoder.UnpackInt();
            growLimit = decoder.UnpackUShort();

            aptitudesList = new List<ushort>();
            for (int i = 0; i < MaxAptitudeNum; ++i)
            {
                aptitudesList.Add(decoder.UnpackUShort());
            }

            aptitudesULList = new List<ushort>();
            for (int i = 0; i < MaxAptitudeNum; ++i)
            {
                aptitudesULList.Add(decoder.UnpackUShort());
            }

            potencyList = new List<ushort>();
            for (int i = 0; i < MaxPotencyNum; ++i)
            {
                potencyList.Add(decoder.UnpackUShort());
            }
            finalPotencyList = new List<ushort>();
            for (int i = 0; i < MaxPotencyNum; ++i)
            {
                finalPotencyList.Add(decoder.UnpackUShort());
            }

            // The skill count is read here, but its ints come last, after the name, so it must be
            // kept until the loop at the end.
            byte skillnum = decoder.UnpackByte();
            exchangeForbiddenTime = decoder.UnpackInt();
            fightPower = decoder.UnpackInt();
            series = decoder.UnpackByte();
            // The name length is a single byte, so a name's length can be at most 255.
            byte namelen = decoder.UnpackByte();
            name = decoder.UnpackString(namelen, true);

            extraSkillsList = new List<int>();
            for (int i = 0; i < skillnum; ++i)
            {
                extraSkillsList.Add(decoder.UnpackInt());
            }
        }
    }

    /// <summary>
    /// Plain data with two parallel sets of pet attributes: the unprefixed fields and the
    /// s-prefixed fields, with sValid as a flag beside the second set. It has no logic of its own.
    /// </summary>
    public class PetSophisticationInfo
    {
        public int nId;
        public int templateId;
        public int series;
        public int normalSkill;
        public int raceSkill;
        public List<int> extraSkillsList;

        public int growLimit;
        public int growUpperLimit;
        public int growLowerLimit;
        public List<int> aptitudesList;
        public List<int> aptitudesULList;

        public bool sValid;
        public int sTemplateId;
        public int sSeries;
        public List<int> sExtraSkillsList;

        public int sGrowLimit;
        public int sGrowUpperLimit;
        public int sGrowLowerLimit;
        public List<int> sAptitudesList;
        public List<int> sAptitudesULList;
    }

    /// <summary>
    /// Plain data exposed through mPetLearnSkillInfo, pairing a pet's extra skills with a list of
    /// lock flags.
    /// </summary>
    public class PetLearnSkillInfo
    {
        public int nId;
        public int templateId;

        public List<int> extraSkillsList;
        public List<bool> extraSkillsLockList;
    }

    /// <summary>
    /// Pairs a UIPropItem with an m_isFill flag; the constructor only stores both values.
    /// </summary>
    public class PetBatchDeleteItem
    {
        public bool m_isFill;
        public UIPropItem m_item;

        public PetBatchDeleteItem(bool _isFill, UIPropItem _item)
        {
            m_isFill = _isFill;
            m_item = _item;
        }
    }

    /// <summary>
    /// Set from the server's base packet; SetAutoSummon and ChangeAIMode send requests but do not
    /// update these fields.
    /// </summary>
    public bool autoSummon = false;
    public AIMode aiMode;
    private PetLearnSkillInfo _petlearnSkillInfo;

    public PetLearnSkillInfo mPetLearnSkillInfo
    {
        get { return _petlearnSkillInfo; }
        set { _petlearnSkillInfo = value; }
    }

    /// <summary>
    /// Other players' pets, kept apart from the player's own so looking at someone else's pets
    /// never alters _DicAllPetData or the battle queue.
    /// </summary>
    Dictionary<int, PetItem> _DicOtherPlayerPets = new Dictionary<int, PetItem>();
    /// <summary>
    /// Slot-ordered pet ids. An empty slot is -1, and entries are blanked rather than removed, so
    /// slot positions stay fixed.
    /// </summary>
    List<int> _BattleQueue = new List<int>();
    Dictionary<int, PetItem> _DicAllPetData = new Dictionary<int, PetItem>();

    public PlayerPets()
    {
        _DicAllPetData.Clear();
        _BattleQueue.Clear();
    }

    /// <summary>
    /// Appends one slot. A non-negative id already in the queue is logged and stored as -1, so the
    /// slot count still grows while each real id appears once. For example, [5,7] plus 5 gives
    /// [5,7,-1]. Negative ids are appended unchecked, so several -1 slots can exist. The returned
    /// list is the live queue, not a copy.
    /// </summary>
    public List<int> SetBattleQueue(int index)
    {
        if (_BattleQueue.Contains(index) && index >= 0) // multi times
        {
            UnityEngine.Debug.LogErrorFormat("pet battle queue contain id {0},it's repeat", index);
            index = -1;
        }

        _BattleQueue.Add(index);
        return _BattleQueue;
    }

    /// <summary>
    /// Adds or replaces the pet under its nId, so a resent pet overwrites the old record. Returns
    /// the live dictionary.
    /// </summary>
    public Dictionary<int, PetItem> SetDicAllPetData(PetItem item)
    {
        if (_DicAllPetData.ContainsKey(item.nId))
        {
            _DicAllPetData[item.nId] = item;
        }
        else
        {
            _DicAllPetData.Add(item.nId, item);
        }

        return _DicAllPetData;
    }

    /// <summary>
    /// Removes the pet and blanks its queue slot to -1 instead of removing the entry, so later
    /// slots keep their indices. Stopping at the first match relies on SetBattleQueue keeping real
    /// ids unique.
    /// </summary>
    void DelPetData(int nId)
    {
        if (_DicAllPetData.ContainsKey(nId))
        {
            _DicAllPetData.Remove(nId);
        }

        for (int i = 0; i < _BattleQueue.Count; ++i)
        {
            if (_BattleQueue[i] == nId)
            {
                _BattleQueue[i] = -1;  
                break;
            }
        }
    }

    /// <summary>
    /// Same add-or-replace as SetDicAllPetData, but on the other-player dictionary; nothing in this
    /// class removes these entries.
    /// </summary>
    public Dictionary<int, PetItem> SetOtherPlayerPetData(PetItem item)
    {
        if (_DicOtherPlayerPets.ContainsKey(item.nId))
        {
            _DicOtherPlayerPets[item.nId] = item;
        }
        else
        {
            _DicOtherPlayerPets.Add(item.nId, item);
        }

        return _DicOtherPlayerPets;
    }

    /// <summary>
    /// Returns null for unknown ids, which includes the -1 empty slots, so callers walking the
    /// queue must check for null.
    /// </summary>
    public PetItem GetPetItemData(int petId)
    {
        if (!_DicAllPetData.ContainsKey(petId))
        {
            return null;
        }
        return _DicAllPetData[petId];
    }

    public Dictionary<int, PetItem> GetOtherPlayerPetData()
    {
        return _DicOtherPlayerPets;
    }

    /// <summary>
    /// Builds a new dictionary, first adding queued pets in slot order and skipping empty or
    /// unknown slots. It then adds every other pet in the order given by PetItem's own sort. For
    /// queue [7,-1,3] and pets {3,5,7,9}, it inserts 7, 3, then 5 and 9 as sorted. Add cannot hit a
    /// duplicate key, because queued ids are unique and the second loop skips them.
    /// </summary>
    public Dictionary<int, PetItem> GetDicAllPetData()
    {
        Dictionary<int, PetItem> dictionary = new Dictionary<int, PetItem>();
        for (int z = 0, e = _BattleQueue.Count; z < e; ++z)
        {
            var __itemId = _BattleQueue[z];
            if (_DicAllPetData.ContainsKey(__itemId))
            {
                dictionary.Add(__itemId, _DicAllPetData[__itemId]);
            }
        }

        var __list = _DicAllPetData.AsList();
        // List.Sort with no comparer uses PetItem's default comparison, so the order of non-queued
        // pets depends on how PetItem compares.
        __list.Sort();

        for (int m = 0, e = __list.Count; m < e; ++m)
        {
            if (!_BattleQueue.Contains(__list[m].nId))
            {
                dictionary.Add(__list[m].nId, __list[m]);
            }
        }
        return dictionary;
    }

    /// <summary>
    /// Returns the live list, so a caller that changes it changes the stored queue.
    /// </summary>
    public List<int> GetListBattleQueue()
    {
        return _BattleQueue;
    }

    /// <summary>
    /// Sums fightPower over queued pets only; empty slots and ids with no pet data add 0.
    /// </summary>
    public int GetBattleQueueBattlePoint()
    {
        int battlePoint = 0;
        for (int i = 0; i < _BattleQueue.Count; ++i)
        {
            PetItem petItem = GetPetItemData(_BattleQueue[i]);
            if (petItem != null)
            {
                battlePoint += petItem.fightPower;
            }
        }

        return battlePoint;
    }

    /// <summary>
    /// Covers every owned pet, not just queued ones. For each pet it adds the level-based master
    /// bonus looked up by the template's nNameGroup and the pet's level, plus the template's basic
    /// master bonus.
    /// </summary>
    public int GetMasterBattlePoint()
    {
        int battlePoint = 0;

        List<PetItem> petItemList = _DicAllPetData.AsList();
        for(int i = 0, iMax = petItemList.Count; i < iMax; ++i)
        {
            PetItem petItem = petItemList[i];
            PetsSetting.PetsData petData = PetsSetting.GetDicPetBaseDataById(petItem.petID);
            PetsSetting.GiveMasterInfo masterInfo = PetsSetting.GetMasterInfo(petData.nNameGroup, petItem.level);
            battlePoint += masterInfo.nBattlePoint + petData.basicMasterInfo.nBattlePoint;
        }

        return battlePoint;
    }

    /// <summary>
    /// Called before the queue is rebuilt from a server base packet, so old slots do not linger.
    /// </summary>
    public void ClearBattleQueue()
    {
        _BattleQueue.Clear();
    }

    /// <summary>
    /// Searches only the battle queue and returns the first pet flagged summoned, or null if none
    /// is.
    /// </summary>
    public PetItem GetSummonedPet()
    {
        for (int i = 0; i < _BattleQueue.Count; ++i)
        {
            PetItem petItem = GetPetItemData(_BattleQueue[i]);
            if (petItem != null && petItem.summoned == true)
            {
                return petItem;
            }
        }

        return null;
    }

    //以下方法发送协议到服务器，调用服务端脚本实现相关功能

    public void GetPet(int petID)
    {
        // Each request names a server script and function as strings and passes its arguments in
        // order. None waits for a reply.
        RemoteProcedureCall.CallServerScript("PetCmd", "GetPet", petID);
    }

    public void GetBattleQueue()
    {
        RemoteProcedureCall.CallServerScript("PetCmd", "GetBattleQueue");
    }

    public void PutPetInBattleQueue(int queueIndex, int id)
    {
        RemoteProcedureCall.CallServerScript("PetCmd", "PutPetInBattleQueue", queueIndex, id);
    }

    public void RemovePetFromBattleQueue(int queueIndex)
    {
        RemoteProcedureCall.CallServerScript("PetCmd", "RemovePetFromBattleQueue", queueIndex);
    }

    public void IsAutoSummon()
    {
        RemoteProcedureCall.CallServerScript("PetCmd", "IsAutoSummon");
    }

    public void SetAutoSummon(int value)
    {
        RemoteProcedureCall.CallServerScript("PetCmd", "SetAutoSummon", value);
    }

    //改变AI控制模式
    public void ChangeAIMode(AIMode aiMode)
    {
        // The enum is sent as its int value, so the member order fixes the wire values: Defense 0,
        // Follow 1, Attack 2. ProtocolS2CBase casts back the same way.
        RemoteProcedureCall.CallServerScript("PetCmd", "ChangeAIMode", (int)aiMode);
    }

    public void LotteryPetsRequest(int rType)
    {
        // Unlike the other pet calls, this goes to the LotteryDrowCmd script.
        RemoteProcedureCall.CallServerScript("LotteryDrowCmd", "LotteryDraw", rType);
    }
    public void GetAIMode()
    {
        RemoteProcedureCall.CallServerScript("PetCmd", "GetAIMode");
    }

    public void Summon(int petID)
    {
        RemoteProcedureCall.CallServerScript("PetCmd", "Summon", petID);
    }

    public void Recall(int petID)
    {
        RemoteProcedureCall.CallServerScript("PetCmd", "Recall", petID);
    }

    public void SetPotency(int petID, int potency1, int potency2, int potency3, int potency4)
    {
        RemoteProcedureCall.CallServerScript("PetCmd", "SetPotency", petID, potency1, potency2, potency3, potency4);
    }

    public void ResetPotency(int petID)
    {
        RemoteProcedureCall.CallServerScript("PetCmd", "ResetPotency", petID);
    }

    public void GetSophisticationInfo(int petID)
    {
        RemoteProcedureCall.CallServerScript("PetCmd", "GetSophisticationInfo", petID);
    }

    public void Sophistication(int petID)
    {
        RemoteProcedureCall.CallServerScript("PetCmd", "Sophistication", petID);
    }

    public void SaveSophistication(int petID)
    {
        RemoteProcedureCall.CallServerScript("PetCmd", "SaveSophistication", petID);
    }

    public void GetSkillLearnInfo(int petID)
    {
        RemoteProcedureCall.CallServerScript("PetCmd", "GetSkillLearnInfo", petID);
    }

    public void LockLearnSkill(int petID, int slotIndex)
    {
        RemoteProcedureCall.CallServerScript("PetCmd", "LockLearnSkill", petID, slotIndex);
    }

    public void UnlockLearnSkill(int petID, int slotIndex)
    {
        RemoteProcedureCall.CallServerScript("PetCmd", "UnlockLearnSkill", petID, slotIndex);
    }

    public void LearnSkill(int petID, int skillID)
    {
        RemoteProcedureCall.CallServerScript("PetCmd", "LearnSkill", petID, skillID);
    }

    public void DeletePet(int petID)
    {
        RemoteProcedureCall.CallServerScript("PetCmd", "DeletePet", petID);
    }

    public void DeletePets(Dictionary<int, PetItem> list)
    {
        // Joins the dictionary keys into one string with a trailing comma; for example, keys 3 and
        // 8 give "3,8,". An empty dictionary sends nothing.
        string petInfo = string.Empty;
        foreach(var item in list)
        {
            petInfo += string.Format("{0},", item.Key);
        }

        if (!string.IsNullOrEmpty(petInfo))
        {
            RemoteProcedureCall.CallServerScript("PetCmd", "DeletePets", petInfo);
        }
    }

    public void UseItem(int petID, int itemGenre, int itemDetail, int itemParticular, int itemLevel, int extraValue)
    {
        RemoteProcedureCall.CallServerScript("PetCmd", "UseItem", petID, itemGenre, itemDetail, itemParticular, itemLevel, extraValue);
    }

    public void GetOtherPlayerPetInfo(string npcName)
    {
        RemoteProcedureCall.CallServerScript("PetCmd", "ViewOther", npcName);
    }

    /// <summary>
    /// Adds or replaces each listed pet; pets already stored but missing from the list are kept.
    /// </summary>
    private void SetAllInfo(List<PetItem> allInfo)
    {
        for (int i = 0; i < allInfo.Count; ++i)
        {
            SetDicAllPetData(allInfo[i]);
        }
    }

    #region 灵兽骑战旗

    public void DoPetWeaponUpgrade(int selectId)
    {
        RemoteProcedureCall.CallServerScript("PetFlagCmd", "UpgradeWeapon", selectId);
    }

    public void DoPetActiveFlag(int selectId, int flagType, int itemId)
    {
        // Sends flagType plus one, so flagType 0 goes out as 1. DoPetUnActiveFlag and
        // DoPetFlagUpgrade shift it the same way, while DoPetFlagCombine sends its values
        // unchanged.
        RemoteProcedureCall.CallServerScript("PetFlagCmd", "ActivateFlag", selectId, flagType + 1, itemId);
    }

    public void DoPetUnActiveFlag(int selectId, int flagType)
    {
        RemoteProcedureCall.CallServerScript("PetFlagCmd", "DeactivateFlag", selectId, flagType + 1);
    }

    public void DoPetFlagUpgrade(int selectId, int flagType)
    {
        RemoteProcedureCall.CallServerScript("PetFlagCmd", "UpgradeFlag", selectId, flagType + 1);
    }

    public void DoPetFlagCombine(int itemId, int isAll)
    {
        RemoteProcedureCall.CallServerScript("PetFlagCmd", "CompoundFlag", itemId, isAll);
    }

    #endregion
}
