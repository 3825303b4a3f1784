/*
 * A name-keyed event bus with zero to three typed arguments. Each delegate type gets its own table
 * in Listeners<D>. A handler added under "X" as a Callback<int> is therefore reached only by
 * Messenger<int>.Broadcast("X"), not by the untyped or other-typed broadcasts. Adding combines
 * handlers into a multicast delegate, and removing strips one handler and drops the name once none
 * are left.
 */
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
    /// <summary>
    /// Logs a warning only in REQUIRE_LISTENER mode; DONT_REQUIRE_LISTENER stays silent.
    /// </summary>
    internal static void Missing(string eventType, MessengerMode mode)
    {
        if (mode == MessengerMode.REQUIRE_LISTENER)
            Debug.LogWarning("Messenger: no listener for " + eventType);
    }

    public static void AddListener(string eventType, Callback handler) { Listeners<Callback>.Add(eventType, handler); }
    public static void RemoveListener(string eventType, Callback handler) { Listeners<Callback>.Remove(eventType, handler); }
    /// <summary>
    /// The short overload requires a listener, so an unheard event logs a warning.
    /// </summary>
    public static void Broadcast(string eventType) { Broadcast(eventType, MessengerMode.REQUIRE_LISTENER); }

    public static void Broadcast(string eventType, MessengerMode mode)
    {
        Callback d = Listeners<Callback>.Get(eventType, mode);
        // Get returns null for an unknown name, so the null check is needed.
        if (d != null) d();
    }
}

// The handlers of one delegate type, by event name.
static class Listeners<D> where D : Delegate
{
    static readonly Dictionary<string, D> table = new Dictionary<string, D>();

    public static void Add(string eventType, D handler)
    {
        D d;
        table.TryGetValue(eventType, out d);
        // Combining with a null d returns the handler alone. Adding the same handler twice makes
        // it run twice per broadcast.
        table[eventType] = (D)Delegate.Combine(d, handler);
    }

    public static void Remove(string eventType, D handler)
    {
        D d;
        if (table.TryGetValue(eventType, out d))
        {
            // Delegate.Remove takes out the last occurrence of the handler; a handler never added
            // leaves d unchanged.
            d = (D)Delegate.Remove(d, handler);
            // The entry is deleted rather than left as null, so Get still reports the name as
            // missing.
            if (d == null) table.Remove(eventType); else table[eventType] = d;
        }
    }

    public static D Get(string eventType, MessengerMode mode)
    {
        D d;
        if (!table.TryGetValue(eventType, out d))
            Messenger.Missing(eventType, mode);
        return d;
    }
}

public static class Messenger<T>
{
    public static void AddListener(string eventType, Callback<T> handler) { Listeners<Callback<T>>.Add(eventType, handler); }
    public static void RemoveListener(string eventType, Callback<T> handler) { Listeners<Callback<T>>.Remove(eventType, handler); }
    public static void Broadcast(string eventType, T arg1) { Broadcast(eventType, arg1, MessengerMode.REQUIRE_LISTENER); }

    public static void Broadcast(string eventType, T arg1, MessengerMode mode)
    {
        Callback<T> d = Listeners<Callback<T>>.Get(eventType, mode);
        if (d != null) d(arg1);
    }
}

public static class Messenger<T, U>
{
    public static void AddListener(string eventType, Callback<T, U> handler) { Listeners<Callback<T, U>>.Add(eventType, handler); }
    public static void RemoveListener(string eventType, Callback<T, U> handler) { Listeners<Callback<T, U>>.Remove(eventType, handler); }
    public static void Broadcast(string eventType, T arg1, U arg2) { Broadcast(eventType, arg1, arg2, MessengerMode.REQUIRE_LISTENER); }

    public static void Broadcast(string eventType, T arg1, U arg2, MessengerMode mode)
    {
        Callback<T, U> d = Listeners<Callback<T, U>>.Get(eventType, mode);
        if (d != null) d(arg1, arg2);
    }
}

public static class Messenger<T, U, V>
{
    public static void AddListener(string eventType, Callback<T, U, V> handler) { Listeners<Callback<T, U, V>>.Add(eventType, handler); }
    public static void RemoveListener(string eventType, Callback<T, U, V> handler) { Listeners<Callback<T, U, V>>.Remove(eventType, handler); }
    public static void Broadcast(string eventType, T arg1, U arg2, V arg3) { Broadcast(eventType, arg1, arg2, arg3, MessengerMode.REQUIRE_LISTENER); }

    public static void Broadcast(string eventType, T arg1, U arg2, V arg3, MessengerMode mode)
    {
        Callback<T, U, V> d = Listeners<Callback<T, U, V>>.Get(eventType, mode);
        if (d != null) d(arg1, arg2, arg3);
    }
}
