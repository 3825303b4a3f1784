/*
 * One task reward entry parsed by CarnivalSetting.LoadConfig: the item identity and how many are
 * given.
 */
using UnityEngine;

public class CarnivalReward
{
    public ItemIndex itemIndex;
    public int count;
}
