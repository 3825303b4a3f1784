/*
 * Maps configuration strings to camp relation values through a dictionary filled in the
 * constructor. CampManager uses the shared Instance for parsing. Any string not in the table,
 * including one with different casing, yields Unknown.
 */
using System.Collections.Generic;

public class CampRelation
{
    public static readonly CampRelation Instance = new CampRelation();

    public enum CampRelatonType
    {
        Unknown = -1,
        None,           //无，在战斗逻辑不可用的情况
        Self,           //我,  是否是自己
        Hostile,        //敌对, 敌
        Neutral,        //中立
        Allied,         //交易联盟， 盟
        /// <summary>
        /// Count equals 5 and sizes the first dimension of CampManager's relation tables, so valid
        /// table indexes run from None (0) to Allied (4).
        /// </summary>
        Count,          //仅表示数量
    }

    private Dictionary<string, CampRelatonType> mDicStr2CampRelationType = new Dictionary<string, CampRelatonType>();
    public CampRelation()
    {
        mDicStr2CampRelationType["None"] = CampRelatonType.None;
        mDicStr2CampRelationType["Self"] = CampRelatonType.Self;
        mDicStr2CampRelationType["Hostile"] = CampRelatonType.Hostile;
        mDicStr2CampRelationType["Neutral"] = CampRelatonType.Neutral;
        mDicStr2CampRelationType["Allied"] = CampRelatonType.Allied;
    }

    public CampRelatonType ParseCampRelationType(string campRelation)
    {
        if (mDicStr2CampRelationType.ContainsKey(campRelation))
        {
            return mDicStr2CampRelationType[campRelation];
        }

        return CampRelatonType.Unknown;
    }
}
