/*
 * Named stopwatches for timing loads. Begin restarts the watch under a name, creating it if
 * needed. End stops it, forgets the name and returns the watch, or null for a name that was never
 * begun.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Diagnostics;

public static class LoaderWatch
{
    static Dictionary<string, Stopwatch> watchDic = new Dictionary<string, Stopwatch>();
    public static void Begin(string name)
    {
        Stopwatch watch = null;
        if (!watchDic.TryGetValue(name,out watch))
        {
            watch = new Stopwatch();
            watchDic[name] = watch;
        }
        watch.Reset();
        watch.Start();
    }
    public static Stopwatch End(string name)
    {
        Stopwatch watch = null;
        if (watchDic.TryGetValue(name, out watch))
        {
            watch.Stop();
            watchDic.Remove(name);
        }
        return watch;
    }
    public static void Clear()
    {
        watchDic.Clear();
    }
}
