/*
 * Progress of one carnival task: IsComplete compares the synced value with the target, while IsGot
 * reads the claim flag from the player task value at id + 400 in the carnival group, so task 12's
 * flag lives in task 412.
 */
using UnityEngine;

public class CarnivalTaskProgess
{
    public int id;
    public int currentValue;
    public int targetValue;

    public bool IsComplete()
    {
        return currentValue >= targetValue;
    }
    public bool IsGot()
    {
        return Player.me.GetTaskValue(CarnivalManager.CARNIVAL_GROUP_ID, id + 400) > 0;
    }
}
