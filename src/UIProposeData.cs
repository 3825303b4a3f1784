/*
 * Window data for UIPropose built from a Lua table: numbers arrive as doubles and are cast to int,
 * then the proposal is looked up by type and nId.
 */
using UnityEngine;

using LuaInterface;

public class UIProposeData : UIData
{
    public CoupleType       coupleType;
    public CoupleProposeData data;
    public string           szTargetName;
    public override void AnalyzeToData2(LuaTable param)
    {
        coupleType = (CoupleType)(int)(double)param["nCoupleType"];
        szTargetName = (string)param["szTargetName"];
        int id =  (int)(double)param["nId"];
        data = CoupleManager.Instance.GetProposeData((int)coupleType, id);
    }
};
