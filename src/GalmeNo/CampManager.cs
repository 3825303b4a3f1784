/*
 * Loads camp, camp-relation and character-relation tables from config bytes read with TabFileEx,
 * then answers two questions about two Npcs: how their camps relate, and how the characters
 * relate. LoadCampBaseConfig fills camp records by id, and LoadCampRelationConfig fills
 * directional relations between camp types; DetermineCampRelation combines both with the Npc's
 * alliance camp. The NPC and player relation loaders each fill one slice of a three-dimensional
 * table for one camp relation. DetermineCharacterRelation picks the slice from the camp relation
 * and indexes it by NpcKind, or by fight mode for players and their pets. Lookups give configured
 * answers only after the matching tables are loaded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Networking;

namespace GalmeNo
{
    public class CampManager
    {
        /// <summary>
        /// The constructor has no access modifier and is therefore private, so this field is the
        /// only instance.
        /// </summary>
        public static readonly CampManager Instance = new CampManager();

        /// <summary>
        /// System is 0, Normal 1 and Activity 2; these values form both halves of MakeKey keys and
        /// are used as table row selectors.
        /// </summary>
        public enum CampType
        {
            Unknown = -1,
            System,
            Normal,
            Activity,
        }
        //////////////////////////////////////////////////////////////////
        public class CampBaseData
        {
            public int id;
            public string name;
            public CampType campType;
        }

        /// <summary>
        /// Keyed by the CampId column; each id appears at most once because LoadCampBaseConfig
        /// fails on a repeat.
        /// </summary>
        private Dictionary<int, CampBaseData> mDicCampBaseData = new Dictionary<int, CampBaseData>();
        private Dictionary<string, CampType> mDicStr2CampType = new Dictionary<string, CampType>();
        /// <summary>
        /// Keyed by MakeKey(source camp type, target camp type), so it is directional: (Normal,
        /// System) and (System, Normal) are separate entries.
        /// </summary>
        private Dictionary<int, CampRelation.CampRelatonType> mDicCampRelation = new Dictionary<int, CampRelation.CampRelatonType>();

        // 玩家与NPC关系（仅此两种角色在战斗）
        private CharacterRelation.RelationType[,,] mDicNpcRelation = new CharacterRelation.RelationType[(int)CampRelation.CampRelatonType.Count, 15, 15];
        // 玩家与玩家关系
        private CharacterRelation.RelationType[,,] mDicPlayerRelation = new CharacterRelation.RelationType[(int)CampRelation.CampRelatonType.Count, 6, 6];
        
        /// <summary>
        /// The literal "Unknown" maps to CampType.Unknown, which every caller of ParseCampType
        /// rejects, so it behaves like an unrecognized string.
        /// </summary>
        CampManager()
        {
            mDicStr2CampType["System"] = CampType.System;
            mDicStr2CampType["Normal"] = CampType.Normal;
            mDicStr2CampType["Activity"] = CampType.Activity;
            mDicStr2CampType["Unknown"] = CampType.Unknown;
        }

        /// <summary>
        /// Packs two small non-negative values into one int, left in the high 16 bits; e.g. Normal
        /// (1) toward Activity (2) gives 1 &lt;&lt; 16 | 2 = 65538. Shift binds tighter than OR, so
        /// no parentheses are needed.
        /// </summary>
        int MakeKey(int left, int right)
        {
            return left << 16 | right;
        }

        //////////////////////////////////////////////////////////////////
        public void ShowCampInfo()
        {
            // Only sends a request through RemoteProcedureCall; no local state is read or changed.
            RemoteProcedureCall.CallServerScript("CampCmd", "ShowCampInfo");
        }
        //////////////////////////////////////////////////////////////////
        public CampBaseData GetCampBaseData(int campId)
        {
            // When the id was never loaded, a fresh record is returned with id 0, a null name and
            // campType System (the enum's zero value), so by id and type alone it looks like a
            // loaded camp 0 of type System.
            if (mDicCampBaseData.ContainsKey(campId))
                return mDicCampBaseData[campId];

            return new CampBaseData();
        }


        // 加载阵营及阵营关系配置
        public bool LoadCampBaseConfig(byte[] data)
        {
            TabFileEx tabFile = new TabFileEx(data);
            int rows = tabFile.GetHeight();
            // Rows are read from 2 through GetHeight inclusive, so the first row is never treated
            // as camp data.
            for (int i = 2; i <= rows; ++i)
            {
                // Any id below zero, including the -1 passed as the default here, fails the whole
                // load.
                int id = tabFile.GetInteger(i, "CampId", -1);
                if(id < 0)
                {
                    Debug.LogError("Invald camp Id!");
                    // An early false leaves the rows already added in the dictionary. Calling the
                    // loader again with the same data therefore fails on its first row as a
                    // duplicate.
                    return false;
                }

                if(mDicCampBaseData.ContainsKey(id))
                {
                    Debug.LogError("Dumplicate camp Id!");
                    return false;
                }

                CampBaseData cbd = new CampBaseData();
                cbd.id = id;
                cbd.name = tabFile.GetString(i, "CampName");
                string campType = tabFile.GetString(i, "CampType");
                // ParseCampType uses exact, case-sensitive keys, so "normal" fails here just like
                // a misspelling.
                cbd.campType = ParseCampType(campType);
                if (cbd.campType == CampType.Unknown)
                {
                    Debug.LogError("Invailid camp Type!");
                    return false;
                }

                mDicCampBaseData.Add(id, cbd);
            }
            return true;
        }

        /// <summary>
        /// Each row names one camp type and gives its relation toward System, Normal and Activity.
        /// For example, the row "Normal | Hostile | Neutral | Allied" stores 65536→Hostile,
        /// 65537→Neutral and 65538→Allied.
        /// </summary>
        public bool LoadCampRelationConfig(byte[] data)
        {
            TabFileEx tabFile = new TabFileEx(data);
            int rows = tabFile.GetHeight();
            for (int i = 2; i <= rows; ++i)
            {
                string str = tabFile.GetString(i, "CampType");
                CampType cType = ParseCampType(str);
                if (cType == CampType.Unknown)
                {
                    Debug.LogError("Invalid camp type.");
                    return false;
                }

                // 和根阵营阵营的关系
                str = tabFile.GetString(i, "System");
                // Any parsed value from None to Allied is accepted as configured, including Self;
                // only unmatched strings fail.
                CampRelation.CampRelatonType crType = CampRelation.Instance.ParseCampRelationType(str);
                if (crType == CampRelation.CampRelatonType.Unknown)
                {
                    Debug.LogError("Invalid camp relation.");
                    return false;
                }
                // Dictionary.Add throws on a key already present, unlike the indexer, so a camp
                // type listed in two rows, or a second run of this loader, raises an exception
                // instead of returning false.
                mDicCampRelation.Add(MakeKey((int)cType, (int)CampType.System), crType);


                // 和一般阵营的关系
                str = tabFile.GetString(i, "Normal");
                crType = CampRelation.Instance.ParseCampRelationType(str);
                if (crType == CampRelation.CampRelatonType.Unknown)
                {
                    Debug.LogError("Invalid camp relation.");
                    return false;
                }
                mDicCampRelation.Add(MakeKey((int)cType, (int)CampType.Normal), crType);

                // 和活动阵营的关系
                str = tabFile.GetString(i, "Activity");
                crType = CampRelation.Instance.ParseCampRelationType(str);
                if (crType == CampRelation.CampRelatonType.Unknown)
                {
                    Debug.LogError("Invalid camp relation.");
                    return false;
                }
                mDicCampRelation.Add(MakeKey((int)cType, (int)CampType.Activity), crType);

            }
            return true;
        }

        /// <summary>
        /// Accepts only None through Allied (0 to 4), which keeps the index inside the table's
        /// first dimension of size Count; other values return false without reading data.
        /// </summary>
        public bool LoadNpcRelationConfig(byte[] data, CampRelation.CampRelatonType type)
        {
            if (type <= CampRelation.CampRelatonType.Unknown || type >=  CampRelation.CampRelatonType.Count)
                return false;

            return LoadNpcRelationConfig(data, (int)type);
        }

        /// <summary>
        /// Performs no range check itself, so campRelationType must already lie in 0 to 4. Each
        /// call overwrites only the slice for that relation.
        /// </summary>
        bool LoadNpcRelationConfig(byte[] data, int campRelationType)
        {
            TabFileEx tabFile = new TabFileEx(data);
            int rows = tabFile.GetHeight();
            for(int i = 2; i <= rows; ++i)
            {
                // The row's NpcKind selects the second index (the self side); each named column
                // then fills one target slot in the third index.
                string str = tabFile.GetString(i, "NpcKind");
                NpcKind kind = ParseNpcKind(str);
                if(kind == NpcKind.Unknown)
                {
                    Debug.LogError("Invalid self npc kind.");
                    return false;
                }


                str = tabFile.GetString(i, "Normal");
                CharacterRelation.RelationType cType = CharacterRelation.Instance.ParseCharacterRelation(str);
                if(cType == CharacterRelation.RelationType.Unknown)
                {
                    Debug.LogError("Invalid character relatiion.");
                    return false;
                }
                // DetermineCharacterRelation reads the third index as (int)targetNpc.kind, so the
                // fixed column numbers used here must equal the NpcKind values of the kinds named
                // by the columns.
                mDicNpcRelation[campRelationType, (int)kind, 0] = cType;
                str = tabFile.GetString(i, "Player");
                cType = CharacterRelation.Instance.ParseCharacterRelation(str);
                if (cType == CharacterRelation.RelationType.Unknown)
                {
                    Debug.LogError("Invalid character relatiion.");
                    return false;
                }
                mDicNpcRelation[campRelationType, (int)kind, 1] = cType;
                str = tabFile.GetString(i, "Partener");
                cType = CharacterRelation.Instance.ParseCharacterRelation(str);
                if (cType == CharacterRelation.RelationType.Unknown)
                {
                    Debug.LogError("Invalid character relatiion.");
                    return false;
                }
                mDicNpcRelation[campRelationType, (int)kind, 2] = cType;
                str = tabFile.GetString(i, "Dialoger");
                cType = CharacterRelation.Instance.ParseCharacterRelation(str);
                if (cType == CharacterRelation.RelationType.Unknown)
                {
                    Debug.LogError("Invalid character relatiion.");
                    return false;
                }
                mDicNpcRelation[campRelationType, (int)kind, 3] = cType;
                str = tabFile.GetString(i, "Silencer");
                cType = CharacterRelation.Instance.ParseCharacterRelation(str);
                if (cType == CharacterRelation.RelationType.Unknown)
                {
                    Debug.LogError("Invalid character relatiion.");
                    return false;
                }
                mDicNpcRelation[campRelationType, (int)kind, 4] = cType;
                str = tabFile.GetString(i, "SilencerNoname");
                cType = CharacterRelation.Instance.ParseCharacterRelation(str);
                if (cType == CharacterRelation.RelationType.Unknown)
                {
                    Debug.LogError("Invalid character relatiion.");
                    return false;
                }
                mDicNpcRelation[campRelationType, (int)kind, 5] = cType;
                str = tabFile.GetString(i, "Peace");
                cType = CharacterRelation.Instance.ParseCharacterRelation(str);
                if (cType == CharacterRelation.RelationType.Unknown)
                {
                    Debug.LogError("Invalid character relatiion.");
                    return false;
                }
                // Indexes 6, 7, 9 and 14 are never written by this loader, so they keep the array
                // default 0, which is RelationType.Neutral rather than Unknown.
                mDicNpcRelation[campRelationType, (int)kind, 8] = cType;
                str = tabFile.GetString(i, "DialogerPeace");
                cType = CharacterRelation.Instance.ParseCharacterRelation(str);
                if (cType == CharacterRelation.RelationType.Unknown)
                {
                    Debug.LogError("Invalid character relatiion.");
                    return false;
                }
                mDicNpcRelation[campRelationType, (int)kind, 10] = cType;
                str = tabFile.GetString(i, "SilencerPeace");
                cType = CharacterRelation.Instance.ParseCharacterRelation(str);
                if (cType == CharacterRelation.RelationType.Unknown)
                {
                    Debug.LogError("Invalid character relatiion.");
                    return false;
                }
                mDicNpcRelation[campRelationType, (int)kind, 11] = cType;
                str = tabFile.GetString(i, "SilencerNonamePeace");
                cType = CharacterRelation.Instance.ParseCharacterRelation(str);
                if (cType == CharacterRelation.RelationType.Unknown)
                {
                    Debug.LogError("Invalid character relatiion.");
                    return false;
                }
                mDicNpcRelation[campRelationType, (int)kind, 12] = cType;
                str = tabFile.GetString(i, "Guard");
                cType = CharacterRelation.Instance.ParseCharacterRelation(str);
                if (cType == CharacterRelation.RelationType.Unknown)
                {
                    Debug.LogError("Invalid character relatiion.");
                    return false;
                }
                mDicNpcRelation[campRelationType, (int)kind, 13] = cType;
            }
            return true;
        }

        /// <summary>
        /// Same range rule as the NPC overload: only None through Allied reach the table.
        /// </summary>
        public bool LoadPlayerRelationConfig(byte[] data, CampRelation.CampRelatonType type)
        {
            if (type <= CampRelation.CampRelatonType.Unknown || type >= CampRelation.CampRelatonType.Count)
                return false;

            return LoadPlayerRelationConfig(data, (int)type);
        }
        /// <summary>
        /// The row's fight mode is the self index and each column is the target fight mode. Cells
        /// for modes missing from the config stay at 0 (Neutral).
        /// </summary>
        bool LoadPlayerRelationConfig(byte[] data, int campRelationType)
        {
            TabFileEx tabFile = new TabFileEx(data);
            int rows = tabFile.GetHeight();
            for (int i = 2; i <= rows; ++i)
            {
                string str = tabFile.GetString(i, "FightModeType");
                FightModeType kind = ParseFightModeType(str);
                if (kind == FightModeType.Unknown)
                {
                    Debug.LogError("Invalid self fightmodeType.");
                    return false;
                }

                str = tabFile.GetString(i, "Peace");
                CharacterRelation.RelationType cType = CharacterRelation.Instance.ParseCharacterRelation(str);
                if (cType == CharacterRelation.RelationType.Unknown)
                {
                    Debug.LogError("Invalid character relatiion.");
                    return false;
                }
                mDicPlayerRelation[campRelationType, (int)kind, 0] = cType;
                str = tabFile.GetString(i, "Camp");
                cType = CharacterRelation.Instance.ParseCharacterRelation(str);
                if (cType == CharacterRelation.RelationType.Unknown)
                {
                    Debug.LogError("Invalid character relatiion.");
                    return false;
                }
                mDicPlayerRelation[campRelationType, (int)kind, 1] = cType;
                str = tabFile.GetString(i, "Alliance");
                cType = CharacterRelation.Instance.ParseCharacterRelation(str);
                if (cType == CharacterRelation.RelationType.Unknown)
                {
                    Debug.LogError("Invalid character relatiion.");
                    return false;
                }
                mDicPlayerRelation[campRelationType, (int)kind, 2] = cType;

                str = tabFile.GetString(i, "Team");
                cType = CharacterRelation.Instance.ParseCharacterRelation(str);
                if (cType == CharacterRelation.RelationType.Unknown)
                {
                    Debug.LogError("Invalid character relatiion.");
                    return false;
                }
                mDicPlayerRelation[campRelationType, (int)kind, 3] = cType;

                str = tabFile.GetString(i, "Butcher");
                cType = CharacterRelation.Instance.ParseCharacterRelation(str);
                if (cType == CharacterRelation.RelationType.Unknown)
                {
                    Debug.LogError("Invalid character relatiion.");
                    return false;
                }
                // Butcher is written to slot 5 and Tong to slot 4, regardless of column order in
                // the file. The lookup indexes by (int)fightModeType, so these numbers must equal
                // those enum values.
                mDicPlayerRelation[campRelationType, (int)kind, 5] = cType;


                str = tabFile.GetString(i, "Tong");
                cType = CharacterRelation.Instance.ParseCharacterRelation(str);
                if (cType == CharacterRelation.RelationType.Unknown)
                {
                    Debug.LogError("Invalid character relatiion.");
                    return false;
                }
                mDicPlayerRelation[campRelationType, (int)kind, 4] = cType;
            }


            return true;
        }

        // 总管函数
        public CampRelation.CampRelatonType DetermineCampRelation(Npc selfNpc, Npc targetNpc)
        {
            // Both Npcs' current camps must have been loaded by LoadCampBaseConfig; otherwise the
            // result is Unknown.
            if (!mDicCampBaseData.ContainsKey(selfNpc.currentCamp))
                return CampRelation.CampRelatonType.Unknown;

            if (!mDicCampBaseData.ContainsKey(targetNpc.currentCamp))
                return CampRelation.CampRelatonType.Unknown;

            CampBaseData selfCBD = mDicCampBaseData[selfNpc.currentCamp];
            CampBaseData targetCBD = mDicCampBaseData[targetNpc.currentCamp];
            
            // 缺省为0
            CampRelation.CampRelatonType relation = CampRelation.CampRelatonType.None;
            // Sharing a camp id returns Self before any type-pair lookup, even if the pair is
            // configured.
            if (selfCBD.id == targetCBD.id)
            {
                return CampRelation.CampRelatonType.Self;
            }
            else
            {
                int key = MakeKey((int)selfCBD.campType, (int)targetCBD.campType);
                // A type pair absent from the relation config leaves the result at None, and the
                // alliance check below is skipped.
                if (mDicCampRelation.ContainsKey(key))
                {
                    // Only the self Npc's alliance camp is compared with the target's camp id, so
                    // A can count B as Allied while B still gets the configured relation toward A.
                    if(selfNpc.curAllianceCamp == targetCBD.id)
                    {
                        relation = CampRelation.CampRelatonType.Allied;
                    }
                    else
                    {
                        relation = mDicCampRelation[key];
                    }
                }
                   
            }

            return relation;
        }

        /// <summary>
        /// First derives the camp relation, then resolves a character relation from one of two
        /// tables: the player table for player–player and player–pet pairs, and the NPC table
        /// otherwise. Players and pets are compared through their owning players, with team and
        /// family shortcuts checked before the table.
        /// </summary>
        public CharacterRelation.RelationType DetermineCharacterRelation(Npc selfNpc, Npc targetNpc)
        {
            CampRelation.CampRelatonType campRelationType = DetermineCampRelation(selfNpc, targetNpc);
            // None means the camp type pair is not configured, so no table slice exists to
            // consult.
            if (campRelationType == CampRelation.CampRelatonType.Unknown || campRelationType == CampRelation.CampRelatonType.None)
                return CharacterRelation.RelationType.Unknown;

            // Only these three combinations use fight modes; a pet against a pet, or any pair
            // involving a non-player kind, goes to the NPC table.
            if( (selfNpc.kind == NpcKind.Player && targetNpc.kind == NpcKind.Player) || (selfNpc.kind == NpcKind.Player && targetNpc.kind == NpcKind.Pet) || (selfNpc.kind == NpcKind.Pet && targetNpc.kind == NpcKind.Player))
            {
                // Keeps the camp relation inside the table's first dimension; valid slices are
                // Self through Allied here, since Unknown and None have already returned.
                if (campRelationType < CampRelation.CampRelatonType.Count && campRelationType > CampRelation.CampRelatonType.None)
                {
                    Npc selfPlayer = null;
                    Npc targetPlayer = null;
                    // A pet is replaced by its owner: ownerId is turned into a player id by
                    // PlayerManager, then looked up in NpcSet.
                    if(selfNpc.kind == NpcKind.Player)
                        selfPlayer = selfNpc;
                    else
                        selfPlayer = NpcSet.instance.GetNpc((uint)PlayerManager.Instance.SearchInPlayerID(selfNpc.ownerId));

                    if(targetNpc.kind == NpcKind.Player)
                        targetPlayer = targetNpc;
                    else
                        targetPlayer = NpcSet.instance.GetNpc((uint)PlayerManager.Instance.SearchInPlayerID(targetNpc.ownerId));
                    
                    // If either owner cannot be found, control falls through to the final Unknown.
                    if (selfPlayer != null && targetPlayer != null)
                    {
                        // Covers a player and their own pet, which both resolve to the same player
                        // Npc.
                        if (selfPlayer.id == targetPlayer.id)
                            return CharacterRelation.RelationType.Friendly;

                        // A teamId of 0 means no team, so two players without a team are not
                        // treated as teammates.
                        if (selfPlayer.teamId != 0 && selfPlayer.teamId == targetPlayer.teamId)
                            return CharacterRelation.RelationType.Friendly;

                        // Only the self player's mode must be Tong. For example, self in Tong mode
                        // with FamilyId 7 against a target with FamilyId 7 gives Friendly whatever
                        // the target's mode is.
                        if (selfPlayer.fightModeType == FightModeType.Tong && selfPlayer.FamilyId > 0 && selfPlayer.FamilyId == targetPlayer.FamilyId)
                            return CharacterRelation.RelationType.Friendly;

                        CharacterRelation.RelationType characterRelationType = CharacterRelation.RelationType.Unknown;
                        
                        // Both fight modes must lie in 0 to 5 to fit the 6×6 table; anything else
                        // returns Unknown.
                        if((int)selfPlayer.fightModeType > -1 && (int)selfPlayer.fightModeType < 6 && (int)targetPlayer.fightModeType > -1 && (int)targetPlayer.fightModeType < 6)
                            characterRelationType = mDicPlayerRelation[(int)campRelationType, (int)selfPlayer.fightModeType, (int)targetPlayer.fightModeType];
                        return characterRelationType;
                    }
                }
            }
            else
            {
                if (campRelationType < CampRelation.CampRelatonType.Count && campRelationType > CampRelation.CampRelatonType.None)
                {
                    CharacterRelation.RelationType characterType = CharacterRelation.RelationType.Unknown;
                    // Both kinds must lie in 0 to 14 to fit the 15×15 table; out-of-range kinds
                    // give Unknown.
                    if ((int)selfNpc.kind > -1 && (int)selfNpc.kind < 15 && (int)targetNpc.kind > -1 && (int)targetNpc.kind < 15)
                        characterType = mDicNpcRelation[(int)campRelationType, (int)selfNpc.kind, (int)targetNpc.kind];
                    return characterType;
                }
            }

            return CharacterRelation.RelationType.Unknown;
        }
        //////////////////////////////////////////////////////////////////

        CampType ParseCampType(string campType)
        {
            // Dictionary.ContainsKey throws ArgumentNullException for a null string, unlike the ==
            // comparisons in the other two parsers, which return Unknown for null.
            if(mDicStr2CampType.ContainsKey(campType))
                return mDicStr2CampType[campType];

            return CampType.Unknown;
        }

        NpcKind ParseNpcKind(string npcKind)
        {
            // Recognizes twelve exact, case-sensitive names, including Pet, which has no column in
            // the NPC relation config.
            if (npcKind == "Normal")
                return NpcKind.Normal;
            else if (npcKind == "Player")
                return NpcKind.Player;
            else if (npcKind == "Partener")
                return NpcKind.Partener;
            else if (npcKind == "Dialoger")
                return NpcKind.Dialoger;
            else if (npcKind == "Silencer")
                return NpcKind.Silencer;
            else if (npcKind == "SilencerNoname")
                return NpcKind.SilencerNoname;
            else if (npcKind == "Peace")
                return NpcKind.Peace;
            else if (npcKind == "DialogerPeace")
                return NpcKind.DialogerPeace;
            else if (npcKind == "SilencerPeace")
                return NpcKind.SilencerPeace;
            else if (npcKind == "SilencerNonamePeace")
                return NpcKind.SilencerNonamePeace;
            else if (npcKind == "Guard")
                return NpcKind.Guard;
            else if(npcKind == "Pet")
                return NpcKind.Pet;
            return NpcKind.Unknown;
        }

        FightModeType ParseFightModeType(string fightModeType)
        {
            // Recognizes six exact, case-sensitive fight mode names; anything else, including
            // null, gives Unknown.
            if (fightModeType == "Peace")
                return FightModeType.Peace;
            else if (fightModeType == "Camp")
                return FightModeType.Camp;
            else if (fightModeType == "Alliance")
                return FightModeType.Alliance;
            else if(fightModeType == "Team")
                return FightModeType.Team;
            else if(fightModeType == "Tong")
                return FightModeType.Tong;
            else if(fightModeType == "Butcher")
                return FightModeType.Butcher;

            return FightModeType.Unknown;
        }
    }
}
