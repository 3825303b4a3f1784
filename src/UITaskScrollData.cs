/*
 * Reads the talk type string from the first element of the Lua table.
 */
using LuaInterface;

public class UITaskScrollData : UIData
{
    public string szTalkType;

    public override void AnalyzeToData2(LuaTable param)
    {
        base.AnalyzeToData2(param);
        szTalkType = (string)param[1];
    }

}
