/*
 * Per-name cooldowns measured on one stopwatch, started when the class is first used. Each entry
 * stores the elapsed millisecond at which that name may act again, and an unknown name can act at
 * once.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Diagnostics;

public static class OperateCD
{
    private static long lastCD = 0;
    private static Stopwatch watch = new Stopwatch();
    private static Dictionary<string, long> cds = new Dictionary<string, long>();
    static OperateCD()
    {
        watch.Start();
    }
    public static bool Operate(string cdName, uint cd)
    {
        if (CanOperate(cdName))
        {
            // Example: at 5000 ms elapsed with cd 300 the entry becomes 5300, and CanOperate stays
            // false until the stopwatch reaches 5300.
            cds[cdName] = watch.ElapsedMilliseconds + cd; //重新赋值
            return true;
        }
        return false;
    }
    public static bool CanOperate(string cdName)
    {
        lastCD = 0;
        cds.TryGetValue(cdName, out lastCD);
        if (watch.ElapsedMilliseconds >= lastCD)
        {
            // 可操作
            return true;
        }
        return false;
    }
    public static void Reset(string cdName)
    {
        cds[cdName] = 0; //重新赋值
    }
}
