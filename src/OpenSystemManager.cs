/*
 * Loads the system-open table and the target-reward table. It answers whether a system is open or
 * a target has been rewarded by reading the player's task values in two task groups. Task value
 * changes in those groups are re-broadcast as Key_OpenSystem or Key_TargetReward, but only once
 * OnLoginOver has set the ready flag. Lookups need LoadOpenSystemData or LoadTargetRewardData to
 * have run first, because the dictionaries are created only there. GetCurrentItem walks targets in
 * nOrder order and picks the first still in progress.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class OpenSystemManager : IManager
{
    private const int PLAYER_TASK_GROUP_ID = 4402;              // 玩家系统开放任务组ID, 系统开放任务ID = 系统ID, 在[PlayerTask.txt]配置
    private const int TARGETREWARD_GROUP_ID = 4403;             // 运营目标任务组ID, 运营目标ID = 显示ID, 在[IdCounter.txt]配置
    private static OpenSystemManager instance_;
    private Dictionary<int, SystemItem> _mDictItemDatas;        // <SystemItem> Key = 显示ID, 在本表配置
    private SortedDictionary<int, int> _mDictOrder2Id;          // <Order, 显示ID>
    private Dictionary<int, OpenItem> _mDictOpenItemDatas;      // <OpenItem> Key = 系统ID, 在[OpenSyetemData.txt]配置
    private Dictionary<eFunctionType, int> _mDictTabName2Id;    // <eDictionaryName, 系统ID>
    private Dictionary<string, List<int>> _mDictUIName2Ids;     // <UIName.cs 类名, List<系统ID>>
    /// <summary>
    /// Set at login and cleared at logout. Task value changes arriving while false are dropped, not
    /// queued.
    /// </summary>
    private bool _mIsReady = false;

    /// <summary>
    /// Null until an OpenSystemManager is constructed. Later constructions replace it.
    /// </summary>
    public static OpenSystemManager Instance
    {
        get { return instance_; }
    }

    // 子运营目标的数据
    public class SystemItem
    {
        /// <summary>
        /// Holds the same value as this item's key in _mDictItemDatas, the ID column.
        /// </summary>
        public int index;
        public int sysId;
        /// <summary>
        /// LoadTargetRewardData does not fill this field, because the ordering is kept in
        /// _mDictOrder2Id instead.
        /// </summary>
        public int nOrder;
        /// <summary>
        /// The loader sets this to true for every row.
        /// </summary>
        public bool showInGame;
        public string conditionDesc;
        public string sysDetailContent;
        public string sysBgTexutre;
        /// <summary>
        /// The key is the leading integer of each reward entry, and entries sharing it are grouped.
        /// Stays null when szReward is empty or no entry has a valid field count.
        /// </summary>
        public Dictionary<int, List<CommonMaterialData>> awards;
        public eShowType ShowType;
        public string ResAbName;
        public string ResName;
        public string EffectAbName;
        public string EffectName;
        public string EffectBindPoint;
        public Vector3 EffectPosOffset;
        public float ResAnimMoveOffset;
    }
    public enum eShowType
    {
        None = 0,
        Model,
        Pic,
    }
    // 系统开放数据
    public class OpenItem
    {
        public int sysId;
        public string szUIName;
        public eFunctionType eTabType;

        public string szSysName;// 为解绑表配置新增
        public string szSysIcon;// 为解绑表配置新增
    }

    // 构造函数
    public OpenSystemManager()
    {
        instance_ = this;
    }

    public string GetName()
    {
        return "OpenSystemManager";
    }

    public bool Init()
    {
        Messenger<int, int>.AddListener("Key_TaskValueChange", OnTaskValueChange);
        return true;
    }

    public void UnInit()
    {
        Messenger<int, int>.RemoveListener("Key_TaskValueChange", OnTaskValueChange);
    }

    /// <summary>
    /// Changes in any other task group are ignored.
    /// </summary>
    private void OnTaskValueChange(int groupId, int taskId)
    {
        if(groupId == PLAYER_TASK_GROUP_ID)
        {
            OnOpenSystem(taskId);
        }
        else if(groupId == TARGETREWARD_GROUP_ID)
        {
            OnTargetReward(taskId);
        }
    }

    private void OnOpenSystem(int taskId)
    {
        if (!_mIsReady)
        {
            return;
        }
        Messenger<int>.Broadcast("Key_OpenSystem", taskId);
    }

    private void OnTargetReward(int taskId)
    {
        if (!_mIsReady)
        {
            return;
        }
        Messenger<int>.Broadcast("Key_TargetReward", taskId);
    }

    public void Update()
    {

    }

    public void OnLoginOver()
    {
        _mIsReady = true;
        // Right after becoming ready, this sends one Key_OpenSystem with -1 in place of a real
        // system id.
        Messenger<int>.Broadcast("Key_OpenSystem", -1);
    }
    public void OnLogout()
    {
        _mIsReady = false;
    }
    public void OnSwitchServer()
    {
    }
    public void OnSwitchServerOver()
    {
    }

    public void ProtocolProcess(byte[] packet, int startIndex)
    {
    }

    /// <summary>
    /// Rows before 3 are skipped. Calling again replaces all three dictionaries. A duplicate ID, or
    /// a szTabName used twice, makes Dictionary.Add throw. A szTabName that is not an eFunctionType
    /// name makes Enum.Parse throw. Rows without szUIName are grouped under the empty string.
    /// </summary>
    public void LoadOpenSystemData(byte[] data)
    {
        _mDictOpenItemDatas = new Dictionary<int, OpenSystemManager.OpenItem>();
        _mDictTabName2Id = new Dictionary<eFunctionType, int>();
        _mDictUIName2Ids = new Dictionary<string, List<int>>();

        TabFileEx file = new TabFileEx(data);
        int height = file.GetHeight();
        for (int i = 3; i <= height; i++)
        {
            int nSysId = file.GetInteger(i, "ID", 0);
            OpenItem item = new OpenItem();
            item.sysId = nSysId;
            // 为解绑表配置新增
            item.szSysName = file.GetString(i, "szSysName", "");
            item.szSysIcon = file.GetString(i, "szSysIcon", "");

            item.szUIName = file.GetString(i, "szUIName", "");
            if (!_mDictUIName2Ids.ContainsKey(item.szUIName))
            {
                _mDictUIName2Ids[item.szUIName] = new List<int>();
            }
            _mDictUIName2Ids[item.szUIName].Add(nSysId);

            string strTabName = file.GetString(i, "szTabName", "");
            if (!String.IsNullOrEmpty(strTabName))
            {
                item.eTabType = (eFunctionType)Enum.Parse(typeof(eFunctionType), strTabName);
                _mDictTabName2Id.Add(item.eTabType, nSysId);
            }

            _mDictOpenItemDatas.Add(nSysId, item);
        }
    }

    /// <summary>
    /// Unlike LoadOpenSystemData, duplicates overwrite instead of throwing. A repeated ID replaces
    /// the item, and a repeated nOrder keeps only the last ID.
    /// </summary>
    public void LoadTargetRewardData(byte[] data)
    {
        _mDictItemDatas = new Dictionary<int, SystemItem>();
        _mDictOrder2Id = new SortedDictionary<int, int>();

        TabFileEx file = new TabFileEx(data);
        int height = file.GetHeight();
        for (int i = 3; i <= height; i++)
        {
            int nOrder = file.GetInteger(i, "nOrder", 0);
            int nId = file.GetInteger(i, "ID", 0);
            SystemItem item = new SystemItem();
            item.index = nId;
            item.sysId = file.GetInteger(i, "nSysId", 0);
            item.showInGame = true;
            string rewardStr = file.GetString(i, "szReward");
            if (!String.IsNullOrEmpty(rewardStr))
            {
                // Entries are split on ';' and fields on ','. Only entries with 3 or 7 fields are
                // used. For example, "5,1001,3" puts the parse of {"1001","3"} into awards[5]. A
                // non-integer first field makes int.Parse throw.
                string[] strs = rewardStr.Split(';');
                foreach (var str in strs)
                {
                    var strs2 = str.Split(',');
                    if (strs2.Length != 3 && strs2.Length != 7)
                    {
                        continue;
                    }
                    var reward = int.Parse(strs2[0]);
                    var rewardRest = new List<string>(strs2);
                    rewardRest.RemoveAt(0);
                    var commonMaterialData = ItemSetting.ParseCommonMaterialData(rewardRest.ToArray());
                    // 一并返回该奖励在奖励组中的位置
                    if (item.awards == null)
                    {
                        item.awards = new Dictionary<int, List<CommonMaterialData>>();
                    }
                    List<CommonMaterialData> group;
                    if (!item.awards.TryGetValue(reward, out group))
                    {
                        group = new List<CommonMaterialData>();
                        item.awards[reward] = group;
                    }
                    group.Add(commonMaterialData);
                }
            }
            // Turns a literal backslash-n typed in the table into a real line break.
            item.conditionDesc = file.GetString(i, "szCondition").Replace(@"\n", "\n");
            item.sysDetailContent = file.GetString(i, "szDetailContent");
            item.sysBgTexutre = file.GetString(i, "szBgTexture");
            // Cast without a range check. A missing column gives 0, which is None.
            item.ShowType = (eShowType)file.GetInteger(i, "ShowType", 0);
            item.ResAbName = file.GetString(i, "ResAbName");
            item.ResName = file.GetString(i, "ResName");
            item.EffectAbName = file.GetString(i, "EffectAbName");
            item.EffectName = file.GetString(i, "EffectName");
            item.EffectBindPoint = file.GetString(i, "BindPoint");
            item.EffectPosOffset = UIHelper.String2Vector3(file.GetString(i, "EffectPosOffset"));
            item.ResAnimMoveOffset = file.GetFloat(i, "UpAndDown", 0f);
            _mDictItemDatas[nId] = item;
            _mDictOrder2Id[nOrder] = nId;
        }
    }

    /// <summary>
    /// A system id absent from the table counts as not opened. A present one is open once its task
    /// value in the player-system group is above 0.
    /// </summary>
    public bool IsOpened(int nSystemId)
    {
        if (!_mDictOpenItemDatas.ContainsKey(nSystemId))
        {
            return false;
        }
        return (Player.me.GetTaskValue(PLAYER_TASK_GROUP_ID, nSystemId) > 0);
    }

    public bool IsOpened(eFunctionType eType)
    {
        // Function types the table does not gate count as opened.
        if (!_mDictTabName2Id.ContainsKey(eType))
        {
            return true;
        }
        return IsOpened(_mDictTabName2Id[eType]);
    }

    public bool IsOpened(string uiName)
    {
        // UI names absent from the table count as opened. Otherwise the UI is open if any system
        // sharing that name is opened.
        if (!_mDictUIName2Ids.ContainsKey(uiName))
        {
            return true;
        }
        foreach (var id in _mDictUIName2Ids[uiName])
        {
            if (IsOpened(id))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Ids absent from the reward table count as not rewarded.
    /// </summary>
    public bool IsRewarded(int nID)
    {
        if (!_mDictItemDatas.ContainsKey(nID))
        {
            return false;
        }
        return (Player.me.GetTaskValue(TARGETREWARD_GROUP_ID, nID) > 0);
    }

    /// <summary>
    /// Returns null for an unknown id. A configured row without a UI name yields an empty string
    /// instead.
    /// </summary>
    public string GetUIName(int nSysId)
    {
        if (!_mDictOpenItemDatas.ContainsKey(nSysId))
        {
            return null;
        }
        return _mDictOpenItemDatas[nSysId].szUIName;
    }

    public string GetSysName(int nSysId)
    {
        if (!_mDictOpenItemDatas.ContainsKey(nSysId))
        {
            return null;
        }
        return _mDictOpenItemDatas[nSysId].szSysName;
    }
    public string GetSysIcon(int nSysId)
    {
        if (!_mDictOpenItemDatas.ContainsKey(nSysId))
        {
            return null;
        }
        return _mDictOpenItemDatas[nSysId].szSysIcon;
    }

    // 获取当前第一个正在活动的子系统
    public SystemItem GetCurrentItem()
    {
        SystemItem retSystemItem = null;
        foreach (KeyValuePair<int, int> pair in _mDictOrder2Id)
        {
            int nId = pair.Value;
            if(IsRewarded(nId))
            {
                retSystemItem = null;
                continue;
            }

            SystemItem item = _mDictItemDatas[nId];
            if (!IsOpened(item.sysId) || item.awards != null)
            {
                retSystemItem = item;
                break;
            }

            retSystemItem = null;
        }

        return retSystemItem;
    }
}
