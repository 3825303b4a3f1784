//---------------------------------------------
// 时限特惠奖励
//---------------------------------------------
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton that holds the limited-time recharge rows parsed from a tab table, keyed by each row's
/// Type.
/// </summary>
public class LtdRechargeSetting : Singleton<LtdRechargeSetting>
{
    //@ Key-Type ( SuperResource.Instance.E_Inner_TestCharge_Type)
    //@ InfoType:1
    private Dictionary<int, LtdRechargeInfo> dicLtdRecharge = new Dictionary<int, LtdRechargeInfo>();
    public class LtdRechargeInfo
    {
        public int nType;//老服数据索引 == Key  == SuperResource.Instance.E_Inner_TestCharge_Type   
        public int nMoney;//充值金额
        public List<CommonMaterialData> mRewardList;//奖励列表
        public string abName;
        public string resName;
        public string effectAbName;
        public string effectResName;
        public string bindObjName;  //特效路径
        public Vector3 bindOffset;
    }

    /// <summary>
    /// 获得:时限特惠数据
    /// </summary>
    /// <returns></returns>
    public Dictionary<int, LtdRechargeInfo> GetDicLtdRecharge()
    {
        // Returns the field itself, so callers see the contents that the latest LoadTable left.
        return dicLtdRecharge;
    }

    /// <summary>
    /// load YunYingLtdRecharge.txt
    /// </summary>
    /// <param name="bytes"></param>
    public void LoadTable(byte[] bytes)
    {
        TabFileEx tabFile = new TabFileEx(bytes);
        // Clearing first makes a reload replace every row instead of merging with the old ones.
        dicLtdRecharge.Clear();

        int nTotalLine = tabFile.GetHeight();
        for (int line = 2; line <= nTotalLine; line++)
        {
            // Each row becomes a new info stored under its Type. Dictionary.Add throws if two rows
            // share a Type.
            LtdRechargeInfo info = new LtdRechargeInfo();
            //--------------------------------
            //  配置表头 BEGIN
            //--------------------------------
            info.nType = tabFile.GetInteger(line, "Type");
            info.nMoney = tabFile.GetInteger(line, "Money");

            string[] strpath = tabFile.GetString(line, "ModelPath").Split(';');
            // A path needs at least two ';'-separated parts. Otherwise the bundle and resource
            // names stay null, and so does the effect pair below.
            if (strpath != null && strpath.Length >= 2)
            {
                info.abName = strpath[0];
                info.resName = strpath[1];
            }
            string[] pPath = tabFile.GetString(line, "EffectPath").Split(';');
            if (pPath != null && pPath.Length >= 2)
            {
                info.effectAbName = pPath[0];
                info.effectResName = pPath[1];
            }
            info.bindObjName = tabFile.GetString(line, "BindObjName");
            info.bindOffset = UIHelper.String2Vector3(tabFile.GetString(line, "EffectPosOffset"));

            //解析物品数据
            info.mRewardList = new List<CommonMaterialData>();
            string[] subArr = tabFile.GetString(line, "Items").Split(';');
            for (int i = 0; i < subArr.Length; ++i)
            {
                string item = subArr[i];
                // Empty pieces, such as the one after a trailing ';', are skipped. Each other
                // piece is split on ',' and parsed into one reward, keeping the table's order.
                if (!string.IsNullOrEmpty(item) )
                {
                    CommonMaterialData data = ItemSetting.ParseCommonMaterialData(item.Split(','));
                    info.mRewardList.Add(data);
                }
            }
            //--------------------------------
            //  配置表头 END
            //--------------------------------
            dicLtdRecharge.Add(info.nType, info);
        }
    }
}
