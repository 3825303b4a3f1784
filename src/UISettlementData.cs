/*
 * Stores the Lua table and reads its nType number as the settlement type.
 */
using LuaInterface;

public class UISettlementData : UIData
{
    public SettlementType type;
    public LuaTable param;
    public override void AnalyzeToData2(LuaTable p)
    {
        param = p;
        type = (SettlementType)(int)(double)param["nType"];
    }
}
