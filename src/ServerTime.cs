/*
 * Init stores server time minus the local clock's DateTimeToUTC value. GetCurTime adds that offset
 * back, so it returns plain local time until Init runs.
 */
using System;
using UnityEngine.UI;

public class ServerTime
{
    private static long mTimeDelta = 0;

    public static void Init(long serverTime)
    {
        mTimeDelta = serverTime - Utils.DateTimeToUTC(DateTime.Now);
    }

    public static long GetCurTime()
    {
        return Utils.DateTimeToUTC(DateTime.Now) + mTimeDelta;
    }
}
