/*
 * Thin wrappers that run string.Format on the message and arguments, then write the result to
 * Unity's log, warning or error output.
 */
using UnityEngine;

public static class Debugger
{
    public static void Log(string str, params object[] args)
    {
        str = string.Format(str, args);
        Debug.Log(str);
    }

    public static void LogWarning(string str, params object[] args)
    {
        str = string.Format(str, args);
        Debug.LogWarning(str);
    }

    public static void LogError(string str, params object[] args)
    {
        str = string.Format(str, args);
        Debug.LogError(str);
    }
}
