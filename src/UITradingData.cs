/*
 * Carries the tab that UITrading opens first, plus any extra arguments.
 */
using UnityEngine;

public class UITradingData : UIData
{
    public object[] Data;
    public eFunctionType FirstOpenFunc = eFunctionType.eFunc_TradeMarket;
    public UITradingData(eFunctionType open, params object[] data)
    {
        FirstOpenFunc = open;
        Data = data;
    }
}
