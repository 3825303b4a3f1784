using System.Collections.Generic;

/// <summary>
/// The state effect table ("stateeffect"): for each special state id, the effect shown on the
/// actor and where. Columns (names in row 1, data from row 2): Id PosType Layer Buff AssetBundleName
/// EffectName IconName TipMsg Scale HeightOffset DrawProp ShowLevel ShowTime Attach BoneName
/// Optimized.
/// </summary>
public class StateEffectManager
{
    public static readonly StateEffectManager instance = new StateEffectManager();

    private Dictionary<int, KSTATEEFFECT_DATA> mEffects = new Dictionary<int, KSTATEEFFECT_DATA>();

    public void InitSetting(byte[] data)
    {
        mEffects.Clear();
        TabFileEx tab = new TabFileEx(data);
        int height = tab.GetHeight();
        for (int row = 2; row <= height; row++)
        {
            KSTATEEFFECT_DATA d = new KSTATEEFFECT_DATA();
            d.nId = tab.GetInteger(row, "Id", 0);
            if (d.nId <= 0)
                continue;
            d.ePosType = (KE_STATEEFFECT_POSTYPE)tab.GetInteger(row, "PosType", 0);
            d.nLayer = tab.GetInteger(row, "Layer", 0);
            d.bBuff = tab.GetInteger(row, "Buff", 0) > 0;
            d.assetBundleName = tab.GetString(row, "AssetBundleName", "");
            d.szEffectName = tab.GetString(row, "EffectName", "");
            d.szIconName = tab.GetString(row, "IconName", "");
            d.szTipMsg = tab.GetString(row, "TipMsg", "");
            d.fScale = tab.GetFloat(row, "Scale", 1f);
            d.fHeightOffset = tab.GetFloat(row, "HeightOffset", 0f);
            d.nDrawProp = tab.GetInteger(row, "DrawProp", 0);
            d.nShowLevel = tab.GetInteger(row, "ShowLevel", 0);
            d.nShowTime = tab.GetInteger(row, "ShowTime", 0);
            d.bAttach = tab.GetInteger(row, "Attach", 0) > 0;
            d.szBoneName = tab.GetString(row, "BoneName", "");
            d.bOptimized = tab.GetInteger(row, "Optimized", 0) > 0;
            mEffects[d.nId] = d;
        }
    }

    /// <summary>
    /// False, with an empty data, for an id the table lacks.
    /// </summary>
    public bool GetEffectData(int id, out KSTATEEFFECT_DATA data)
    {
        return mEffects.TryGetValue(id, out data);
    }
}
