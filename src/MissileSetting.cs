/*
 * Reads the missile table and turns its rows into MissileTemplate objects. Init must run first: it
 * maps each template id to its row index. Later lookups use that map to read one row's columns
 * into a new template, and MissileTemplate holds the parsed values that Missile and MissileManager
 * use.
 */
using System.Text;
using UnityEngine;

public class MissileSetting
{

    /// <summary>
    /// Indexed by template id and holds the row number; 0 means the id has no row.
    /// </summary>
    public static int[] arrTemplateRowId = new int[MissileDefine.MAX_MISSILESTYLE + 1];
    public static TabFileEx tabMissileFile;

    public static void Init(byte[] tabData)
    {
        tabMissileFile = new TabFileEx(tabData);
        int nHeight = tabMissileFile.GetHeight();
        int nTemplateId = 0;
        // Rows are read from row 2 onward. Ids outside 1 to MAX_MISSILESTYLE are logged and
        // skipped, and a repeated id keeps the last row it appears on.
        for (int i = 2; i <= nHeight; i++)
        {
            nTemplateId = tabMissileFile.GetInteger(i, "MissileId", 0);
            if (nTemplateId <= 0 || nTemplateId > MissileDefine.MAX_MISSILESTYLE)
            {
                Debug.LogError("nMissileTemplateId <=0");
                continue;
            }
            if (nTemplateId > 0 && nTemplateId <= MissileDefine.MAX_MISSILESTYLE)
            {
                arrTemplateRowId[nTemplateId] = i;
            }
        }
    }

    public static bool IsContainTemplateId(int templateId)
    {
        // Before Init every entry is 0, so this returns false without touching tabMissileFile. Ids
        // outside 0 to MAX_MISSILESTYLE fall outside the array and throw.
        if (arrTemplateRowId[templateId] >= 2 && arrTemplateRowId[templateId] <= tabMissileFile.GetHeight())
        {
            return true;
        }
        return false;
    }

    public static MissileTemplate LoadMissileTemplateData(int templateId)
    {
        if (!IsContainTemplateId(templateId))
        {
            Debug.LogError("!IsContainTemplateId(templateId)");
            return null;
        }
        int nTemplateRow = arrTemplateRowId[templateId];
        MissileTemplate data = new MissileTemplate();
        data.szName = tabMissileFile.GetString(nTemplateRow, "Name", "");
        // Columns read with a default fall back to it when missing, such as MoveKind 0, which is
        // Stand.
        data.eMoveKind = (MissileDefine.eMissileMoveKind)tabMissileFile.GetInteger(nTemplateRow, "MoveKind", 0);
        data.nLifeTime = tabMissileFile.GetInteger(nTemplateRow, "LifeTime");
        data.nSpeed = tabMissileFile.GetInteger(nTemplateRow, "Speed");
        data.nCollidRange = tabMissileFile.GetInteger(nTemplateRow, "CollidRange");
        data.nCollidVanish = tabMissileFile.GetInteger(nTemplateRow, "ColVanish", 0);
        data.m_bCanReapetDamage = (0 != tabMissileFile.GetInteger(nTemplateRow, "CanRepeatDamage", 0));

        data.arrMissileRes.holdEffectAssetBundleName = tabMissileFile.GetString(nTemplateRow, "HoldEffectAssetBundleName", "");
        data.arrMissileRes.szHoldEffectName = tabMissileFile.GetString(nTemplateRow, "HoldEffectName", "");
        data.arrMissileRes.flyEffectAssetBundleName = tabMissileFile.GetString(nTemplateRow, "FlyEffectAssetBundleName");
        data.arrMissileRes.szFlyEffectName = tabMissileFile.GetString(nTemplateRow, "FlyEffectName", "");
        return data;
    }
}

/// <summary>
/// Parsed row values in table units. Missile converts speed, life time and collide range to Unity
/// units.
/// </summary>
public class MissileTemplate
{
    public string szName;
    public MissileDefine.eMissileMoveKind eMoveKind;
    public int nLifeTime;
    public int nSpeed;
    public int nCollidRange;
    public int nCollidVanish;
    public int nDamageRange;
    public bool m_bCanReapetDamage;
    public MissileRes arrMissileRes = new MissileRes();
}
