/*
 * Shared map data definitions: minimap NPC markers with position and labels, map position kinds,
 * missile effect and sound asset names, map categories, and news message kinds.
 */
using UnityEngine;

public struct MapNpcPosInfo
{
    public float posX;
    public float posY;
    public byte showType;
    public string desc;
    public string name;
}
public enum MapPosType
{
    /// <summary>
    /// emNone is -1, which keeps it apart from the real kinds, which start at 0.
    /// </summary>
    emNone = -1,
    emTrap = 0,
    emFly = 1,
    emCheFu = 2
}

public struct MissileRes
{
    public string holdEffectAssetBundleName;
    public string szHoldEffectName;

    public string flyEffectAssetBundleName;
    public string szFlyEffectName;

    public string soundName;
}

public enum MapType
{
    none = 0,
    zeromission = 1, // 个人副本
    city = 2,
    fight = 3,
    singlemission = 4,
    teammission = 5,
    tongmission = 6,
    wuhuigu = 7,
	wuhuigu_glb = 8,
}

internal enum NEWS_MESSAGE_TYPE
{
    NEWSMESSAGE_NORMAL = 0,
    NEWSMESSAGE_COUNT = 1,
    NEWSMESSAGE_TIMEEND = 2,
    NEWSMESSAGE_WITHLOCATION = 3,
}
