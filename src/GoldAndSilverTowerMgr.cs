/*
 * Loads two tab tables for the tower draw: prize rows grouped by award id, activity day and floor,
 * and cost rows for each draw level. GetLayerPrize rebuilds the same packed key from the current
 * award id and the activity's day count. It then filters that bucket by the local player's job and
 * level. Task values in GroupId supply the current floor and each level's next free draw time, and
 * prize ids passed in from Lua are broadcast as a list for the UI. The load methods only append,
 * so each table is meant to be loaded once.
 */
using System.Collections.Generic;
using Networking;

/// <summary>
/// 聚宝阁
/// </summary>
public class GoldAndSilverTowerMgr : Singleton<GoldAndSilverTowerMgr>
{
    /// <summary>
    /// One prize row. The same instance sits in both its day/floor bucket and the by-id map, so
    /// both see the same object.
    /// </summary>
    public class DrawLayerData
    {
        public int PrizeId;
        public Job NeedJob;
        public bool IsRare;
        public CommonMaterialData Prize;
        public ItemSetting.BPT_RANGE LevelRange;
    }

    public struct DrawLevelData
    {
        public int Count;
        public int FreeTimeTaskId;
        public int Cost;
        public eCurrencyType CurrencyType;
    }

    public const int GroupId = 4426;
    public const int LayerTaskId = 15;
    public const int WealType = 3;
    public const int ClientIndex = 7;
    public const int WealId = 35;
    /// <summary>
    /// Maps prize id to its row. A later row with the same id replaces the earlier one here but
    /// stays in its own bucket.
    /// </summary>
    private Dictionary<int, DrawLayerData> mLayerDataMapDic = new Dictionary<int, DrawLayerData>();
    /// <summary>
    /// Maps the packed award/day/floor key from MakeDayLayerKey to its rows, in table order.
    /// </summary>
    private Dictionary<int,List<DrawLayerData>> mDrawLayerDatas = new Dictionary<int,List<DrawLayerData>>();
    /// <summary>
    /// Indexed by draw level: entry 0 is level 0, and this index is the one CanFreeDraw and the UI
    /// draw buttons use.
    /// </summary>
    private List<DrawLevelData> mPrizeDrawMoney = new List<DrawLevelData>();

    public void LoadDrawLayerData(byte[] data)
    {
        TabFileEx tab = new TabFileEx(data);

        //前两行作為描述行,從第三行開始讀取
        for (int i = 3; i <= tab.rows; i++)
        {
            DrawLayerData s2cData = new DrawLayerData();
            s2cData.PrizeId = tab.GetInteger(i, "ID");
            int job = tab.GetInteger(i, "Job");
            // Job values below Job.MIN collapse to Job.MIN, which GetLayerPrize treats as open to
            // every job.
            s2cData.NeedJob = job < (int)Job.MIN ? Job.MIN : (Job)job;
            s2cData.IsRare = tab.GetInteger(i, "IsRare") > 0 ? true : false;

            // Only the first ';' entry of the reward cell is used, split by ',' into the material
            // fields.
            var awards = tab.GetString(i, "Rewards").Split(';')[0];
            s2cData.Prize = ItemSetting.ParseCommonMaterialData(awards.Split(','));
            s2cData.LevelRange.nMin = tab.GetInteger(i, "LevelMin");
            s2cData.LevelRange.nMax = tab.GetInteger(i, "LevelMax");

            int id = tab.GetInteger(i, "AwardId");
            int day = tab.GetInteger(i, "Day");
            int layer = tab.GetInteger(i, "Floor");
            List<DrawLayerData> dayLayerPrize = null;
            // Rows with equal award id, day and floor land in one list.
            int key = MakeDayLayerKey(id, day, layer);
            if (!mDrawLayerDatas.TryGetValue(key, out dayLayerPrize))
            {
                dayLayerPrize = new List<DrawLayerData>();
                mDrawLayerDatas[key] = dayLayerPrize;
            }
            dayLayerPrize.Add(s2cData);
            mLayerDataMapDic[s2cData.PrizeId] = s2cData;
        }
    }

    private int MakeDayLayerKey(int awardId, int day, int layer)
    {
        // Packs award id into bits 16 and up, day into bits 8 to 15 and floor into bits 0 to 7, so
        // day and floor must stay below 256 to keep keys distinct. Example: award 2, day 3, floor
        // 5 gives 131072 | 768 | 5 = 131845.
        return (awardId << 16) | (day << 8) | layer;
    }

    public void LoadDrawLevelData(byte[] data)
    {
        TabFileEx tab = new TabFileEx(data);

        //前两行作為描述行,從第三行開始讀取
        for (int i = 3; i <= tab.rows; i++)
        {
            DrawLevelData s2cData = new DrawLevelData();
            s2cData.Count = tab.GetInteger(i, "Count");
            s2cData.FreeTimeTaskId = tab.GetInteger(i, "NextFreeTimeTaskId");

            // The cost cell is read as "currency,amount", using only the first ';' entry. A cell
            // with fewer than two fields makes the index or int.Parse throw.
            var costStr = tab.GetString(i, "Cost").Split(';')[0];
            var costArray = costStr.Split(',');
            s2cData.CurrencyType = (eCurrencyType)int.Parse(costArray[0]);
            s2cData.Cost = int.Parse(costArray[1]);

            mPrizeDrawMoney.Add(s2cData);
        }
    }

    public List<DrawLayerData> GetLayerPrize(int layer)
    {
        List<DrawLayerData> data = new List<DrawLayerData>();
        List<DrawLayerData> list = null;
        // Day count since activity start, 1 on the first calendar day, so the selected bucket
        // changes at each midnight.
        int nextFreeTime = GetActOpenDays();
        int id = GetAwardId();
        int key = MakeDayLayerKey(id, nextFreeTime, layer);
        if (mDrawLayerDatas.TryGetValue(key, out list))
        {
            Job job = (Job)Player.me.GetFactionId();
            int level = Player.me.GetLevel();
            for (int i = 0; i < list.Count; i++)
            {
                // Both level bounds are inclusive.
                if (list[i].NeedJob == Job.MIN || job == list[i].NeedJob)
                {
                    if (list[i].LevelRange.nMin <= level && list[i].LevelRange.nMax >= level)
                    {
                        data.Add(list[i]);
                    }
                }
            }
        }
        // Returns an empty list, not null, when no bucket matches.
        return data;
    }

    public List<DrawLevelData> PrizeDrawMoneyList
    {
        get { return mPrizeDrawMoney; }
    }

    /// <summary>
    /// level is an index into the cost table. An index past the end, or a task id of 0 or less,
    /// means no free draw.
    /// </summary>
    public bool CanFreeDraw(int level)
    {
        if (level < mPrizeDrawMoney.Count)
        {
            //本等级可免费摇奖
            int taskId = mPrizeDrawMoney[level].FreeTimeTaskId;
            if (taskId > 0)
            {
                //下次免费時間
                return Player.me.GetTaskValue(GroupId, taskId) < GameUtils.GetTime();
            }
        }
        return false;
    }

    public Item GetPrizeItem(int id)
    {
        DrawLayerData data = null;
        if (mLayerDataMapDic.TryGetValue(id, out data))
        {
            // Builds a new Item on each call, with the count cut to ushort.
            Item item = Item.CreateItem(data.Prize.itemIndex);
            item.count = (ushort)data.Prize.materialNum;
            return item;
        }
        return null;
    }

    public int CurLayer
    {
        get
        {
            int layer = Player.me.GetTaskValue(GroupId, LayerTaskId);
            // The stored floor is 1-based: a value of 3 gives layer 2, and 0 or a negative value
            // gives 0.
            layer = layer > 0 ? layer - 1 : 0;
            return layer;
        }
    }

    public int ActEndTime
    {
        get { return UIHelper.GetActEndTime(3, 7); }
    }

    public void OnGotPrizeList(LuaInterface.LuaTable table)
    {
        List<int> list = new List<int>();
        for (int i = 0; i < table.Count; i++)
        {
            // Lua arrays start at 1 and their numbers arrive as double, hence the i+1 offset and
            // the double-then-int cast.
            list.Add((int)(double)table[i+1]);
        }
        Messenger<List<int>>.Broadcast("Key_GoldSilverTowerNoticePrize", list);
    }

    private int GetActOpenDays()
    {
        int beginTime = UIHelper.GetActBeginTime(3, 7);
        System.DateTime time = Utils.dateTime1970;
        time = time.AddSeconds(beginTime + Utils.TimeZone * 3600);
        // Seconds left until midnight of the start day, using the Utils.TimeZone offset. A start
        // at 22:30:00 gives 3600*2 - 1800 = 5400.
        int leftSecond = 3600 * (24 - time.Hour) - time.Minute * 60 - time.Second;
        int diff = (int)GameUtils.GetTime() - beginTime;
        int days = 1;
        // Day 1 covers the rest of the start day, then the count rises by one every 86400 seconds.
        // With leftSecond at 5400, a diff of 3000 gives day 1, 5400 gives day 2, and 91800 gives
        // day 3.
        if (diff >= leftSecond)
        {
            days += (diff - leftSecond) / 86400 + 1;
        }

        return days;
    }

    private int GetAwardId()
    {
        return UIHelper.GetAwardId(3, 7);
    }
}
