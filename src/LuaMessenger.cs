using System.Collections.Generic;

/// <summary>
/// Messenger for scripts: a script's handler is added to Messenger under the event name and a
/// listener name, so that the script can remove it again by those two names (it cannot hand back
/// the delegate). Broadcasts go through Messenger, so C# and script listeners hear the same events.
/// </summary>
public static class LuaMessenger
{
    static Dictionary<string, Callback> handlers = new Dictionary<string, Callback>();

    public static void AddListener(string eventType, string name, Callback handler)
    {
        RemoveListener(eventType, name);
        handlers[eventType + "\n" + name] = handler;
        Messenger.AddListener(eventType, handler);
    }

    public static void RemoveListener(string eventType, string name)
    {
        Callback handler;
        if (handlers.TryGetValue(eventType + "\n" + name, out handler))
        {
            handlers.Remove(eventType + "\n" + name);
            Messenger.RemoveListener(eventType, handler);
        }
    }

    public static void Broadcast(string eventType) { Messenger.Broadcast(eventType); }
    public static void Broadcast(string eventType, MessengerMode mode) { Messenger.Broadcast(eventType, mode); }
}

public static class LuaMessenger<T>
{
    static Dictionary<string, Callback<T>> handlers = new Dictionary<string, Callback<T>>();

    public static void AddListener(string eventType, string name, Callback<T> handler)
    {
        RemoveListener(eventType, name);
        handlers[eventType + "\n" + name] = handler;
        Messenger<T>.AddListener(eventType, handler);
    }

    public static void RemoveListener(string eventType, string name)
    {
        Callback<T> handler;
        if (handlers.TryGetValue(eventType + "\n" + name, out handler))
        {
            handlers.Remove(eventType + "\n" + name);
            Messenger<T>.RemoveListener(eventType, handler);
        }
    }

    public static void Broadcast(string eventType, T arg1) { Messenger<T>.Broadcast(eventType, arg1); }
    public static void Broadcast(string eventType, T arg1, MessengerMode mode) { Messenger<T>.Broadcast(eventType, arg1, mode); }
}

public static class LuaMessenger<T, U>
{
    static Dictionary<string, Callback<T, U>> handlers = new Dictionary<string, Callback<T, U>>();

    public static void AddListener(string eventType, string name, Callback<T, U> handler)
    {
        RemoveListener(eventType, name);
        handlers[eventType + "\n" + name] = handler;
        Messenger<T, U>.AddListener(eventType, handler);
    }

    public static void RemoveListener(string eventType, string name)
    {
        Callback<T, U> handler;
        if (handlers.TryGetValue(eventType + "\n" + name, out handler))
        {
            handlers.Remove(eventType + "\n" + name);
            Messenger<T, U>.RemoveListener(eventType, handler);
        }
    }

    public static void Broadcast(string eventType, T arg1, U arg2) { Messenger<T, U>.Broadcast(eventType, arg1, arg2); }
    public static void Broadcast(string eventType, T arg1, U arg2, MessengerMode mode) { Messenger<T, U>.Broadcast(eventType, arg1, arg2, mode); }
}
