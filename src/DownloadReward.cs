/*
 * Holds one reward: gold and money amounts as strings, plus an item index and its count as a
 * string.
 */
using UnityEngine;

public class DownloadReward
{
    public string bingGold;
    public string bingMoney;
    public ItemIndex itemIdx;
    public string itemCount;

    public DownloadReward(string gold, string money, ItemIndex idx, string count)
    {
        this.bingGold = gold;
        this.bingMoney = money;
        this.itemIdx = idx;
        this.itemCount = count;
    }
}
