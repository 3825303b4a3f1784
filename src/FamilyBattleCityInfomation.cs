using System.Collections.Generic;

/// <summary>
/// The server's state of one territory war city (FamilyProxy.ShowFamilyBattleCityInfo): its owner,
/// the bidding round and the families that bid for it.
/// </summary>
public class FamilyBattleCityInfomation
{
    public int mCityID;
    public uint mOwnerFamilyID;         // 拥有者家族ID
    public string mOwnerFamilyName;     // 城主家族
    public int mRound;                  // 竞标轮次
    public List<FamilyIdAndName> mRelativeFamily = new List<FamilyIdAndName>();
}
