/*
 * Describes a pet to create and lists pet operation error codes; the struct is public, while the
 * enum has no modifier and so is internal.
 */
using System.Collections.Generic;

    /// <summary>
    /// Copying this struct copies only the two list references, so every copy shares the same skill
    /// lists.
    /// </summary>
    public struct PetCreateDesc
    {
        public string        petName;
        public int           petId;
        public string             prefabModel;
        public string             controllerRes;
        public int nAttackId;
        /// <summary>
        /// skillIds and skillLvls are null in a default struct value and must be assigned before
        /// use.
        /// </summary>
        public List<int>          skillIds;
        public List<int>          skillLvls;
    }

    /// <summary>
    /// Codes are explicit and contiguous from 0 to 31, so any integer in that range casts to a
    /// named member.
    /// </summary>
    enum PetErrorType
    {
        Error_Ok = 0,
        Error_InternalError = 1,               //内部错误
        Error_UnknownPetTemplateID = 2,            //宠物模版ID错误
        Error_NoMoreMemory = 3,                //内存不足
        Error_SlotError = 4,                   //格子未开或放生
        Error_LevelLimit = 5,                  //等级限制
        Error_PetDead = 6,                     //死亡
        Error_Summoned = 7,                    //已召唤
        Error_NotSummon = 8,                   //未召唤
        Error_NotInBattleQueue = 9,                //未在战斗序列
        Error_InvalidPetID = 10,                   //宠物ID非法
        Error_PetLifeEnd = 11,                     //放生
        Error_NoEnoughItem = 12,                   //道具不足
        Error_NotSetPotency = 13,                  //未设置授战兽诀
        Error_IsGodPet = 14,                       //神兽
        Error_NoSophistication =15,               //没有洗髓丹
        Error_NoMoreSkillLock = 16,                //没有更多锁定栏了
        Error_AlreadyLocked = 17,                  //已开启
        Error_NoSkill = 18,                        //技能不存在
        Error_NotLocked = 19,                      //栏位未开启
        Error_AlreadyHasSkill = 20,                //已有技能
        Error_InvalidSkillID = 21,                 //技能不存在
        Error_InvalidItem = 22,                    //道具无效
        Error_ParamError = 23,                     //参数错误
        Error_MaxAptitude = 24,                   //已到最值
        Error_RaceError = 25,                     //种族不符
        Error_PetLevelLarger = 26,                 //宠物等级过高
        Error_PetMaxLevel = 27,                    //宠物达到最大等级
        Error_PetMaxLife = 28,                    //已达最大寿命
        Error_NoUnlockedSkills = 29,                  //无候补技能
        Error_ItemLimit = 30,                      //服务器限定指定道具数量上限
        Error_NoEnoughBagSpace = 31,               //背包格子不足
    };
