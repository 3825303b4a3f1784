/*
 * Turns a Lua table of battle camp rankings into an EVERankInfo, numbering rows in arrival order.
 * It then either broadcasts the result to an already open UIBattleRecordRank or opens that UI with
 * it. GetItemListByCamp later splits the rows per camp, sorted back into arrival order, and
 * YongZheComboKill shows a multi-kill tip.
 */
using System;
using System.Collections.Generic;

public class BraveEVEProxy
{
    public class EVERankInfo
    {
        public int nSuccessCampId;
        public int campOneRecord;
        public int campTwoRecord;
        public string myRealName;
        public List<BraveEVEProxy.RankItem> RankItemList = new List<BraveEVEProxy.RankItem>();

        /// <summary>
        /// Returns a new list of the rows whose nCampId equals id, ordered by nQueue through
        /// RankItem.CompareTo. An unknown id yields an empty list.
        /// </summary>
        public List<BraveEVEProxy.RankItem> GetItemListByCamp(int id)
        {
            List<BraveEVEProxy.RankItem> list = new List<BraveEVEProxy.RankItem>();
            for (int i = 0; i < this.RankItemList.Count; i++)
            {
                if (this.RankItemList[i].nCampId == id)
                {
                    list.Add(this.RankItemList[i]);
                }
            }
            list.Sort();
            return list;
        }
    }
    public class RankItem : IComparable
    {
        /// <summary>
        /// 1-based position of the row in the received list, and the only sort key.
        /// </summary>
        public int  nQueue;
        public string strName;
        public string kinName;
        public int braveLv;
        public int killNum;
        public int deadNum;
        public int curRecord;
        public int totalRecord;
        public int nCampId;

        /// <summary>
        /// Orders by nQueue ascending, and equal values compare as 0. An argument that is not a
        /// RankItem fails the cast and is rethrown as a new Exception.
        /// </summary>
        public int CompareTo(object obj)
        {
            int result = 0;
            try
            {
                RankItem info = (RankItem)obj;
                if (this.nQueue > info.nQueue)
                {
                    result = 1;
                }
                else if (this.nQueue < info.nQueue)
                {
                    result = -1;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("比較異常", ex.InnerException);
            }
            return result;
        }
    }


    /// <summary>
    /// table[1] holds the comma-separated rows, and table[2..5] the winning camp, the two camp
    /// records and the player's name. Numbers arrive as double and are truncated to int. A null or
    /// non-table argument does nothing.
    /// </summary>
    public static void s2cEVERankInfo(object info)
    {
        
        LuaInterface.LuaTable table = info as LuaInterface.LuaTable;
        EVERankInfo eVERankInfo = new EVERankInfo();
        if (table != null)
        {
            LuaInterface.LuaTable rankRows = table[1] as LuaInterface.LuaTable;
            eVERankInfo.nSuccessCampId = (int)((double)table[2]);
            eVERankInfo.campOneRecord = (int)((double)table[3]);
            eVERankInfo.campTwoRecord = (int)((double)table[4]);
            eVERankInfo.myRealName = (string)table[5];

            for (int i = 0; i < rankRows.Count; i++)
            {
                RankItem item = new RankItem();
                // Lua tables are 1-based, hence i + 1. Each row has eight fields: name, kin, brave
                // level, kills, deaths, current record, total record, camp id. For example
                // "A,B,3,5,2,10,40,1" gives camp 1 with 5 kills.
                string row = (string) rankRows[i + 1];
                item.nQueue = i + 1;
                string[] strArry = row.Split(',');
                item.strName = strArry[0];
                item.kinName = strArry[1];
                item.braveLv = int.Parse(strArry[2]);
                item.killNum = int.Parse(strArry[3]);
                item.deadNum = int.Parse(strArry[4]);
                item.curRecord = int.Parse(strArry[5]);
                item.totalRecord = int.Parse(strArry[6]);
                item.nCampId = int.Parse(strArry[7]);
                eVERankInfo.RankItemList.Add(item);
            }
            UIBase baseUi = UIManager.Instance.GetUIByName("UIBattleRecordRank");
            if (baseUi != null)
            {
                Messenger<EVERankInfo>.Broadcast("Key_BraveEVERankInfo", eVERankInfo);
            }
            else
            {
                UIManager.Instance.OpenUI("UIBattleRecordRank", new UIBattleRecordRankData(eVERankInfo), "");
            }
        }
    }
    /// <summary>
    /// The count is parsed from the value's string form, so a non-numeric value throws.
    /// </summary>
    public static void YongZheComboKill(object num)
    {
        if (num == null)
            return;
        int count = int.Parse(num.ToString());
        UIManager.Instance.PushMultiKillTip(count);
    }

}
