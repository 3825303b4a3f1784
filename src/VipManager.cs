/*
 * Holds VIP configuration read from two tab tables: level thresholds with rewards, prices and
 * display assets, and per-system purchase counts with descriptions for each VIP level. The
 * constructor stores the instance as the singleton. Init subscribes to task-value changes and
 * rebroadcasts the player's VIP level when group 2083 changes. The level queries assume the level
 * table was loaded with keys running 0..Count-1, because they index by Count - 1. ShowBtnRedTip
 * combines the player's task values and currency with the loaded level info to decide whether the
 * button shows a red tip.
 */
using UnityEngine;
using System.Collections.Generic;

public class VipManager : IManager
{
    /// <summary>
    /// Set by the constructor, so the most recently constructed instance wins, and it stays null
    /// until one is constructed.
    /// </summary>
    private static VipManager mInstance;

    public static VipManager Instance
    {
        get
        {
            return mInstance;
        }
    }

    /// <summary>
    /// Task group holding the gift-claim state per VIP level; ShowBtnRedTip reads task id level +
    /// 1.
    /// </summary>
    public const int TASK_GROUPID = 3190;

    public VipManager()
    {
        mInstance = this;
    }

    #region override

    public string GetName()
    {
        return "VipManager";
    }

    //Call once
    public bool Init()
    {
        // UnInit removes this same handler, so the two calls must stay paired.
        Messenger<int, int>.AddListener("Key_TaskValueChange", OnTaskValueChange);
        return true;
    }

    //Call once
    public void UnInit()
    {
        Messenger<int, int>.RemoveListener("Key_TaskValueChange", OnTaskValueChange);
    }

    /// <summary>
    /// Changes in other task groups are ignored. This only rebroadcasts Player.me.curVipLevel and
    /// does not recompute the level from experience.
    /// </summary>
    void OnTaskValueChange(int taskGroup, int taskId)
    {
        if (taskGroup != 2083)
            return;

        Messenger<int>.Broadcast("Key_VIPLevelChange", Player.me.curVipLevel);
    }

    //Call per frame.
    public void Update()
    {

    }

    public void OnLoginOver()
    {

    }

    public void OnLogout()
    {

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

    #endregion


    //Vip描述<vipLv,Describe>
    Dictionary<int, List<string>> vipDescribeDic = new Dictionary<int, List<string>>();
    /// <summary>
    /// Returns the stored list itself, not a copy; levels 0..16 exist after LoadBuyNum even when
    /// they have no description.
    /// </summary>
    public List<string> GetVipDescribes(int lv)
    {
        if (vipDescribeDic.ContainsKey(lv))
        {
            return vipDescribeDic[lv];
        }

        return null;
    }

    //<组ID,<vipLv,value>>
    Dictionary<int, List<int>> vipBuyNumDic = new Dictionary<int, List<int>>();
    /// <summary>
    /// Data rows start at 2, and each row reads columns Vip0..Vip16, giving 17 counts indexed by
    /// VIP level, with missing cells as 0. Descriptions from every row are appended to the shared
    /// per-level lists. The dictionaries are not cleared, so a repeated ID throws in
    /// Dictionary.Add.
    /// </summary>
    public void LoadBuyNum(byte[] bytes)
    {
        TabFileEx tab = new TabFileEx(bytes);
        int nHeight = tab.GetHeight();
        for (int i = 2; i <= nHeight; i++)
        {
            int id = tab.GetInteger(i, "ID");
            //购买次数
            List<int> buyNumList = new List<int>();
            for (int j = 0; j <= 16; j++)
            {
                int buyNum = tab.GetInteger(i, "Vip" + j, 0);
                buyNumList.Add(buyNum);

                //加载描述
                if (!vipDescribeDic.ContainsKey(j))
                {
                    vipDescribeDic.Add(j, new List<string>());
                }

                string describte = tab.GetString(i, "VipDesc" + j, "");
                if (!string.IsNullOrEmpty(describte))
                {
                    vipDescribeDic[j].Add(describte);
                }
            }

            vipBuyNumDic.Add(id, buyNumList);
        }
    }

    /// <summary>
    /// 根据玩家VIP信息配置表计算玩家VIP等级信息
    /// </summary>
    /// <param name="vipExp">vip经验值</param>
    /// <returns>vip等级</returns>
    public int GetVipLevel(int vipExp)
    {
        //超出VIP最大等级
        if (vipExp >= dicVipLevelInfo[dicVipLevelInfo.Count - 1].needMoney)
        {
            // Experience at or above the last level's threshold returns the top level directly.
            return dicVipLevelInfo.Count - 1;
        }

        // With thresholds 0,100,500, exp 300 fails 300<100 at i=0 and matches at i=1
        // (100<=300<500), giving 1. Exp below level 0's threshold falls through to 0.
        for (int i = 0; i < dicVipLevelInfo.Count; i++)
        {
            if (i < dicVipLevelInfo.Count - 1 && vipExp < dicVipLevelInfo[i + 1].needMoney && vipExp >= dicVipLevelInfo[i].needMoney)
            {
                return i;
            }
        }

        return 0;
    }

    /// <summary>
    /// 获取VIP最大等级
    /// </summary>
    public int GetMaxVipLevel()
    {
        // Count - 1 is the top level only while keys run contiguously from 0.
        return dicVipLevelInfo.Count - 1;
    }

    /// <summary>
    /// 根据玩家vip等级读取vip信息
    /// </summary>
    public VipLevelInfo GetVipInfoByVip(int vip)
    {
        if (dicVipLevelInfo.ContainsKey(vip))
        {
            return dicVipLevelInfo[vip];
        }

        return null;
    }

    /// <summary>
    /// 根据vip等级获取vip经验
    /// </summary>
    public int GetVipExpByLevel(int lv)
    {
        if (dicVipLevelInfo.ContainsKey(lv))
        {
            return dicVipLevelInfo[lv].needMoney;
        }

        // An unknown level yields the top level's threshold; with levels 0..16, asking for 20
        // returns level 16's Exp.
        return dicVipLevelInfo[dicVipLevelInfo.Count - 1].needMoney;
    }

    /// <summary>
    /// 获取玩家VIP!！当前VIP能购买的次数
    /// </summary>
    public int GetVipBuyNum(int systemId, int vipLv)
    {
        // Unknown systems and levels past the 17 loaded columns both mean zero purchases.
        if (!vipBuyNumDic.ContainsKey(systemId))
            return 0;
        if (vipBuyNumDic[systemId].Count <= vipLv)
            return 0;
        return vipBuyNumDic[systemId][vipLv];
    }

    //获取下一个VIP的信息
    public bool GetNextVipBuyNum(int systemId, int curNum, int curVipLevel, out int nextVipLevel, out int nextNum)
    {
        // The outputs start as the current values, so a false result hands them back unchanged.
        nextVipLevel = curVipLevel;
        nextNum = curNum;

        if (!vipBuyNumDic.ContainsKey(systemId))
            return false;

        // Finds the first higher level with a strictly larger count. For counts [0,1,1,3], curNum
        // 1 and level 0, levels 1 and 2 are skipped and level 3 gives nextNum 3.
        for (int i = curVipLevel + 1; i < vipBuyNumDic[systemId].Count; i++)
        {
            if (curNum < vipBuyNumDic[systemId][i])
            {
                nextVipLevel = i;
                nextNum = vipBuyNumDic[systemId][i];

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// vip配置表
    /// </summary>
    Dictionary<int, VipLevelInfo> dicVipLevelInfo = new Dictionary<int, VipLevelInfo>();
    public void LoadVipLevelInfo(byte[] bytes)
    {
        TabFileEx tab = new TabFileEx(bytes);
        // Cleared so a reload replaces the table; data rows here start at 3.
        dicVipLevelInfo.Clear();
        int nHeight = tab.GetHeight();
        for (int i = 3; i <= nHeight; i++)
        {
            VipLevelInfo info = new VipLevelInfo();
            info.vipLv = tab.GetInteger(i, "Level");
            info.needMoney = tab.GetInteger(i, "Exp");
            info.vipMainUIIcon = tab.GetString(i, "MainUIIcon");
            info.mVipUIDescIcon = tab.GetString(i, "UIVipDescIcon");
            info.nShowType = (OpenSystemManager.eShowType)tab.GetInteger(i, "ShowType");

            // Rewards are ';'-separated entries, each split on ','; empty pieces such as after a
            // trailing ';' are skipped.
            string[] szRewardTmp = tab.GetString(i, "Reward").Split(new char[] { ';' });
            info.RewardList = new List<CommonMaterialData>();
            for (int j = 0; j < szRewardTmp.Length; j++)
            {
                if (!string.IsNullOrEmpty(szRewardTmp[j]))
                {
                    CommonMaterialData data = ItemSetting.ParseCommonMaterialData(szRewardTmp[j].Split(new char[] { ',' }));
                    info.RewardList.Add(data);
                }
            }

            string[] szCurPriceTmp = tab.GetString(i, "CurPrice").Split(new char[] { ';' });
            // The price is "type;amount". Fewer than two parts leaves the fields at their
            // defaults, and non-numeric parts make int.Parse throw.
            if (szCurPriceTmp.Length > 1)
            {
                info.mCurPriceType = int.Parse(szCurPriceTmp[0]);
                info.mCurPrice = int.Parse(szCurPriceTmp[1]);
            }

            string[] szDiscountTmp = tab.GetString(i, "DisCountPrice").Split(new char[] { ';' });
            if (szDiscountTmp.Length > 1)
            {
                info.mDiscountPriceType = int.Parse(szDiscountTmp[0]);
                info.mDiscountPrice = int.Parse(szDiscountTmp[1]);
            }

            // Expects "bundle;asset"; a single part leaves both names unset.
            string[] modelPath = tab.GetString(i, "ModelPath").Split(new char[] { ';' });
            if (modelPath != null && modelPath.Length >= 2)
            {
                info.abName = modelPath[0];
                info.resName = modelPath[1];
            }

            string[] effectPath = tab.GetString(i, "EffectPath").Split(new char[] { ';' });
            if (effectPath != null && effectPath.Length >= 2)
            {
                info.effectAbName = effectPath[0];
                info.effectResName = effectPath[1];
            }

            info.bindObjName = tab.GetString(i, "BindObjName");
            info.bindOffset = UIHelper.String2Vector3(tab.GetString(i, "EffectPosOffset"));

            info.DisplayIconLevel = (byte)tab.GetInteger(i, "DisplayIconLevel");

            string offset = tab.GetString(i, "PicOffset");
            info.picOffset = UIHelper.String2Vector3(offset);
            info.picScale = 1;
            // PicOffset is "x,y,z[,scale]"; for "0,10,0,2" the scale is 2, otherwise it stays 1.
            string[] splitStr = offset.Split(new char[] { ',' });
            if (splitStr.Length > 3)
            {
                info.picScale = int.Parse(splitStr[3]);
            }

            // A repeated Level value throws here.
            dicVipLevelInfo.Add(info.vipLv, info);
        }
    }

    /// <summary>
    /// True when some level from 1 to Player.me.vipLevel has gift task value 0 and either no
    /// discount price or strictly more currency than that price. With a price of 100, holding 100
    /// gives false and 101 gives true.
    /// </summary>
    public bool ShowBtnRedTip()
    {
        // With no player NPC the tip is always off.
        if (Player.me.GetNpc() == null)
            return false;

        //读取vip礼包领取状态
        int vipLevel = Player.me.vipLevel;

        if (vipLevel > 0)
        {
            for (int i = 1; i <= vipLevel; i++)
            {
                //领取状态
                int taskValue = Player.me.GetTaskValue(VipManager.TASK_GROUPID, i + 1);
                if (taskValue == 0)
                {
                    VipLevelInfo vipInfo = VipManager.Instance.GetVipInfoByVip(i);

                    //钻石购买充足
                    var yuanbao = true;
                    if (vipInfo != null && vipInfo.mDiscountPrice > 0)
                    {
                        yuanbao = Player.me.GetMyECNum((eCurrencyType)vipInfo.mDiscountPriceType) > vipInfo.mDiscountPrice;
                    }

                    if (yuanbao)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Levels missing from the table display as icon level 0.
    /// </summary>
    public int GetVipIconLevel(int vip)
    {
        var vipInfo = GetVipInfoByVip(vip);
        if (vipInfo != null)
        {
            return vipInfo.DisplayIconLevel;
        }

        return 0;
    }
}
