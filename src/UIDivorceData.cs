/*
 * Turns a Lua array of currency type and cost pairs into DivorceData entries.
 */
using System.Collections.Generic;
using LuaInterface;

public class UIDivorceData : UIData
{
    public List<DivorceData> mLstDivorceData;
    public struct DivorceData
    {
        public int currencyType;
        public int cost;
    }

    public override void AnalyzeToData2(LuaInterface.LuaTable param)
    {
        mLstDivorceData = new List<DivorceData>();
        for (int i = 0; i < param.Count; ++i)
        {
            DivorceData data = new DivorceData();
            // Lua arrays are 1-based, hence i + 1; numbers arrive as double and are truncated to
            // int, so 150.0 becomes 150.
            LuaTable table = (LuaTable)param[i + 1];
            data.currencyType = (int)((double)table[1]);
            data.cost = (int)((double)table[2]);
            mLstDivorceData.Add(data);
        }
    }
    
}
