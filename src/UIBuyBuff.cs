/*
 * Opens a buff-buying window from a list read out of a Lua table. UIBuyBuffData.AnalyzeToData2
 * builds the BuyBuffData entries, and OpenWindow hands them to the pre-placed BuyBuffInfo children
 * of infoObj, hiding children left unused.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using LuaInterface;

public class UIBuyBuff : UIBase
{
    public GameObject infoObj;

	public override void OpenWindow(UIFont font, UIInfo info)
	{
	    base.OpenWindow(font, info);
        UIBuyBuffData uiData = info.mUIData as UIBuyBuffData;
        if (uiData == null)
        {
            // Without UIBuyBuffData the rows keep whatever content they had before.
            return;
        }

        InitBuyBuff(uiData.buffList);
	}

    void InitBuyBuff(List<BuyBuffData> buffList)
    {
        // i is shared by both loops: the first fills child i with buff i and a 1-based index i+1,
        // and the second hides the rest, so 2 buffs and 4 children leave children 2 and 3 hidden.
        int i = 0;
        for (; i < buffList.Count; i++)
        {
            Transform infoTran = infoObj.transform.GetChild(i);
            if (infoTran == null)
            {
                break;
            }
            BuyBuffInfo info = infoTran.GetComponent<BuyBuffInfo>();
            info.Init(this, buffList[i], i + 1);
            info.gameObject.SetActive(true);
        }
        for (; i < infoObj.transform.childCount; i++)
        {
            Transform infoTran = infoObj.transform.GetChild(i);
            infoTran.gameObject.SetActive(false);
        }
    }

	public override void OnClickEvent(GameObject obj)
	{
        string[] strArr = obj.name.Split('_');
        switch(strArr[0])
        {
            case "closeBtn":
                Close();
                break;
            default:
                break;
        }
	}
}


public class UIBuyBuffData : UIData
{
    public List<BuyBuffData> buffList;

    /// <summary>
    /// param is read as a 1-based Lua array, so entry i comes from param[i+1]. Lua numbers arrive
    /// as double and are cast to int, and tbCost holds the currency type at [1] and the amount at
    /// [2].
    /// </summary>
    public override void AnalyzeToData2(LuaTable param)
	{
        base.AnalyzeToData2(param);
        buffList = new List<BuyBuffData>();
        for (int i = 0; i < param.Count; i++)
        {
            BuyBuffData buff = new BuyBuffData();
            LuaTable tbl = (LuaTable)param[i + 1];
            buff.buffId = (int)(double)tbl["nBuffId"];
            buff.buffName = (string)tbl["szBuffName"];
            buff.buffDesc = (string)tbl["szBuffDesc"];
            buff.buffType = (int)(double)tbl["nBuffType"];
            buff.curBuffCount = (int)(double)tbl["nCurBuffCount"];
            buff.maxBuffCount = (int)(double)tbl["nMaxBuffCount"];
            LuaTable costTbl = (LuaTable)tbl["tbCost"];
            buff.costType = (eCurrencyType)(int)(double)costTbl[1];
            buff.cost = (int)(double)costTbl[2];
            buffList.Add(buff);
        }
	}
}
