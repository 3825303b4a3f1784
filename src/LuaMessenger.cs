using System.Collections.Generic;

/// <summary>
/// Messenger for scripts: a script's handler is added to Messenger under the event name and a
/// listener name, so that the script can remove it again by those two names (it cannot hand back
/// the delegate). Broadcasts go through Messenger, so C# and script listeners hear the same events.
/// </summary>
public static class LuaMessenger
{
    public static void AddListener(string eventType, string name, Callback handler) { LuaListeners<Callback>.Add(eventType, name, handler); }
    public static void RemoveListener(string eventType, string name) { LuaListeners<Callback>.Remove(eventType, name); }

    public static void Broadcast(string eventType) { Messenger.Broadcast(eventType); }
    public static void Broadcast(string eventType, MessengerMode mode) { Messenger.Broadcast(eventType, mode); }
}

public static class LuaMessenger<T>
{
    public static void AddListener(string eventType, string name, Callback<T> handler) { LuaListeners<Callback<T>>.Add(eventType, name, handler); }
    public static void RemoveListener(string eventType, string name) { LuaListeners<Callback<T>>.Remove(eventType, name); }

    public static void Broadcast(string eventType, T arg1) { Messenger<T>.Broadcast(eventType, arg1); }
    public static void Broadcast(string eventType, T arg1, MessengerMode mode) { Messenger<T>.Broadcast(eventType, arg1, mode); }
}

public static class LuaMessenger<T, U>
{
    public static void AddListener(string eventType, string name, Callback<T, U> handler) { LuaListeners<Callback<T, U>>.Add(eventType, name, handler); }
    public static void RemoveListener(string eventType, string name) { LuaListeners<Callback<T, U>>.Remove(eventType, name); }

    public static void Broadcast(string eventType, T arg1, U arg2) { Messenger<T, U>.Broadcast(eventType, arg1, arg2); }
    public static void Broadcast(string eventType, T arg1, U arg2, MessengerMode mode) { Messenger<T, U>.Broadcast(eventType, arg1, arg2, mode); }
}

// The script handlers of one delegate type, by event and listener name; each is also in Messenger's
// table for its event.
static class LuaListeners<D> where D : System.Delegate
{
    static Dictionary<string, D> handlers = new Dictionary<string, D>();

    public static void Add(string eventType, string name, D handler)
    {
        Remove(eventType, name);
        handlers[eventType + "\n" + name] = handler;
        Listeners<D>.Add(eventType, handler);
    }

    public static void Remove(string eventType, string name)
    {
        D handler;
        if (handlers.TryGetValue(eventType + "\n" + name, out handler))
        {
            handlers.Remove(eventType + "\n" + name);
            Listeners<D>.Remove(eventType, handler);
        }
    }
}
