using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One city of the territory war map as configured (FamilySettingMgr.mBattleMapDatas, by id): its
/// names, type, look on the map, bid cost and the cities it may attack or must defend against.
/// </summary>
public class FamilyBattleMapData
{
    public int mID;
    public string mCityName;
    public int mCityType;                   // SFamilyCityType
    public string mCityTypeName;
    public string mCityOfficialName;
    public Color mCityTypeUpColor;
    public Color mCityTypeDownColor;
    public Color mTitleUpColor;
    public Color mTitleDownColor;
    public string mSpriteName;
    public string mCityTypeSpriteName;
    public Vector3 mSpritePosition;
    public int mAttackCost;                 // 每轮宣战花费
    public List<int> mAttackCityIDs = new List<int>();
    public List<int> mDefendCityIDs = new List<int>();
}
