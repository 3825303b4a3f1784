/*
 * A row showing one commodity's coloured name. Close clears both the data and the label.
 */
using UnityEngine;
using Mall;

public class UIExchangeNormalSearchItem : MonoBehaviour
{
    public UILabel mNameLabel;

    public ExchangeCommodityData CurData { get;private set; }

    public void Init(ExchangeCommodityData data)
    {
        CurData = data;
        mNameLabel.text = CurData.ColorName;
    }

    public void Close()
    {
        CurData = null;
        mNameLabel.text = "";
    }
}
