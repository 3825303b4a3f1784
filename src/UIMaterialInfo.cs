/*
 * Provides client lookups for material dungeons. Three tab-file loaders build dictionaries of
 * types, dungeons grouped by type, and preview rewards; the query methods combine that table data
 * with live Player.me task values under TASK_GROUP. Enter and buy counters are found through a
 * fixed type-to-task-id map built in the constructor, and the VIP rules compare the player's VIP
 * level with each type's priced tiers. The loaders must run before any query that reads their
 * dictionaries, and each loader replaces its dictionaries wholesale.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIMaterialInfo
{
    public enum ShowType
    {
        emBuyBuff = 1,
        emBuyExp = 2,
        emTime = 3,
    }

    public enum Type
    {
        emShenYi = 1,
        emShengBing = 2,
        emGem = 3,
        emExperience = 4,
        emYinBi = 5,
        emPet = 6,
    }

    public const int MAX_ENTER_TIMES = 2;        //最多可进入次数
    public const int MAX_BUY_TIMES = 3;          //最多可购买次数
    public const int TASK_GROUP = 4425;          //与服务器连接用的组id
    public const int TASK_SHOW_TYPE = 111;      //服务器传来的显示标识

    //类型和副本列表
    private Dictionary<int, List<int>> mDicType2FBList;
    //材料类型
    private Dictionary<int, MaterialType> mDicMaterialType;
    //副本
    private Dictionary<int, MaterialData> mDicMaterialData;
    //副本奖励
    private Dictionary<int, MaterialAward> mDicMaterialAward;
    //通讯ID对应
    private Dictionary<int, MaterialTask> mDicMaterialTask;
    //关联游戏提示服务器组
    private Dictionary<int, int> mDicMaterialShowValueTask;

    /// <summary>
    /// Created eagerly when the class initializes, so the constructor's task-id maps exist before
    /// any loader runs.
    /// </summary>
    private static UIMaterialInfo _instance = new UIMaterialInfo();
    public static UIMaterialInfo Instance
    {
        get
        {
            return _instance;
        }
    }

    private UIMaterialInfo()
    {
        mDicMaterialTask = new Dictionary<int, MaterialTask>();
        mDicMaterialShowValueTask = new Dictionary<int, int>();

        //通讯中的根据 setting/task.xml
        mDicMaterialTask.Add((int)Type.emShenYi, new MaterialTask() { enter = 101, buy = 102 });
        mDicMaterialTask.Add((int)Type.emShengBing, new MaterialTask() { enter = 103, buy = 104 });
        mDicMaterialTask.Add((int)Type.emYinBi, new MaterialTask() { enter = 105, buy = 106 });
        mDicMaterialTask.Add((int)Type.emExperience, new MaterialTask() { enter = 107, buy = 108 });
        mDicMaterialTask.Add((int)Type.emGem, new MaterialTask() { enter = 109, buy = 110 });
        mDicMaterialTask.Add((int)Type.emPet, new MaterialTask() { enter = 121, buy = 122 });
        // Maps each ShowType to the task id holding its packed value; GetCurRewardLevel and
        // GetNextRewardLevelTime read the emTime entry.
        mDicMaterialShowValueTask.Add((int)ShowType.emBuyBuff, 112);
        mDicMaterialShowValueTask.Add((int)ShowType.emBuyExp, 113);
        mDicMaterialShowValueTask.Add((int)ShowType.emTime, 114);
    }

    /// <summary>
    /// Reads rows 3 through GetHeight inclusive. A repeated Type value makes Dictionary.Add throw
    /// and stops the load part-way.
    /// </summary>
    public void LoadMaterialType(byte[] data)
    {
        mDicMaterialType = new Dictionary<int, MaterialType>();
        TabFileEx tabFile = new TabFileEx(data);

        for (int i = 3; i <= tabFile.GetHeight(); ++i)
        {
            MaterialType materialType = new MaterialType();
            materialType.type = tabFile.GetInteger(i, "Type", 0);
            materialType.name = tabFile.GetString(i, "Name", "");
            materialType.needLevel = tabFile.GetInteger(i, "NeedLevel", 0);
            materialType.vipReq = new List<MaterialVip>();

            //vip价格
            for (int j = 0; j < 3; ++j)
            {
                MaterialVip vipData = new MaterialVip();
                vipData.vipLevel = tabFile.GetInteger(i, "VipLevel" + (j + 1), 0);
                string vipCost = tabFile.GetString(i, "VipCost" + (j + 1), "").Trim(';');
                string[] vipCostArr = vipCost.Split(',');
                if (vipCostArr.Length == 2)
                {
                    vipData.type = (eCurrencyType)(Convert.ToInt32(vipCostArr[0]));
                    vipData.cost = Convert.ToInt32(vipCostArr[1]);
                    vipData.times = j + 1;
                    materialType.vipReq.Add(vipData);
                }
            }

            //模型相关资源
            materialType.modelAbName = tabFile.GetString(i, "ModelBundleName");
            materialType.modelResName = tabFile.GetString(i, "ModelResName");

            //VIP等级和提示显示的对应关系
            string[] tmpShowVip = tabFile.GetString(i, "VipShowLevel").Split(';');
            if(tmpShowVip.Length >= 3)
            {
                string[] minLevel = tmpShowVip[0].Split(',');
                string[] maxLevel = tmpShowVip[1].Split(',');
                string[] targetVal = tmpShowVip[2].Split(',');
                if (minLevel.Length == maxLevel.Length && minLevel.Length == targetVal.Length)
                {
                    for (int j = 0; j < minLevel.Length; j++)
                    {
                        int showData = MakeVipInt(int.Parse(minLevel[j]), int.Parse(maxLevel[j]), int.Parse(targetVal[j]));
                        if (materialType.showVip == null)
                            materialType.showVip = new List<int>();
                        materialType.showVip.Add(showData);
                        int nMinVip, nMaxVip, nTargetVal;
                        ParseVipInt(showData, out nMinVip, out nMaxVip, out nTargetVal);
                    }
                }
                else
                {
                    Debug.LogErrorFormat("materialtype.txt VipShowLevel row {0} is error", i);
                }
            }

            //界面按钮提示
            materialType.showMonthCard = tabFile.GetInteger(i, "MonthCardShow") > 0;
            materialType.showLifeCard = tabFile.GetInteger(i, "LifeCardShow") > 0;
            materialType.showLittleDemon = tabFile.GetInteger(i, "LittleDemonShow");
            materialType.mapTempId = tabFile.GetInteger(i, "MapTempId");

            mDicMaterialType.Add(materialType.type, materialType);
        }
    }

    /// <summary>
    /// Packs one VIP display rule into an int: the minimum level goes in bits 24 and up, the
    /// maximum in bits 16-23, and the target in the low 16 bits. For example, min 3, max 5 and
    /// target 100 give 50331648 + 327680 + 100 = 50659428. For ParseVipInt to get them back, min
    /// must be below 128, max below 256 and target below 65536.
    /// </summary>
    private int MakeVipInt(int minVip, int maxVip, int targetVal)
    {
        return (minVip << 24) | (maxVip << 16) | (targetVal);
    }

    /// <summary>
    /// Reverses MakeVipInt: 50659428 gives 3, 5 and 100.
    /// </summary>
    private void ParseVipInt(int val, out int minVip, out int maxVip, out int targetVal)
    {
        minVip = (val >> 24);
        maxVip = ((val >> 16) & 0xFF);
        targetVal = (val & 0xFFFF);
    }

    /// <summary>
    /// Builds the id lookup and, per type, the dungeon ids in row order. Duplicate IDs make
    /// Dictionary.Add throw.
    /// </summary>
    public void LoadMaterialData(byte[] data)
    {
        mDicMaterialData = new Dictionary<int, MaterialData>();
        mDicType2FBList = new Dictionary<int, List<int>>();

        TabFileEx tabFile = new TabFileEx(data);

        for (int i = 3; i <= tabFile.GetHeight(); ++i)
        {
            MaterialData materialData = new MaterialData();
            materialData.id = tabFile.GetInteger(i, "ID", 0);
            materialData.type = tabFile.GetInteger(i, "Type", 0);
            materialData.needLevel = tabFile.GetInteger(i, "NeedLevel", 0);
            materialData.recommendBp = tabFile.GetInteger(i, "RecommendBP", 0);
            mDicMaterialData.Add(materialData.id, materialData);

            List<int> lFbList;
            if (mDicType2FBList.TryGetValue(materialData.type, out lFbList))
            {
                lFbList.Add(materialData.id);
            }
            else
            {
                lFbList = new List<int>();
                lFbList.Add(materialData.id);
                mDicType2FBList.Add(materialData.type, lFbList);
            }
        }
    }

    public void LoadMaterialAward(byte[] data)
    {
        mDicMaterialAward = new Dictionary<int, MaterialAward>();
        TabFileEx tabFile = new TabFileEx(data);
        // Each PreViewAward entry is a comma list, kept only if it has at least five fields. All
        // of its fields are stored as ints in lstParams in column order, so
        // "1,17001,1,1,255,255,255" gives seven params.
        for (int i = 3; i <= tabFile.GetHeight(); ++i)
        {
            MaterialAward materialAward = new MaterialAward();
            materialAward.id = tabFile.GetInteger(i, "ID", 0);
            string strPreViewAward = tabFile.GetString(i, "PreViewAward", "").Trim(';');
            string[] arrPreViewAward = strPreViewAward.Split(';');
            materialAward.awardList = new List<RewardData>();
            for (int j = 0; j < arrPreViewAward.Length; ++j)
            {
                //类型----ID-----num----bind---r---g---b
                //1-----17001-----1-----1--255--255--255
                string[] arrPreView = arrPreViewAward[j].Split(',');
                if (arrPreView.Length >= 5)
                {
                    RewardData rewardData = new RewardData();
                    rewardData.type = eRewardType.REWARD_Type_Item;

                    rewardData.lstParams = new List<int>();
                    for (int k = 0; k < arrPreView.Length; ++k)
                    {
                        rewardData.lstParams.Add(Convert.ToInt32(arrPreView[k]));
                    }
                    materialAward.awardList.Add(rewardData);
                }
            }

            mDicMaterialAward.Add(materialAward.id, materialAward);
        }
    }

    /// <summary>
    /// Returns a new list on each call, in the dictionary's enumeration order.
    /// </summary>
    public List<int> GetMaterialTypeList()
    {
        List<int> result = new List<int>();
        foreach (var item in mDicMaterialType)
        {
            result.Add(item.Key);
        }
        return result;
    }

    /// <summary>
    /// For a known type this returns the stored list itself, so changing it changes the loaded
    /// data. Unknown types get a fresh empty list.
    /// </summary>
    public List<int> GetMaterialFbList(int nType)
    {
        List<int> result;
        if (mDicType2FBList.TryGetValue(nType, out result))
        {
            return result;
        }
        return new List<int>();
    }

    public bool TryGetMaterialType(int nType, out MaterialType materialType)
    {
        if (mDicMaterialType.TryGetValue(nType, out materialType))
        {
            return true;
        }
        return false;
    }

    public bool TryGetMaterialData(int nId, out MaterialData materialData)
    {
        if (mDicMaterialData.TryGetValue(nId, out materialData))
        {
            return true;
        }
        return false;
    }

    public bool TryGetMaterialAward(int nId, out MaterialAward materialAward)
    {
        if (mDicMaterialAward.TryGetValue(nId, out materialAward))
        {
            return true;
        }
        return false;
    }

    //下一次的VIP等级，等服务器处理
    public bool TryGetMaterialVip(int nType, out MaterialVip materialVip)
    {
        MaterialType mType;
        if(TryGetMaterialType(nType, out mType))
        {
            int nCurIndex = this.GetBuyCount(nType);
            if(nCurIndex < mType.vipReq.Count)
            {
                materialVip = mType.vipReq[nCurIndex];
                return true;
            }
        }

        materialVip = new MaterialVip();
        return false;
    }

    //获取下一个可购买VIP，界面红字提示
    public bool GetNextVipData(int nType, out MaterialVip materialVip)
    {
        MaterialType mType;
        if (TryGetMaterialType(nType, out mType) && mType.vipReq.Count > 0)
        {
            int nCurVipLevel = Player.me.vipLevel;
            if(nCurVipLevel >= mType.vipReq[mType.vipReq.Count - 1].vipLevel)
            {
                materialVip = mType.vipReq[mType.vipReq.Count - 1];
                return true;
            }
            else if(nCurVipLevel < mType.vipReq[0].vipLevel)
            {
                materialVip = mType.vipReq[0];
                return true;
            }
            else
            {
                for (int i = 0; i < mType.vipReq.Count - 1; ++i)
                {
                    if (nCurVipLevel >= mType.vipReq[i].vipLevel && nCurVipLevel < mType.vipReq[i + 1].vipLevel)
                    {
                        materialVip = mType.vipReq[i + 1];
                        return true;
                    }
                }
            }
        }

        materialVip = new MaterialVip();
        materialVip.vipLevel = -1;
        return false;
    }

    //当前可以购买次数
    public int GetCanBuyCount(int nType)
    {
        MaterialType mType;
        int nCanBuyCount = 0;
        if (TryGetMaterialType(nType, out mType))
        {
            int nCurVipLevel = Player.me.curVipLevel;
            for(int i = 0; i < mType.vipReq.Count; ++i)
            {
                if(nCurVipLevel >= mType.vipReq[i].vipLevel)
                {
                    nCanBuyCount = mType.vipReq[i].times;
                }
            }
        }
        return nCanBuyCount;
    }

    //进入副本次数
    public int GetEnterCount(int nType)
    {
        if (!mDicMaterialTask.ContainsKey(nType))
            return 0;
        return Player.me.GetTaskValue(TASK_GROUP, mDicMaterialTask[nType].enter);
    }

    //购买进入副本的次数
    public int GetBuyCount(int nType)
    {
        if (!mDicMaterialTask.ContainsKey(nType))
            return 0;
        return Player.me.GetTaskValue(TASK_GROUP, mDicMaterialTask[nType].buy);
    }

    //奖励次数
    public int GetRewardLevel(int nId)
    {
        return Player.me.GetTaskValue(TASK_GROUP, nId);
    }

    //判断需要显示的位数,是否显示购买BUFF
    public bool IsShow( int nShowType)
    {
        int nShowValue = Player.me.GetTaskValue(TASK_GROUP, TASK_SHOW_TYPE);
        nShowValue >>= nShowType;
        return (Utils.GetLowBit(ref nShowValue, 1) > 0);
    }

    //判断是否能够扫荡
    public bool IsHaveSweep(int nId)
    {
        MaterialData materialData;
        if (TryGetMaterialData(nId, out materialData))
        {
            if (materialData.type == (int)Type.emExperience || materialData.type == (int)Type.emYinBi)
            {
                return false;
            }
            return true;
        }
        return false;
    }

    //当前活动怪物经验总倍数
    public int GetCurRewardLevel()
    {
        int nValue = Player.me.GetTaskValue(TASK_GROUP, mDicMaterialShowValueTask[(int)ShowType.emTime]);
        nValue >>= 16;
        return Utils.GetLowBit(ref nValue, 16);
    }

    //下一次经验倍数开发多久
    public int GetNextRewardLevelTime()
    {
        int nValue = Player.me.GetTaskValue(TASK_GROUP, mDicMaterialShowValueTask[(int)ShowType.emTime]);
        return Utils.GetLowBit(ref nValue, 16);
    }

    //检测vip富文本
    public bool ShowVipInfo(int nType, out int targetVal)
    {
        MaterialType mType;
        bool bFind = false;
        targetVal = -1;
        if (TryGetMaterialType(nType, out mType))
        {
            if (mType.showVip != null)
            {
                int curVipLevel = Player.me.vipLevel;

                int nMinVip, nMaxVip;
                for (int i = 0; i < mType.showVip.Count; ++i)
                {
                    ParseVipInt(mType.showVip[i], out nMinVip, out nMaxVip, out targetVal);

                    if (curVipLevel >= nMinVip && curVipLevel <= nMaxVip)
                    {
                        bFind = true;
                        break;
                    }
                }
            }
        }
        return bFind;
    }

    /// <summary>
    /// A card prompt shows only when the type enables it and the stored task value is not later
    /// than GameUtils.GetTime().
    /// </summary>
    public void ShowMonthAndLifeCard(int nType, out bool showMonthCard, out bool showLifeCard)
    {
        MaterialType mType;
        if (TryGetMaterialType(nType, out mType))
        {
            //月卡、终生卡是否购买
            showMonthCard = mType.showMonthCard && (Player.me.GetTaskValue(4421, 102) > GameUtils.GetTime()) == false;
            showLifeCard = mType.showLifeCard && (Player.me.GetTaskValue(4421, 104) > GameUtils.GetTime()) == false;
        }
        else
        {
            showMonthCard = false;
            showLifeCard = false;
        }
    }

    /// <summary>
    /// Values 1 and 2 map to fixed item indexes. The result is forced to 0 when that item is not
    /// found or its timeOut is still later than the current time. Any other value is passed through
    /// unchanged.
    /// </summary>
    public void ShowLittleDemon(int nType, out int showLittleDemon)
    {
        MaterialType mType;
        if (TryGetMaterialType(nType, out mType))
        {
            showLittleDemon = mType.showLittleDemon;
            ItemIndex? itemIndex = null;
            //鄙视一下：是写死的
            if (showLittleDemon == 1)
            {
                itemIndex = new ItemIndex
                {
                    nGenre = 1,
                    nDetailType = 16,
                    nParticular = 1,
                    nLevel = 1,
                };
            }
            else if (showLittleDemon == 2)
            {
                itemIndex = new ItemIndex
                {
                    nGenre = 1,
                    nDetailType = 15,
                    nParticular = 1,
                    nLevel = 1,
                };
            }
            if (itemIndex != null)
            {
                Item item = FindItem(itemIndex.Value);
                if (item == null || item.timeOut > (uint)GameUtils.GetTime())
                {
                    showLittleDemon = 0;
                }
            }
        }
        else
        {
            showLittleDemon = 0;
        }
    }

    //寻找物品
    public Item FindItem(ItemIndex itemIndex)
    {
        //先找装备的
        int nPosition = ItemManager.GetEquipPos(itemIndex.nDetailType);
        ItemRoom room = PlayerItem.GetRoom(ITEM_ROOM.EQUIP);
        uint itemId = room.GetCell(nPosition, 0);
        if (itemId > 0)
        {
            return ItemManager.instance.GetItemByID(itemId);
        }

        //再找背包中的
        ITEM_ROOM[] itemRooms =
        {
            ITEM_ROOM.EQUIP,
            ITEM_ROOM.MAINBAG, //背包
            ITEM_ROOM.REPOSITORY, //仓库
        };
        for (int i = 0; i < itemRooms.Length; ++i)
        {
            Item tmpItem = ItemManager.instance.GetItemByIndex(itemIndex, itemRooms[i]);	
            if (tmpItem != null)
            {
                return tmpItem;
            }
        }
        return null;
    }

    //根据地图Id找到对应的类型
    public int GetMaterialType(int mapTempId)
    {
        Dictionary<int, MaterialType>.Enumerator it = mDicMaterialType.GetEnumerator();
        while (it.MoveNext())
        {
            if (it.Current.Value.mapTempId == mapTempId)
                return it.Current.Key;
        }
        return -1;
    }


}
