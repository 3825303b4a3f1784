/*
 * Keeps a table of sound effect entries, each holding an id, an asset bundle name and a resource
 * name, keyed by id. LoadSfxSetting rebuilds the table from raw tab-file bytes. The lookups search
 * it by id or by resource name.
 */
using System.Collections.Generic;
using UnityEngine;

public class SfxSetting : Singleton<SfxSetting>
{
    public class SfxInfo
    {
        public int mID;
        public string abName;
        public string resName;
    }

    private Dictionary<int, SfxInfo> dicSfc = new Dictionary<int, SfxInfo>();

    /// <summary>
    /// 通过特效id取得对应特效资源属性
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public SfxInfo GetSfxByID(int id)
    {
        if (dicSfc.ContainsKey(id))
        {
            return dicSfc[id];
        }

        Debug.LogWarning("pls check your config sfx.txt !" + id);
        return null;
    }

    /// <summary>
    /// 通过资源名取得对应特效id，找不到时返回0
    /// </summary>
    /// <param name="resName"></param>
    /// <returns></returns>
    public int GetIdByResName(string resName)
    {
        // A linear scan that returns the first matching key in dictionary order, or 0 when no
        // resource name matches.
        foreach (var iter in dicSfc)
        {
             if (iter.Value.resName.Equals(resName))
             {
                 return iter.Key;
             }
        }
        return 0;
    }

    public void LoadSfxSetting(byte[] rData)
    {
        // Clearing first means each load replaces the whole table.
        dicSfc.Clear();
        TabFileEx tabFileEx = new TabFileEx(rData);

        //从第二行开始读数据
        for (int i = 2; i <= tabFileEx.rows; i++)
        {
            SfxInfo info = new SfxInfo();
            info.mID = tabFileEx.GetInteger(i, "Id", 0);
            info.abName = tabFileEx.GetString(i, "AssetName", "");
            info.resName = tabFileEx.GetString(i, "ResName", "");
            // Dictionary.Add throws on a repeated id, leaving the table partly filled.
            dicSfc.Add(info.mID, info);
        }
    }

}
