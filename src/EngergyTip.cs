/*
 * Fills a tip panel's title and body from entry 0 of EngergyTipInfo's table when it starts, and
 * Close hides the panel again.
 */
using System.Collections.Generic;
using UnityEngine;

// 体力
public class EngergyTip : MonoBehaviour
{
    public UILabel mTitleLabel;
    public UILabel mTxtLabel;
    public GameObject Background;
    // Use this for initialization
    void Start()
    {
        Dictionary<int, EngergyTipInfo.EnergyTxt> mTxtDic = EngergyTipInfo.Instance.GetEnergyTxt();
        // Key 0 must exist, or the dictionary indexer throws KeyNotFoundException.
        mTitleLabel.text = mTxtDic[0].Title;
        string tempTxt = mTxtDic[0].Txt;
        // Turns the two characters backslash and n stored in the table into real line breaks.
        mTxtLabel.text = tempTxt.Replace("\\n","\n");
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
