using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Forced pathing for task goals that ask for it (GoPosRide with its force flag): while such a
/// goal is registered the player is walked to its destination, and moving by hand, clicking the
/// map or casting a skill is refused (IsForcePath). The goal removes itself when it is done.
/// </summary>
public class AutoForcePath
{
    const float RETRY_INTERVAL = 1f;

    public static readonly AutoForcePath instance = new AutoForcePath();

    private readonly List<KeyValuePair<MapPos, GoPosRide>> mTasks = new List<KeyValuePair<MapPos, GoPosRide>>();
    private float mLastTryTime;

    public bool IsForcePath
    {
        get { return mTasks.Count > 0; }
    }

    public void AddTask(MapPos pos, GoPosRide target)
    {
        RemoveTask(target);
        mTasks.Add(new KeyValuePair<MapPos, GoPosRide>(pos, target));
        mLastTryTime = 0f;
    }

    public void RemoveTask(GoPosRide target)
    {
        mTasks.RemoveAll(t => t.Value == target);
    }

    public void FixedUpdate()
    {
        if (mTasks.Count == 0 || Player.me.mAutoPathState.bAutoPathing)
            return;
        if (Time.time - mLastTryTime < RETRY_INTERVAL)
            return;
        mLastTryTime = Time.time;

        MapPos pos = mTasks[0].Key;
        if (pos != null && !AutoPath.IsSamePos(AutoPath.GetMyPos(), pos))
        {
            AutoPath.GotoPos(pos);
        }
    }
}
