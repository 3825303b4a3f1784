/*
 * Reads the requester's name from the Lua table's szTargetName field.
 */
using LuaInterface;

public class UIAskDivorceData : UIData
{
    public string szTargetName;

    public override void AnalyzeToData2(LuaInterface.LuaTable param)
    {
        szTargetName = (string)param["szTargetName"];
    }
}
