/*
 * Holds client-side state for the ActMiGong activity. Lua pushes configuration through
 * OnActMiGongDataInfo and progress through OnXunBaContents; each call rebuilds its cached fields
 * and lists, then broadcasts a Messenger event so views can re-read them. Per-player counters are
 * not cached: the properties read them live from Player.me task values under ActMiGongGroupId,
 * keyed by the TASK_ID_ constants. GetAllSvrDesc combines the configured free-attempt interval
 * with the latest server-wide count and the player's daily free tally.
 */
using System.Collections.Generic;
using LuaInterface;

public class ActMiGongXunBaoMgr
{
    public const int ActMiGongGroupId = 4458;
    public const int ActMiGongWealType = 7;
    public const int ActMiGongClientIndex = 1;

    /// <summary>
    /// These are sub-ids passed with ActMiGongGroupId to Player.me.GetTaskValue. GetRewardStepState
    /// takes its id from the caller instead of from this list.
    /// </summary>
    public const int TASK_ID_CurrLun = 1;
    public const int TASK_ID_CurrLunStep = 2;
    public const int TASK_ID_FreeNum = 3;
    public const int TASK_ID_TodayGetFreeNum = 4;
    public const int TASK_ID_RandGoStep = 5;
    public const int TASK_ID_AwardID_Step = 10;

    public int nFreeEveryOtherTimes = 0; //几次免费
    public int nEveryDayMaxFreeNum = 0; //每日最大次数

    /// <summary>
    /// The initial capacity only presizes the list; its entries come from each OnXunBaContents
    /// call.
    /// </summary>
    public List<string> tbRecordlist = new List<string>(MAX_RECORD);

    /// <summary>
    /// Created on the first read of Instance and kept afterwards. Because the field is public,
    /// other code can also replace or reset it.
    /// </summary>
    public static ActMiGongXunBaoMgr s_Instance = null;
    public static ActMiGongXunBaoMgr Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new ActMiGongXunBaoMgr();
            }
            return s_Instance;
        }
    }

    /// <summary>
    /// Both stay -1 until OnActMiGongDataInfo reads them from the first two slots of tbCost.
    /// </summary>
    public int nCostType = -1;
    public int nCostNum = -1;

    /// <summary>
    /// Both lists stay null until the first configuration call. Later calls clear and reuse them
    /// rather than reallocating, so references held by views see the new contents.
    /// </summary>
    public List<CommonMaterialData> StepDiplayerItemlist = null;
    public List<CommonMaterialData> DisplayerItemlist = null;

    /// <summary>
    /// The latest server-wide count and type from OnXunBaContents; GetAllSvrDesc builds its
    /// progress text from the count.
    /// </summary>
    public int nCurrXunBaoCount = 0;
    public int nCurrType = 0;
    public int Version = -1; // 客户端的版本
    /// <summary>
    /// 当前探到第几轮了
    /// </summary>
    public int CurrLunStep
    {
        get
        {
            return Player.me.GetTaskValue(ActMiGongGroupId, TASK_ID_CurrLunStep);
        }
    }

    /// <summary>
    /// 免费寻宝次数
    /// </summary>
    public int FreeNum
    {
        get
        {
            return Player.me.GetTaskValue(ActMiGongGroupId, TASK_ID_FreeNum);
        }
    }
    /// <summary>
    /// 最多随机级数
    /// </summary>
    public int RandGoStep
    {
        get
        {
            return Player.me.GetTaskValue(ActMiGongGroupId, TASK_ID_RandGoStep);
        }
    }


    /// <summary>
    /// Reads any task id under the activity group, so callers can query per-step reward state with
    /// ids they compute themselves.
    /// </summary>
    public int GetRewardStepState(int taskid)
    {
        return Player.me.GetTaskValue(ActMiGongGroupId, taskid);
    }

    public string GetAllSvrDesc
    {
        get
        {
            int nAddNum = nCurrXunBaoCount;

            // Works out how many more server-wide clears reach the next free attempt. With
            // nFreeEveryOtherTimes 5 and a count of 12, REMAIN is 2 and 3 more are needed. A count
            // of 10 gives REMAIN 0, which means a full interval of 5 is needed rather than 0.
            int REMAIN = (nAddNum % nFreeEveryOtherTimes);

            int nNeedNum = 0;
            if (REMAIN == 0)
            {
                nNeedNum = nFreeEveryOtherTimes;
            }
            else
            {
                nNeedNum = nFreeEveryOtherTimes - REMAIN;
            }

            // Once the player's daily free count reaches the configured maximum, the at-limit text
            // is returned instead. That text shows max times interval (for example 3 × 5 = 15),
            // not the live count.
            int RemainNum = Player.me.GetTaskValue(ActMiGongGroupId, TASK_ID_TodayGetFreeNum);
            if (RemainNum >= nEveryDayMaxFreeNum)
            {
                return string.Format("今日全服通關{0}次，您的免費探寶次數已達上限", nEveryDayMaxFreeNum * nFreeEveryOtherTimes);
            }

            return string.Format("今日全服通關{0}次,再通關{1}次可獲得1次免費尋寶", nAddNum, nNeedNum);
        }
    }


    private const int MAX_RECORD = 5;

    /// <summary>
    /// Lua numbers arrive as double, hence the double-then-int casts. Each item entry is a Lua
    /// array whose slots 1 to 4 form the ItemIndex and whose slot 5 is the quantity.
    /// </summary>
    public void OnActMiGongDataInfo(int nFreeEveryOtherTimes, int nEveryDayMaxFreeNum, LuaTable tbCost, LuaTable tbStepDiplayerItem, LuaTable tbDisplayerItem)
    {
        this.nFreeEveryOtherTimes = nFreeEveryOtherTimes;
        this.nEveryDayMaxFreeNum = nEveryDayMaxFreeNum;
        this.nCostType = (int)(double)tbCost[1];
        this.nCostNum = (int)(double)tbCost[2];

        if (StepDiplayerItemlist == null)
        {
            StepDiplayerItemlist = new List<CommonMaterialData>(20);
        }
        else
        {
            StepDiplayerItemlist.Clear();
        }

        // Values that are not Lua tables are skipped, so the list can be shorter than the table.
        // Items appear in whatever order the enumerator yields them.
        System.Collections.IDictionaryEnumerator index = tbStepDiplayerItem.GetEnumerator();
        while (index.MoveNext())
        {
            System.Collections.DictionaryEntry item = (System.Collections.DictionaryEntry)index.Current;
            var v = item.Value as LuaTable;
            if (v != null)
            {
                CommonMaterialData material = new CommonMaterialData();
                ItemIndex idx = new ItemIndex();
                idx.nGenre = (int)(double)v[1];      //类型
                idx.nDetailType = (int)(double)v[2];//种类    
                idx.nParticular = (int)(double)v[3];    //名字
                idx.nLevel = (int)(double)v[4];    //等级
                material.materialNum = (int)(double)v[5];//数量
                material.materialType = eRewardType.REWARD_Type_Item;
                material.itemIndex = idx;
                StepDiplayerItemlist.Add(material);
            }
        }
        
        // Same parsing as the step list, feeding the general display list.
        if (DisplayerItemlist == null)
        {
            DisplayerItemlist = new List<CommonMaterialData>(20);
        }
        else
        {
            DisplayerItemlist.Clear();
        }

        index = tbDisplayerItem.GetEnumerator();
        while (index.MoveNext())
        {

            System.Collections.DictionaryEntry item = (System.Collections.DictionaryEntry)index.Current;
            var v = item.Value as LuaTable;
            if (v != null)
            {
                CommonMaterialData material = new CommonMaterialData();
                ItemIndex idx = new ItemIndex();
                idx.nGenre = (int)(double)v[1];      //类型
                idx.nDetailType = (int)(double)v[2];//种类    
                idx.nParticular = (int)(double)v[3];    //名字
                idx.nLevel = (int)(double)v[4];    //等级
                material.materialNum = (int)(double)v[5];//数量
                material.materialType = eRewardType.REWARD_Type_Item;
                material.itemIndex = idx;
                DisplayerItemlist.Add(material);
            }
        }

        // Sent only after both lists are rebuilt, so listeners never see one list refreshed and
        // the other stale.
        Messenger.Broadcast("Key_ActMiGongXuBaoRefreshData");
    }

    public void OnXunBaContents(int nXunBaoCount, int nType, LuaTable tbtempRecord)
    {
        // Each call replaces the whole record list. Null values are skipped and everything else is
        // stored through ToString, so numeric Lua values become their string form.
        tbRecordlist.Clear();
        nCurrXunBaoCount = nXunBaoCount;
        nCurrType = nType;

        System.Collections.IDictionaryEnumerator index = tbtempRecord.GetEnumerator();
        while (index.MoveNext())
        {
            System.Collections.DictionaryEntry item = (System.Collections.DictionaryEntry)index.Current;
            object iter = item.Value;
            if (iter != null)
            {
                tbRecordlist.Add(iter.ToString());
            }
        }

        // tbRecordlist, nCurrXunBaoCount and nCurrType are all set before this fires, so listeners
        // read fresh values.
        Messenger.Broadcast("Key_ActMiGongXunBaoContents");
    }

}
