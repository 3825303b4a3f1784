/*
 * Lazily created singleton that parses the "EngergyTip" asset into Title and Words entries and
 * hands that dictionary to the tip panel. StartLoad must be called with the loaded assets before
 * anyone reads GetEnergyTxt; until then, or if the asset is missing, the dictionary stays empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class EngergyTipInfo
{
    protected static EngergyTipInfo mInstance = null;
    public static EngergyTipInfo Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new EngergyTipInfo();
            }
            return mInstance;
        }
    }
    #region 成员方法
    public void StartLoad(Dictionary<string, UnityEngine.TextAsset> dicData)
    {
        TextAsset asset = null;
        // A missing "EngergyTip" key is silently ignored, leaving no entries.
        if (dicData.TryGetValue("EngergyTip", out asset))
        {
            LoadEnergyTxt(asset.bytes);
        }
        
    }
    #endregion

    #region 枚举
    protected void LoadEnergyTxt(byte[] tabData)
    {
        TabFileEx file = new TabFileEx(tabData);
        int rows = file.GetHeight();

        // Row 3 becomes key 0, row 4 key 1, and so on. Add throws on a second load because the
        // same keys come round again.
        for (int index = 3; index <= file.rows; index++)
        {
			EnergyTxt data = new EnergyTxt();
            // Missing cells fall back to an empty string.
            data.Title = file.GetString(index, "Title", "");
            data.Txt = file.GetString(index, "Words", "");
            EnergyTxtDic.Add(index-3 ,data);
        }
    }

    public Dictionary<int, EnergyTxt> GetEnergyTxt()
    {
        if (EnergyTxtDic != null)
        {
            return EnergyTxtDic;
        }
        return null;
    }
    #endregion
    #region 成员变量
    protected Dictionary<int, EnergyTxt> EnergyTxtDic = new Dictionary<int, EnergyTxt>();
    public class EnergyTxt
    {
        public string Title;	//提示类型
        public string Txt;		//提示内容
    }
    #endregion
}
