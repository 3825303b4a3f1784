/*
 * One step reward row: its step id, the star total needed to claim it, and the item and count
 * granted.
 */
using UnityEngine;

public class CarnivalStepReward
{
    public int step;
    public int completeCount;
    public int rewardCount;
    public ItemIndex reward;
}
