/*
 * Inspector references for one battle-level reward row: name label, experience label and reward
 * prop slots.
 */
using UnityEngine;

public class BattleLvRewardItem : MonoBehaviour
{
    public UILabel namLab;
    public UILabel expLab;

    public UIPropItem[] rewardItems;
}
