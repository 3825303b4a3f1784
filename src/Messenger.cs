using System;
using System.Collections.Generic;
using UnityEngine;

public delegate void Callback();
public delegate void Callback<T>(T arg1);
public delegate void Callback<T, U>(T arg1, U arg2);
public delegate void Callback<T, U, V>(T arg1, U arg2, V arg3);

public enum MessengerMode
{
    DONT_REQUIRE_LISTENER,
    REQUIRE_LISTENER,
}

/// <summary>
/// Events between screens and game systems, by the names in MessengerKeyDefine. A listener is added
/// and removed by event name and handler; a broadcast calls the handlers added for that name with the
/// same argument types. A broadcast nobody hears is reported unless it says DONT_REQUIRE_LISTENER.
/// </summary>
public class Messenger : MessengerKeyDefine
{
    internal static void Missing(string eventType, MessengerMode mode)
    {
        if (mode == MessengerMode.REQUIRE_LISTENER)
            Debug.LogWarning("Messenger: no listener for " + eventType);
    }

    static readonly Dictionary<string, Callback> table = new Dictionary<string, Callback>();

    public static void AddListener(string eventType, Callback handler)
    {
        Callback d;
        table.TryGetValue(eventType, out d);
        table[eventType] = d + handler;
    }

    public static void RemoveListener(string eventType, Callback handler)
    {
        Callback d;
        if (table.TryGetValue(eventType, out d))
        {
            d -= handler;
            if (d == null) table.Remove(eventType); else table[eventType] = d;
        }
    }

    public static void Broadcast(string eventType) { Broadcast(eventType, MessengerMode.REQUIRE_LISTENER); }

    public static void Broadcast(string eventType, MessengerMode mode)
    {
        Callback d;
        if (table.TryGetValue(eventType, out d)) d(); else Missing(eventType, mode);
    }
}

public static class Messenger<T>
{
    static readonly Dictionary<string, Callback<T>> table = new Dictionary<string, Callback<T>>();

    public static void AddListener(string eventType, Callback<T> handler)
    {
        Callback<T> d;
        table.TryGetValue(eventType, out d);
        table[eventType] = d + handler;
    }

    public static void RemoveListener(string eventType, Callback<T> handler)
    {
        Callback<T> d;
        if (table.TryGetValue(eventType, out d))
        {
            d -= handler;
            if (d == null) table.Remove(eventType); else table[eventType] = d;
        }
    }

    public static void Broadcast(string eventType, T arg1) { Broadcast(eventType, arg1, MessengerMode.REQUIRE_LISTENER); }

    public static void Broadcast(string eventType, T arg1, MessengerMode mode)
    {
        Callback<T> d;
        if (table.TryGetValue(eventType, out d)) d(arg1); else Messenger.Missing(eventType, mode);
    }
}

public static class Messenger<T, U>
{
    static readonly Dictionary<string, Callback<T, U>> table = new Dictionary<string, Callback<T, U>>();

    public static void AddListener(string eventType, Callback<T, U> handler)
    {
        Callback<T, U> d;
        table.TryGetValue(eventType, out d);
        table[eventType] = d + handler;
    }

    public static void RemoveListener(string eventType, Callback<T, U> handler)
    {
        Callback<T, U> d;
        if (table.TryGetValue(eventType, out d))
        {
            d -= handler;
            if (d == null) table.Remove(eventType); else table[eventType] = d;
        }
    }

    public static void Broadcast(string eventType, T arg1, U arg2) { Broadcast(eventType, arg1, arg2, MessengerMode.REQUIRE_LISTENER); }

    public static void Broadcast(string eventType, T arg1, U arg2, MessengerMode mode)
    {
        Callback<T, U> d;
        if (table.TryGetValue(eventType, out d)) d(arg1, arg2); else Messenger.Missing(eventType, mode);
    }
}

public static class Messenger<T, U, V>
{
    static readonly Dictionary<string, Callback<T, U, V>> table = new Dictionary<string, Callback<T, U, V>>();

    public static void AddListener(string eventType, Callback<T, U, V> handler)
    {
        Callback<T, U, V> d;
        table.TryGetValue(eventType, out d);
        table[eventType] = d + handler;
    }

    public static void RemoveListener(string eventType, Callback<T, U, V> handler)
    {
        Callback<T, U, V> d;
        if (table.TryGetValue(eventType, out d))
        {
            d -= handler;
            if (d == null) table.Remove(eventType); else table[eventType] = d;
        }
    }

    public static void Broadcast(string eventType, T arg1, U arg2, V arg3) { Broadcast(eventType, arg1, arg2, arg3, MessengerMode.REQUIRE_LISTENER); }

    public static void Broadcast(string eventType, T arg1, U arg2, V arg3, MessengerMode mode)
    {
        Callback<T, U, V> d;
        if (table.TryGetValue(eventType, out d)) d(arg1, arg2, arg3); else Messenger.Missing(eventType, mode);
    }
}
