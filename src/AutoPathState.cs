/*
 * Holds the local player's auto-path state and the callback an auto path carries; AutoCollect and
 * AutoForcePath read bAutoPathing to wait while a path is being walked.
 */
using Engine;
using UnityEngine;

public struct AutoPathState
{
    public bool bAutoPathing;
    public int nMapId;
    public Vector3 vDesPos;
    public Vector3 vCurDesPos;
    public bool bEndNear;
    public float nStopDist;

    public AutoPathState(byte apro)
    {
        // Zeroes every field first, then sets the defaults: not pathing, bEndNear on and a 0.01
        // stop distance.
        this = new AutoPathState();
        bAutoPathing = false;

        nMapId = 0;
        vDesPos = Vector3.zero;
        vCurDesPos = Vector3.zero;
        bEndNear = true;
        nStopDist = 0.01f;
    }
}

public class AutoPathCallBack
{
    public delegate void Callback_AutoPath(int nParam);
    public delegate void Callback_AutoPath1(int nParam,int nParam1);
    public Callback_AutoPath callback = null;
    public Callback_AutoPath1 callback1 = null;
    public int objParamCache = 0;
    public int objParamCacheTwo = 0;
    public eAutoPathTargetType targetType=eAutoPathTargetType.pos;
    /// <summary>
    /// Each constructor fills one delegate and leaves the other null; this one caches its single
    /// int in objParamCache, the other fills both caches.
    /// </summary>
    public AutoPathCallBack(Callback_AutoPath cb, int param = 0,eAutoPathTargetType type = eAutoPathTargetType.pos)
    {
        callback = cb;
        objParamCache = param;
        targetType = type;
    }
    public AutoPathCallBack(Callback_AutoPath1 cb, int param1,int param2,eAutoPathTargetType type = eAutoPathTargetType.pos)
    {
        callback1 = cb;
        objParamCache = param1;
        objParamCacheTwo = param2;
        targetType = type;
    }
};
