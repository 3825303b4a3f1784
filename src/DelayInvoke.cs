/*
 * Runs a callback later by starting a coroutine that first waits, then invokes the action once.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 延迟一段时间后执行指定的方法
/// </summary>
public class DelayInvoke : MonoBehaviour
{
    public static IEnumerator Run(float delaySeconds, Action action)
    {
        // A zero delay still defers the action by one frame instead of running it at once.
        if (delaySeconds == 0)
        {
            yield return null;
        }
        else
        {
            yield return new WaitForSeconds(delaySeconds);
        }
        action();
    }

    public static void StartRun(float delaySeconds, Action action)
    {
        // The coroutine runs on the GameClient instance, so it stops if that object is disabled or
        // destroyed.
        GameClient.Instance.StartCoroutine(Run(delaySeconds, action));
    }
}
