using System;
using Common.Event;

/// <summary>
/// The top bar items name the key type when they add or remove a callback; these forward to the
/// event's own AddCallback and RemoveCallback.
/// </summary>
public static class BaseEventExtension
{
    public static void AddCallback<T>(this BaseEvent<T> events, T type, Action<object[]> callback)
    {
        events.AddCallback(type, callback);
    }

    public static void RemoveCallback<T>(this BaseEvent<T> events, T type, Action<object[]> callback)
    {
        events.RemoveCallback(type, callback);
    }
}
