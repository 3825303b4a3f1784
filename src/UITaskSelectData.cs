/*
 * Holds what UITaskSelect needs: the reward kind, the candidate ids, and per-card prices in one
 * currency. The Lua path reads nType and tbPetIds and fills fixed price lists, while the
 * two-argument constructor leaves the prices empty.
 */
using UnityEngine;
using System.Collections.Generic;
using Engine;
using LuaInterface;

public class UITaskSelectData : UIData
{
    public byte bType = 0;
    public List<int> lstIDs = null;
    public eCurrencyType CurType = eCurrencyType.EC_TYPE_XIANYU;
    public List<int> OrgPrices = new List<int>();
    public List<int> CurPrices = new List<int>();

    public UITaskSelectData(byte type, List<int> ids)
    {
        this.bType = type;
        this.lstIDs = ids;
    }

    public UITaskSelectData()
    {

    }

    public override void AnalyzeToData2(LuaTable param)
    {
        // Lua numbers arrive as double, so each one is unboxed as double before the cast to int.
        int type = (int)(double)param["nType"];
        this.bType = (byte)(type);
        LuaTable ids = (LuaTable)param["tbPetIds"];
        this.lstIDs = new List<int>();
        for (int i = 0; i < ids.Count; ++i)
        {
            // Lua arrays are 1-based, hence i + 1.
            this.lstIDs.Add((int)(double)ids[i + 1]);
        }

        if (type == 1)
        {
            //拥有：
            OrgPrices.Add(0);
            // Prices are per card and in CurType: original prices 0, 500 and 3000, current prices
            // 0, 300 and 1500.
            OrgPrices.Add(500);
            OrgPrices.Add(3000);

            //瞬买：
            CurPrices.Add(0);
            CurPrices.Add(300);
            CurPrices.Add(1500);
        }
        else
        {
            OrgPrices.Add(0);
            OrgPrices.Add(500);
            OrgPrices.Add(3000);

            //瞬买：
            CurPrices.Add(0);
            CurPrices.Add(300);
            CurPrices.Add(1500);
        }
    }
}
