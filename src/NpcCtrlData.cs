/*
 * Plain value struct of three floats: a total frame count and two frame percentages.
 */
using UnityEngine;

public struct NpcCtrlData
{
    public float totalFrame;
    public float framePercentHit;
    public float framePercentIdle;
}
