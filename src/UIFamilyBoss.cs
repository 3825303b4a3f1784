/*
 * Parses family boss messages that arrive from Lua as a LuaTable whose first entry names the
 * event, and rebroadcasts them as typed data through Messenger. Numbers come across as doubles and
 * are narrowed with casts, while the ranking lists go to FamilyBossRankManager unchanged.
 */
using System;
using LuaInterface;
using Engine;
using UnityEngine.UI;
using UnityEngine;


    public class UIFamilyBoss
    {
    public static void FamBoss(object dataList)
    {
        // A direct cast keeps null as null, so a null argument returns here; a non-table object
        // throws InvalidCastException.
        LuaTable tListData = (LuaTable)dataList;
        if (tListData == null) return;

      
        if (tListData.Count < 0) return;

        // Lua tables are indexed from 1, so entry 1 is the event key and the payload starts at
        // entry 2.
        string key = tListData[1].ToString();
        switch (key)
        {
            case "npclife":
              FamBossData bossdata = new FamBossData();
              int life = (int)(double)tListData[2];
              bossdata.BossHp = life;
                UnityEngine.Debug.Log("BOSS生命:"+life);
              Messenger<FamBossData>.Broadcast("Key_UpadteFamilyBossDataThree", bossdata);

               break;

            case  "open": //boss活动开启
                UnityEngine.Debug.Log("BOSS活动开启:");
                Messenger.Broadcast("Key_UpdateFamilyOpen");
                break;

            case "close": //boss活动结束
                UnityEngine.Debug.Log("BOSS活动关闭:");
                Messenger.Broadcast("Key_UpdateFamilyClose");
               break;
            // Entry 2 is the boss name, entry 3 its name id, entry 4 its life (stored in BossHp),
            // and entry 5 the time, which is sent as a string and read with int.Parse, so
            // non-integer text throws.
            case "msg": //boss开启时客户端的数据值
                FamBossData bossdataone = new FamBossData();

                int nameid = (int)(double)tListData[3];
                int maxlife = (int)(double)tListData[4];
                string stime = tListData[5].ToString();
                int time = int.Parse(stime);

                string name = (string)tListData[2];
                bossdataone.BossNameId = nameid;
                bossdataone.BossTime = time;
                bossdataone.BossName = name;
                bossdataone.BossHp = maxlife;
                UnityEngine.Debug.Log("BOSSID:" + nameid + "BOSS血量:" + maxlife + "刷新时间:" + stime + "BOSS名字:" + name);
                Messenger<FamBossData>.Broadcast("Key_UpadteFamilyBossData", bossdataone);
                break;

            case "memberrank": //家族成员排名个人伤害数据
                Familyrank familyrank = new Familyrank();
                familyrank.MyRank=(int)(double)tListData[2];
                familyrank.MyHurt=(int)(double)tListData[3];
                Messenger<Familyrank>.Broadcast("Key_UpadteFamilyBossDataOne", familyrank);
                break;
            case "familyrank"://全服家族排名
                FamfamilyRank famsrank = new FamfamilyRank();
                famsrank.FamRank = (int)(double)tListData[2];
                // Family damage totals are read as long, while personal damage uses int.
                famsrank.FamHurt = (long)(double)tListData[3];
                Messenger<FamfamilyRank>.Broadcast("Key_UpadteFamilyBossDataTwo", famsrank);
                break;
            case "msg2": //3分钟boss出现
                UnityEngine.Debug.Log("msg2--家族BOSS即将出现:");
                UIManager.Instance.PushScreenTip("家族BOSS即將出現");
                break;

            case "allfamilyrank":
                FamilyBossRankManager.Instance.OnFamilyData(tListData);
                    break;

            case "allmemberrank":
                FamilyBossRankManager.Instance.OnMemberData(tListData);
                break;
        }

    }

}

    /// <summary>
    /// Boss state sent to UIFamilyBossUI: npclife fills only BossHp, while msg fills the name, id,
    /// time and BossHp.
    /// </summary>
    public class FamBossData
    {
    public int BossMaxHp;//boss最大血量
    public int BossHp;  //boss刷新的血
    public string BossName;
    public int BossNameId;
    public int BossTime; //boss出现时间
}
   public class Familyrank
    {
    public int MyRank;
    public int MyHurt; 
}

    public class FamfamilyRank
    {
    public int FamRank;
    public long FamHurt;
}
