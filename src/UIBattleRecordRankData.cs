/*
 * Wraps an EVERankInfo so it can be passed as UI open data.
 */
using ProtoBuf;


public class UIBattleRecordRankData : UIData
{
    public BraveEVEProxy.EVERankInfo mInfo;
    
    public UIBattleRecordRankData(BraveEVEProxy.EVERankInfo info)
    {
        mInfo = info;
    }
}
