/// <summary>
/// Holds revive-panel settings read from a Lua table. Each field arrives as a double; a positive
/// button state shows that button, and nRemoteCost becomes the nearby-revive countdown in seconds.
/// </summary>
public class UIRevivePanelData : UIData
{
    public float nearReviveTimeCD = 0;
    public bool showSituBtn = true;
    public bool showNearBtn = true;
    public int situReviveCost = 1000;
    public override void AnalyzeToData2(LuaInterface.LuaTable param)
    {
        showSituBtn = (int)(double)param["btnLocalState"] > 0;
        showNearBtn = (int)(double)param["btnHomeState"] > 0;
        situReviveCost = (int)(double)param["nLocalCost"];
        nearReviveTimeCD = (float)(double)param["nRemoteCost"];
    }
}
