/*
 * Holds the used item id and reward id; ShowRight treats 0 as none.
 */
using UnityEngine;

public class UIWealItemData : UIData
{
    public int nUseItemId = -1;
    public int nReward = -1;

    public UIWealItemData(int useItemId, int Reward)
    {
        nUseItemId = useItemId;
        nReward = Reward;
    }
}
